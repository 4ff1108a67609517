using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateSaleVariantDao : IDao<RealestateSaleVariant>
    {
        /// <summary>
        /// Entry of the real estate sale chain, listed per dossier.
        /// </summary>
        IEnumerable<RealestateSaleVariant> GetItemsByDossierId(int dossierId);
    }
}
