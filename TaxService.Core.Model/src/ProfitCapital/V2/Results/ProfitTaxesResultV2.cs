namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    /// <summary>
    /// Profit-tax figures; amounts are in CHF rounded to 0.05, rates to 8 decimals, and effective
    /// rates are in percent.
    /// </summary>
    public class ProfitTaxesResultV2
    {
        /// <summary>
        /// to decimal, round 8
        /// </summary>
        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// to decimal, round 8
        /// </summary>
        public decimal MunicipalityCoefficient { get; set; }

        /// <summary>
        /// to decimal, round 8
        /// </summary>
        public decimal ParishCoefficient { get; set; }

        /// <summary>
        /// Montant impôt fédéral en CHF
        /// ROUNDED TO 0.05
        /// </summary>
        public decimal FederalTax { get; set; }

        /// <summary>
        /// Taux ordinaire fédéral en unités de base
        /// ROUND TO 8
        /// </summary>
        public decimal FederalRate { get; set; }

        /// <summary>
        /// Taux Eff fédéral en %
        /// ROUND TO 8
        /// </summary>
        public decimal FederalEffectiveRate { get; set; }

        /// <summary>
        /// 'Ded part fédéral en CHF
        /// ROUNDED TO 0.05
        /// </summary>
        public decimal FederalParticipationDeduction { get; set; }

        /// <summary>
        /// Montant cant com em en CHF
        /// ROUNDED TO 0.05
        /// </summary>
        public decimal CantonMunicipalityTotalTax { get; set; }

        /// <summary>
        /// Montant impôt cant en CHF
        /// ROUNDED 0.05
        /// </summary>
        public decimal CantonTax { get; set; }

        /// <summary>
        /// Taux ordinaire cantonal en u.b.
        /// ROUND 8
        /// </summary>
        public decimal CantonRate { get; set; }

        /// <summary>
        /// Taux cant com él en u.b.
        /// ROUND 8
        /// </summary>
        public decimal CantonMunicipalityParishRate { get; set; }

        /// <summary>
        ///  Taux eff cant en %
        ///  ROUND 8
        /// </summary>
        public decimal CantonEffectiveRate { get; set; }

        /// <summary>
        /// 'Taux eff cant com él en %
        /// ROUND 8
        /// </summary>
        public decimal CantonMunicipalityParishEffectiveRate { get; set; }

        /// <summary>
        /// Montant impôt SE en CHF
        /// ROUNDED 0.05
        /// </summary>
        public decimal UnitaryTax { get; set; }

        /// <summary>
        /// Taux impôt SE en unités de base
        /// ROUND 8
        /// </summary>
        public decimal UnitaryTaxRate { get; set; }

        /// <summary>
        /// Taux eff SE en %
        /// ROUND 8
        /// </summary>
        public decimal UnitaryEffectiveRate { get; set; }

        /// <summary>
        /// Déd part SE en CHF
        /// ROUND 8
        /// </summary>
        public decimal UnitaryParticipationDeduction { get; set; }

        /// <summary>
        /// Montant impôt communal en CHF
        /// ROUNDED 0.05
        /// </summary>
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// Taux ordinaire communal en u.b.
        /// ROUND 8
        /// </summary>
        public decimal MunicipalityRate { get; set; }

        /// <summary>
        /// Taux eff com en %
        /// ROUND 8
        /// </summary>
        public decimal MunicipalityEffectiveRate { get; set; }

        /// <summary>
        /// Montant impôt paroissial en CHF
        /// ROUNDED 0.05
        /// </summary>
        public decimal ParishTax { get; set; }

        /// <summary>
        /// Taux ordinaire paroissial u.b.
        /// ROUND 8
        /// </summary>
        public decimal ParishRate { get; set; }

        /// <summary>
        /// Taux eff paroisse en %
        /// ROUND 8
        /// </summary>
        public decimal ParishEffectiveRate { get; set; }

        /// <summary>
        /// Impôts totaux en CHF
        /// ROUNDED 0.05
        /// </summary>
        public decimal TotalTaxes { get; set; }
    }
}
