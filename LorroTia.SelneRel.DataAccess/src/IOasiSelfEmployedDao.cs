/*
 * Adds to IDao a GetBy-style listing of OasiSelfEmployed items for one dossier id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiSelfEmployedDao : IDao<OasiSelfEmployed>
    {
        IEnumerable<OasiSelfEmployed> GetByDossierId(int dossierId);
    }
}
