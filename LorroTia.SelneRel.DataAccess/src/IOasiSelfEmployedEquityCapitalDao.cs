/*
 * Adds to IDao a GetBy-style listing of OasiSelfEmployedEquityCapital items for one
 * OasiSelfEmployed id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiSelfEmployedEquityCapitalDao : IDao<OasiSelfEmployedEquityCapital>
    {
        IEnumerable<OasiSelfEmployedEquityCapital> GetByOasiSelfEmployedId(int oasiSelfEmployedId);
    }
}
