/*
 * Turns a capital ranking result into grid rows, grid columns and a text header for Excel export.
 * GetRankingRows wraps each step result in a ProvidenceCapitalRankingRow and orders the rows by
 * total tax. GetColumns binds numeric columns to that row type's properties by name.
 * GetExcelExportHeaderText writes the calculation inputs as lines whose fields are joined by the
 * culture's list separator. All three read the Result held by the base class.
 */
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    using Resources = LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties.Resources;

    public class ProvidenceCapitalRankingDataTableViewModel : RankingDataTableViewModelBase<ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult, ProvidenceCapitalRankingRow>
    {
        /// <summary>
        /// Each localizer turns one enum value from the result into display text for the export
        /// header, and one instance of each is reused on every call.
        /// </summary>
        private readonly GenderTypeLocalizer genderTypeLocalizer = new GenderTypeLocalizer();
        private readonly PartnershipTypeLocalizer partnershipTypeLocalizer = new PartnershipTypeLocalizer();
        private readonly DenominationTypeLocalizer denominationTypeLocalizer = new DenominationTypeLocalizer();
		/// <summary>
		/// Read once, when the view model is built, so the header keeps that culture's separator
		/// even if the current culture changes later. Numbers are formatted with
		/// CultureInfo.CurrentCulture as it stands when the header is made.
		/// </summary>
		private readonly string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
		private readonly TariffTypeLocalizer tariffTypeLocalizer = new TariffTypeLocalizer();

		public ProvidenceCapitalRankingDataTableViewModel(Messenger messenger) : base(messenger)
        {
        }

        protected override ObservableCollection<ProvidenceCapitalRankingRow> GetRankingRows()
        {
            var rows = new ObservableCollection<ProvidenceCapitalRankingRow>();
            // Rows are ordered by TotalTax, lowest first, and OrderBy is stable, so steps with
            // equal totals keep their original order. For example, totals 5000, 3000 and 4000
            // become rows 3000, 4000, 5000.
            Result.StepResults.OrderBy(sr => sr.TotalTax).Select(step => new ProvidenceCapitalRankingRow(step)).ForEach(rows.Add);

            return rows;
        }

        protected override ObservableCollection<GridColumn> GetColumns(int startColumnIndex)
        {
	        // One settings instance is shared by every column. The mask shows no decimal places
	        // and always at least one digit, so a zero tax still appears as 0.
	        TextEditSettings columnSettings = CreateEditSettings(MaskType.Numeric, "###,###,##0", EditSettingsHorizontalAlignment.Right);

	        var columns = new ObservableCollection<GridColumn>();

            // Property names are taken from lambda expressions rather than string literals, so
            // renaming a row property keeps the binding in step. A post-increment passes the
            // current index and then advances it.
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxFederation, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxFederation), startColumnIndex++, columnSettings));

            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCanton, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxCanton), startColumnIndex, columnSettings));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCantonMunicipality, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxCantonMunicipality), startColumnIndex++, columnSettings));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCantonParish, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxCantonParish), startColumnIndex++, columnSettings));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCantonParishLeading, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxCantonParishLeading), startColumnIndex++, columnSettings, false));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCantonParishSecond, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxCantonParishSecond), startColumnIndex++, columnSettings, false));

            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxTotalCantonMunicipalityParish, PropertyHelper<ProvidenceCapitalRankingRow>.GetPropertyName(p => p.TaxTotalCantonMunicipalityParish), startColumnIndex, columnSettings, false));

            return columns;
        }

        public override string GetExcelExportHeaderText()
        {
            var sb = new StringBuilder();

            // Evaluated once from the partnership, and it decides whether the second person's
            // denomination, age and gender lines are written.
            bool secondPersonActive = CommonHelper.IsSecondPersonActive(Result.Partnership);
           
			// Tax year and partnership share one line, each label followed by the separator and
			// its value.
			sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4}", Resources.RankingHeaderExportTaxYear, listSeparator, Result.TaxYear, Resources.RankingHeaderExportPartnership, partnershipTypeLocalizer.GetLocalizedString(this.Result.Partnership)));
			sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", Resources.RankingHeaderExportTariffType, listSeparator, tariffTypeLocalizer.GetLocalizedString(this.Result.Tariff)));
			// The placeholders are reordered so the line still reads label, separator, value, like
			// the other lines.
			sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{1} {0} {2}", listSeparator, Resources.RankingHeaderExportChildrenCount, this.Result.ChildrenCount));
			sb.AppendLine();
			// Writes the leading person's line: denomination label and localized denomination,
			// capital amount label and the taxable canton amount, then the further capital
			// payments label and amount.
			sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4} {1} {5} {1} {6} {1} {7}", 
				Resources.RankingHeaderExportDenominationLeading, listSeparator, denominationTypeLocalizer.GetLocalizedString(Result.DenominationLeading),
				Resources.RankingHeaderExportAmountOfCapitalLeading, Result.TaxableCantonLeading,
				listSeparator,
				Resources.RankingHeaderExportFurtherCapitalPaymentsLeading, Result.OtherCapitalPaymentsLeading));
            if (secondPersonActive)
            {
                // Mirrors the leading person's line using the second person's values.
                sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4} {1} {5} {1} {6} {1} {7}",
                    Resources.RankingHeaderExportDenominationSecond, listSeparator, denominationTypeLocalizer.GetLocalizedString(Result.DenominationSecond),
                    Resources.RankingHeaderExportAmountOfCapitalSecond, Result.TaxableCantonSecond,
                    listSeparator,
                    Resources.RankingHeaderExportFurtherCapitalPaymentsSecond, Result.OtherCapitalPaymentsSecond));
            }
            // Age and gender lines end with a trailing separator after the value.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1}", Resources.RankingColumnHeaderAgeOfPaymentLeading, listSeparator, Result.AgeLeading));
			
            if (secondPersonActive)
            {
                sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1}", Resources.RankingColumnHeaderAgeOfPaymentSecond, listSeparator, Result.AgeSecond));
                // This blank line only appears when a second person is shown, so it separates the
                // age block from the gender block in that case alone.
                sb.AppendLine();
            }
			sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1}", Resources.RankingColumnHeaderGenderLeading, listSeparator, genderTypeLocalizer.GetLocalizedString(Result.GenderLeading)));
            if (secondPersonActive)
            {
                sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1}", Resources.RankingColumnHeaderGenderSecond, listSeparator, genderTypeLocalizer.GetLocalizedString(Result.GenderSecond)));
            }
            // A closing blank line ends the header. For example, with ";" as the separator, the
            // tariff line reads "label ; value".
            sb.AppendLine();

            return sb.ToString();
        }

    }
}
