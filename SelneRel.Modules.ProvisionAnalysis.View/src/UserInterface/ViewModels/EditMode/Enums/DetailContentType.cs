namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums
{
    /// <summary>
    /// The page of a person's provision edit mode.
    /// </summary>
    public enum DetailContentType
    {
        EarnedIncome,
        FirstPillar,
        Lob,
        AccidenceInsurance,
        ThirdPillar,
        Assets
    }
}
