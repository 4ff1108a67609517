/*
 * Adds to IDao a GetBy-style listing of OasiSelfEmployedRelevantIncome items for one
 * OasiSelfEmployed id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiSelfEmployedRelevantIncomeDao : IDao<OasiSelfEmployedRelevantIncome>
    {
        IEnumerable<OasiSelfEmployedRelevantIncome> GetByOasiSelfEmployedId(int oasiSelfEmployedId);
    }
}
