/*
 * Builds the income part of a repartition protocol as one block holding four stacked tables: a
 * numbered title table, then asset income, earned income and taxable income. Every table uses the
 * same column layout: two label columns, a cantonal total, one column per domicile and a federal
 * total. Each data row pairs a figure from the taxpayer result with the matching figure from every
 * domicile result. Manual-allocation rows appear only when some allocation is non-zero. The
 * debt-interest surplus section adds one group of rows for each calculated round.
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

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Writes one income block into this.Protocol. The caption names the block and canton picks
        /// which domicile columns are bold. domiciles defines the domicile columns and supplies the
        /// manual-allocation inputs, while domicileResults supplies the calculated per-domicile
        /// figures. result supplies the cantonal and federal totals, taxpayer supplies
        /// taxpayer-level manual allocations, and count is the number printed in the table headers.
        /// The domicile columns come from domiciles but their values come from domicileResults, so
        /// the rows line up only when both lists hold the same domiciles in the same order.
        /// </summary>
        private void AddIncomeRepartitionBlock(string caption, CantonType canton, List<IncomeDomicile> domiciles,
    List<IncomeDomicileResult> domicileResults, IncomeTaxPayer taxpayer, IncomeTaxPayerResult result, int count)
        {
            // Income
            var protocolBlock = this.Protocol.AddBlock(caption, TableStyleType.LongList);
            {
                // This first table gets only a header row. It serves as the numbered title line of
                // the whole income block, and the three tables after it carry the sub-numbers.
                var table = protocolBlock.AddRow().AddTable(TableStyleType.Partial, true);
                // This column set is rebuilt the same way in all four tables: a first label column
                // with false as its flag, a second label column, a right-aligned cantonal total,
                // one column per domicile and a federal total. With two domiciles that gives 3 + 2
                // + 1 = 6 columns. Every row added to the table must supply its cells in that same
                // order.
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
                // The numeric columns use the no-decimal-places converter, so amounts print as
                // whole numbers. Rows holding quotas or flags override this further down with
                // SetCustomConverter.
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                // A domicile whose canton equals the canton argument gets a bold column, which
                // marks the canton the protocol is written for. If several domiciles share that
                // canton they are all bold. If none matches, every domicile column stays plain.
                foreach (var domicile in domiciles)
                    table.AddColumn(ContentAlignmentType.Right, domicile.DomicileData.Canton == canton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                // This final column holds the federal figure and stays last in every table. Rows
                // that have no federal figure pass null for it.
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

                // The cells follow the column order: the block number, the section title, and an
                // empty cell over the cantonal column. count is an int here, so the number prints
                // without a fraction, while the later tables pass count plus a tenth.
                var row = new List<ProtocolCell>()   // header
                {
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, count)),
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionIncomeIncome),
                    new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty)
                };
                // One empty header cell is added per domicile. This keeps the cell count equal to
                // the column count, because the columns were also built from domiciles and not
                // from domicileResults.
                row.AddRange(domiciles.Select(d => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty)));
                // An empty cell over the federal column completes the header. Leaving it out would
                // give the row one cell fewer than the table has columns.
                row.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty));
                // This is the only row of the title table. No figures are printed here, because
                // the asset income table below repeats the column layout with its own headers.
                table.AddRow(row, true, RowStyleType.TableHead);
            }

            // Asset income
            {
                // Asset income table, with the same column layout and bold rule as the title table
                // so that the domicile columns line up across the block.
                var table = protocolBlock.AddRow().AddTable(TableStyleType.Partial, true);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                foreach (var domicile in domiciles)
                    table.AddColumn(ContentAlignmentType.Right, domicile.DomicileData.Canton == canton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

                // count + 0.1 turns the int into a double, so for count 4 the header receives 4.1.
                // The value is formatted with CultureInfo.CurrentCulture, so the decimal separator
                // follows the current culture.
                var headerRow = new List<ProtocolCell>()   // header
                {
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, count + 0.1)),
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionTitleAssetIncome),
                    new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn)
                };

                // CreateDomicileNoteCell is applied to each domicile in list order and gives one
                // header cell per domicile column.
                headerRow.AddRange(domiciles.Select(CreateDomicileNoteCell));
                // The federal header cell closes the row, matching the last column added at the
                // top of this section.
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                table.AddRow(headerRow, true, RowStyleType.TableHead);

                // Section title rows get only a label and no figures. AppendFontStyle sets the
                // title in italic, and the indented detail rows follow under it.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleRealestates).AppendFontStyle(FontStyleType.Italic);
                // Rows built this way share one argument pattern: null for the first column, then
                // the label, the cantonal total from result, one value per domicile selected from
                // domicileResults, and the federal total. Indent(2) sets the detail lines in from
                // the unindented italic line that closes each section.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeRealEstateNotionalRentalValue.Indent(2), result.RepartitionIncome.RealEstateNotionalRentalValueCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.RealEstateNotionalRentalValue), result.RepartitionIncome.RealEstateNotionalRentalValueFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeRealEstateRentalIncome.Indent(2), result.RepartitionIncome.RealEstateRentalIncomeCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.RealEstateRentalIncome), result.RepartitionIncome.RealEstateRentalIncomeFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeRealEstateMaintenance.Indent(2), result.RepartitionIncome.RealEstateMaintenanceCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.RealEstateMaintenance), result.RepartitionIncome.RealEstateMaintenanceFederal);
                // The net real-estate line is unindented and italic and closes the real-estate
                // section. Its cantonal, domicile and federal values come from the matching Net
                // properties.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeRealEstateIncomeNet, result.RepartitionIncome.RealEstateIncomeNetCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.RealEstateIncomeNet), result.RepartitionIncome.RealEstateIncomeNetFederal).AppendFontStyle(FontStyleType.Italic);

                // An empty label row separates the real-estate section from the movable-assets
                // section.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleMovableAssets).AppendFontStyle(FontStyleType.Italic);
                // The first movable-assets detail line. It follows the same cantonal, per-domicile
                // and federal pattern as the real-estate rows.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeYieldOnSecuritiesWithoutPrivateQualifiedDividends.Indent(2), result.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividendsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividends), result.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePriviledgedDividends.Indent(2), result.RepartitionIncome.PriviledgedDividendsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PriviledgedDividends), result.RepartitionIncome.PriviledgedDividendsFederal);
                // This row holds a flag, not an amount. It passes null for the cantonal column and
                // false for the federal column.
                // SetCustomConverter(BooleanToStringConverter.Default, 2) replaces the numeric
                // converter so the per-domicile booleans print as text rather than going through
                // the no-decimal-places formatting.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeIsPartRateProcedure.Indent(2), null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.IsPartRateProcedure), false).SetCustomConverter(BooleanToStringConverter.Default, 2);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAssetManagementCosts.Indent(2), result.RepartitionIncome.AssetManagementCostsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.AssetManagementCosts), result.RepartitionIncome.AssetManagementCostsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeUndistributedInheritances.Indent(2), result.RepartitionIncome.UndistributedInheritancesCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.UndistributedInheritances), result.RepartitionIncome.UndistributedInheritancesFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherYieldAssets.Indent(2), result.RepartitionIncome.OtherYieldAssetsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherYieldAssets), result.RepartitionIncome.OtherYieldAssetsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeFurtherObjectRelatedDeductions.Indent(2), result.RepartitionIncome.FurtherObjectRelatedDeductionsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.FurtherObjectRelatedDeductions), result.RepartitionIncome.FurtherObjectRelatedDeductionsFederal);
                // Only the cantonal and domicile columns are filled for equity-capital yield. The
                // federal argument is null, unlike the surrounding rows.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeYieldEquityCapital.Indent(2), result.RepartitionIncome.YieldEquityCapitalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.YieldEquityCapital), null);
                // Italic total for the movable-assets section. It also carries a federal value.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionNetYieldMovableAssets, result.RepartitionIncome.NetYieldMovableAssetsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetYieldMovableAssets), result.RepartitionIncome.NetYieldMovableAssetsFederal).AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                // NetYieldAssetsOne stands between two spacer rows as its own italic line. It is
                // the first net yield figure before the repartition steps that follow.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeNetYieldAssetsOne, result.RepartitionIncome.NetYieldAssetsOneCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetYieldAssetsOne), result.RepartitionIncome.NetYieldAssetsOneFederal).AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleRepartitionAssetIncome).AppendFontStyle(FontStyleType.Italic);
                // The production-cost surplus elimination is shown for the cantonal and domicile
                // columns only. Its federal argument is null.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeEliminationOfProductionsCostsSurplus.Indent(2), result.RepartitionIncome.EliminationOfProductionsCostsSurplusCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus), null);

                // The manual allocation row is printed only when the taxpayer-level value or the
                // value of any entry in domiciles is non-zero. For example, if every value is 0m
                // the row is left out entirely instead of printing a line of zeros.
                if (taxpayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne != 0m || domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne != 0m))
                {
                    // The cantonal column takes the taxpayer-level input and the domicile columns
                    // take each domicile's IncomeDetails input, not calculated results. The column
                    // values are extracted from domiciles rather than domicileResults.
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionManualAllocationNetYieldAssetsOne.Indent(2), taxpayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne), null);
                }

                // Italic total of yield on assets. It opens the debt-interest part that follows.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeYieldAssetsTotal, result.RepartitionIncome.YieldAssetsTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.YieldAssetsTotal), result.RepartitionIncome.YieldAssetsTotalFederal).AppendFontStyle(FontStyleType.Italic);
                // The quota row switches to DecimalConverter.CurrentCulturePercent. The column
                // converter drops decimal places, so a quota shown through it would lose its
                // fractional part.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeFirstRepartitionInterestsOnDebtQuota.Indent(2), result.RepartitionIncome.FirstRepartitionInterestsOnDebtQuotaCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota), null).SetCustomConverter(DecimalConverter.CurrentCulturePercent, 1);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeFirstRepartitionInterestsOnDebt.Indent(2), result.RepartitionIncome.FirstRepartitionInterestsOnDebtCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebt), result.RepartitionIncome.FirstRepartitionInterestsOnDebtFederal);
                // Indent(4) nests the surcharge line under the debt-interest line above it. Only
                // cantonal and domicile values are passed for it.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeFirstRepartitionSurchargeOnDebts.Indent(4), result.RepartitionIncome.SurchargeOnDebtsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.SurchargeOnDebts), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeNetYieldAssetsTwo, result.RepartitionIncome.NetYieldAssetsTwoCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetYieldAssetsTwo), result.RepartitionIncome.NetYieldAssetsTwoFederal).AppendFontStyle(FontStyleType.Italic);

                // The visibility check looks at taxpayer.Domiciles, while the printed values are
                // extracted from the domiciles argument. The cantonal and federal arguments are
                // null, so only domicile columns carry figures.
                if (taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebt != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationFirstRepartitionInterestsOnDebt.Indent(2), null, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebt), null);
                }

                // Italic line for net yield after manual allocation. It has no federal figure.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeNetYieldAssetsTwoAfterManualAllocation, result.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocationCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocation), null).AppendFontStyle(FontStyleType.Italic);

                #region DebtInterestsSurplusRepartition

                // A spacer and an italic title open the rounds of debt-interest surplus
                // repartition.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionIncomeYieldsOnAssetsAfterRepartition).AppendFontStyle(FontStyleType.Italic);

                // max is the largest number of surplus rounds held by any single domicile result.
                // For counts 2, 3 and 0 it is 3, so rounds 0, 1 and 2 are printed. Enumerable.Max
                // throws InvalidOperationException on an empty sequence, so domicileResults must
                // hold at least one entry.
                int max = domicileResults.Max(d => d.DetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.Count);

                // The calculation numbers its rounds from 0 (Sequence), so rounds 0 to max - 1 are
                // printed; without a surplus round there is none. The taxpayer result holds one
                // entry for every such round.
                for (int i = 0; i < max; i++)
                {
                    // This picks each domicile's entry for round i, keeping the domicile order. A
                    // domicile with fewer rounds gets null here. With counts 2 and 3, the first
                    // domicile has no entry for i = 2. SingleOrDefault throws if one domicile
                    // holds two entries with the same Sequence.
                    var list = domicileResults.Select(d => d.DetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.SingleOrDefault(x => x.Sequence == i)).ToList();
                    // Single requires exactly one cantonal entry per round. If an entry is missing
                    // or duplicated for Sequence i, it throws and no later rows are written.
                    var debtInterestsSurplusRepartition = result.RepartitionIncome.DebtInterestsSurplusRepartitionsCantonal.Single(x => x.Sequence == i);
                    // The round label shows i + 1, so round Sequence 0 is printed as the first
                    // round. The label itself is formatted with CultureInfo.CurrentCulture.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionIncomeInterestsOnDebtCount.Indent(2), i + 1));
                    // The null-conditional d? turns a missing round for a domicile into a null
                    // value in that domicile's column instead of a NullReferenceException.
                    // Indent(4) nests the round's lines under its round label.
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDebtInterestsSurplusBeforeRepartition.Indent(4), debtInterestsSurplusRepartition.DebtInterestsSurplusBeforeRepartition, list.Extract(d => d?.DebtInterestsSurplusBeforeRepartition), null);
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAssetsWithPositiveYield.Indent(4), debtInterestsSurplusRepartition.AssetsWithPositiveYield, list.Extract(d => d?.AssetsWithPositiveYield), null);
                    // The assets quota of each round prints through the percent converter, like
                    // the other quota rows.
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAssetsQuota.Indent(4), debtInterestsSurplusRepartition.AssetsQuota, list.Extract(d => d?.AssetsQuota), null).SetCustomConverter(DecimalConverter.CurrentCulturePercent, 1);
                    // The surplus after repartition is the third round figure. YieldAssets follows
                    // it, and each domicile without this round again gets null.
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDebtInterestsSurplusAfterRepartition.Indent(4), debtInterestsSurplusRepartition.DebtInterestsSurplusAfterRepartition, list.Extract(d => d?.DebtInterestsSurplusAfterRepartition), null);
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeYieldAssets.Indent(4), debtInterestsSurplusRepartition.YieldAssets, list.Extract(d => d?.YieldAssets), null);
                }

                #endregion DebtInterestsSurplusRepartition

                // Equity-capital interest adjustment and production-cost surplus offset follow the
                // rounds. Both leave the federal column without a value.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAdjustmentEquityCapitalInterest.Indent(2), result.RepartitionIncome.AdjustmentEquityCapitalInterestCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.AdjustmentEquityCapitalInterest), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeProductionCostsSurplusOffset.Indent(2), result.RepartitionIncome.ProductionCostsSurplusOffsetCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset), null);

                // This row appears when either the calculated cantonal allocation or any input
                // allocation in taxpayer.Domiciles is non-zero. The domicile column values again
                // come from the domiciles inputs.
                if (result.RepartitionIncome.ManualAllocationNetYieldAsstesTwoCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationNetYieldAsstesTwo.Indent(2), result.RepartitionIncome.ManualAllocationNetYieldAsstesTwoCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo), null);
                }

                // Closing italic line of the asset income table, with cantonal, per-domicile and
                // federal yields after repartition.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeYieldAssetsAfterRepartition, result.RepartitionIncome.YieldAssetsAfterRepartitionCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition), result.RepartitionIncome.YieldAssetsAfterRepartitionFederal).AppendFontStyle(FontStyleType.Italic);
            }

            #region Earned Income

            {
                // Earned income table. Its columns are rebuilt exactly like those of the previous
                // tables so that the domicile columns and bold markings line up.
                var table = protocolBlock.AddRow().AddTable(TableStyleType.Partial, true);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                foreach (var domicile in domiciles)
                    table.AddColumn(ContentAlignmentType.Right, domicile.DomicileData.Canton == canton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

                // The header receives count + 0.2, for example 4.2 when count is 4, and is
                // formatted with the current culture.
                var headerRow = new List<ProtocolCell>()   // header
                {
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, count + 0.2)),
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionTitleEarnedIncome),
                    new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn)
                };

                // CreateDomicileEntryCell supplies one header cell per domicile, in the order of
                // the domicile columns.
                headerRow.AddRange(domiciles.Select(CreateDomicileEntryCell));
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                table.AddRow(headerRow, true, RowStyleType.TableHead);

                // The gainful employment section lists net income for the leading and second
                // person, expenses, pensions, alimony and other income before its italic total.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleGainfulEmployment).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeNetIncomeLeading.Indent(2), result.RepartitionIncome.NetIncomeLeadingCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetIncomeLeading), result.RepartitionIncome.NetIncomeLeadingFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeNetIncomeSecond.Indent(2), result.RepartitionIncome.NetIncomeSecondCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.NetIncomeSecond), result.RepartitionIncome.NetIncomeSecondFederal);
                // The cantonal value comes from OccupationalExpensesTotalCanton on the result, and
                // the domicile values come from the same-named property on each domicile result.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOccupationalExpenses.Indent(2), result.RepartitionIncome.OccupationalExpensesTotalCanton, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OccupationalExpensesTotalCanton), result.RepartitionIncome.OccupationalExpensesTotalFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePensionsTotal.Indent(2), result.RepartitionIncome.PensionsTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PensionsTotal), result.RepartitionIncome.PensionsTotalFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAlimony.Indent(2), result.RepartitionIncome.AlimonyCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.Alimony), result.RepartitionIncome.AlimonyFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherIncome.Indent(2), result.RepartitionIncome.OtherIncomeCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherIncome), result.RepartitionIncome.OtherIncomeFederal);
                // Italic total of gainful employment. Its per-domicile values come from
                // GainfulEmploymentTotal.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeGainfulEmployment, result.RepartitionIncome.GainfulEmploymentTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.GainfulEmploymentTotal), result.RepartitionIncome.GainfulEmploymentTotalFederal).AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleSelfEmployedActivity).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeProfitBusinessDebtInterestsExcludedLeading.Indent(2), result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeading), result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeadingFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeProfitBusinessDebtInterestsExcludedSecond.Indent(2), result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecond), result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecondFederal);
                // Property value gain increase has no federal figure. Null is passed in the
                // federal position.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePropertyValueGainIncrease.Indent(2), result.RepartitionIncome.PropertyValueGainIncreaseCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PropertyValueGainIncrease), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDividendsOnBusinessAssetPriviledged.Indent(2), result.RepartitionIncome.DividendsOnBusinessAssetPriviledgedCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged), result.RepartitionIncome.DividendsOnBusinessAssetPriviledgedFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDividendsOnBusinessAssetNonPriviledged.Indent(2), result.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged), result.RepartitionIncome.DividendsOnBusinessAssetNonPriviledgedFederal);
                // Italic self-employment total, named as business profit with participations.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeProfitBusinessDebtInterestsExcludedWithParticipations, result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipations), result.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipationsFederal).AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleProvidenceRepartition).AppendFontStyle(FontStyleType.Italic);
                // The provision section covers second-pillar buy-in and third-pillar contribution.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeSecondPillarBuyIn.Indent(2), result.RepartitionIncome.SecondPillarBuyInCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.SecondPillarBuyIn), result.RepartitionIncome.SecondPillarBuyInFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeThirdPillarContribution.Indent(2), result.RepartitionIncome.ThirdPillarContributionCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ThirdPillarContribution), result.RepartitionIncome.ThirdPillarContributionFederal);
                // Italic earned income total. It is followed by an additional-income line before
                // the manual allocation and pure income.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeEarnedIncomeTotal, result.RepartitionIncome.EarnedIncomeTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.EarnedIncomeTotal), result.RepartitionIncome.EarnedIncomeTotalFederal).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAdditionalIncome.Indent(2), result.RepartitionIncome.AdditionalIncomeCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.AdditionalIncome), result.RepartitionIncome.AdditionalIncomeFederal);

                // Three sources can make this row visible: the calculated cantonal allocation, any
                // domicile input in taxpayer.Domiciles, or the taxpayer-level input. When all
                // three are 0m, the row is skipped.
                if (result.RepartitionIncome.ManualAllocationEarnedIncomeCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome != 0m) || taxpayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome != 0m)
                {
                    // This manual row also fills the federal column, with the taxpayer-level
                    // ManualAllocationEarnedIncome. The domicile columns use the inputs from
                    // domiciles.
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationEarnedIncome.Indent(2), result.RepartitionIncome.ManualAllocationEarnedIncomeCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome), taxpayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome);
                }

                // Italic pure income line. It is the starting figure for the repartition steps
                // that follow in this table.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncome, result.RepartitionIncome.PureIncomeCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncome), result.RepartitionIncome.PureIncomeFederal).AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleRepartitionProtocol).AppendFontStyle(FontStyleType.Italic);
                // Loss adjustment at the main domicile is the first repartition step. It is shown
                // for the cantonal and domicile columns only.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeLossAdjustmentMainDomicile.Indent(2), result.RepartitionIncome.LossAdjustmentMainDomicileCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile), null);

                // The pure income manual allocation is shown only when the cantonal result or any
                // input in taxpayer.Domiciles is non-zero.
                if (result.RepartitionIncome.ManualAllocationPureIncomeCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationPureIncome.Indent(2), result.RepartitionIncome.ManualAllocationPureIncomeCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome), null);
                }

                // Italic pure income after manual allocation. The figures that follow are the
                // business equalization steps.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeAfterManualAllocation, result.RepartitionIncome.PureIncomeAfterManualAllocationCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation), null).AppendFontStyle(FontStyleType.Italic);
                // The Switzerland equalization line passes null for both the cantonal and federal
                // columns. Only per-domicile values are printed.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationBusinessSwitzerland.Indent(2), null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationBusinessPositiveDomiciles.Indent(2), result.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomicilesCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles), null);
                // The business quota prints as a percent so that fractional quotas keep their
                // value.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeQuotaBusiness.Indent(2), result.RepartitionIncome.PureIncomeQuotaBusinessCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeQuotaBusiness), null).SetCustomConverter(DecimalConverter.CurrentCulturePercent, 1);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationBusiness.Indent(2), result.RepartitionIncome.PureIncomeEqualizationBusinessCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness), null);

                // The business manual allocation appears when the cantonal result or any domicile
                // input in taxpayer.Domiciles is non-zero.
                if (result.RepartitionIncome.ManualAllocationPureIncomeBusinessCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationPureIncomeBusiness.Indent(2), result.RepartitionIncome.ManualAllocationPureIncomeBusinessCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness), null);
                }

                // Italic pure income after business equalization. It carries a federal figure
                // again.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeAfterEqualizationBusiness, result.RepartitionIncome.PureIncomeAfterEqualizationBusinessCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness), result.RepartitionIncome.PureIncomeAfterEqualizationBusinessFederal).AppendFontStyle(FontStyleType.Italic);
                // The real-estate equalization follows the same order as the business
                // equalization: Switzerland, positive domiciles, quota, equalization amount. The
                // Switzerland line again has only domicile values.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationRealEstateSwitzerland.Indent(2), null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationRealEstatePositiveDomiciles.Indent(2), result.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles), null);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeQuotaRealEstate.Indent(2), result.RepartitionIncome.PureIncomeQuotaRealEstateCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeQuotaRealEstate), null).SetCustomConverter(DecimalConverter.CurrentCulturePercent, 1);
                // The real-estate equalization amount leaves both the cantonal and federal columns
                // null.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeEqualizationRealEstate.Indent(2), null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate), null);

                // The real-estate manual allocation checks ManualAllocationPureIncomeRealestate on
                // each domicile input in taxpayer.Domiciles and prints the inputs from domiciles.
                if (result.RepartitionIncome.ManualAllocationPureIncomeRealEstateCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationPureIncomeRealestate.Indent(2), result.RepartitionIncome.ManualAllocationPureIncomeRealEstateCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate), null);
                }

                // Italic pure income after all equalizations, with cantonal, domicile and federal
                // values.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomePureIncomeAfterEqualization, result.RepartitionIncome.PureIncomeAfterEqualizationCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.PureIncomeAfterEqualization), result.RepartitionIncome.PureIncomeAfterEqualizationFederal).AppendFontStyle(FontStyleType.Italic);
                // The foreign-country correction has no cantonal value. It fills the domicile
                // columns and the federal column.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeCorrectionForeignCountry.Indent(2), null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.CorrectionForeignCountry), result.RepartitionIncome.CorrectionForeignCountryFederal);
            }

            #endregion Earned Income

            #region Taxable income

            {
                // Taxable income table, built with the same column layout as the others.
                var table = protocolBlock.AddRow().AddTable(TableStyleType.Partial, true);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                foreach (var domicile in domiciles)
                    table.AddColumn(ContentAlignmentType.Right, domicile.DomicileData.Canton == canton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

                // The header receives count + 0.3. Its cantonal column is labelled with the
                // perspective-of-the-canton string instead of the total-column string used by the
                // earlier tables.
                var headerRow = new List<ProtocolCell>()   // header
                {
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, count + 0.3)),
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionIncomeTaxableIncome),
                    new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionPerspectiveCanton)
                };

                // CreateDomicileSummaryCell supplies the per-domicile header cells of this table,
                // one per column.
                headerRow.AddRange(domiciles.Select(CreateDomicileSummaryCell));
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
                table.AddRow(headerRow, true, RowStyleType.TableHead);

                #region other deductions

                // The other deductions are listed one by one and closed by the italic
                // OtherDeductionsTotal line.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleOtherDeductions).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOasiContributionsNonGainful.Indent(2), result.RepartitionIncome.OasiContributionsNonGainfulCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OasiContributionsNonGainful), result.RepartitionIncome.OasiContributionsNonGainfulFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDonationsCharity.Indent(2), result.RepartitionIncome.DonationsCharityCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DonationsCharity), result.RepartitionIncome.DonationsCharityFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDonationsPoliticalParties.Indent(2), result.RepartitionIncome.DonationsPoliticalPartiesCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DonationsPoliticalParties), result.RepartitionIncome.DonationsPoliticalPartiesFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeMedicalCareCosts.Indent(2), result.RepartitionIncome.MedicalCareCostsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.MedicalCareCosts), result.RepartitionIncome.MedicalCareCostsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherDeductionsHandicap.Indent(2), result.RepartitionIncome.OtherDeductionsHandicapCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherDeductionsHandicap), result.RepartitionIncome.OtherDeductionsHandicapFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAlimoniesPayments.Indent(2), result.RepartitionIncome.AlimoniesPaymentsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.AlimoniesPayments), result.RepartitionIncome.AlimoniesPaymentsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeAssistancePayments.Indent(2), result.RepartitionIncome.AssistancePaymentsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.AssistancePayments), result.RepartitionIncome.AssistancePaymentsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeVariousTrainingCosts.Indent(2), result.RepartitionIncome.TrainingCostsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.TrainingCosts), result.RepartitionIncome.TrainingCostsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherDeductionsCareOfInfants.Indent(2), result.RepartitionIncome.OtherDeductionsCareOfInfantsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherDeductionsCareOfInfants), result.RepartitionIncome.OtherDeductionsCareOfInfantsFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherDeductions.Indent(2), result.RepartitionIncome.OtherDeductionsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherDeductions), result.RepartitionIncome.OtherDeductionsFederal);
                // Italic total of the other deductions, with cantonal, domicile and federal
                // values.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeOtherDeductionsTotal, result.RepartitionIncome.OtherDeductionsTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.OtherDeductionsTotal), result.RepartitionIncome.OtherDeductionsTotalFederal).AppendFontStyle(FontStyleType.Italic);

                #endregion

                #region social deductions

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTitleSocialDeductions).AppendFontStyle(FontStyleType.Italic);
                // The cantonal and federal values come from properties named DeductionsDualIncom,
                // while the domicile values use DeductionsDualIncome.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDeductionsDualIncome.Indent(2), result.RepartitionIncome.DeductionsDualIncomCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DeductionsDualIncome), result.RepartitionIncome.DeductionsDualIncomFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeChildrenDeduction.Indent(2), result.RepartitionIncome.ChildrenDeductionCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ChildrenDeduction), result.RepartitionIncome.ChildrenDeductionFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDeductionInsurancePrimes.Indent(2), result.RepartitionIncome.DeductionInsurancePrimesCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DeductionInsurancePrimes), result.RepartitionIncome.DeductionInsurancePrimesFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDeductionIndividual.Indent(2), result.RepartitionIncome.DeductionIndividualCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DeductionIndividual), result.RepartitionIncome.DeductionIndividualFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDeductionLowIncomes.Indent(2), result.RepartitionIncome.DeductionLowIncomesCanton, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DeductionLowIncomes), result.RepartitionIncome.DeductionLowIncomesFederal);
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeSocialDeductionsCorrections.Indent(2), result.RepartitionIncome.SocialDeductionsCorrectionsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.SocialDeductionsCorrections), result.RepartitionIncome.SocialDeductionsCorrectionsFederal);
                // Italic total of social deductions. The cantonal and federal values come from
                // SocialDeductionsCantonal and SocialDeductionsFederal, and the domicile values
                // from SocialDeductionsTotal.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeSocialDeductionsTotal, result.RepartitionIncome.SocialDeductionsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.SocialDeductionsTotal), result.RepartitionIncome.SocialDeductionsFederal).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                // The quota for social deductions prints as a percent and has no federal value.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeQuotaForSocialDeductions, result.RepartitionIncome.QuotaForSocialDeductionsCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.QuotaForSocialDeductions), null).SetCustomConverter(DecimalConverter.CurrentCulturePercent, 1);
                // Italic total of deductions by quota, directly after the quota row and followed
                // by a spacer.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeDeductionsAccordingToQuotaTotal, result.RepartitionIncome.DeductionsAccordingToQuotaTotalCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.DeductionsAccordingToQuotaTotal), result.RepartitionIncome.DeductionsAccordingToQuotaTotalFederal).AppendFontStyle(FontStyleType.Italic);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

                // The social deduction manual allocation is added only when the cantonal result or
                // any domicile input in taxpayer.Domiciles is non-zero.
                if (result.RepartitionIncome.ManualAllocationSocialDeductionsCantonal != 0m || taxpayer.Domiciles.Any(d => d.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions != 0m))
                {
                    table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeManualAllocationSocialDeductions.Indent(2), result.RepartitionIncome.ManualAllocationSocialDeductionsCantonal, domiciles.Extract(d => d.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions), null);
                }

                #endregion

                // The privileged taxation reduction comes after the social deductions and just
                // before the final line.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeReductionPrivilegedTaxation.Indent(2), result.RepartitionIncome.ReductionPrivilegedTaxationCantonal, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.ReductionPrivilegedTaxation), result.RepartitionIncome.ReductionPrivilegedTaxationFederal);
                // The closing taxable income line leaves the cantonal column null. It prints
                // per-domicile taxable income and the federal taxable income.
                table.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionIncomeTaxableIncome, null, domicileResults.Extract(d => d.DetailResult.RepartitionIncome.TaxableIncome), result.RepartitionIncome.TaxableIncomeFederal).AppendFontStyle(FontStyleType.Italic);
            }
            #endregion
        }
    }
}
