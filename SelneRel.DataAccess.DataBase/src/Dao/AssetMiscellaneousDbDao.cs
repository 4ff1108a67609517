/*
 * Reads and writes AssetMiscellaneous records via inherited DaoBase operations, plus a lookup of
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
    public class AssetMiscellaneousDbDao : DaoBase<AssetMiscellaneous, AssetMiscellaneousEntity>, IAssetMiscellaneousDao
    {
        public AssetMiscellaneousDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<AssetMiscellaneous> GetItemsByAssetDetailId(int assetDetailid)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems builds its list before returning, so the query runs before the context
                // is disposed; no match yields an empty list.
                return GetItems(context.AssetMiscellaneous.Where(ei => ei.AssetsDetailId == assetDetailid));
            }
        }
    }
}
