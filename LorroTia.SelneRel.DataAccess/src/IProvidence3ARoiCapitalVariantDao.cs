using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidence3ARoiCapitalVariantDao : IDao<Providence3ARoiVariant>
    {
        /// <summary>
        /// Name says CapitalVariant, but the entity is Providence3ARoiVariant, listed per dossier.
        /// </summary>
        IEnumerable<Providence3ARoiVariant> GetItemsByDossierId(int dossierId);
    }
}
