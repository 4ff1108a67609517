// ReSharper disable InconsistentNaming

using ECCBO = LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Represents a family and its taxpayer for a Providence Capital calculation.
/// </summary>
internal class FamilyTaxPayerInfo {
    #region Properties
    /// <summary>
    /// The family may be left null; nothing here requires it to be set.
    /// </summary>
    public ECCBO.Family Family { get; set; }

    /// <summary>
    /// Holds the taxpayer paired with the family above, set separately.
    /// </summary>
    public ECCBO.ProvidenceCapitalTaxPayer TaxPayer { get; set; }
    #endregion Properties
}
