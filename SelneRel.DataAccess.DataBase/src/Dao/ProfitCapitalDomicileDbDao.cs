/*
 * Reads the profit/capital domicile records of one tax payer and converts
 * ProfitCapitalDomicileEntity rows into ProfitCapitalDomicile objects. Their ids are the key used
 * by the details, domicile-data, OASI-financing and taxable-value lookups.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalDomicileDbDao : DaoBase<ProfitCapitalDomicile, ProfitCapitalDomicileEntity>, IProfitCapitalDomicileDao
    {
        public ProfitCapitalDomicileDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalDomicile> GetItemsByProfitCapitalTaxPayerId(int profitCapitalTaxPayerId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The lambda variable is a domicile row despite its name. It passes when its
                // ProfitCapitalTaxPayerId equals the argument.
                return this.GetItems(db.ProfitCapitalDomicile.Where(profitCapitalTaxPayer => profitCapitalTaxPayer.ProfitCapitalTaxPayerId == profitCapitalTaxPayerId));
            }
        }
    }
}
