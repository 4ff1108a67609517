namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View
{
    /// <summary>
    /// The view the module shows when it is activated from its menu.
    /// </summary>
    public enum ActivationMode
    {
        TaxCalculator,
        RankingList,
        Progression
    }
}
