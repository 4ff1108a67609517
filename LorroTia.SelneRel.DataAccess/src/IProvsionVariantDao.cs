using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvsionVariantDao : IDao<ProvisionVariant>
    {
        /// <summary>
        /// Interface keeps the Provsion spelling; variants are listed per dossier.
        /// </summary>
        IEnumerable<ProvisionVariant> GetItemsByDossierId(int dossierId);
    }
}
