namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     The base class to represent the ProfitCapitalBeforeTaxFromTariffDomicileFsoResult or the
///     ProfitCapitalBeforeTaxFromTariffDomicileResult classes. In addition to the
///     <see cref="ProfitCapitalBeforeTaxCityResult" />, the Rank and
///     DifferenceTotalToReferenceDomicile information is added
/// </summary>
public class ProfitCapitalBeforeTaxComparisonDomicileResultBase : ProfitCapitalBeforeTaxCityResult
{
    /// <summary>
    ///     Rank of this domicile concerning the ones being compared. This value could be null if the rank could not be computed
    /// </summary>
    public int? Rank { get; set; }

    /// <summary>
    ///     Difference between the total taxes of the domicile and the  reference domicile. This value could be null if the
    ///     reference domicile is missing or it is not possible to compare domiciles
    /// </summary>
    public decimal? DifferenceTotalToReferenceDomicile { get; set; }
}
