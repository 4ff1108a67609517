using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeTaxPayerRepartitionAssetsDbDao : DaoBase<IncomeTaxPayerRepartitionAssets, IncomeTaxPayerRepartitionAssetsEntity>, IIncomeTaxPayerRepartitionAssetsDao
    {
        public IncomeTaxPayerRepartitionAssetsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The taxPayerId argument is compared with the IncomeTaxPayerId column. Matching rows are
        /// mapped into a list before disposal, which is empty without matches.
        /// </summary>
        public IEnumerable<IncomeTaxPayerRepartitionAssets> GetItemsByTaxPayer(int taxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeTaxPayerRepartitionAssets.Where(e => e.IncomeTaxPayerId == taxPayerId));
            }
        }
    }
}
