using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateSaleTaxPayerDbDao : DaoBase<RealestateSaleTaxPayer, RealestateSaleTaxPayerEntity>, IRealestateSaleTaxPayerDao
    {
        public RealestateSaleTaxPayerDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Sits between the variant and domicile levels. The argument is a sale variant id, and all
        /// matching taxpayers are returned.
        /// </summary>
        public IEnumerable<RealestateSaleTaxPayer> GetItemsByRealestateSaleVariant(int realestateSaleVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.RealestateSaleTaxPayers.Where(e => e.RealestateSaleVariantId == realestateSaleVariantId));
            }
        }
    }
}
