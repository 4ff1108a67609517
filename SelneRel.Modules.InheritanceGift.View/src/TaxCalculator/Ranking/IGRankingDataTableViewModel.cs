/*
 * Builds the inheritance and gift tax ranking table: it turns step results into rows sorted by
 * total tax, lays out the grid columns, and writes header text for Excel export. GetRankingRows
 * and GetColumns override members of the base view model, which supplies Result and ColumnsSource.
 * GetColumns takes the base's shared columns out of ColumnsSource, clears it, and returns them in
 * a new order together with inheritance-specific columns. GetExcelExportHeaderText reads Result
 * and writes four header lines whose cells are split by the culture's list separator.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    using Resources = LorroTia.SelneRel.Modules.InheritanceGift.View.Properties.Resources;

    public class IGRankingDataTableViewModel : RankingDataTableViewModelBase<IGRankingResult, IGRankingRowResult, IGRankingRow>
    {
        /// <summary>
        /// Turns Result.Beneficiary into display text for the export header.
        /// </summary>
        private readonly BeneficiaryTypeLocalizer beneficiaryTypeLocalizer = new BeneficiaryTypeLocalizer();
        /// <summary>
        /// Read once when the instance is created, so a culture change made afterwards does not
        /// reach the export header.
        /// </summary>
        private readonly string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        public IGRankingDataTableViewModel(Messenger messenger) : base(messenger)
        {
        }

        protected override ObservableCollection<IGRankingRow> GetRankingRows()
        {
            var rankingRows = new ObservableCollection<IGRankingRow>();
            // Sorts ascending by TotalTax, so the cheapest location comes first. OrderBy is
            // stable, so tied steps keep their StepResults order. An empty StepResults gives an
            // empty collection.
            Result.StepResults.OrderBy(sr => sr.TotalTax).Select(step => new IGRankingRow(step)).ForEach(rankingRows.Add);

            return rankingRows;
        }

        protected override ObservableCollection<GridColumn> GetColumns(int startColumnIndex)
        {
            // Percent columns use a simple mask with an empty pattern and rely on the converter
            // for percent display. Numeric columns group thousands and show no decimals, so
            // 1234567.8 shows as 1,234,568 with the culture's group separator.
            var percentageEditSettings = CreateEditSettings(MaskType.Simple, string.Empty, EditSettingsHorizontalAlignment.Right, new DevExpressNummericToPercentConverter());
            var floatEditSettings = CreateEditSettings(MaskType.Numeric, "###,###,##0", EditSettingsHorizontalAlignment.Right, null);

            var gridColumns = new ObservableCollection<GridColumn>();

            //Erstelle fixe Spalten
            var colCanton = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.CantonType));
            // Single throws unless ColumnsSource holds exactly one column for each of these six
            // field names, so the base columns must already be filled when this runs.
            var colMunicipality = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.Municipality));
            var colTotalTax = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.TotalTax));
            var colDifference = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.Difference));
            var colBfs = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.Bfs));
            var colIsCapital = ColumnsSource.Single(col => col.FieldName == PropertyHelper<RankingRow>.GetPropertyName(p => p.IsCapital));

            // Index 2 is left free for the net inheritance column, which is created below with
            // visible index 2.
            colCanton.VisibleIndex = 0;
            colMunicipality.VisibleIndex = 1;
            colTotalTax.VisibleIndex = 3;
            colDifference.VisibleIndex = 4;
            colBfs.VisibleIndex = 5;
            colIsCapital.VisibleIndex = 6;

            // The six shared columns now live only in the returned collection, so clearing the
            // source keeps any column from being listed twice.
            ColumnsSource.Clear();

            // Columns are added in the same order as their visible indices: canton 0, municipality
            // 1, net inheritance 2, then 3 to 6.
            gridColumns.Add(colCanton);
            gridColumns.Add(colMunicipality);

            //Netto Erbschaft
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderNetInheritance, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.NetInheritance), 2, floatEditSettings, true));

            // Total tax, difference, BFS and capital flag take indices 3 to 6, right after net
            // inheritance.
            gridColumns.Add(colTotalTax);
            gridColumns.Add(colDifference);
            gridColumns.Add(colBfs);
            gridColumns.Add(colIsCapital);

            //Erbschaftssteuer (Tarif Kanton)
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxCanton, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.InheritanceTaxCanton), startColumnIndex++, floatEditSettings, true));

            //Steuersatz Kanton
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderRateCanton, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.InheritanceRateCanton), startColumnIndex++, percentageEditSettings, true));

            //Erbschaftssteuer (Tarif Gemeinde)
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderTaxMunicipality, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.InheritanceTaxMunicipality), startColumnIndex++, floatEditSettings, true));

            //Steuersatz Gemeinde
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderRateMunicipality, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.InheritanceRateMunicipality), startColumnIndex++, percentageEditSettings, true));

            //Freibetrag
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderExemptionTax, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.Exemption), startColumnIndex++, floatEditSettings, false));

            //Gemeindesteuer implementiert
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderMunicipalityTaxImplemented, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.MunicipalityTaxImplemented), startColumnIndex++, floatEditSettings, false));

            //Übergangsprozentsatz
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderSuccessionRate, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.SuccessionRate), startColumnIndex++, percentageEditSettings, false));

            //Übergangssteuer
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderSuccessionTax, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.SuccessionTax), startColumnIndex++, floatEditSettings, true));

            //Total Steuersätze
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderTotalRates, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.TotalInheritanceRates), startColumnIndex++, percentageEditSettings, false));
            
            //Durchschnittlicher Steuersatz
            gridColumns.Add(CreateGridColumn(Resources.RankingColumnHeaderAverageTaxRate, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.AverageTaxRate), startColumnIndex++, percentageEditSettings, true));

            //Total Übertragungssteuern
            gridColumns.Add(CreateGridColumn(Resources.RankingRowHeaderTotalTransferTax, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.TotalTransferTax), startColumnIndex++, floatEditSettings, true));

            //Gesamtsteuersatz
            gridColumns.Add(CreateGridColumn(Resources.RankingRowHeaderTotalTransferTaxRate, PropertyHelper<IGRankingRow>.GetPropertyName(p => p.TotalTransferTaxRate), startColumnIndex, percentageEditSettings, true));

            // The twelve columns after the fixed ones take consecutive indices starting at
            // startColumnIndex. The last one uses the value without incrementing it, so a start of
            // 7 gives 7 through 18.
            return gridColumns;
        }

        /// <summary>
        /// Each field label is followed by its value, split by the list separator, so a spreadsheet
        /// can put them in separate cells.
        /// </summary>
        public override string GetExcelExportHeaderText()
        {
            var stringBuilder = new StringBuilder();

            // Starts with the succession description and is replaced by the gift description only
            // when Result.IsGift is true.
            var inheritanceGiftTypeDesc = Resources.RankingHeaderExportIsSuccession;

            if (Result.IsGift)
            {
                inheritanceGiftTypeDesc = Resources.RankingHeaderExportIsGiftDesc;
            }
            // The separator is argument {1} and is reused between every pair of cells, giving: tax
            // year label, year, beneficiary label, localized beneficiary. The year and other
            // values are formatted with the current culture.
            stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                   "{0} {1} {2} {1} {3} {1} {4}",
                                                   Resources.RankingHeaderExportTaxYear,
                                                   listSeparator,
                                                   Result.TaxYear,
                                                   Resources.RankingHeaderExportBeneficiary,
                                                   beneficiaryTypeLocalizer.GetLocalizedString(Result.Beneficiary)));
            stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                   "{0} {1} {2}",
                                                   Resources.RankingHeaderExportInheritanceGiftTypeDesc,
                                                   listSeparator,
                                                   inheritanceGiftTypeDesc));
            // The format ends with a trailing separator, so an empty cell follows the amount. The
            // total succession line below does the same.
            stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                   "{0} {1} {2} {1}",
                                                   Resources.RankingHeaderExportAmountDesc,
                                                   listSeparator,
                                                   Result.InheritedAmount));
            stringBuilder.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                   "{0} {1} {2} {1}",
                                                   Resources.RankingHeaderExportTotalSuccessionTotal,
                                                   listSeparator,
                                                   Result.TotalSuccession));
            // Adds an empty line to end the header block.
            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }
    }
}
