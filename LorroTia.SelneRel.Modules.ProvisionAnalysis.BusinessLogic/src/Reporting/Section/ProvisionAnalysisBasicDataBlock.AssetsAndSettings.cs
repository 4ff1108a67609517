/*
 * Builds three pieces of a provision analysis report: an asset table with one value column per
 * selected person, a five-column table of general settings, and a wage-continuation row added to
 * an existing table. CreateAssetBlock either returns null or creates a block, gets its table from
 * CreateProtocolBlockTable and fills it with rows taken from ReportHelper.GetData, one cell per
 * entry. CreateSettingsBlock reads the variant's general settings and places them as label and
 * value pairs, two pairs per row. AddWageContinuationEntryToTable calls GetWageContinuationData
 * once per person and flattens each amount and duration into alternating cells after a label.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    /// <summary>
    /// Represents the provision analysis report basic data block.
    /// </summary>
    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        /// <summary>
        /// Creates the asset block.
        /// </summary>
        /// <param name="blockname"> The block name.</param>
        /// <param name="variant">The variant.</param>
        /// <param name="result">The result.</param>
        /// <param name="personNames">The person names.</param>
        /// <param name="personSelection">The person selection.</param>
        /// <param name="partnership">The partnership.</param>
        /// <returns>The asset block for the report.</returns>
        public static ProtocolBlock CreateAssetBlock(string blockname, ProvisionVariant variant, ProvisionVariantResult result, ICollection<string> personNames, PersonSelectionType personSelection, PartnershipType partnership)
        {
            // The block is skipped only when the leading capital has no value and the second
            // result is either missing or has a null capital. For example, a leading capital of 0
            // still has a value, so the block is built, and callers must handle a null return.
            if (!result.ProvisionLeadingResult.AssetTotalResult.AssetRetirementCapital.HasValue && result.ProvisionSecondResult?.AssetTotalResult.AssetRetirementCapital is null)
            {
                return null;
            }

            var block = new ProtocolBlock(blockname, TableStyleType.Main);

            var table = CreateProtocolBlockTable(block, blockname, ReportStrings.ProvisionAnalysisBasicDataAssets, personNames, ContentAlignmentType.Right);

            // Each element of values holds one selected person's asset figures, chosen by
            // personSelection and partnership. Elements may be null, which the check below relies
            // on.
            var values = ReportHelper.GetData(result.ProvisionLeadingResult?.AssetTotalResult, result.ProvisionSecondResult?.AssetTotalResult, personSelection, partnership);

            // These two retirement rows are added whenever the block exists, even if every entry
            // in values is null.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetRetirementCapital, values.Extract(item => item.AssetRetirementCapital));
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetYearlyRetirementPension, values.Extract(item => item.AssetRetirementPension));

            // The illness and accident sections appear only if at least one entry is non-null. If
            // every entry is null, the block keeps just the two retirement rows.
            if (values.Any(item => item is not null))
            {
                // Add separator line.
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

                // Mapping every entry to an empty string gives this heading row one blank cell per
                // entry, the same count as the data rows below it. Italic sets it apart as a
                // subheading.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarIllness, values.Extract(_ => string.Empty))
                .AppendFontStyle(FontStyleType.Italic);

                // Indent(2) offsets the four illness labels under their italic heading.
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDisabilityCapitalIllness.Indent(2), values.Extract(item => item.DisabilityCapitalIllness));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDisabilityPensionIllness.Indent(2), values.Extract(item => item.DisabilityPensionIllness));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDeathCapitalIllness.Indent(2), values.Extract(item => item.DeathCapitalIllness));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDeathPensionIllness.Indent(2), values.Extract(item => item.DeathPensionIllness));

                // This second separator divides the illness group from the accident group.
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataThirdPillarAccident, values.Extract(_ => string.Empty))
                    .AppendFontStyle(FontStyleType.Italic);

                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDisabilityCapitalAccident.Indent(2), values.Extract(item => item.DisabilityCapitalAccident));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDisabilityPensionAccident.Indent(2), values.Extract(item => item.DisabilityPensionAccident));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDeathCapitalAccident.Indent(2), values.Extract(item => item.DeathCapitalAccident));
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAssetDeathPensionAccident.Indent(2), values.Extract(item => item.DeathPensionAccident));
            }

            return block;
        }

        /// <summary>
        /// Creates the settings block.
        /// </summary>
        /// <param name="blockname">The block name.</param>
        /// <param name="variant"> The variant.</param>
        /// <returns>The settings block.</returns>
        public static ProtocolBlock CreateSettingsBlock(string blockname, ProvisionVariant variant)
        {
            // withIntrest only decides which label appears on the last row.
            bool withIntrest = variant.GeneralSettings.WithIntrest;
            var block = new ProtocolBlock(blockname, TableStyleType.Main);
            // The five columns are a label, a right-aligned number, a blank spacer, a second label
            // and a second right-aligned number.
            var table = block.AddRow().AddTable(TableStyleType.Main, true);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            // Numeric columns default to no decimal places; the rate row below overrides this per
            // cell.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            // Only the first header cell has text. The four empty cells keep the header five cells
            // wide to match the columns.
            var headers = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ProvisionAnalysisBasicDataSetting),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty),
            };

            _ = table.AddRow(headers, true);

            decimal inflation = variant.GeneralSettings.InflationRate;
            decimal interestOnCapital = variant.GeneralSettings.InterestOnCapitalRate;
            // Each boolean setting becomes the localized yes or no string before it is placed in a
            // cell.
            string offers = variant.GeneralSettings.WithOffers ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string spouserBenefit = variant.GeneralSettings.WithSpouseBenefits ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string income = variant.GeneralSettings.WithIncome ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string assets = variant.GeneralSettings.WithAssets ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string disability = variant.GeneralSettings.WithShortTermDisability ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string taxes = variant.GeneralSettings.InclusiveTaxes ? ReportStrings.ValueYes : ReportStrings.ValueNo;
            string capitalAsPension = variant.GeneralSettings.UseCapitalAsPension ? ReportStrings.ValueYes : ReportStrings.ValueNo;

            // Column 1 and the return on capital in column 4 get the three-decimal percent
            // converter.
            var rateRow = table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataInflationAssumption, inflation, string.Empty, ReportStrings.ProvisionAnalysisBasicDataReturnOnCapital, interestOnCapital);
            // Without these per-cell overrides, the rates would use the column's no-decimal
            // converter.
            rateRow.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);
            rateRow.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 4);

            // Each of these rows holds two settings: the left pair fills columns 0 and 1, column 2
            // stays blank, and the right pair fills columns 3 and 4.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataInclIncome, income, string.Empty, ReportStrings.ProvisionAnalysisBasicDataInclShortTermDisability, disability);
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataInclAssets, assets, string.Empty, ReportStrings.ProvisionAnalysisBasicDataInclOffers, offers);
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataInclSpouse, spouserBenefit, string.Empty, ReportStrings.ProvisionAnalysisBasicDataInclTaxes, taxes);
            // This row has only a left pair, so the right half of the table stays empty.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataUseCapitalAsPension, capitalAsPension);

            // A single label, picked by withIntrest, fills this row, and SetColSpan(3, 0) gives it
            // a column span instead of one narrow cell.
            table.AddRowWithDefaultCellStyle(withIntrest ? ReportStrings.ProvisionAnalysisBasicDataWithInterests : ReportStrings.ProvisionAnalysisBasicDataWithoutInterests)
                .SetColSpan(3, 0);

            return block;
        }

        /// <summary>
        /// The row starts with a label, followed by an amount and a duration for the leading person
        /// and, when hasSecond is true, another pair for the second.
        /// </summary>
        private static void AddWageContinuationEntryToTable(ProtocolBlockTableRowColumnTable table, BenefitDefinitionResult benefitDefinitionLeading, BenefitDefinitionResult benefitDefinitionSecond, bool hasSecond, DateTime dateOfAnalysis)
        {
            // Entries are nullable tuples, so a missing benefit definition still keeps its
            // position in the list.
            var data = new Collection<(string duration, decimal? amount)?>();
            (string duration, decimal? amount)? monthlyPensionMax = GetWageContinuationData(benefitDefinitionLeading, dateOfAnalysis);
            data.Add(monthlyPensionMax);

            // hasSecond, not a null check on benefitDefinitionSecond, decides whether a second
            // pair is added. A null second definition with hasSecond true gives two empty cells.
            if (hasSecond)
            {
                (string duration, decimal? amount)? monthlyPensionMaxCouple = GetWageContinuationData(benefitDefinitionSecond, dateOfAnalysis);
                data.Add(monthlyPensionMaxCouple);
            }

            var values = new Collection<object>()
            {
                ReportStrings.ProvisionAnalysisBasicDataShortTermDisabilityWageContinuation,
            };

            // Amount is written before duration, the reverse of the tuple's field order. For
            // example, a leading entry ("x", 1200) and a null second entry give the cells label,
            // 1200, "x", null, null.
            foreach (var item in data)
            {
                values.Add(item?.amount);
                values.Add(item?.duration);
            }

            // The array supplies the cells in order, so the number of cells is 3 or 5 depending on
            // hasSecond.
            _ = table.AddRowWithDefaultCellStyle(values.ToArray());
        }

        private static (string duration, decimal? amount)? GetWageContinuationData(BenefitDefinitionResult benefitDefinitionResult, DateTime dateOfAnalysis)
        {
            // A missing definition yields null rather than a tuple of nulls, and the caller turns
            // it into empty cells.
            if (benefitDefinitionResult is null)
            {
                return null;
            }

            // Passing dateOfAnalysis.Date drops the time of day before the duration is computed.
            string duration = GetDurationDay(benefitDefinitionResult, dateOfAnalysis.Date);
            decimal? amount = GetMonthlyAmountPension(benefitDefinitionResult);

            return (duration, amount);
        }
    }
}
