/*
 * Holds optional OxyPlot colors for chart series, one per tax kind, tax rate or person-specific
 * financial quantity, plus a Default entry. The class has no logic of its own: it only stores the
 * values that callers assign.
 */
using OxyPlot;

namespace LorroTia.SelneRel.Reporting.Graphics
{
	/// <summary>
	/// Every property is a nullable OxyColor that starts as null, so a palette created with new and
	/// never assigned carries no colors; callers distinguish an unset entry from a chosen color by
	/// checking HasValue.
	/// </summary>
	public class GraphicStyleColorPalette
	{
		public OxyColor? TaxCanton { get; set; }

		public OxyColor? TaxFederal { get; set; }

		public OxyColor? TaxMunicipality { get; set; }

		public OxyColor? TaxParish { get; set; }

		public OxyColor? MarginalTaxRate { get; set; }

		public OxyColor? InheritanceTaxCanton { get; set; }

		public OxyColor? SuccessionTaxCanton { get; set; }

		public OxyColor? TransferTaxCanton { get; set; }

		public OxyColor? InheritancTaxMunicipality { get; set; }

		public OxyColor? TransferTaxMunicipality { get; set; }

		public OxyColor? AvarageTaxRate { get; set; }

		/// <summary>
		/// Most person entries come in pairs, one named with PersonLeading and one with
		/// PersonSecond, so the two persons' series can be colored independently.
		/// </summary>
		public OxyColor? PersonLeadingInvestment { get; set; }

		public OxyColor? PersonSecondInvestment { get; set; }

		public OxyColor? PersonLeadingCapital { get; set; }

		public OxyColor? PersonSecondCapital { get; set; }

		public OxyColor? PersonLeadingReinvestmentCapital { get; set; }

		public OxyColor? PersonSecondReinvestmentCapital { get; set; }

		/// <summary>
		/// Default is an ordinary nullable property like the others; nothing in this class
		/// substitutes it when a specific entry is null.
		/// </summary>
		public OxyColor? Default { get; set; }

		public OxyColor? PersonLeadingFinance { get; set; }

		public OxyColor? PersonSecondFinance { get; set; }

		public OxyColor? PersonLeadingFinanceIncome { get; set; }

		public OxyColor? PersonSecondFinanceIncome { get; set; }

		public OxyColor? PersonLeadingFirstPillar { get; set; }

		public OxyColor? PersonSecondFirstPillar { get; set; }

		public OxyColor? PersonLeadingIncome { get; set; }

		public OxyColor? PersonSecondIncome { get; set; }

		public OxyColor? Need { get; set; }

		public OxyColor? PersonLeadingSecondPillar { get; set; }

		public OxyColor? PersonSecondSecondPillar { get; set; }

		public OxyColor? PersonLeadingThirdPillarExisting { get; set; }

		public OxyColor? PersonSecondThirdPillarExisting { get; set; }

		public OxyColor? PersonLeadingThirdPillarPlanned { get; set; }

		public OxyColor? PersonSecondThirdPillarPlanned { get; set; }

		public OxyColor? PersonLeadingWageContinuation { get; set; }

		public OxyColor? PersonSecondWageContinuation { get; set; }

		public OxyColor? PersonLeading { get; set; }

		public OxyColor? PersonSecond { get; set; }
	}
}
