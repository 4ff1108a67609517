/*
 * Reads the OASI-financing rows of a tax reform recorded under one profit/capital domicile,
 * mapping ProfitCapitalTaxReformOasiFinancingEntity rows to ProfitCapitalTaxReformOasiFinancing
 * objects through DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalTaxReformOasiFinancingDbDao : DaoBase<ProfitCapitalTaxReformOasiFinancing, ProfitCapitalTaxReformOasiFinancingEntity>, IProfitCapitalTaxReformOasiFinancingDao
    {
        public ProfitCapitalTaxReformOasiFinancingDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalTaxReformOasiFinancing> GetItemsByProfitCapitalDomicile(int profitCapitalDomicileId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // Like the domicile-data lookup, the name ends in Domicile but the argument is a
                // domicile id. It is compared with ProfitCapitalDomicileId on each financing row,
                // inside a context disposed once GetItems returns.
                return this.GetItems(db.ProfitCapitalTaxReformOasiFinancing.Where(profitCapitalDomicile => profitCapitalDomicile.ProfitCapitalDomicileId == profitCapitalDomicileId));
            }
        }
    }
}
