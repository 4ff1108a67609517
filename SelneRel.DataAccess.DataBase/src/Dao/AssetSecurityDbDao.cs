/*
 * Reads and writes AssetSecurity records via inherited DaoBase operations, plus a lookup of every
 * record linked to one assets detail.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class AssetSecurityDbDao : DaoBase<AssetSecurity, AssetSecurityEntity>, IAssetSecurityDao
    {
        public AssetSecurityDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<AssetSecurity> GetItemsByAssetDetailId(int assetDetailid)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // Filters on equality with AssetsDetailId; GetItems then maps the matching
                // entities one by one into new AssetSecurity objects with the base Mapper.
                return GetItems(context.AssetSecurity.Where(ei => ei.AssetsDetailId == assetDetailid));
            }
        }
    }
}
