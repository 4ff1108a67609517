using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class InheritanceGiftTaxPayerDbDao : DaoBase<InheritanceGiftTaxPayer, InheritanceGiftTaxPayerEntity>, IInheritanceGiftTaxPayerDao
    {
        public InheritanceGiftTaxPayerDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Filters by InheritanceGiftVariantId. Every tax payer of that variant is returned, and a
        /// variant without any gives no rows.
        /// </summary>
        public IEnumerable<InheritanceGiftTaxPayer> GetItemsByInheritanceGiftVariant(int variantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the using block ends the context.
                return GetItems(context.InheritanceGiftTaxPayers.Where(e => e.InheritanceGiftVariantId == variantId));
            }
        }
    }
}
