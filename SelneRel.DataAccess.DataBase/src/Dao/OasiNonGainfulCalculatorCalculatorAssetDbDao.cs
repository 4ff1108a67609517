/*
 * Fetches the asset rows attached to one non-gainful OASI calculator and maps
 * OasiNonGainfulCalculatorAssetEntity records to OasiNonGainfulAsset objects through the generic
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
    public class OasiNonGainfulCalculatorCalculatorAssetDbDao : DaoBase<OasiNonGainfulAsset, OasiNonGainfulCalculatorAssetEntity>, IOasiNonGainfulCalculatorAssetDao
    {
        public OasiNonGainfulCalculatorCalculatorAssetDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<OasiNonGainfulAsset> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The argument oasiNonGainfulId is compared with OasiNonGainfulCalculatorId on the
                // OasiNonGainfulAssets set. The context created above lives only until the using
                // block exits after GetItems.
                return this.GetItems(db.OasiNonGainfulAssets.Where(onga => onga.OasiNonGainfulCalculatorId == oasiNonGainfulId));
            }
        }
    }
}
