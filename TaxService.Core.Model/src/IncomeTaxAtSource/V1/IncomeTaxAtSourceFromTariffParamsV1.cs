using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeTaxAtSource.V1;

/// <summary>
///  Object use to get the End Tariff taxes
/// </summary>
public class IncomeTaxAtSourceFromTariffParamsV1
{
    /// <summary>
    ///     Year for which the tax should be calculated.
    /// </summary>
    /// <remarks>The taxation for all years before 2020 is proofread. For the current year and two years into the future interpolation is switched on. For all other years the query is rejected.</remarks>
    public int? Year { get; set; }

    /// <summary>
    ///     Abbreviation of the cantonal name
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     The Tariff.
    /// </summary>
    /// <example>A</example>
    /// <example>G</example>
    /// <example>NQ</example>
    /// <example>RO</example>
    /// <example>ZS</example>
    [Required(AllowEmptyStrings = false)]
    public string Tariff { get; set; }

    /// <summary>
    ///     Gross monthly salary of the employee in CHF.
    /// </summary>
    [Required]
    public decimal GrossWages { get; set; }
}
