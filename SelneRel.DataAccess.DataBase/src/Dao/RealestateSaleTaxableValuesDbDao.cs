using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class RealestateSaleTaxableValuesDbDao : DaoBase<RealestateSaleTaxableValue, RealestateSaleTaxableValueEntity>, IRealestateSaleTaxableValueDao
    {
        public RealestateSaleTaxableValuesDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Each returned row's id is what the investment loader takes as its argument.
        /// </summary>
        public IEnumerable<RealestateSaleTaxableValue> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.RealestateSaleTaxableValues.Where(e => e.RealestateSaleDomicileId == realestateSaleDomicileId));
            }
        }
    }
}
