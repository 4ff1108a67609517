/*
 * Carries one municipality's combined income and asset tax results: identity fields, the two
 * nested result objects, totals split by canton, municipality, parish and federal level, and a
 * difference value. Every member is a plain auto-property, and nothing here computes or checks the
 * totals.
 */
using System;

namespace VelbeVik.Interface
{
	/// <summary>
	/// TaxesIncomeAssetsResults.
	/// </summary>
	[Serializable]
	public class TaxesIncomeAssetsResults
	{
		public String ShortnameCanton { get; set; }

		public String NameMunicipality { get; set; }

		public Int32 FsoNumber { get; set; }

		public Boolean IsCapital { get; set; }

		public TaxesIncomeResults TaxesIncome { get; set; }

		public TaxesAssetsResults TaxesAssets { get; set; }

		public Decimal TotalTaxes { get; set; }

		public Decimal TotalTaxesCantonMunicipalityParish { get; set; }

		public Decimal TotalTaxesCanton { get; set; }

		public Decimal TotalTaxesMunicipality { get; set; }

		public Decimal TotalTaxesParish { get; set; }

		public Decimal TotalTaxesFederal { get; set; }

		public Decimal DiffTaxes { get; set; }
	}
}
