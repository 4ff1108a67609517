namespace TaxService.Core.Model.ProfitCapital.V2.Results;

/// <summary>
/// Capital-tax figures; amounts in CHF are rounded to 0.05 and rates and coefficients to 8
/// decimals, as each summary says. For example, 1234.567 becomes 1234.55 as an amount.
/// </summary>
public class CapitalTaxesResultV2
{
    /// <summary>
    /// in decimal, round 8
    /// </summary>
    public decimal CantonCoefficient { get; set; }

    /// <summary>
    /// in decimal, round 8
    /// </summary>
    public decimal MunicipalityCoefficient { get; set; }

    /// <summary>
    /// in decimal, round 8
    /// </summary>
    public decimal ParishCoefficient { get; set; }


    /// <summary>
    /// Impôt cant / cap impôt en CHF, ROUNDED 0.05
    /// </summary>
    public decimal CantonTax { get; set; }

    /// <summary>
    /// Impôt cant / cap impôt en CHF, ROUND 8
    /// </summary>
    public decimal CantonGrossTax { get; set; }

    /// <summary>
    /// Montant d'imputation / Cap impôt en CHF, ROUNDED 0.05
    /// </summary>
    public decimal CantonImputationAmount { get; set; }

    /// <summary>
    /// Taux cant base / cap impôt ROUNDED TO 8 digit after separator
    /// </summary>
    public decimal CantonRate { get; set; }

    /// <summary>
    /// to decimal, round 8
    /// Taux cant com égl / Cap impôt ROUNDED TO 8
    /// </summary>
    public decimal CantonMunicipalityParishRate { get; set; }

    /// <summary>
    /// Taux eff cant base / cap impôt ROUNDED TO 8
    /// </summary>
    public decimal CantonEffectiveRate { get; set; }

    /// <summary>
    /// Taux eff cant com égl / cap impôt ROUNDED TO 8
    /// </summary>
    public decimal CantonMunicipalityParishEffectiveRate { get; set; }

    /// <summary>
    /// impôt se canton - / Cap impôt en CHF, ROUNDED 0.05
    /// </summary>
    public decimal UnitaryTax { get; set; }

    /// <summary>
    /// Taux impôt SE / ROUNDED 8
    /// </summary>
    public decimal UnitaryTaxRate { get; set; }

    /// <summary>
    /// Taux eff SE /cap impôt / ROUNDED 8
    /// </summary>
    public decimal UnitaryEffectiveRate { get; set; }

    /// <summary>
    /// /ded part SE /cap impôt en CHF ROUNDED 8
    /// </summary>
    public decimal UnitaryParticipationDeduction { get; set; }

    /// <summary>
    /// Montant impôt communal en CHF ROUNDED 0.05
    /// </summary>
    public decimal MunicipalityTax { get; set; }

    /// <summary>
    /// impôt com avant coef ajustement en CHF ROUND 8
    /// </summary>
    public decimal MunicipalityGrossTax { get; set; }

    /// <summary>
    /// Montant d'imputation en CHF ROUNDED 0.05
    /// </summary>
    public decimal MunicipalityImputationAmount { get; set; }

    /// <summary>
    /// taux d'impôt de la commune / capital imposable ROUND 8 
    /// </summary>
    public decimal MunicipalityRate { get; set; }

    /// <summary>
    /// Taux eff com / Cap impôt / ROUNDED 8
    /// </summary>
    public decimal MunicipalityEffectiveRate { get; set; }

    /// <summary>
    /// Montant impôt paroissial en CHF ROUNDED 0.05
    /// </summary>
    public decimal ParishTax { get; set; }

    /// <summary>
    /// impôt par avant coef adaptation en CHF ROUNDED 0.05
    /// </summary>
    public decimal ParishGrossTax { get; set; }

    /// <summary>
    /// Montant d'imputation en CHF ROUNDED 0.05
    /// </summary>
    public decimal ParishImputationAmount { get; set; }

    /// <summary>
    /// Taux d'impôt de paroisse /cap impôt ROUND 8
    /// </summary>
    public decimal ParishRate { get; set; }

    /// <summary>
    /// Taux eff par / Cap impôt / ROUNDED 8
    /// </summary>
    public decimal ParishEffectiveRate { get; set; }

    /// <summary>
    /// impôts totaux en CHF ROUNDED TO 0.05
    /// </summary>
    public decimal TotalTaxes { get; set; }

    /// <summary>
    /// Imp min immeuble en CHF ROUNDED TO 0.05
    /// </summary>
    public decimal MinimalTaxRealEstate { get; set; }

    /// <summary>
    /// Imp min revenu brut en CHF ROUNDED TO 0.05
    /// </summary>
    public decimal MinimalTaxGrossIncome { get; set; }

    /// <summary>
    /// Imp min net en CHF ROUNDED TO 0.05
    /// </summary>
    public decimal MinimalTaxNet { get; set; }
}
