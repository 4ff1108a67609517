namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Enums
{
    /// <summary>
    /// What activating the module opens: the calculator, the ranking list or the progression.
    /// </summary>
    public enum ActivationMode
    {
        TaxCalculator,
        RankingList,
        Progression
    }
}
