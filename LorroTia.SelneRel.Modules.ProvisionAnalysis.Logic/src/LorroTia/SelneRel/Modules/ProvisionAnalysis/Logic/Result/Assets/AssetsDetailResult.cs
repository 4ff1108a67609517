/*
 * Gathers the per-asset results of one record into three child lists exported as securities,
 * realestates and assetMiscellaneouses, each item under its singular tag.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets
{
    [Serializable]
    public class AssetsDetailResult : IBusinessResultObject
    {
        public AssetsDetailResult()
        {
            // All three collections start empty so callers can add to them directly; the public
            // setters can still replace them, including with null.
            SecurityResults = new Collection<AssetSecurityResult>();
            RealestateResults = new Collection<AssetRealestateResult>();
            MiscellaneousResults = new Collection<AssetMiscellaneousResult>();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableChildList("securities", "security")]
        public Collection<AssetSecurityResult> SecurityResults { get; set; }

        [ExportableChildList("realestates", "realestate")]
        public Collection<AssetRealestateResult> RealestateResults { get; set; }

        [ExportableChildList("assetMiscellaneouses", "assetMiscellaneous")]
        public Collection<AssetMiscellaneousResult> MiscellaneousResults { get; set; }
    }
}
