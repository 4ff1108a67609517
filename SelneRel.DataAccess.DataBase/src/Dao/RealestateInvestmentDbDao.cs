using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateInvestmentDbDao : DaoBase<RealestateInvestment, RealestateInvestmentEntity>, IRealestateInvestmentDao
    {
        public RealestateInvestmentDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// The argument is compared with RealestateSaleTaxableValueId, so it must be an id from the
        /// sale taxable values loader.
        /// </summary>
        public IEnumerable<RealestateInvestment> GetItemsByRealestateTaxableValues(int realestateTaxableValuesId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems, before disposal.
                return GetItems(context.RealestateInvestments.Where(e => e.RealestateSaleTaxableValueId == realestateTaxableValuesId));
            }
        }
    }
}
