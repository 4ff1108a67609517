using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class InheritanceGiftTaxableValuesDbDao : DaoBase<InheritanceGiftTaxableValue, InheritanceGiftTaxableValueEntity>, IInheritanceGiftTaxableValueDao
    {
        public InheritanceGiftTaxableValuesDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Compared against InheritanceGiftDomicileId, the key that ties taxable values to one
        /// domicile record. An id with no values matches no rows.
        /// </summary>
        public IEnumerable<InheritanceGiftTaxableValue> GetItemsByInheritanceGiftDomicile(int domicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the unexecuted query before the context is disposed.
                return GetItems(context.InheritanceGiftTaxableValues.Where(e => e.InheritanceGiftDomicileId == domicileId));
            }
        }
    }
}
