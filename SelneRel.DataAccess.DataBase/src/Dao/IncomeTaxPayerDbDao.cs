using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeTaxPayerDbDao : DaoBase<IncomeTaxPayer, IncomeTaxPayerEntity>, IIncomeTaxPayerDao
    {
        public IncomeTaxPayerDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Tax payers are selected by IncomeVariantId in the database. The mapped list outlives the
        /// context and is empty when the variant has none.
        /// </summary>
        public IEnumerable<IncomeTaxPayer> GetItemsByIncomeVariant(int incomeVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeTaxPayers.Where(e => e.IncomeVariantId == incomeVariantId));
            }
        }
    }
}
