using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeTaxAtSource.V1;

/// <summary>
///     Object used to represent the results of the calculation of the source tax
/// </summary>
public class IncomeTaxAtSourceResultV1 : ResultBase<IncomeTaxAtSourceStatusCode>
{
    /// <summary>
    ///     Amount of taxes that should be paid at source, depends on the tariff and the gross wage of the employee
    /// </summary>
    public decimal Taxes { get; set; }

    /// <summary>
    ///     Name of the tariff, e.g. A, C, H0
    /// </summary>
    public string Tariff { get; set; }

    /// <summary>
    ///     The tax year used for the tax calculation. This will not always be the same has the requested year
    /// </summary>
    public int UsedTaxYear { get; set; }

    /// <summary>
    ///     True if the cantons has the option to make an annual adjustment.
    ///     That means, that the employer asks for a pro-rata tax certificate at the end of the year.
    ///     The tax authorities will calculate how much tax the employee really needs to pay and make a refund or let the
    ///     employer pay arrears.
    /// </summary>
    public bool AnnualAdjustment { get; set; }
}
