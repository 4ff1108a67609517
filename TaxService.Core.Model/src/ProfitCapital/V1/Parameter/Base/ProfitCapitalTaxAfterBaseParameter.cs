namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

/// <summary>
///     All common values to calculate how much tax a company pays
/// </summary>
public class ProfitCapitalTaxAfterBaseParameter : ProfitCapitalTaxBaseParameter
{
    /// <summary>
    ///     The profit near Fedin. 
    ///     This must be the profit after deducting any reserves in accordance with Article 62 of the StHG
    ///     (only applies to participations and profits from properties).
    /// </summary>
    public decimal? TaxableProfitFederation { get; set; }

    /// <summary>
    ///  The profit near cantonal and communal business taxes. 
    ///  This profit must be after deducting from the hidden capital interest and the notional interest. 
    ///  This profit must also be net of any reserves within the meaning of Art. 61 of the StHG
    ///  (only applies to participations - property profit <see cref="TaxableProfitAtSpecialRateCanton"/>).
    /// </summary>
    public decimal? TaxableProfitCanton { get; set; }

    /// <summary>
    ///   The taxable equity corresponding to the equity required after deduction of any reserves 
    ///   within the meaning of Art. 62 StHG (Art. 63 para. 1 StHG).
    /// </summary>
    public decimal? TaxableCapital { get; set; }

    /// <summary>
    ///     The participation deduction rate near the federation layer
    /// </summary>
    public decimal? ParticipationDeductionRateFederation { get; set; }

    /// <summary>
    ///     The deduction for participation calendar rate near the cantonal layer
    /// </summary>
    public decimal? ParticipationDeductionRateCanton { get; set; }

    /// <summary>
    ///     The deduction for participation calendar rate near the capital layer
    /// </summary>
    public decimal? ParticipationDeductionRateCapital { get; set; }
    
    /// <summary>
    ///     The profit with regular rate
    /// </summary>
    public decimal? TaxableProfitRegular { get; set; }
    
    /// <summary>
    ///     The profit at special rate
    /// </summary>
    public decimal? TaxableProfitAtSpecialRateCanton { get; set; }
}
