/*
 * Fetches the pension rows attached to one non-gainful OASI calculator, mapping
 * OasiNonGainfulCalculatorPensionEntity records to OasiNonGainfulPension objects through the
 * generic DaoBase.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class OasiNonGainfulCalculatorCalculatorPensionDbDao : DaoBase<OasiNonGainfulPension, OasiNonGainfulCalculatorPensionEntity>, IOasiNonGainfulCalculatorPensionDao
    {
        public OasiNonGainfulCalculatorCalculatorPensionDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiNonGainfulPension> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The query uses the OasiNonGainfulPension set and matches
                // OasiNonGainfulCalculatorId against oasiNonGainfulId. The per-call context is
                // disposed as soon as GetItems has returned.
                return this.GetItems(db.OasiNonGainfulPension.Where(ongp => ongp.OasiNonGainfulCalculatorId == oasiNonGainfulId));
            }
        }
    }
}
