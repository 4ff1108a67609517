/*
 * Carries one municipality's computed real-estate tax output: canton and municipality amounts
 * split into base and additional tax with their rates, plus an overall tax, an overall rate and a
 * reference date.
 */
using System;

namespace VelbeVik.Interface
{
	[Serializable]
	public class TaxesRealEstateResults
	{
		public String Municipality { get; set; }

		public String ShortnameCanton { get; set; }

		public Int32 Fso { get; set; }

		public Decimal CantonTax { get; set; }

		public Decimal CantonAdditionalTax { get; set; }

		public Decimal CantonTaxRate { get; set; }

		public Decimal CantonAdditionalTaxRate { get; set; }

		public Decimal MunicipalityTax { get; set; }

		public Decimal MunicipalityAdditionalTax { get; set; }

		public Decimal MunicipalityTaxRate { get; set; }

		public Decimal MunicipalityAdditionalTaxRate { get; set; }

		public Decimal TotalTax { get; set; }

		public Decimal TotalTaxRate { get; set; }

		public DateTime ReferenceDate { get; set; }

		/// <summary>
		/// Leaves every decimal at zero, both strings null and ReferenceDate at DateTime.MinValue
		/// until they are set.
		/// </summary>
		public TaxesRealEstateResults()
		{
		}
	}
}
