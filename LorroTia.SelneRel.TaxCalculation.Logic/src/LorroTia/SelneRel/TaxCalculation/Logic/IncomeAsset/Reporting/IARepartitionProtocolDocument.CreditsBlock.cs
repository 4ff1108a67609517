/*
 * Builds the credits repartition block of the income tax protocol and holds helpers for column
 * capacity and domicile labels. AddRepartitionBlock reads a taxpayer result and its per-domicile
 * results and writes one table: a header row, one row per credit type, a bold credits total and a
 * bold remaining-amount row. InitializeColumnCounts must fill the capacity table before
 * GetMaxColumnsForPageSize or ExceedsMaxColumns look values up. CreateDomicileCell and the
 * special-field checks turn a domicile into a header label or a yes/no answer for the variant's
 * year.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Column order is a label column, a second text column, the taxpayer total, one column per
        /// entry of domiciles in list order, then a last column. Every row below must supply its
        /// values in that order. The canton argument only italicises the domicile columns whose
        /// canton matches it, and blockNumber is formatted into the first header cell.
        /// </summary>
        private void AddRepartitionBlock(string title, CantonType canton, List<IncomeDomicile> domiciles, List<IncomeDomicileResult> domicileResults, IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, int blockNumber)
        {
            // Skips the block when there is nothing to distribute: the taxpayer has no credits and
            // every domicile owes zero. An empty DomicileResults list also counts as all zero,
            // because All returns true on an empty sequence.
            if (taxPayerResult.TaxPayerTotalCredits == decimal.Zero &&
                taxPayerResult.DomicileResults.All(x => x.DueTaxes == decimal.Zero))
            {
                // default: kein Repartitionsprotokoll
                return;
            }

            // The block gets a single row whose content is a nested table, and every column and
            // row below goes into that nested table.
            ProtocolBlockTableRowColumnTable table = Protocol
                .AddBlock(title, TableStyleType.LongList)
                .AddRow()
                .AddTable(TableStyleType.Partial, true, null);

            // Tabelle erstellen
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None,
                            false, null);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None,
                            true, DateTimeToStringConverter.ShortDate);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None,
                            true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            // Adds one value column per domicile, so three domiciles give 3 + 3 + 1 = 7 columns in
            // total.
            foreach (var md in domiciles)
            {
                table.AddColumn(ContentAlignmentType.Right,
                                md.DomicileData.Canton == canton
                                    ? FontStyleType.Italic
                                    : FontStyleType.None,
                                true,
                                DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            // Total column
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None,
                            true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            // Kopfzeile
            var headerCells = new List<ProtocolCell>
                                  {
                                      new ProtocolCell(
                                          ContentAlignmentType.Left,
                                          FontStyleType.None,
                                          true,
                                          string.Format(
                                              System.Globalization.CultureInfo.CurrentCulture,
                                              ReportStrings.IARepartitionProtocolBlockHeaderNumber,
                                              blockNumber)),
                                      new ProtocolCell(
                                          ContentAlignmentType.Left,
                                          FontStyleType.None,
                                          true,
                                          ReportStrings.IARepartitionTitleCredits),
                                      new ProtocolCell(
                                          ContentAlignmentType.Right,
                                          FontStyleType.None,
                                          true,
                                          ReportStrings.IARepartitionTotalColumn)
                                  };

            // Domizile
            headerCells.AddRange(domiciles.Select(CreateDomicileDetailCell));

            // This last header cell closes the header, so the header's cell count matches the
            // column count built above.
            headerCells.Add(new ProtocolCell(
                                ContentAlignmentType.Right,
                                FontStyleType.None,
                                true,
                                ReportStrings.IARepartitionTotalFederalColumn));

            table.AddRow(headerCells, true);

            // Credits in Protokoll übertragen
            // 1. alle vorhandenen Zahlungen aufbauen
            var ceListe = new CreditTypeLocalizer();

            // Adds one row per credit type in the taxpayer's repartition assets. The total cell
            // adds federal payments back in: 1200 without federal plus 300 federal shows 1500,
            // while the last cell shows the 300 federal alone.
            foreach (var cre in taxPayerResult.RepartitionAssets.CreditPaymentResults)
            {
                var creditType = ceListe.GetLocalizedString(cre.CreditType);

                table.AddRowWithDefaultCellStyle(
                    null,
                    creditType,
                    cre.TotalPaymentsWithoutFederal + cre.FederalPayments,
                    domicileResults.Extract(x => x.CreditPaymentResults.First(y => y.CreditType == cre.CreditType)
                                      .TotalPaymentsWithoutFederal),
                    cre.FederalPayments);
            }

            // 2. Totalzeile
            var totalCredits = taxPayerResult.DomicileResults.Sum(x => x.CreditPaymentResults.Sum(y => y.TotalPaymentsWithoutFederal));
            // Each per-domicile cell sums that domicile's credit types. The last cell holds
            // totalCredits, the sum over all of taxPayerResult's domicile results of payments
            // without federal, so domiciles with 800 and 400 give 1200.
            table.AddRowWithDefaultCellStyle(
                null,
                ReportStrings.IARepartitionTotalCredits,
                taxPayerResult.TaxPayerTotalCredits,
                domicileResults.Extract(x => x.CreditPaymentResults.Sum(y => y.TotalPaymentsWithoutFederal)),
                totalCredits)
               .AppendFontStyle(FontStyleType.Bold);

            // 3. remaining rest
            var remainingAmount = taxPayerResult.DomicileResults.Sum(x => x.DueTaxes);
            // Shows the due tax: the taxpayer's total due, each domicile's DueTaxes, and their sum
            // in the last cell, so domiciles owing 150 and 50 give 200.
            table.AddRowWithDefaultCellStyle(
                null,
                ReportStrings.IARepartitionRemainingAmount,
                taxPayerResult.TaxPayerTotalDueTax,
                domicileResults.Extract(x => x.DueTaxes),
                remainingAmount)
               .AppendFontStyle(FontStyleType.Bold);
        }
        /// <summary>
        /// Looks up the capacity for an exact page size and orientation pair, so A3 landscape
        /// returns 8. First throws if InitializeColumnCounts has not added that pair.
        /// </summary>
        private int GetMaxColumnsForPageSize(PageSizeType pst, bool isLandscape)
        {
            var item = columnCountsByPageSize.First(x => x.PageSize == pst && x.IsLandscape == isLandscape);
            return item.MaxColumns;
        }
        /// <summary>
        /// Always compares against the portrait entry, whatever the orientation. A4 with 5 columns
        /// gives 5 &gt; 4, so the result is true, while A3 with 6 columns gives false.
        /// </summary>
        private bool ExceedsMaxColumns(PageSizeType pst, int columnCount)
        {
            var columnCountByPageSize = columnCountsByPageSize.First(x => x.PageSize == pst && x.IsLandscape == false);
            return columnCount > columnCountByPageSize.MaxColumns;
        }
        /// <summary>
        /// Fills the capacity table that both lookups read, and landscape allows two more columns
        /// than portrait at the same size. Calling it again appends duplicate entries, which the
        /// lookups ignore because First takes the earliest match.
        /// </summary>
        private void InitializeColumnCounts()
        {
            columnCountsByPageSize.Add(new ColumnCountByPageSize(PageSizeType.A4, false, 4));
            columnCountsByPageSize.Add(new ColumnCountByPageSize(PageSizeType.A3, false, 6));
            columnCountsByPageSize.Add(new ColumnCountByPageSize(PageSizeType.A4, true, 6));
            columnCountsByPageSize.Add(new ColumnCountByPageSize(PageSizeType.A3, true, 8));
        }
        /// <summary>
        /// Labels a domicile column with the localized country name when a country is set, and
        /// otherwise with the canton enum's name as text.
        /// </summary>
        private ProtocolCell CreateDomicileCell(IncomeDomicile md)
        {
            return new ProtocolCell(
                ContentAlignmentType.Right,
                FontStyleType.None,
                true,
                md.DomicileData.Country.HasValue
                    ? countryTypeLocalizer.GetLocalizedString(md.DomicileData.Country.Value)
                    : md.DomicileData.Canton.ToString());
        }
        /// <summary>
        /// Each of these checks whether the domicile's canton has the given special field for the
        /// variant's year: the field of the special-value row the report prints for it (asked under
        /// the names the engine and the calculation use).
        /// </summary>
        private bool HasMovablePropertyIncomeField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.MovablePropertyIncome);
        private bool HasInvestmentIncomeField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.InvestmentIncome);
        private bool HasPureIncomeField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.PureIncome);
        private bool HasRebateGeField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.RebateGe);
        private bool HasSecondaryIncomeField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.SecondaryIncome);
        private bool HasSocialDeductionsField(IncomeDomicile md) => IALogic.HasSpecialField(Variant.Year, md.DomicileData.Canton, SpecialFieldType.SocialDeductions);
    }
}
