namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Enums
{
    /// <summary>
    /// The section of a domicile the edit mode opens.
    /// </summary>
    public enum EditMode
    {
        Purchase,
        Pensions,
        Pillar,
        Various,
        ThirdPartyChildCares,
        RealEstates,
        Businesses,
        Assets,
        Debts,
        Corrections,
        SocialDeductions
    }
}
