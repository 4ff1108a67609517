using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList
{
    /// <summary>
    /// Container für eine Rankingzeile von Einkommen/Vermögen
    /// </summary>   
    public class IARankingRow : RankingRow
    {
        /// <summary>
        /// Kept in addition to the base class so the income and wealth specific values can be read
        /// without a cast.
        /// </summary>
        private readonly IARankingRowResult stepResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="IARankingRow"/> class.
        /// </summary>
        /// <param name="rankingStep">Einkommen-Vermögen spezifische Informationen</param>
        public IARankingRow(IARankingRowResult rankingStep)
            : base(rankingStep)
        {
            // The same object goes to the base class and is kept here; every property below reads
            // it live, so later changes to the result show through.
            stepResult = rankingStep;
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils aufgrund Steuerfreibetrag Kanton
        /// </summary>
        public decimal TaxAssetsCanton
        {
            // Canton share of the wealth tax relief.
            get { return stepResult.TaxAssetsCanton; }
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils aufgrund Steuerfreibetrag Kirche
        /// </summary>
        public decimal TaxAssetsChurch
        {
            get { return stepResult.TaxAssetsChurch; }
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils aufgrund Steuerfreibetrag Gemeinde
        /// </summary>
        public decimal TaxAssetsMunicipality
        {
            get { return stepResult.TaxAssetsMunicipality; }
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils aufgrund Steuerfreibetrag Kanton, Gemeinde und Pfarrei (aggregiert)
        /// </summary>
        public decimal TaxAssetsCantonMunicipalityParish
        {
            get { return stepResult.TaxAssetsCantonMunicipalityParish; }
        }

        /// <summary>
        /// Gibt die Gesamtentlastung des Vermögenssteueranteils aufgrund Steuerfreibeträge
        /// </summary>
        public decimal TaxAssetsTotal
        {
            // Total wealth tax relief over all levels.
            get { return stepResult.TaxAssetsTotal; }
        }

        /// <summary>
        /// Gibt die Entlastung des Einkommenssteueranteils kantonal aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxCanton
        {
            // Passed straight through; the separate income-specific cantonal value is
            // TaxIncomeCanton.
            get { return stepResult.TaxCanton; }
        }

        /// <summary>
        /// Gibt die Entlastung des Kirchensteueranteils aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxChurch
        {
            get { return stepResult.TaxChurch; }
        }

        /// <summary>
        /// Gibt die Entlastung des Einkommenssteueranteils Bund aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxFederation
        {
            get { return stepResult.TaxFederation; }
        }

        /// <summary>
        /// Gibt die Entlastung des Einkommenssteueranteils kantonal aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxIncomeCanton
        {
            // Income tax relief at canton level, read straight from the step result.
            get { return stepResult.TaxIncomeCanton; }
        }

        /// <summary>
        /// Gibt die Entlastung des Kirchensteueranteils aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxIncomeChurch
        {
            get { return stepResult.TaxIncomeChurch; }
        }

        /// <summary>
        /// Gibt die Entlastung des Einkommenssteueranteils Bund aufgrund Steuerfreibetrag
        /// </summary>
        public decimal TaxIncomeFederation
        {
            get { return stepResult.TaxIncomeFederation; }
        }

        /// <summary>
        /// Entlastung des Einkommenssteueranteils Gemeinde
        /// </summary>        
        public decimal TaxIncomeMunicipality
        {
            get { return stepResult.TaxIncomeMunicipality; }
        }

        /// <summary>
        /// Entlastung des Einkommenssteueranteils Kanton, Gemeinde und Pfarrei aggregiert
        /// </summary>        
        public decimal TaxIncomeCantonMunicipalityParish
        {
            get { return stepResult.TaxIncomeCantonMunicipalityParish; }
        }

        /// <summary>
        /// Entlastung des Einkommenssteueranteils gesamt
        /// </summary>        
        public decimal TaxIncomeTotal
        {
            // Total income tax relief over all levels.
            get { return stepResult.TaxIncomeTotal; }
        }

        /// <summary>
        /// Gibt die Grenzsteuersatz Einkommen
        /// </summary>
        public decimal MarginalTaxrateIncome
        {
            // Marginal income tax rate, returned exactly as the calculation produced it.
            get { return stepResult.MarginalTaxrateIncome; }
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils Gemeinde
        /// </summary>
        public decimal TaxMunicipality
        {
            get { return stepResult.TaxMunicipality; }
        }

        /// <summary>
        /// Gibt die Entlastung des Vermögenssteueranteils Kanton, Gemeinde und Pfarrei (aggregiert)
        /// </summary>
        public decimal TaxCantonMunicipalityParish
        {
            get { return stepResult.TaxCantonMunicipalityParish; }
        }

        /// <summary>
        /// Gibt die Grenzsteuersatz Vermögen
        /// </summary>
        public decimal MarginalTaxrateAssets
        {
            // Marginal wealth tax rate, passed through unscaled.
            get { return stepResult.MarginalTaxrateAssets; }
        }

        /// <summary>
        /// Steuerbares Einkommen kantonal
        /// </summary>
        public decimal TaxableCanton
        {
            // Taxable income at canton level for this ranking step.
            get { return stepResult.TaxableCanton; }
        }

        /// <summary>
        /// Steuerbares Vermögen
        /// </summary>
        public decimal TaxableAssets
        {
            get { return stepResult.TaxableAssets; }
        }

        /// <summary>
        /// Steuerbares Einkommen Bund
        /// </summary>
        public decimal TaxableFederation
        {
            // Taxable income at federal level, kept apart from the cantonal figure.
            get { return stepResult.TaxableFederation; }
        }
    }
}
