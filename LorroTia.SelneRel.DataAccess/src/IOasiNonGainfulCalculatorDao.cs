/*
 * Adds to IDao a listing of OasiNonGainful calculator items that belong to one dossier id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IOasiNonGainfulCalculatorDao : IDao<OasiNonGainful>
    {
        IEnumerable<OasiNonGainful> GetItemsByDossierId(int dossierId);
    }
}
