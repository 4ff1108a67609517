/*
 * Loads the taxable values stored under one profit/capital domicile, turning
 * ProfitCapitalTaxableValuesEntity rows into ProfitCapitalTaxableValue objects through the generic
 * DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalTaxableValuesDbDao : DaoBase<ProfitCapitalTaxableValue, ProfitCapitalTaxableValuesEntity>, IProfitCapitalTaxableValuesDao
    {
        public ProfitCapitalTaxableValuesDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalTaxableValue> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Only rows whose ProfitCapitalDomicileId equals the argument reach GetItems. The
                // lambda variable names a taxable-value row, and the context is disposed at the
                // end of the using block.
                return this.GetItems(db.ProfitCapitalTaxableValues.Where(profitCapitalDomicile => profitCapitalDomicile.ProfitCapitalDomicileId == profitCapitalDomicileId));
            }
        }
    }
}
