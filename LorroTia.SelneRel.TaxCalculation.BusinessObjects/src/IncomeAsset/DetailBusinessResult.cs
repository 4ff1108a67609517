using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	/// <summary>
	/// Business assets and profit. The canton profit is always set, while the federal profit is
	/// nullable and can be absent.
	/// </summary>
	[Serializable]
	public class DetailBusinessResult : ResultBase
	{
        /// <summary>
        /// Steuerbares Geschäftsvermögen
        /// </summary>
        [ExportableValue("assets")]
        public decimal Assets { get; set; }

		/// <summary>
		/// Steuerbarer Geschäftsertrag Kanton
		/// </summary>
		[ExportableValue("profitCanton")]
		public decimal ProfitCanton { get; set; }

		/// <summary>
		/// Steuerbares Fremdkapital
		/// </summary>
		[ExportableValue("outsideCapital")]
		public decimal OutsideCapital { get; set; }

		/// <summary>
		/// Steuerbarer Geschäftsertrag Bund
		/// </summary>
		[ExportableValue("profitFederal")]
        public decimal? ProfitFederal { get; set; }

		/// <summary>
		/// Abgetrenntes Vermögen aus Personen. Ges.
		/// </summary>
		[ExportableValue("separateAssetsCollectif")]
		public decimal SeparateAssetsCollectif { get; set; }

        /// <summary>
        /// Steuerperiode
        /// </summary>
        [ExportableValue("taxPeriod")]
        public int PeriodLength { get; set; }

        /// <summary>
        /// Details Aufteilung Geschäftsvermögen
        /// </summary>
        public DetailBusinessRepartitionAssetsResult RepartitionAssets { get; set; }

        /// <summary>
        /// Details Aufteilung Geschäftsertrag
        /// </summary>
        public DetailBusinessRepartitionIncomeResult RepartitionIncome { get; set; }

        /// <summary>
        /// Eigenkapitalrendite
        /// </summary>
        public decimal RateOfReturnOnEquity { get; set; }
    }
}
