namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    /// <summary>
    /// Whether an expected benefit is checked or put on hold.
    /// </summary>
    public enum BenefitResultStatusType
    {
        Active,
        OnHold
    }

    /// <summary>
    /// Whose benefit is expected: anybody's, the leading person's or the second person's.
    /// </summary>
    public enum RecipientType
    {
        None,
        Leading,
        Second
    }
}
