/*
 * Builds one protocol block that sets out the tax factors of a repartition as a table with a label
 * column, a description column, an empty numeric column, one numeric column per domicile and a
 * closing federal column. The header row gives the block number, the variant year, one cell per
 * domicile from CreateDomicileCell and the federal caption. Rows follow a fixed order: an income
 * group, an optional movable property row, an assets group, then an optional group of special
 * values. Per-domicile values come from domicileResults through Extract, while column count comes
 * from domiciles, so both lists need the same length and order.
 */
using System;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;
using SelneRel.TaxCalculation.ReportingRessources.Properties;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        #region Methods

        /// <summary>
        /// Optional rows are decided from taxPayer.Domiciles, not from domicileResults;
        /// federalResult only feeds the taxable and rate-defining income rows.
        /// </summary>
        private void AddRepartitionTaxFactorsBlock(string header, List<IncomeDomicile> domiciles,
                                                   List<IncomeDomicileResult> domicileResults,
                                                   IncomeDomicileResult federalResult, IncomeTaxPayer taxPayer,
                                                   int blockNumber)
        {
            ProtocolBlock block = Protocol.AddBlock(header, TableStyleType.LongList);
            ProtocolBlockTableRowColumnTable table = block.AddRow().AddTable(TableStyleType.Partial, true);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            // The third column never gets a value here: its header cell is empty and every data
            // row passes null for it.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true,
                            DecimalConverter.CurrentCultureNoDecimalPlaces);

            // Adds one column per domicile, so with two domiciles the table has 3 fixed columns, 2
            // domicile columns and 1 federal column, 6 in all.
            foreach (IncomeDomicile domicile in domiciles)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true,
                                DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            // Last column holds the federal figures, formatted without decimals like the domicile
            // columns.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true,
                            DecimalConverter.CurrentCultureNoDecimalPlaces);

            // The first three header cells line up with the three fixed columns added above.
            List<ProtocolCell> headerCells = new List<ProtocolCell>
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture,
                                                     ReportStrings.IARepartitionProtocolBlockHeaderNumber, blockNumber)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture,
                                                     ReportStrings.IARepartitionTaxFactorsFromYear, Variant.Year)),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty)
            };

            // Domicile header cells are added in list order, which fixes the order in which each
            // row's extracted values must appear.
            headerCells.AddRange(domiciles.Select(CreateDomicileCell));

            headerCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true,
                                             ReportStrings.IARepartitionTotalFederalColumn));

            table.AddRow(headerCells, true);

            // Italic group heading row whose value cells are filled with empty values, so it spans
            // the full column count.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTaxFactorsIncome)
                 .AppendFontStyle(FontStyleType.Italic);

            // Taxable income is the only row with values in both the domicile columns (cantonal)
            // and the federal column.
            table.AddRowWithDefaultCellStyle(
                    null, ReportStrings.IARepartitionTaxFactorsTaxableIncomeCanton.Indent(2), null,
                    domicileResults.Extract(x => x.TaxableValueResult.TaxableIncomeCanton),
                    federalResult.TaxableValueResult.TaxableIncomeFederation);

            // Privileged income has no federal counterpart, so the last cell stays null.
            table.AddRowWithDefaultCellStyle(
                    null, ReportStrings.IARepartitionTaxFactorsPrivilegedIncomeTotalCanton.Indent(2), null,
                    domicileResults.Extract(x => x.TaxableValueResult.PrivilegedIncomeTotalCanton), null);

            table.AddRowWithDefaultCellStyle(
                    null, ReportStrings.IARepartitionTaxFactorsRatedefIncomeCanton.Indent(2), null,
                    domicileResults.Extract(x => x.TaxableValueResult.RatedefIncomeCanton),
                    federalResult.TaxableValueResult.RatedefIncomeFederation);

            // Shown when at least one domicile of the taxpayer has the movable property field;
            // this row is indented by 4 rather than 2, and the special values heading can appear
            // again below.
            if (taxPayer.Domiciles.Any(HasMovablePropertyIncomeField))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                       null, ReportStrings.IARepartitionTaxFactorsSpecialValues)
                     .AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyle(
                        null,
                        ReportStrings.IARepartitionTaxFactorsSpecialValuesMovablePropertyIncome.Indent(4),
                        null, domicileResults.Extract(x => x.TaxableValueResult.MovablePropertyIncome), null);
            }

            // Asset rows carry cantonal values only; the federal column is null in both.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                   null, ReportStrings.IARepartitionTaxFactorsAssets).AppendFontStyle(FontStyleType.Italic);

            table.AddRowWithDefaultCellStyle(
                    null, ReportStrings.IARepartitionTaxFactorsAssetsTaxableAssets.Indent(2), null,
                    domicileResults.Extract(x => x.TaxableValueResult.TaxableAssets), null);

            table.AddRowWithDefaultCellStyle(
                    null, ReportStrings.IARepartitionTaxFactorsAssetsRatedefAssets.Indent(2), null,
                    domicileResults.Extract(x => x.TaxableValueResult.RatedefAssets), null);

            // Each flag is true when any domicile has the matching field, so one domicile is
            // enough to show that row for all columns.
            bool hasInvestmentIncome = taxPayer.Domiciles.Any(HasInvestmentIncomeField);
            bool hasNetIncome = taxPayer.Domiciles.Any(HasPureIncomeField);
            bool hasRebate = taxPayer.Domiciles.Any(HasRebateGeField);
            bool hasSecondIncome = taxPayer.Domiciles.Any(HasSecondaryIncomeField);
            bool hasSocialDeduction = taxPayer.Domiciles.Any(HasSocialDeductionsField);

            // The shared heading is written only when at least one special value row follows, so
            // the group never appears empty.
            if (hasInvestmentIncome || hasNetIncome || hasRebate || hasSecondIncome || hasSocialDeduction)
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                       null, ReportStrings.IARepartitionTaxFactorsSpecialValues)
                     .AppendFontStyle(FontStyleType.Italic);

                if (hasInvestmentIncome)
                {
                    // Each special value row is independent; with only hasRebate true, the group
                    // holds the heading and the Geneva rebate row alone.
                    table.AddRowWithDefaultCellStyle(
                            null,
                            ReportStrings.IARepartitionTaxFactorsSpecialValuesInvestmentIncome.Indent(2),
                            null,
                            domicileResults.Extract(x => x.TaxableValueResult.InvestmentIncome),
                            null);
                }

                if (hasNetIncome)
                {
                    table.AddRowWithDefaultCellStyle(
                            null, ReportStrings.IARepartitionTaxFactorsSpecialValuesNetIncome.Indent(2),
                            null, domicileResults.Extract(x => x.TaxableValueResult.NetIncome), null);
                }

                if (hasRebate)
                {
                    table.AddRowWithDefaultCellStyle(
                            null, ReportStrings.IARepartitionTaxFactorsSpecialValuesRebateGE.Indent(2),
                            null, domicileResults.Extract(x => x.TaxableValueResult.RebateGe), null);
                }

                if (hasSecondIncome)
                {
                    table.AddRowWithDefaultCellStyle(
                            null, ReportStrings.IARepartitionTaxFactorsSpecialValuesSecondIncome.Indent(2),
                            null, domicileResults.Extract(x => x.TaxableValueResult.SecondIncome), null);
                }

                // Social deductions come last; like the other special values they have no federal
                // value.
                if (hasSocialDeduction)
                {
                    table.AddRowWithDefaultCellStyle(
                            null,
                            ReportStrings.IARepartitionTaxFactorsSpecialValuesTotalSocialDeduction
                                      .Indent(2), null,
                            domicileResults.Extract(x => x.TaxableValueResult.TotalSocialDeductions), null);
                }
            }
        }

        #endregion Methods
    }
}
