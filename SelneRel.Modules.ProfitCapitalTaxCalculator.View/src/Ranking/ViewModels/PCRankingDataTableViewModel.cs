/*
 * Supplies the profit and capital tax ranking grid with its rows, its column definitions and the
 * header text for the Excel export, all read from the current ranking Result. GetRankingRows wraps
 * each step result in a PCRankingRow, ordered by total tax. GetColumns adds nine numeric columns
 * whose indices continue from the index the caller passes in. GetExcelExportHeaderText writes four
 * lines, each built from label and value pairs joined by the culture's list separator, and chooses
 * between taxable amounts with percentage rates and before-tax amounts with net participation
 * values depending on Result.IsDetailEmpty.
 */
namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;

    using DevExpress.Mvvm;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.SelneRel.BusinessObjects.Localization;
    using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties;
    using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;

    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;

    using SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;

    /// <summary>
    /// The profit and capital tax specific <see cref="PCRankingDataTableViewModel"/>.
    /// </summary>
    public class PCRankingDataTableViewModel :
       RankingDataTableViewModelBase<PCRankingResult, PCRankingRowResult, PCRankingRow>
    {
        #region Constants and Fields

        /// <summary>
        /// The list separator.
        /// </summary>
        private readonly string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// The legal form type localizer.
        /// </summary>
        private readonly LegalFormTypeLocalizer legalFormTypeLocalizer = new LegalFormTypeLocalizer();

        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PCRankingDataTableViewModel"/> class.
        /// </summary>
        /// <param name="messenger">
        /// The messenger.
        /// </param>
        public PCRankingDataTableViewModel(Messenger messenger) 
            : base(messenger)
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Gets the ranking rows.
        /// </summary>
        /// <returns>
        /// The rel of <see cref="PCRankingRow"/>.
        /// </returns>
        protected override ObservableCollection<PCRankingRow> GetRankingRows()
        {
            // Result must be set before this runs, since it is read without a null check; an empty
            // StepResults list gives an empty collection.
            var rankingRows = new ObservableCollection<PCRankingRow>();

            // Sorts ascending by TotalTax, so the cheapest location comes first; OrderBy is a
            // stable sort, so rows with equal totals keep their order in StepResults.
            this.Result.StepResults
                .OrderBy(sr => sr.TotalTax)
                .Select(step => new PCRankingRow(step))
                .ForEach(rankingRows.Add);

            // A new collection is built on each call, so rows never carry over from an earlier
            // result.
            return rankingRows;
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <param name="startColumnIndex">
        /// The start column index.
        /// </param>
        /// <returns>
        /// The result.
        /// </returns>
        protected override ObservableCollection<GridColumn> GetColumns(int startColumnIndex)
        {
            // One settings object is shared by all nine columns; its mask shows whole numbers with
            // digit grouping and no decimal places, right-aligned.
            var decimalNoCurrencyEditSetting = CreateEditSettings(MaskType.Numeric, "###,###,##0", EditSettingsHorizontalAlignment.Right);

            var columns = new ObservableCollection<GridColumn>();

            // The post-increment gives this column the caller's startColumnIndex and moves the
            // index on by one for the next column, so with a start of 3 the columns get indices 3
            // through 11 in the order they are added.
            var profitCantonMunicipalityTotalTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnProfitCantonMunicipalityTotalTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.ProfitCantonMunicipalityTotalTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            // Order of addition matches the order of the indices, with profit columns first and
            // capital columns after them.
            columns.Add(profitCantonMunicipalityTotalTaxEditSettings);

            var profitFederalTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnProfitFederalTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.ProfitFederalTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(profitFederalTaxEditSettings);

            var profitCantonTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnProfitCantonTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.ProfitCantonTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(profitCantonTaxEditSettings);

            var profitMunicipalityTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnProfitMunicipalityTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.ProfitMunicipalityTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(profitMunicipalityTaxEditSettings);

            var profitParishTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnProfitParishTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.ProfitParishTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(profitParishTaxEditSettings);

            var capitalTotalTaxesEditSettings = CreateGridColumn(
                Resources.RankingColumnCapitalTotalTaxes,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.CapitalTotalTaxes),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(capitalTotalTaxesEditSettings);

            var capitalCantonTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnCapitalCantonTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.CapitalCantonTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(capitalCantonTaxEditSettings);

            var capitalMunicipalityTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnCapitalMunicipalityTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.CapitalMunicipalityTax),
                startColumnIndex++,
                decimalNoCurrencyEditSetting);

            columns.Add(capitalMunicipalityTaxEditSettings);

            // The last column uses startColumnIndex without incrementing it, because no later
            // column needs the index; it ends up at the start value plus 8.
            var capitalParishTaxEditSettings = CreateGridColumn(
                Resources.RankingColumnCapitalParishTax,
                PropertyHelper<PCRankingRow>.GetPropertyName(p => p.CapitalParishTax),
                startColumnIndex,
                decimalNoCurrencyEditSetting);

            columns.Add(capitalParishTaxEditSettings);

            // The caller receives only the tax columns built here, positioned after the columns
            // that come before startColumnIndex.
            return columns;
        }

        /// <summary>
        /// Gets the excel export header text.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string GetExcelExportHeaderText()
        {
            // The header is built line by line; AppendLine adds the platform newline after each
            // line.
            var sb = new StringBuilder();

            // These defaults are used when the result has no detail: taxable profit for canton and
            // federation, and taxable capital.
            var beforeTaxesCanton = this.Result.TaxableProfitCanton;
            var beforeTaxesFederal = this.Result.TaxableProfitFederation;
            var beforeTaxesCapitol = this.Result.TaxableCapital;

            // The "P" format multiplies by 100 and appends the culture's percent sign, so a rate
            // of 0.7 prints as 70 percent (for example "70.00 %", depending on culture).
            var netPartCanton = this.Result.ParticipationRateCanton.ToString("P", CultureInfo.CurrentCulture);
            var netPartFederal = this.Result.ParticipationRateFederation.ToString("P", CultureInfo.CurrentCulture);
            var netPartCapitol = this.Result.ParticipationRateCapital.ToString("P", CultureInfo.CurrentCulture);

            // Each value has a matching label, and the two sets of labels are swapped together
            // with the values, so the descriptions always fit the figures shown.
            var netBeforeTaxesCanton = Resources.RankingHeaderExportTaxableProfitCantonDesc;
            var netBeforeTaxesFederal = Resources.RankingHeaderExportTaxableProfitFederalDesc;
            var netBeforeTaxesCapitol = Resources.RankingHeaderExportTaxableCapitalDesc;

            var netPartCantonDesc = Resources.RankingHeaderExportCantonRateDesc;
            var netPartFederalDesc = Resources.RankingHeaderExportFederalRateDesc;
            var netPartCapitalDesc = Resources.RankingHeaderExportCapitalRateDesc;

            // With detail present, all six values and all six labels are replaced: the amounts
            // become before-tax figures and the rates become net participation values. Those
            // values are printed with the culture's default format, without "P", so no percent
            // scaling is applied.
            if (!this.Result.IsDetailEmpty)
            {
                beforeTaxesCanton = this.Result.ProfitBeforeTaxes;
                beforeTaxesFederal = this.Result.BeforeTaxesFederalTotal;
                beforeTaxesCapitol = this.Result.CapitalBeforeTaxes;

                netPartCanton = this.Result.NetParticipationCanton.ToString(CultureInfo.CurrentCulture);
                netPartFederal = this.Result.NetParticipationFederation.ToString(CultureInfo.CurrentCulture);
                netPartCapitol = this.Result.NetParticipationCapital.ToString(CultureInfo.CurrentCulture);

                netBeforeTaxesCanton = Resources.RankingHeaderExportBeforeTaxCantonDesc;
                netBeforeTaxesFederal = Resources.RankingHeaderExportBeforeTaxFederalDesc;
                netBeforeTaxesCapitol = Resources.RankingHeaderExportBeforeTaxCapitalDesc;

                netPartCantonDesc = Resources.RankingHeaderExportNetParticipationCantonDesc;
                netPartFederalDesc = Resources.RankingHeaderExportNetParticipationFederalDesc;
                netPartCapitalDesc = Resources.RankingHeaderExportNetParticiaptionCapitalDesc;
            }

            // Every line uses the same pattern of label, separator, value, separator, label,
            // separator, value. The separator is the current culture's list separator (for example
            // "," or ";"), so a spreadsheet reading the text splits each line into five cells. The
            // spaces around the separator remain part of the cell text.
            sb.AppendLine(string.Format(
                              CultureInfo.CurrentCulture,
                              "{0} {1} {2} {1} {3} {1} {4}",
                              Resources.RankingHeaderExportTaxYear,
                              this.listSeparator,
                              this.Result.TaxYear,
                              Resources.RankingHeaderExportLegalForm,
                              this.legalFormTypeLocalizer.GetLocalizedString(this.Result.LegalFormType)));

            // Canton line: amount first, then rate or net participation.
            sb.AppendLine(string.Format(
                              CultureInfo.CurrentCulture,
                              "{0} {1} {2} {1} {3} {1} {4}",
                              netBeforeTaxesCanton,
                              this.listSeparator,
                              beforeTaxesCanton,
                              netPartCantonDesc,
                              netPartCanton));

            // Federal line, built in the same shape as the canton line.
            sb.AppendLine(string.Format(
                              CultureInfo.CurrentCulture,
                              "{0} {1} {2} {1} {3} {1} {4}",
                              netBeforeTaxesFederal,
                              this.listSeparator,
                              beforeTaxesFederal,
                              netPartFederalDesc,
                              netPartFederal));

            // Capital line, built in the same shape as the canton line.
            sb.AppendLine(string.Format(
                              CultureInfo.CurrentCulture,
                              "{0} {1} {2} {1} {3} {1} {4}",
                              netBeforeTaxesCapitol,
                              this.listSeparator,
                              beforeTaxesCapitol,
                              netPartCapitalDesc,
                              netPartCapitol));

            // The empty line ends the header block, so the text finishes with two line breaks
            // before any content that follows it.
            sb.AppendLine();

            return sb.ToString();
        }
        #endregion
    }
}
