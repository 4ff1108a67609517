/*
 * Adds to IDao a listing of IncomeVariant items that belong to one dossier id.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeVariantDao : IDao<IncomeVariant>
    {
        IEnumerable<IncomeVariant> GetItemsByDossierId(int dossierId);
    }
}
