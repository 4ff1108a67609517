using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalVariantDao : IDao<ProvidenceCapitalVariant>
    {
        /// <summary>
        /// Entry of the providence capital chain, listed per dossier.
        /// </summary>
        IEnumerable<ProvidenceCapitalVariant> GetItemsByDossierId(int dossierId);
    }
}
