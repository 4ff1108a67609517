namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization
{
    /// <summary>
    /// The pair of texts a BooleanLocalizer shows for true and false.
    /// </summary>
    public enum EnumBooleanLocalizerType
    {
        YesNo,
        ExistingOffer
    }
}
