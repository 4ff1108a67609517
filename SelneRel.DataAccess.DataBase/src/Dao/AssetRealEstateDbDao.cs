/*
 * Reads and writes AssetRealEstate records via inherited DaoBase operations, plus a lookup of
 * every record linked to one assets detail.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class AssetRealEstateDbDao : DaoBase<AssetRealEstate, AssetRealEstateEntity>, IAssetRealEstateDao
    {
        public AssetRealEstateDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<AssetRealEstate> GetItemsByAssetDetailId(int assetDetailid)
        {
            // Each call opens its own context on the shared connection and disposes it once the
            // mapped list has been returned.
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.AssetRealEstate.Where(ei => ei.AssetsDetailId == assetDetailid));
            }
        }
    }
}
