using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateSaleDomicileDbDao : DaoBase<RealestateSaleDomicile, RealestateSaleDomicileEntity>, IRealestateSaleDomicileDao
    {
        public RealestateSaleDomicileDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every domicile of the taxpayer. Each id feeds the domicile data and taxable
        /// values loaders.
        /// </summary>
        public IEnumerable<RealestateSaleDomicile> GetItemsByRealestateSaleTaxPayer(int realestateSaleTaxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before disposal.
                return GetItems(context.RealestateSaleDomiciles.Where(e => e.RealestateSaleTaxPayerId == realestateSaleTaxPayerId));
            }
        }
    }
}
