using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvidenceCapitalTaxPayerDbDao : DaoBase<ProvidenceCapitalTaxPayer, ProvidenceCapitalTaxPayerEntity>, IProvidenceCapitalTaxPayerDao
    {
        public ProvidenceCapitalTaxPayerDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Sits between the variant and domicile loaders. The argument is a variant id, and each
        /// returned id feeds the domicile loader.
        /// </summary>
        public IEnumerable<ProvidenceCapitalTaxPayer> GetItemsByProvidencecapitalVariant(int providencecapitalVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems, before disposal.
                return GetItems(context.ProvidencecapitalTaxPayers.Where(e => e.ProvidencecapitalVariantId == providencecapitalVariantId));
            }
        }
    }
}
