using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

/// <summary>
/// Represents a mapping between <see cref="Employment"/> and <see cref="Benefit"/>
/// </summary>
internal class EmploymentBenefit
{
    /// <summary>
    /// Gets or sets the benefit.
    /// </summary>
    /// <value>
    /// The <see cref="Benefit"/>.
    /// </value>
    public Benefit Benefit { get; set; }

    /// <summary>
    /// Gets or sets the employment.
    /// </summary>
    /// <value>
    /// The <see cref="Employment"/>.
    /// </value>
    public Employment Employment { get; set; }
    /// <summary>
    /// Neither argument is checked, so null values are stored as given.
    /// </summary>
    public EmploymentBenefit(Employment employment, Benefit benefit)
    {
        Employment = employment;
        Benefit = benefit;
    }
}
