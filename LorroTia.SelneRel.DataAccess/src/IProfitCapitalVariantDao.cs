using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalVariantDao : IDao<ProfitCapitalVariant>
    {
        /// <summary>
        /// Entry of the chain variant, tax payer, domicile, listed per dossier.
        /// </summary>
        IEnumerable<ProfitCapitalVariant> GetItemsByDossierId(int dossierId);
    }
}
