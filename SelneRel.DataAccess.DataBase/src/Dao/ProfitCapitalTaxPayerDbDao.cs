/*
 * Loads the tax payers of one profit/capital variant, mapping ProfitCapitalTaxPayerEntity rows to
 * ProfitCapitalTaxPayer objects. Their ids feed the domicile lookup, so a caller can walk from
 * variant to tax payer to domicile.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProfitCapitalTaxPayerDbDao: DaoBase<ProfitCapitalTaxPayer, ProfitCapitalTaxPayerEntity>, IProfitCapitalTaxPayerDao
    {
        public ProfitCapitalTaxPayerDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<ProfitCapitalTaxPayer> GetItemsByProfitCapitalVariantId(int profitCapitalVariantId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // A per-call context over the shared DbConnection filters the
                // ProfitCapitalTaxPayer set on ProfitCapitalVariantId and is disposed after
                // GetItems returns.
                return this.GetItems(db.ProfitCapitalTaxPayer.Where(profitCapitalTaxPayer => profitCapitalTaxPayer.ProfitCapitalVariantId == profitCapitalVariantId));
            }
        }
    }
}
