/*
 * Adds to IDao a listing of AssetRealEstate items that belong to one AssetsDetail id.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IAssetRealEstateDao : IDao<AssetRealEstate>
    {
        IEnumerable<AssetRealEstate> GetItemsByAssetDetailId(int assetDetailid);
    }
}
