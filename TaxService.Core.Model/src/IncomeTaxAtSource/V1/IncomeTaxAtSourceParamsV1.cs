using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeTaxAtSource.V1;

/// <summary>
///     Necessary values to calculate how much tax at source an employee should pay
/// </summary>
public class IncomeTaxAtSourceParamsV1
{
    /// <summary>
    ///     Year for which the tax should be calculated.
    /// </summary>
    /// <remarks>The taxation for all years before 2020 is proofread. For the current year and two years into the future interpolation is switched on. For all other years the query is rejected.</remarks>
    public int? Year { get; set; }

    /// <summary>
    ///     The canton where the employee is living.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     Marital status of the employee.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public Partnership Partnership { get; set; }

    /// <summary>
    ///     Number of children or other dependents for which the employee gets child allowance.
    /// </summary>
    /// <remarks>
    ///     In many cantons the number of children or other dependents have an impact on the calculation on the tax at
    ///     source.
    /// </remarks>
    public int? NumChildren { get; set; }

    /// <summary>
    ///     The denomination which is important in some cantons.
    /// </summary>
    public Denomination? Denomination { get; set; }

    /// <summary>
    ///     Indicates if the spouse of the employee also makes substantial income.
    /// </summary>
    /// <remarks>This value is only taken into account when cantons have the so-called annual adjustment.</remarks>
    public bool? IsDoubleEarner { get; set; }

    /// <summary>
    ///     Indicates if the employee needs a second job to get a satisfying salary.
    /// </summary>
    /// <remarks>This value is not taken into account when cantons have the so-called annual adjustment.</remarks>
    public bool? IsSecondaryJob { get; set; }

    /// <summary>
    ///     Indicates if a simplified book keeping is used.
    /// </summary>
    /// <remarks>This value is taken only into account in Geneva.</remarks>
    public bool? IsSimplified { get; set; }

    /// <summary>
    ///     If the employee is a cross-border commuter this value identifies the country the employee commutes from.
    /// </summary>
    public CrossBorderCommuterOrigin? CrossBorderCommuterCountry { get; set; }

    /// <summary>
    ///     Gross monthly salary of the employee in CHF.
    /// </summary>
    [Required]
    public decimal GrossWages { get; set; }

}
