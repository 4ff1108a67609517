/*
 * Holds the expected asset figures of a test case. It has three result lists for securities, real
 * estate and miscellaneous assets, each created empty by the constructor so callers can add to
 * them without a null check. It also has nullable totals for assets and for yearly income.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    [Serializable]
    public class AssetDetailTest
    {
        public AssetDetailTest()
        {
            SecurityResults = new Collection<AssetSecurityResult>();
            RealestateResults = new Collection<AssetRealestateResult>();
            MiscellaneousResults = new Collection<AssetMiscellaneousResult>();
        }

        public Collection<AssetSecurityResult> SecurityResults { get; set; }
        public Collection<AssetRealestateResult> RealestateResults { get; set; }
        public Collection<AssetMiscellaneousResult> MiscellaneousResults { get; set; }
        public decimal? AssetTotal { get; set; }
        public decimal? YearlyIncomeTotal { get; set; }
    }
}
