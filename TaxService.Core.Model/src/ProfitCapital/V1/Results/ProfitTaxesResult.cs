namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much a company  regarding profit
/// </summary>
public class ProfitTaxesResult
{
    /// <summary>
    ///     The profit federal tax amount
    /// </summary>
    public decimal ProfitFederalTax { get; set; }

    /// <summary>
    ///     The profit federal tax rate
    /// </summary>
    public decimal ProfitFederalRate { get; set; }

    /// <summary>
    ///     The profit federal tax effective rate
    /// </summary>
    public decimal ProfitFederalEffectiveRate { get; set; }

    /// <summary>
    ///     The federal participation deduction
    /// </summary>
    public decimal ProfitFederalParticipationDeduction { get; set; }

    /// <summary>
    ///     The total taxes for matters near the profit of the municipality and parish
    /// </summary>
    public decimal ProfitCantonMunicipalityTotalTax { get; set; }

    /// <summary>
    ///     The profit canton tax
    /// </summary>
    public decimal ProfitCantonTax { get; set; }

    /// <summary>
    ///    The rate profit canton
    /// </summary>
    public decimal ProfitCantonRate { get; set; }

    /// <summary>
    ///     The rate for matters near the municipality and parish profit
    /// </summary>
    public decimal ProfitCantonMunicipalityParishRate { get; set; }

    /// <summary>
    ///     The profit canton effective rate
    /// </summary>
    public decimal ProfitCantonEffectiveRate { get; set; }

    /// <summary>
    ///     The effective rate for the profit of the municipality and parish
    /// </summary>
    public decimal ProfitCantonMunicipalityParishEffectiveRate { get; set; }

    /// <summary>
    ///     The profit unitary tax
    /// </summary>
    public decimal ProfitUnitaryTax { get; set; }

    /// <summary>
    ///     The profit unitary tax rate
    /// </summary>
    public decimal ProfitUnitaryTaxRate { get; set; }

    /// <summary>
    ///     The profit unitary effective rate
    /// </summary>
    public decimal ProfitUnitaryEffectiveRate { get; set; }

    /// <summary>
    ///     The unitary participation deduction
    /// </summary>
    public decimal ProfitUnitaryParticipationDeduction { get; set; }

    /// <summary>
    ///     The profit municipality tax
    /// </summary>
    public decimal ProfitMunicipalityTax { get; set; }

    /// <summary>
    ///     The profit municipality rate
    /// </summary>
    public decimal ProfitMunicipalityRate { get; set; }

    /// <summary>
    ///     The effective rate of benefit of the municipality
    /// </summary>
    public decimal ProfitMunicipalityEffectiveRate { get; set; }

    /// <summary>
    ///     The profit of the parish tax
    /// </summary>
    public decimal ProfitParishTax { get; set; }

    /// <summary>
    ///     The profit of the parish rate
    /// </summary>
    public decimal ProfitParishRate { get; set; }

    /// <summary>
    ///     The effective rate of benefit of the parish
    /// </summary>
    public decimal ProfitParishEffectiveRate { get; set; }

    /// <summary>
    ///     The profit total taxes
    /// </summary>
    public decimal ProfitTotalTaxes { get; set; }

    /// <summary>
    ///     Marginal tax rate near the profit
    /// </summary>
    public decimal ProfitMarginalTaxRate { get; set; }
}
