using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeTaxPayerRepartitionIncomeDbDao : DaoBase<IncomeTaxPayerRepartitionIncome, IncomeTaxPayerRepartitionIncomeEntity>, IIncomeTaxPayerRepartitionIncomeDao
    {
        public IncomeTaxPayerRepartitionIncomeDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The taxPayerId argument is matched against IncomeTaxPayerId in the query. The list is
        /// filled while the context is open and is empty when nothing matches.
        /// </summary>
        public IEnumerable<IncomeTaxPayerRepartitionIncome> GetItemsByTaxPayer(int taxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeTaxPayerRepartitionIncome.Where(e => e.IncomeTaxPayerId == taxPayerId));
            }
        }
    }
}
