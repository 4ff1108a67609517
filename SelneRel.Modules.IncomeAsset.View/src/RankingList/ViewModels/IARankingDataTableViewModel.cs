/*
 * Serves an income-and-assets tax ranking result to a DevExpress grid and to Excel export.
 * GetColumns lays out the grid columns, GetRankingRows turns each step result into a row sorted by
 * total tax, and GetExcelExportHeaderText writes a text header that summarises the result's
 * inputs. The last two read this.Result, so a result must be set before either runs. The three
 * localizers and the list separator are used only to build the export header.
 */
namespace LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels
{
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Grid;
    using BusinessObjects.Localization;
    using Modules.TaxCalculators.Addons;
    using Modules.TaxCalculators.Addons.Ranking.ViewModel;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
    using TaxCalculation.Calculations.Common;
    using EvriVia.UtilitiesStandard.Extensions;
    using EvriVia.UtilitiesStandard.Reflection;
    using Properties;

    /// <summary>
    /// Fills the ranking base class's hooks for income-and-assets results, binding grid columns to
    /// IARankingRow properties by name.
    /// </summary>
    public class IARankingDataTableViewModel :
        RankingDataTableViewModelBase<IARankingResult, IARankingRowResult, IARankingRow>
    {
        /// <summary>
        /// Turns the result's partnership, denomination and tariff values into display text for the
        /// export header.
        /// </summary>
        readonly PartnershipTypeLocalizer partnershipTypeLocalizer = new PartnershipTypeLocalizer();
        readonly DenominationTypeLocalizer denominationTypeLocalizer = new DenominationTypeLocalizer();
        readonly TariffTypeLocalizer tariffTypeLocalizer = new TariffTypeLocalizer();
        /// <summary>
        /// Read once when the object is built, so a later change of the current culture is not
        /// picked up; under en-US this is a comma.
        /// </summary>
        readonly string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        public IARankingDataTableViewModel(Messenger messenger)
            : base(messenger)
        { }

        protected override ObservableCollection<GridColumn> GetColumns(int startColumnIndex)
        {
            // Percent columns use a simple mask with an empty pattern and leave the display to the
            // converter; amount columns use a numeric mask with group separators and no decimal
            // places.
            var percentDataDataSetting = CreateEditSettings(MaskType.Simple, string.Empty, EditSettingsHorizontalAlignment.Right, new DevExpressNummericToPercentConverter());
            var amountDataSetting = CreateEditSettings(MaskType.Numeric, "###,###,##0", EditSettingsHorizontalAlignment.Right, null);

            var columns = new ObservableCollection<GridColumn>();
            // startColumnIndex is post-incremented for each column, so the 21 columns get
            // consecutive indexes starting at the passed value; with a start of 3, the last column
            // gets 23. The boolean and the 75d width are passed to CreateGridColumn unchanged.
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxFederationProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxFederation), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeCantonProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeCanton), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeCommunityProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeMunicipality), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeChurchProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeChurch), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeFederationProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeFederation), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeSubtotalProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeCantonMunicipalityParish), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxIncomeTotalProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxIncomeTotal), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxAssetsCantonProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxAssetsCanton), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxAssetsCommunityProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxAssetsMunicipality), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxAssetsChurchProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxAssetsChurch), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxAssetsSubtotalProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxAssetsCantonMunicipalityParish), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxAssetsTotalProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxAssetsTotal), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCantonProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxCanton), startColumnIndex++, amountDataSetting, false, 75d));
            // Only the two marginal tax rate columns use the percent settings; every other column
            // shows an amount.
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderMarginalTaxrateIncomeProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.MarginalTaxrateIncome), startColumnIndex++, percentDataDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderMarginalTaxrateAssetsProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.MarginalTaxrateAssets), startColumnIndex++, percentDataDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxChurchProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxChurch), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCommunityProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxMunicipality), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxSubtotalProperty, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxCantonMunicipalityParish), startColumnIndex++, amountDataSetting, false, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxableFederation, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxableFederation), startColumnIndex++, amountDataSetting, true, 75d));
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxableCanton, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxableCanton), startColumnIndex++, amountDataSetting, true, 75d));
            // The last column takes the index without incrementing it, because nothing reads the
            // counter afterwards.
            columns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxableAssets, PropertyHelper<IARankingRow>.GetPropertyName(p => p.TaxableAssets), startColumnIndex, amountDataSetting, true, 75d));

            return columns;
        }

        /// <summary>
        /// Builds the header as lines of cells joined by the list separator with a space on each
        /// side, with a blank line after each of its two blocks.
        /// </summary>
        public override string GetExcelExportHeaderText()
        {
            var sb = new StringBuilder();

            // Decides whether the second person's denomination cells are filled or left blank.
            var isSecondPersonActive = CommonHelper.IsSecondPersonActive(this.Result.Partnership);

            // The defaults show taxable canton income and taxable assets; the federal figure never
            // changes.
            var incomeTitle = Resources.RankingHeaderExportTaxableIncomeCanton;
            var assetsTitle = Resources.RankingHeaderExportTaxableAssets;
            var resultingAssets = this.Result.TaxableAssets;
            var resultingIncome = this.Result.TaxableIncomeCanton;
            var resultingTariffIncome = this.Result.TaxableIncomeFederation;

            // When detail data exists, the titles switch to net income and net assets. If
            // NetIncome has no value, the income figure stays the taxable canton income even
            // though the net title is shown.
            if (!this.Result.IsDetailEmpty)
            {
                incomeTitle = Resources.RankingHeaderExportTaxableNetIncome;
                assetsTitle = Resources.RankingHeaderExportTaxableNetAssets;
                resultingAssets = this.Result.NetAssets;
                if (this.Result.NetIncome.HasValue)
                    resultingIncome = this.Result.NetIncome.Value;
            }
            
            // Produces cells in the order tax-year label, year, partnership label and localized
            // partnership, with numbers formatted in the current culture.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4}", Resources.RankingHeaderExportTaxYear, this.listSeparator, this.Result.TaxYear, Resources.RankingHeaderExportPartnership, this.partnershipTypeLocalizer.GetLocalizedString(this.Result.Partnership)));
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", Resources.RankingHeaderExportTariffType, this.listSeparator, this.tariffTypeLocalizer.GetLocalizedString(this.Result.Tariff)));
            // Placeholders are ordered {1} {0} {2} so the label still comes first, followed by the
            // separator and the count.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{1} {0} {2}", this.listSeparator, Resources.RankingHeaderExportChildrenCount, this.Result.ChildrenCount));
            sb.AppendLine();
            // Cells are leading-denomination label, its value, income title and income figure. The
            // next two lines keep those four positions so titles and figures line up in columns
            // three and four.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4}", Resources.RankingHeaderExportDenominationLeading, this.listSeparator, this.denominationTypeLocalizer.GetLocalizedString(this.Result.DenominationLeading), incomeTitle, resultingIncome));
            // Empty strings leave the first two cells blank when there is no second person, so the
            // federal income still lands in the third and fourth cells.
            string denominationSecond = string.Empty, denominationSecondValue = string.Empty;
            if (isSecondPersonActive)
            {
                denominationSecond = Resources.RankingHeaderExportDenominationSecond;
                denominationSecondValue = this.denominationTypeLocalizer.GetLocalizedString(this.Result.DenominationSecond);
            }
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {1} {2} {1} {3} {1} {4}", denominationSecond, this.listSeparator, denominationSecondValue, Resources.RankingHeaderExportTaxableIncomeFederal, resultingTariffIncome));
            // The two leading separators leave the first two cells empty, so the assets title sits
            // in the third cell under the income title.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "{0} {0} {1} {0} {2}", this.listSeparator, assetsTitle, resultingAssets));
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Sorts rows by ascending TotalTax so the step with the lowest total tax comes first;
        /// OrderBy is stable, so steps with equal tax keep their original order.
        /// </summary>
        protected override ObservableCollection<IARankingRow> GetRankingRows()
        {
            var tableRows = new ObservableCollection<IARankingRow>();
            // Each step result is wrapped in a new IARankingRow and added in sorted order.
            this.Result.StepResults.OrderBy(sr => sr.TotalTax).Select(step => new IARankingRow(step)).ForEach(tableRows.Add);
            return tableRows;
        }
    }
}
