using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	/// <summary>
	/// Taxable income and assets kept apart for canton and federal. A nullable federal value can be
	/// absent where the canton value is always present.
	/// </summary>
	[Serializable]
	public class DetailAssetsResult : ResultBase
	{
		/// <summary>
		/// Kosten Kanton
		/// </summary>
		[ExportableValue("costsCanton")]
		public decimal CostsCanton { get; set; }

		/// <summary>
		/// Kosten Bund
		/// </summary>
		[ExportableValue("costsFederal")]
		public decimal? CostsFederal { get; set; }

		/// <summary>
		/// Zinsen Sparguthaben
		/// </summary>
		[ExportableValue("savingInterests")]
		public decimal SavingInterests { get; set; }

		/// <summary>
		/// Steuerbares Vermögen
		/// </summary>
		[ExportableValue("assets")]
		public decimal Asset { get; set; }
		
		/// <summary>
		/// Steuerbares Einkommen Kanton
		/// </summary>
		[ExportableValue("incomeCanton")]
		public decimal IncomeCanton { get; set; }

		/// <summary>
		/// Steuerbares Einkommen Bund
		/// </summary>
		[ExportableValue("incomeFederal")]
		public decimal IncomeFederal { get; set; }

		/// <summary>
		/// Reduziertes steuerbares Einkommen Kanton
		/// </summary>
		[ExportableValue("incomeReducedCanton")]
		public decimal IncomeReducedCanton { get; set; }

        /// <summary>
        /// Reduced federal income; unlike IncomeFederal this one has no doc summary, but the two
        /// form a pair.
        /// </summary>
        [ExportableValue("incomeReducedFederal")]
        public decimal IncomeReducedFederal { get; set; }

        /// <summary>
        /// Reduziertes steuerbares Vermögen
        /// </summary>
        [ExportableValue("assetsReduced")]
		public decimal AssetReduced { get; set; }

		/// <summary>
		/// Flags partial taxation for income and for assets separately, since either can apply
		/// without the other.
		/// </summary>
		[ExportableValue("partialTaxationIncome")]
		public bool PartialTaxationIncome { get; set; }

		[ExportableValue("partialTaxationAssets")]
		public bool PartialTaxationAssets { get; set; }

        /// <summary>
        /// Export key and property name differ in word order; exports read the key.
        /// </summary>
        [ExportableValue("assetIncomeReducedTaxation")]
        public bool AssetIncomeReducedTaxation { get; set; }

        /// <summary>
        /// Privilegierter, steuerbarer Anteil der Ausschütttung bei Wegzug
        /// </summary>
        [ExportableValue("privilegedDividend")]
        public decimal PrivilegedDividend { get; set; }
    }
}
