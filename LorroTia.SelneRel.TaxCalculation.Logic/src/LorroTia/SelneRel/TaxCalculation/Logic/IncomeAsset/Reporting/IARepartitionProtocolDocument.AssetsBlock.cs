/*
 * Builds one repartition block in the protocol for a taxpayer. The block holds five tables: a
 * header with the block number, the year-end date and each domicile's municipality, then sections
 * for real estate, for movable property and businesses, for debts, and for taxable assets with
 * social deductions. All five tables use the same column order: a section-number column, a label
 * column, a total column, one column per entry of incomeDomiciles and a closing federal column, so
 * every row supplies its cells in that order. Totals come from taxPayerResult and domicile values
 * from domicileResults, except manual allocations, which are read from the domicile input data.
 * Each section writes into the table opened just before it, so the order of the AddTable calls
 * fixes where each row lands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting {

    /// <summary>
    /// Code generated report for the repartition protocol.
    /// </summary>
    public partial class IARepartitionProtocolDocument : ProtocolDocument {

        #region Methods

        /// <summary>
        /// Appends the whole block for one taxpayer. The position of an entry in incomeDomiciles
        /// fixes its column. Domicile cells are built separately from incomeDomiciles,
        /// domicileResults and taxPayerResult.DomicileResults, so rows line up only when these
        /// lists have the same length and order. taxPayer.Domiciles decides which optional rows
        /// appear. Enumerable.Max throws InvalidOperationException when
        /// taxPayerResult.DomicileResults is empty, so at least one domicile result is required.
        /// </summary>
        private void AddRepartitionBlock(string title,
                                         CantonType taxCantonType,
                                         List<IncomeDomicile> incomeDomiciles,
                                         List<IncomeDomicileResult> domicileResults,
                                         IncomeTaxPayerResult taxPayerResult,
                                         IncomeTaxPayer taxPayer,
                                         int sequenceNumber,
                                         bool isSecondTaxPayer) {
            // cells collects the header-table row; collectiveCells collects the column headings of
            // the real-estate section.
            List<ProtocolCell> cells,
                               collectiveCells;
            // Reassigned for each section. Rows always go into the table assigned last, so moving
            // an AddTable call moves every row after it into a different table.
            ProtocolBlockTableRowColumnTable rowColumnTable;
            // The block uses the long-list style. Each section below is its own row of this block
            // and holds its own partial table.
            var block = Protocol.AddBlock(title, TableStyleType.LongList);
            // Header table: a single row with the block number, the year-end date and each
            // domicile's municipality. Its column layout matches the section tables below.
            var realEstateBlockDataTable = block.AddRow().AddTable(TableStyleType.Partial, true);
            realEstateBlockDataTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
            // In the header table the second column has a short-date converter. The section tables
            // use no converter in this position.
            realEstateBlockDataTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DateTimeToStringConverter.ShortDate, BorderStyleType.None);
            // The total column shows numbers with no decimal places in the current culture.
            realEstateBlockDataTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            // One column per domicile, in incomeDomiciles order. A domicile in the tax canton gets
            // italic text. For example, with domiciles in cantons A, A and B and taxCantonType A,
            // the first two domicile columns are italic and the third is not.
            foreach (IncomeDomicile incomeDomicile in incomeDomiciles) {
                realEstateBlockDataTable.AddColumn(ContentAlignmentType.Right,
                                                   incomeDomicile.DomicileData.Canton == taxCantonType
                                                       ? FontStyleType.Italic
                                                       : FontStyleType.None,
                                                   true,
                                                   DecimalConverter.CurrentCultureNoDecimalPlaces,
                                                   BorderStyleType.None);
            }
            // The federal column closes the layout, so the table has 4 + incomeDomiciles.Count
            // columns; two domiciles give six columns.
            realEstateBlockDataTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            // The header row's cells follow the column order: block number, year-end text,
            // placeholder, one municipality per domicile, then an empty federal cell. A different
            // count would misalign the row.
            cells = new List<ProtocolCell> { new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, sequenceNumber)) };
            // The last day of Variant.Year. It is turned into the current culture's short date
            // string before it goes into the resource text.
            var date = new DateTime(Variant.Year, 12, 31);
            cells.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, (string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionAssetsAssetsEndOfYear, date.Date.ToShortDateString()))));
            // the placeholder cell is used to achieve a better separation in condition, that the date value is to big!
            cells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty));
            // Each municipality cell is left aligned, although the domicile column itself is set
            // up as right aligned.
            cells.AddRange(incomeDomiciles.Select(incomeDomicile => new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, incomeDomicile.DomicileData.Municipality)));
            // Empty cell for the federal column, which keeps the row as long as the column list.
            cells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty));
            realEstateBlockDataTable.AddRow(cells, true);

            // Real-estate section table. It repeats the header table's layout, except that the
            // label column has no date converter.
            rowColumnTable = block.AddRow().AddTable(TableStyleType.Partial, true);
            rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
            rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            foreach (IncomeDomicile incomeDomicile in incomeDomiciles) {
                // Same rule as the header table: domiciles in taxCantonType are set in italic.
                rowColumnTable.AddColumn(ContentAlignmentType.Right,
                                         incomeDomicile.DomicileData.Canton == taxCantonType
                                             ? FontStyleType.Italic
                                             : FontStyleType.None,
                                         true,
                                         DecimalConverter.CurrentCultureNoDecimalPlaces,
                                         BorderStyleType.None);
            }
            // The federal column; the section has 4 + incomeDomiciles.Count columns, like the
            // header table.
            rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            // The section number is sequenceNumber + 0.1 as a double, so sequence 3 passes 3.1 to
            // the format, written with the current culture's decimal separator. The next two cells
            // head the label and total columns.
            collectiveCells = new List<ProtocolCell> { new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, (sequenceNumber + 0.1))), new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionTitleRealestates), new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn) };
            // One heading cell per domicile from CreateDomicileLabelCell. The later sections use
            // CreateDomicileValueCell, CreateDomicileTextCell and CreateDomicileInfoCell in the
            // same position.
            collectiveCells.AddRange(incomeDomiciles.Select(CreateDomicileLabelCell));
            // The federal heading ends the row, so the cell count matches the column count.
            collectiveCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
            rowColumnTable.AddRow(collectiveCells, true);
            // The number of real-estate groups is the largest real-estate result count of any
            // domicile result. Counts of 2 and 1 give two groups. The count comes from the
            // results, while the group rows index into the input lists of incomeDomiciles.
            int numberOfIntraCantonalRealestates = taxPayerResult.DomicileResults.Max(value => value.DetailResult.RealEstateResults.Count);
            // When no domicile result has any real estate, a single placeholder row replaces the
            // groups.
            if (numberOfIntraCantonalRealestates > 0) {
                // Group i pairs the i-th real estate of every domicile. Real estates are matched
                // across domiciles by list position only.
                for (int i = 0; i < numberOfIntraCantonalRealestates; i++) {
                    // Gives the domicile's i-th real estate, or null when it has fewer, so short
                    // lists produce empty cells instead of an index error. C# shares one i across
                    // all iterations of a for loop. This works only because every lambda that
                    // reads i runs within the same iteration, through ToList or Any. Deferring one
                    // past the iteration would read a later i.
                    Func<IncomeDomicile, IncomeDetailRealEstate> intraCantonalDetail = value => value.IncomeDetails.RealEstates.Count > i
                                                                                                ? value.IncomeDetails.RealEstates[i]
                                                                                                : null;

                    // One entry per domicile, null where that domicile has no i-th real estate.
                    List<IncomeDetailRealEstate> intraCantonalDetails = incomeDomiciles.Select(intraCantonalDetail).ToList();
                    // Ids of the real estates in this group. The query is deferred, but it reads
                    // the already built intraCantonalDetails list, so each enumeration gives the
                    // same ids.
                    IEnumerable<int> intraCantonalDetailIds = intraCantonalDetails.Where(value => value != null).Select(value => value.Id);
                    // Looks in each domicile result for the real-estate result whose Id belongs to
                    // this group. SingleOrDefault gives null when none matches and throws when one
                    // domicile result holds two of them. Example: domicile A has real estates 10
                    // and 11 and domicile B has 20. For i = 1 the ids are {11}, so A's result 11
                    // is found and B gets null.
                    Func<IncomeDomicileResult, DetailRealEstateResult> intraCantonalDetailResult = value => value.DetailResult.RealEstateResults.SingleOrDefault(detailResult => intraCantonalDetailIds.Contains(detailResult.Id));

                    // Built now, while i still has this iteration's value: one result or null per
                    // entry of domicileResults.
                    List<DetailRealEstateResult> intraCantonalDetailResults = domicileResults.Select(intraCantonalDetailResult).ToList();
                    // Group title row, numbered from 1 (i = 0 shows 1), with each domicile's
                    // real-estate description under its column. The null-conditional leaves the
                    // cell empty for a domicile without an i-th real estate. The total and federal
                    // columns stay empty.
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionAssetsRealestateCount, (i + 1)),
                                                               null,
                                                               intraCantonalDetails.Extract(value => value?.Description),
                                                               null);

                    // Taxable property value per domicile from the matched result, empty where no
                    // result matched.
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionRealestatesTaxablePropertyValue.Indent(2),
                                                               null,
                                                               intraCantonalDetailResults.Extract(value => value?.RepartitionAssets.TaxablePropertyValue),
                                                               null);
                    // The buy-date and purchase-value rows appear only when some domicile of
                    // taxPayer has an i-th real estate with a buy date. The Count check keeps the
                    // index inside each domicile's list.
                    if (taxPayer.Domiciles.Any(value => value.IncomeDetails.RealEstates.Count > i && value.IncomeDetails.RealEstates[i].BuyDate != null)) {
                        // The short-date converter replaces the column's decimal converter for
                        // this row, so dates show as dates.
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   ReportStrings.IARepartitionRealestatesBuyDate.Indent(2),
                                                                   null,
                                                                   intraCantonalDetails.Extract(value => value.BuyDate),
                                                                   null).SetCustomConverter(
                                                                                            DateTimeToStringConverter
                                                                                               .ShortDate,
                                                                                            1);
                        // Purchase value per domicile from the matched result.
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   ReportStrings.IARepartitionRealestatesPurchaseValue.Indent(2),
                                                                   null,
                                                                   intraCantonalDetailResults.Extract(value => value?.RepartitionAssets.PurchaseValue),
                                                                   null);
                    }
                    // The sell-date and sell-value rows follow the same rule as the buy rows,
                    // keyed on SellDate at position i.
                    if (taxPayer.Domiciles.Any(value => value.IncomeDetails.RealEstates.Count > i && value.IncomeDetails.RealEstates[i].SellDate != null)) {
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   ReportStrings.IARepartitionRealestatesSellDate.Indent(2),
                                                                   null,
                                                                   intraCantonalDetails.Extract(value => value.SellDate),
                                                                   null).SetCustomConverter(
                                                                                            DateTimeToStringConverter
                                                                                               .ShortDate,
                                                                                            1);
                        // Sell value per domicile from the matched result.
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   ReportStrings.IARepartitionRealestatesSellValue.Indent(2),
                                                                   null,
                                                                   intraCantonalDetailResults.Extract(value => value?.RepartitionAssets.SellValue),
                                                                   null);
                    }
                }
            }
            else {
                // Placeholder row: only the label is set and every value cell is empty.
                rowColumnTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null, // this row has no key
                                                                              ReportStrings.IARepartitionNoRealestates.Indent(2));
            }
            // Repartition-Factor
            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                       ReportStrings.IARepartitionAssetsRepartitionFactor,
                                                       null,
                                                       domicileResults.Extract(value => value.DetailResult.RepartitionAssets.RepartitionFactor),
                                                       null).SetCustomConverter(DecimalConverter
                                                                                   .CurrentCulturePercent,
                                                                                1);

            // Repartition value one: the total column comes from taxPayerResult and each domicile
            // cell from that domicile's result.
            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                       ReportStrings.IARepartitionRepertitionValueOne,
                                                       taxPayerResult.RepartitionAssets.RepartitionValueOne,
                                                       domicileResults.Extract(value => value.DetailResult.RepartitionAssets.RepartitionValueOne),
                                                       null);

            // The purchase allocation rows appear when any real estate of any domicile has a buy
            // date, at any position. The group rows above check only position i.
            if (taxPayer.Domiciles.Any(value => value.IncomeDetails.RealEstates.Any(realEstate => realEstate.BuyDate != null))) {
                // Purchase allocation without repartition per domicile, followed by the allocation
                // with repartition. Neither row has a total.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAllocationPurchaseWithoutRepartition.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAllocationPurchase.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AllocationPurchase),
                                                           null);
            }
            // The sale allocation rows use the same rule as the purchase rows, keyed on SellDate.
            if (taxPayer.Domiciles.Any(value => value.IncomeDetails.RealEstates.Any(realEstate => realEstate.SellDate != null))) {
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAllocationSaleWithoutRepartition.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAllocationSale.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AllocationSale),
                                                           null);
            }
            // Shown when any real estate has either date, so this row appears whenever at least
            // one of the two row pairs above was written.
            if (taxPayer.Domiciles.Any(value => value.IncomeDetails.RealEstates.Any(realEstate => realEstate.BuyDate != null || realEstate.SellDate != null))) {
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAllocationFromThePerspectiveOfTheMainDomicile.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile),
                                                           null);
            }

            // Asset adjustment is always written, with no total, before repartition value two.
            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                       ReportStrings.IARepartitionAssetAdjustment.Indent(2),
                                                       null,
                                                       domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AssetAdjustment),
                                                       null);
            // Repartition value two, with a total from taxPayerResult.
            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                       ReportStrings.IARepartitionRepartitionValueTwo,
                                                       taxPayerResult.RepartitionAssets.RepartitionValueTwo,
                                                       domicileResults.Extract(value => value.DetailResult.RepartitionAssets.RepartitionValueTwo),
                                                       null);
            // Perspective of the tax canton. Add this value as bold to emphasize it
            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                       string.Format(CultureInfo.CurrentCulture,
                                                                     ReportStrings.IARepartitionTaxableValueOfPerspectiveCanton,
                                                                     taxCantonType),
                                                       taxPayerResult.RepartitionAssets.TaxableValuePerspectiveOfCanton,
                                                       domicileResults.Extract(value => value.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton),
                                                       null).AppendFontStyle(FontStyleType.Bold);

            // Table for the movable property and business section. The brace block below fills it.
            // The braces only limit the cell list's scope; rowColumnTable stays pointing at the
            // latest table.
            rowColumnTable = block.AddRow().AddTable(TableStyleType.Partial, true);
            rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
            rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            // Domicile columns again in incomeDomiciles order, italic for the tax canton.
            foreach (IncomeDomicile incomeDomicile in incomeDomiciles) {
                rowColumnTable.AddColumn(ContentAlignmentType.Right,
                                         incomeDomicile.DomicileData.Canton == taxCantonType
                                             ? FontStyleType.Italic
                                             : FontStyleType.None,
                                         true,
                                         DecimalConverter.CurrentCultureNoDecimalPlaces,
                                         BorderStyleType.None);
            }
            rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            {
                List<ProtocolCell> businessCells;
                // Section number sequenceNumber + 0.2; sequence 3 passes 3.2 to the format.
                businessCells = new List<ProtocolCell> { new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, (sequenceNumber + 0.2))), new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionMovableProperty), new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn) };
                // The domicile headings for this section come from CreateDomicileValueCell, one
                // per domicile.
                businessCells.AddRange(incomeDomiciles.Select(CreateDomicileValueCell));

                businessCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                rowColumnTable.AddRow(businessCells, true);

                // Seven movable-property rows follow. Each has a total from taxPayerResult and one
                // value per domicile result.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyLifeInsurance,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyLifeInsurance,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyLifeInsurance),
                                                           null);

                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertySecuritiesWithoutQualifiedParticipations,
                                                           taxPayerResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations),
                                                           null);

                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyQualifiedParticipations,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyQualifiedParticipations,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyUndistributedInheritances,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyUndistributedInheritances,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyUndistributedInheritances),
                                                           null);

                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyAccounts,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyAccounts,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyAccounts),
                                                           null);

                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyVehicles,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyVehicles,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyVehicles),
                                                           null);

                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionMovablePropertyOtherAssets,
                                                           taxPayerResult.RepartitionAssets.MovablePropertyOtherAssets,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyOtherAssets),
                                                           null);

                // Bold sub-heading for businesses, with all value cells left empty.
                rowColumnTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null,
                                                                              ReportStrings.IARepartitionAssetsBusinesses).AppendFontStyle(FontStyleType.Bold);
                // Business groups are counted like the real-estate groups: the largest business
                // result count over taxPayerResult.DomicileResults.
                int numberOfIntraCantonalBusiness = taxPayerResult.DomicileResults.Max(value => value.DetailResult.BusinessResults.Count);
                if (numberOfIntraCantonalBusiness > 0) {
                    // Group i pairs the i-th business of every domicile by position.
                    for (int i = 0; i < numberOfIntraCantonalBusiness; i++) {
                        // Gives the domicile's i-th business, or null when it has fewer. As with
                        // real estate, the lambda reads the shared loop variable and is used only
                        // within this iteration.
                        Func<IncomeDomicile, IncomeDetailBusiness> intraCantonalBusiness = value => value.IncomeDetails.Business.Count > i
                                                                                                        ? value.IncomeDetails.Business[i]
                                                                                                        : null;

                        var intraCantonalBusinesses = incomeDomiciles.Select(intraCantonalBusiness).ToList();
                        // Ids of this group's businesses, re-enumerated from the built list on
                        // each Contains call.
                        IEnumerable<int> intraCantonalBusinessIds = intraCantonalBusinesses.Where(value => value != null).Select(value => value.Id);
                        // For each domicile result, the single business result whose Id belongs to
                        // this group. Null when none matches; SingleOrDefault throws when more
                        // than one matches.
                        Func<IncomeDomicileResult, DetailBusinessResult> intraCantonalBusinessResult = value => value.DetailResult.BusinessResults.SingleOrDefault(businessResult => intraCantonalBusinessIds.Contains(businessResult.Id));

                        // Built now, so the lookups use this iteration's ids.
                        var intraCantonalBusinessResults = domicileResults.Select(intraCantonalBusinessResult).ToList();
                        // Group title numbered from 1, indented two steps. The business rows under
                        // it are indented four.
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionAssetsBusinessCount.Indent(2), (i + 1)),
                                                                   null,
                                                                   intraCantonalBusinesses.Extract(value => value?.Description),
                                                                   null);
                        // Business assets per domicile from the matched result, empty where none
                        // matched.
                        rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                   ReportStrings.IARepartitionBusinessAssets.Indent(4),
                                                                   null,
                                                                   intraCantonalBusinessResults.Extract(value => value?.RepartitionAssets.BusinessAssets),
                                                                   null);
                        // Both flags check position i across taxPayer.Domiciles with a Count
                        // guard, so a domicile with fewer businesses counts as having no date.
                        bool hasStartDate = taxPayer.Domiciles.Any(value => value.IncomeDetails.Business.Count > i && value.IncomeDetails.Business[i].StartDate != null),
                             hasEndDate = taxPayer.Domiciles.Any(value => value.IncomeDetails.Business.Count > i && value.IncomeDetails.Business[i].EndDate != null);
                        // The start-date and opening-balance rows appear together when any
                        // domicile's i-th business has a start date.
                        if (hasStartDate) {
                            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                       ReportStrings.IARepartitionBusinessStartDate.Indent(4),
                                                                       null,
                                                                       intraCantonalBusinesses.Extract(value => value?.StartDate),
                                                                       null).SetCustomConverter(
                                                                                                DateTimeToStringConverter
                                                                                                   .ShortDate,
                                                                                                1);
                            // Opening balance per domicile from the matched result.
                            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                       ReportStrings.IARepartitionBusinessOpeningBalance.Indent(4),
                                                                       null,
                                                                       intraCantonalBusinessResults.Extract(value => value?.RepartitionAssets.OpeningBalance),
                                                                       null);
                        }
                        // The end-date and liquidation-balance rows appear together when any
                        // domicile's i-th business has an end date.
                        if (hasEndDate) {
                            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                       ReportStrings.IARepartitionBusinessEndDate.Indent(4),
                                                                       null,
                                                                       intraCantonalBusinesses.Extract(value => value?.EndDate),
                                                                       null).SetCustomConverter(
                                                                                                DateTimeToStringConverter
                                                                                                   .ShortDate,
                                                                                                1);
                            // Liquidation balance per domicile from the matched result.
                            rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                                       ReportStrings.IARepartitionBusinessLiquidationBalance.Indent(4),
                                                                       null,
                                                                       intraCantonalBusinessResults.Extract(value => value?.RepartitionAssets.LiquidationBalance),
                                                                       null);
                        }
                    }
                }
                else {
                    // Placeholder row when no domicile result has a business.
                    rowColumnTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null,
                                                                                  ReportStrings.IARepartitionNoBusinesses.Indent(2));
                }

                // The commencement allocation row appears only when the total or any domicile
                // result value is non-zero. The check reads taxPayerResult.DomicileResults; the
                // row values come from domicileResults.
                if ((taxPayerResult.RepartitionAssets.BusinessAllocationCommencement != decimal.Zero) ||
                    taxPayerResult.DomicileResults.Any(value => value.DetailResult.RepartitionAssets.BusinessAllocationCommencement != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionBusinessAllocationCommencement.Indent(2),
                                                               taxPayerResult.RepartitionAssets.BusinessAllocationCommencement,
                                                               domicileResults.Extract(value => value.DetailResult.RepartitionAssets.BusinessAllocationCommencement),
                                                               null);
                }
                // The closure allocation row follows the same non-zero rule as the commencement
                // row.
                if ((taxPayerResult.RepartitionAssets.BusinessAllocationClosure != decimal.Zero) ||
                    taxPayerResult.DomicileResults.Any(value => value.DetailResult.RepartitionAssets.BusinessAllocationClosure != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionBusinessBusinessAllocationClosure.Indent(2),
                                                               taxPayerResult.RepartitionAssets.BusinessAllocationClosure,
                                                               domicileResults.Extract(value => value.DetailResult.RepartitionAssets.BusinessAllocationClosure),
                                                               null);
                }

                // The business total is always written, even with no businesses.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionBusinessTotal.Indent(2),
                                                           taxPayerResult.RepartitionAssets.BusinessTotal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.BusinessTotal),
                                                           null);

                // Shown when the total or any domicile's manual input is non-zero. Unlike the rows
                // around it, the domicile values come from the input data of incomeDomiciles, not
                // from calculated results.
                if ((taxPayerResult.RepartitionAssets.ManualAllocationAssetsTotal != decimal.Zero) ||
                    taxPayer.Domiciles.Any(value => value.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionManualAllocationAssetsTotal,
                                                               taxPayerResult.RepartitionAssets.ManualAllocationAssetsTotal,
                                                               incomeDomiciles.Extract(value => value.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal),
                                                               null);
                }

                // Bold closing row of the section. The total column shows AssetsTotal from
                // taxPayerResult and each domicile column shows that domicile's
                // MovablePropertyTotal.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAssetsTotal,
                                                           taxPayerResult.RepartitionAssets.AssetsTotal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.MovablePropertyTotal),
                                                           null).AppendFontStyle(FontStyleType.Bold);
                // Table for the debts section, created here so the next brace block writes into
                // it.
                rowColumnTable = block.AddRow().AddTable(TableStyleType.Partial, true);
                rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
                rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
                rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
                // Domicile columns with the tax-canton italic rule, as in every section table.
                foreach (IncomeDomicile incomeDomicile in incomeDomiciles) {
                    rowColumnTable.AddColumn(ContentAlignmentType.Right,
                                             incomeDomicile.DomicileData.Canton == taxCantonType
                                                 ? FontStyleType.Italic
                                                 : FontStyleType.None,
                                             true,
                                             DecimalConverter.CurrentCultureNoDecimalPlaces,
                                             BorderStyleType.None);
                }
                rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            }
            {
                // Debts heading: section number sequenceNumber + 0.3, label and total headings,
                // then one domicile cell each from CreateDomicileTextCell.
                var debtsCells = new List<ProtocolCell> { new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, (sequenceNumber + 0.3))), new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionDebts), new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn) };
                debtsCells.AddRange(incomeDomiciles.Select(CreateDomicileTextCell));
                debtsCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                // The heading row must have the same number of cells as the table's columns.
                rowColumnTable.AddRow(debtsCells, true);

                // Debts for the domicile, per domicile only, with the total column left empty.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionDebtsForDomicile,
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.DebtsForDomicile),
                                                           null);
                // Outside capital and assets without repartition value are both shown with totals.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionOutsideCapital.Indent(2),
                                                           taxPayerResult.RepartitionAssets.OutsideCapitalTotal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.OutsideCapitalTotal),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAssetsTotalWithoutRepartitionValue.Indent(2),
                                                           taxPayerResult.RepartitionAssets.AssetsWithoutRepartitionTotal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal),
                                                           null);
                // Intercantonal quota per domicile as a percentage through a custom converter,
                // with no total.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAssetsQuotaInterCantonal.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal),
                                                           null).SetCustomConverter(
                                                                                    DecimalConverter.CurrentCulturePercent,
                                                                                    2);
                // Intracantonal quota, also as a percentage, this time with a total from
                // taxPayerResult.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionAssetsQuotaIntraCantonal,
                                                           taxPayerResult.RepartitionAssets.AssetsQuotaIntraCantonal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal),
                                                           null).SetCustomConverter(
                                                                                    DecimalConverter.CurrentCulturePercent,
                                                                                    2);
                // A bold debts total closes the section.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionDebtsTotal,
                                                           taxPayerResult.RepartitionAssets.DebtsTotal,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.DebtsTotal),
                                                           null).AppendFontStyle(FontStyleType
                                                                                    .Bold);
                // Table for the taxable assets section, filled by the next brace block.
                rowColumnTable = block.AddRow().AddTable(TableStyleType.Partial, true);
                rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
                rowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
                rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
                foreach (IncomeDomicile incomeDomicile in incomeDomiciles) {
                    rowColumnTable.AddColumn(ContentAlignmentType.Right,
                                             incomeDomicile.DomicileData.Canton == taxCantonType
                                                 ? FontStyleType.Italic
                                                 : FontStyleType.None,
                                             true,
                                             DecimalConverter.CurrentCultureNoDecimalPlaces,
                                             BorderStyleType.None);
                }

                rowColumnTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            }

            {
                List<ProtocolCell> assetsCells;
                // Heading for section sequenceNumber + 0.4, with the label and total headings.
                assetsCells = new List<ProtocolCell>
                              {
                                  new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture,
                                                                        ReportStrings.IARepartitionProtocolBlockHeaderNumber,
                                                                        (sequenceNumber + 0.4))),
                                  new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionTaxableAssets), new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn)
                              };
                // Domicile heading cells for this section come from CreateDomicileInfoCell.
                assetsCells.AddRange(incomeDomiciles.Select(CreateDomicileInfoCell));
                assetsCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                rowColumnTable.AddRow(assetsCells, true);

                // Net assets one in bold opens the section. The indented rows below lead to net
                // assets two.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionNetAssetOne,
                                                           taxPayerResult.RepartitionAssets.NetAssetsOne,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.NetAssetsOne),
                                                           null).AppendFontStyle(FontStyleType
                                                                                    .Bold);
                // Repartition difference, with a total and one value per domicile result.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionRepartitionDifference.Indent(2),
                                                           taxPayerResult.RepartitionAssets.RepartitionDifference,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.RepartitionDifference),
                                                           null);
                // The separate collective assets row appears only when the total or any domicile
                // result value is non-zero.
                if ((taxPayerResult.RepartitionAssets.SeparateAssetsCollective != decimal.Zero) ||
                    taxPayerResult.DomicileResults.Any(value => value.DetailResult.RepartitionAssets.SeparateAssetsCollective != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionSeparateAssetsCollective.Indent(2),
                                                               taxPayerResult.RepartitionAssets.SeparateAssetsCollective,
                                                               domicileResults.Extract(value => value.DetailResult.RepartitionAssets.SeparateAssetsCollective),
                                                               null);
                }

                // Manual net-asset allocation follows the same visibility rule as the other manual
                // rows. Its domicile values come from incomeDomiciles input, not from results.
                if ((taxPayerResult.RepartitionAssets.ManualAllocationNetAssets != decimal.Zero) ||
                    taxPayer.Domiciles.Any(value => value.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionManualAllocationNetAssets.Indent(2),
                                                               taxPayerResult.RepartitionAssets.ManualAllocationNetAssets,
                                                               incomeDomiciles.Extract(value => value.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets),
                                                               null);
                }

                // Positive net assets two, with a total.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionNetAssetsTwoPositive.Indent(2),
                                                           taxPayerResult.RepartitionAssets.NetAssetsTwoPositive,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.NetAssetsTwoPositive),
                                                           null);
                // Net-asset quota as a percentage, total included.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionQuotaNetAssets.Indent(2),
                                                           taxPayerResult.RepartitionAssets.NetAssetsTwoQuota,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.NetAssetsTwoQuota),
                                                           null).SetCustomConverter(DecimalConverter
                                                                                       .CurrentCulturePercent,
                                                                                    2);
                // Net assets two in bold.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionNetAssetsTwo,
                                                           taxPayerResult.RepartitionAssets.NetAssetsTwo,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.NetAssetsTwo),
                                                           null).AppendFontStyle(FontStyleType.Bold);

                // Empty spacer row in the same table, before the social deductions heading.
                rowColumnTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null,
                                                                              string.Empty);
                // Bold heading for social deductions, with empty value cells.
                rowColumnTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null,
                                                                              ReportStrings.IARepartitionTitleSocialDeductions).AppendFontStyle(FontStyleType
                                                                                                                                     .Bold);
                // The rows for the canton's social deductions, their correction and the amount
                // after quota have no total. Only the closing social-deduction row has one.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionSocialDeductionsForCanton.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.SocialDeductionsForCanton),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionCorrectionSocialDeduction.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.SocialDeductionsCorrection),
                                                           null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionSocialDeductionsAfterQuota.Indent(2),
                                                           null,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.SocialDeductionsDeductionAfterQuota),
                                                           null);
                // Social deductions by quota in bold, with a total from taxPayerResult.
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionSocialDeductionsByQuota,
                                                           taxPayerResult.RepartitionAssets.SocialDeductionsByQuota,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.SocialDeductionsByQuota),
                                                           null).AppendFontStyle(FontStyleType.Bold);
                // Manual taxable-asset allocation, with the same visibility rule and input source
                // as the other manual rows.
                if ((taxPayerResult.RepartitionAssets.ManualAllocationTaxableAssets != decimal.Zero) ||
                    taxPayer.Domiciles.Any(value => value.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets != decimal.Zero)) {
                    rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                               ReportStrings.IARepartitionManualAllocationTaxableAssets.Indent(2),
                                                               taxPayerResult.RepartitionAssets.ManualAllocationTaxableAssets,
                                                               incomeDomiciles.Extract(value => value.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets),
                                                               null);
                }
                // Taxable assets before reductions for qualified participations, then the indented
                // reductions. The bold taxable assets row below ends the block.
                rowColumnTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxableAssetsBeforeReductionsForQualifiedParticipations, taxPayerResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations, domicileResults.Extract(value => value.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations), null);
                rowColumnTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionReductionsForQualifiedParticipations.Indent(2), taxPayerResult.RepartitionAssets.ReductionsForQualifiedParticipations, domicileResults.Extract(value => value.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations), null);
                rowColumnTable.AddRowWithDefaultCellStyle(null,
                                                           ReportStrings.IARepartitionTaxableAssets,
                                                           taxPayerResult.RepartitionAssets.TaxableAssets,
                                                           domicileResults.Extract(value => value.DetailResult.RepartitionAssets.TaxableAssets),
                                                           null).AppendFontStyle(FontStyleType.Bold);
            }
        }

        #endregion
    }
}
