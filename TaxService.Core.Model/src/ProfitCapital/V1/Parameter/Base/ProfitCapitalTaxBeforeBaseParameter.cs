namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

/// <summary>
///     All common values to calculate how much tax a company pays
/// </summary>
public class ProfitCapitalTaxBeforeBaseParameter : ProfitCapitalTaxBaseParameter
{
    /// <summary>
    ///     The profit near Fedin. This must be the economic profit in accordance with Article 58 of the StHG.
    /// </summary>
    public decimal? ProfitFederation { get; set; }

    /// <summary>
    ///     The profit near cantonal and communal business taxes. This profit must be after deducting from the hidden capital
    ///     interest and the notional interest (Art.56 lit.h StHG)
    /// </summary>
    public decimal? ProfitCanton { get; set; }

    /// <summary>
    ///     The taxable equity in accordance with Art. 57 StHG
    /// </summary>
    public decimal? Capital { get; set; }

    /// <summary>
    ///     The participation deduction in CCF near the federation layer that the company has not yet been granted.
    ///     The value can be found in the 'Zusammenstellung Beteiligungsabzuege/ TarifAusz_BA' in
    ///     the 'Detailauswertung der Steuerberechnung'
    /// </summary>
    public decimal? NetParticipationDeductionFederation { get; set; }

    /// <summary>
    ///     The participation deduction in CCF near the cantonal layer that the company has not yet been granted.
    ///     The value can be found in the 'Zusammenstellung Beteiligungsabzuege/ TarifAusz_BA' in
    ///     the 'Detailauswertung der Steuerberechnung'
    /// </summary>
    public decimal? NetParticipationDeductionCanton { get; set; }

    /// <summary>
    ///     The participation deduction in CCF near the capital layer that the company has not yet been granted.
    ///     The value can be found in the 'Zusammenstellung Beteiligungsabzuege/ TarifAusz_BA' in
    ///     the 'Detailauswertung der Steuerberechnung'
    /// </summary>
    public decimal? NetParticipationDeductionCapital { get; set; }

    /// <summary>
    ///     The value of real estate. This profit must be after deducting from the hidden capital interest and the notional
    ///     interest (Art.56 lit.h StHG)
    /// </summary>
    public decimal? CapitalRealestates { get; set; }

    /// <summary>
    ///     The profit of real estate near cantonal and communal business taxes
    /// </summary>
    public decimal? ProfitRealestatesCanton { get; set; }

    /// <summary>
    ///     The profit of real estate near Federation
    /// </summary>
    public decimal? ProfitRealestatesFederation { get; set; }

    /// <summary>
    ///     The profit with special rate
    /// </summary>
    public decimal? ProfitAtSpecialRateCanton { get; set; }
}
