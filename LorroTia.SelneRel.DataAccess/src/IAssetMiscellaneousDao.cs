/*
 * Adds to IDao a listing of AssetMiscellaneous items that belong to one AssetsDetail id.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IAssetMiscellaneousDao : IDao<AssetMiscellaneous>
    {
        IEnumerable<AssetMiscellaneous> GetItemsByAssetDetailId(int assetDetailid);
    }
}
