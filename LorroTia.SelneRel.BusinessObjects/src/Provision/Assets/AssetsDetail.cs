/*
 * Collects one provision's assets, found by ProvisionId, into three child lists: real estates,
 * securities and miscellaneous assets. Each list is exported with a plural list name and a
 * singular item name.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
    [Serializable]
    public class AssetsDetail : IBusinessObject
    {
        public AssetsDetail()
        {
            // All three lists start empty, so an AssetsDetail with no assets still has non-null
            // collections.
            RealEstates = new Collection<AssetRealEstate>();
            Securities = new Collection<AssetSecurity>();
            AssetsMiscellaneous = new Collection<AssetMiscellaneous>();
        }
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int ProvisionId { get; set; }
        [ExportableChildList("realestates", "realestate")]
        public Collection<AssetRealEstate> RealEstates { get; set; }
        [ExportableChildList("securities", "security")]
        public Collection<AssetSecurity> Securities { get; set; }
        [ExportableChildList("assetMiscellaneouses", "assetMiscellaneous")]
        public Collection<AssetMiscellaneous> AssetsMiscellaneous { get; set; }
    }
}
