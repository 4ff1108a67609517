using System.Windows.Media;

using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
using System.Globalization;
using System.Windows;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    using Resources = LorroTia.SelneRel.Modules.InheritanceGift.View.Properties.Resources;

	/// <summary>
	/// Tooltip data for one ranked municipality, compared against a reference municipality; every
	/// amount is null until a row result has been set.
	/// </summary>
	public class IGMapToolTipViewModel : RankingMapToolTipViewModel<IGRankingParameter, IGRankingResult, IGRankingRowResult>
	{
		private IGRankingRowResult rowResult;
		private IGRankingRowResult referenceRowResult;
		private IGRankingParameter parameter;

		/// <summary>
		/// Only stores the three values and raises no change notifications, so bound views see the
		/// new data only after a later property-changed pass.
		/// </summary>
		public override void SetDataPreventPropertyChanged(IGRankingParameter newParameter, IGRankingResult result, IGRankingRowResult newRowResult, IGRankingRowResult newReferenceRowResult)
		{
			parameter = newParameter;
			rowResult = newRowResult;
			referenceRowResult = newReferenceRowResult;
		}

		/// <summary>
		/// Gets the current canton.
		/// </summary>
		/// <value>The current canton.</value>
		public BusinessObjects.CantonType? Canton => rowResult?.CantonType;

		/// <summary>
		/// Gets the current municipality name.
		/// </summary>
		/// <value>The municipality description.</value>
		public string DomicileDescription
			=> rowResult != null ? string.Format(CultureInfo.CurrentCulture, Resources.RankingMapToolTipDescription, rowResult.Municipality, rowResult.CantonType) : null;

		/// <summary>
		/// Gets the current amount of canton taxes.
		/// </summary>
		/// <value>The amount of canton taxes.</value>
		public decimal? TaxCanton => rowResult != null ? rowResult.InheritanceTaxCanton + rowResult.TransferTaxCanton + rowResult.SuccessionTax : (decimal?)null;

		/// <summary>
		/// Gets the current amount of municipality taxes.
		/// </summary>
		/// <value>The amount of municipality taxes.</value>
		public decimal? TaxMunicipality => rowResult != null ? rowResult.InheritanceTaxMunicipality + rowResult.TransferTaxMunicipality : (decimal?)null;

		/// <summary>
		/// Gets the current amount of total taxes.
		/// </summary>
		/// <value>The amount of total taxes.</value>
		public decimal? TaxTotal => rowResult?.TotalTax;

		/// <summary>
		/// Gets the current difference amount of total taxes.
		/// </summary>
		/// <value>The difference amount of total taxes.</value>
		public decimal? TaxTotalDifference => rowResult != null && referenceRowResult != null ? rowResult.TotalTax - referenceRowResult.TotalTax : (decimal?)null;

		/// <summary>
		/// Gets the difference description of total taxes.
		/// </summary>
		/// <value>The difference amount description of total taxes.</value>
		public string TaxTotalDifferenceDescription => referenceRowResult != null ? string.Format(CultureInfo.CurrentCulture, Resources.RankingMapToolTipDifference,
			referenceRowResult.Municipality, referenceRowResult.CantonType) : null;

		/// <summary>
		/// Gets the difference color brush.
		/// </summary>
		/// <value>The difference color brush.</value>
		public Brush DifferenceColor
		{
			get
			{
				// Without a reference or a row there is no difference, so the colour stays neutral
				// rather than suggesting more or less tax.
				if (!TaxTotalDifference.HasValue) return NeutralTaxColorBrush;

				if (TaxTotalDifference.Value > 0) return MoreTaxColorBrush;
				if (TaxTotalDifference.Value < 0) return LessTaxColorBrush;

				// Equal totals also fall back to neutral.
				return NeutralTaxColorBrush;
			}
		}

		/// <summary>
		/// True when either the row or the reference is missing, because the difference values
		/// cannot be shown without both.
		/// </summary>
		public bool HasEmptyDataContext => rowResult == null || referenceRowResult == null;
	}
}
