namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Enums
{
    /// <summary>
    /// The statistics operation ids the module logs its use under (the income and asset
    /// calculator's range 1000).
    /// </summary>
    public enum UsageType
    {
        ModuleView = 1000,
        IncomeAssetRankingList = 1001,
        IncomeAssetProgression = 1003
    }
}
