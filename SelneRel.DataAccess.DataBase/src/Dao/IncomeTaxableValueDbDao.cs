using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeTaxableValueDbDao : DaoBase<IncomeTaxableValue, IncomeTaxableValueEntity>, IIncomeTaxableValueDao
    {
        public IncomeTaxableValueDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Taxable values are filtered by IncomeDomicileId in the database. The result is a filled
        /// list, which is empty when the domicile has none.
        /// </summary>
        public IEnumerable<IncomeTaxableValue> GetItemsByIncomeDomicile(int incomeDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeTaxableValues.Where(e => e.IncomeDomicileId == incomeDomicileId));
            }
        }
    }
}
