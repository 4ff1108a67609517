/*
 * Builds the protocol blocks for one event's detail page in the provision analysis report. The
 * page is a header, a pension graphic with legend, and a run of benefit tables.
 * CreateEventPageBlocks is the public entry: it puts the header and graphic blocks in front of the
 * list from CreateBenefitDetailBlocks. That method reads the event's result once and hands the
 * short-term benefits, each pillar list, the totals, the need and the funding gap to a separate
 * builder. The short-term, pillar and totals builders return null when they have no data, so the
 * detail list can hold null entries. The funding gap builder always returns a block, and all text
 * is formatted with the current culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using BenefitType = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel.BenefitType;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    /// <summary>
    /// The %ProvisionAnalysisDetailBlock% class.
    /// Contains methods for generating the Provision Analysis Detail block.
    /// </summary>
    internal static class ProvisionAnalysisDetailBlock
    {
        #region Constants

        /// <summary>
        /// Appended to the caller's block name for the short-term total table and the totals table,
        /// so both share this suffix and differ from the plain detail blocks.
        /// </summary>
        private const string TOTAL_LAYOUT_NAME_ADDITION = "Total";
        /// <summary>
        /// Appended to the block name of the funding gap block, which is created even when it gets
        /// no table.
        /// </summary>
        private const string FUNDING_GAP_LAYOUT_NAME_ADDITION = "FundingGap";

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the event page blocks.
        /// </summary>
        /// <param name="detailBlockname">The detail blockname.</param>
        /// <param name="personName">The person name.</param>
        /// <param name="pageTitle">The page title.</param>
        /// <param name="graphicId">The graphic ids.</param>
        /// <param name="legendGraphicId">The legend graphic ids.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="provisionResult">The provision result.</param>
        /// <param name="provisionPersonalSettings">The provision personal settings.</param>
        /// <param name="provisionGeneralSettings">The provision general settings.</param>
        /// <param name="dateOfAnalsis">The date of analysis.</param>
        /// <param name="endOfAnalysis">The end of analysis.</param>
        /// <param name="family">The family.</param>
        /// <returns>List of %ProtocolBlock%.</returns>
        public static IList<ProtocolBlock> CreateEventPageBlocks(string detailBlockname, string personName, string pageTitle,
            string graphicId, string legendGraphicId, EventType eventType, ProvisionResult provisionResult,
            ProvisionPersonalSettings provisionPersonalSettings, ProvisionGeneralSettings provisionGeneralSettings,
            DateTime dateOfAnalsis, DateTime endOfAnalysis, Family family)
        {
            ProtocolBlock headerBlock = CreateHeaderBlock(detailBlockname, pageTitle, personName);
            // The UseCapitalAsPension general setting picks the legend note here. The same flag
            // also picks which funding gap figures are shown in
            // AddFundingGapEntriesToProtokolBlock, so the legend and the gap table follow one
            // setting.
            var legendNote = provisionGeneralSettings.UseCapitalAsPension ? Properties.ReportStrings.ProvisionAnalysisAdditionLegendNoteLifetimePension : Properties.ReportStrings.ProvisionAnalysisAdditionLegendNoteNeedFilling;
            // The graphic block gets only the graphic and legend ids plus the pension graphic
            // title, not the images themselves. It reuses detailBlockname as its block name.
            ProtocolBlock graphicProtocolBlock = ProvisionAnalysisProtocolDocument.CreateGraphicBlockWithLegendGraphic(
                detailBlockname,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionGraphicTitle,
                graphicId,
                legendGraphicId,
                legendNote);

            // The returned list has a fixed slot for each section, and a slot is null when that
            // section has no data.
            var protocolBlocks = CreateBenefitDetailBlocks(detailBlockname, provisionPersonalSettings, provisionGeneralSettings, dateOfAnalsis, endOfAnalysis, family, provisionResult, eventType);
            var result = new List<ProtocolBlock>
            {
                headerBlock,
                graphicProtocolBlock
            };
            // AddRange copies the detail blocks through unchanged, null entries included, so the
            // result can hold nulls after its first two blocks.
            result.AddRange(protocolBlocks);
            return result;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates a Main-style block, the only one in this class given an Id, a fresh GUID. Its
        /// first row is pageTitle styled as header. A subheader row follows only when name is not
        /// null, empty or whitespace. CreateBenefitDetailBlocks passes string.Empty, so its
        /// benefits header has no subheader.
        /// </summary>
        private static ProtocolBlock CreateHeaderBlock(string blockname, string pageTitle, string name)
        {
            var protocolBlock = new ProtocolBlock(blockname, TableStyleType.Main)
            {
                Id = Guid.NewGuid().ToString()
            };
            protocolBlock.AddRow(false, false, false, pageTitle, "header");
            if (!string.IsNullOrWhiteSpace(name))
            {
                protocolBlock.AddRow(false, false, false, name, "subheader");
            }

            return protocolBlock;
        }

        /// <summary>
        /// Builds the detail sections in a fixed order: benefits header, short-term table and its
        /// total, first pillar, second pillar, existing and planned third pillar, assets, totals,
        /// funding gap. When eventResult is null, the null-conditional reads leave the totals, gap
        /// and need null. The totals slot then becomes null, and the funding gap block is empty.
        /// </summary>
        private static List<ProtocolBlock> CreateBenefitDetailBlocks(string blockname, ProvisionPersonalSettings provisionPersonalSettings,
            ProvisionGeneralSettings provisionGeneralSettings, DateTime dateOfAnalysis, DateTime endOfAnalysis, Family family,
            ProvisionResult provisionResult, EventType eventType)
        {
            var eventResult = CommonFunctions.GetEventResult(provisionResult, eventType);
            bool isStt = eventType == EventType.DisabilityAccident || eventType == EventType.DisabilityIllness;
            // Capital benefits are listed only for the disability events, which begin with the
            // short-term disability. All other events pass
            // hideCapitals = true to every pillar list below.
            bool hideCapitals = !isStt;
            // The third argument splits by existing or planned. The first pillar, second pillar
            // and assets pass null. The third pillar is read twice, with true for the existing
            // list and false for the planned one.
            var firstPillarList = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, PillarType.FirstPillar, null, hideCapitals);
            var secondPillarList = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, PillarType.SecondPillar, null, hideCapitals);
            var thirdPillarList = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, PillarType.ThirdPillar, true, hideCapitals);
            var thirdPillarListPlaned = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, PillarType.ThirdPillar, false, hideCapitals);
            var assetList = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, PillarType.Finance, null, hideCapitals);
            // These three are null when eventResult is null, and each is passed on to its builder
            // as is.
            var totalisationResults = eventResult?.Totals;
            var fundingGapResult = eventResult?.FundingGapResult;
            var needResult = eventResult?.Need;

            var headerBlock = CreateHeaderBlock(blockname, Properties.ReportStrings.ProvisionAnalysisDetailBenefits, string.Empty);
            // Both remain null unless the short-term branch below runs, and then they stay in the
            // returned list as null slots.
            ProtocolBlock protokolBlockShorttime = null;
            ProtocolBlock protokolBlockShorttimeTotal = null;

            // The short-term table appears only for the two disability events, and only when
            // short-term disability is switched on in the general settings.
            if (isStt && provisionGeneralSettings.WithShortTermDisability)
            {
                // Keeps short-term benefits only: not capital, not CompanyInsurance, and starting
                // strictly before the event's BenefitStartDate, ordered by start date. Example:
                // with BenefitStartDate on 1 March, a daily allowance starting 15 January is kept
                // and a pension starting 1 March is dropped. A null BenefitDefinitionResults gives
                // a null list, and the helper then returns (null, null).
                var benefitResults = eventResult?.BenefitDefinitionResults?
                    .Where(benefit => !benefit.IsCapital && benefit.BenefitType != BenefitType.CompanyInsurance && benefit.StartDate < eventResult.BenefitStartDate)
                    .OrderBy(benefit => benefit.StartDate).ToList();
                (protokolBlockShorttime, protokolBlockShorttimeTotal) = AddShortTimeBenefitEntriesToProtocolBlock(blockname, dateOfAnalysis, benefitResults, family, eventResult?.BenefitStartDate, eventType, needResult);
            }

            // The last argument is false here, so the first pillar has no interest marker or
            // footnote. withInterests is only read when that last argument is true.
            var protokolBlockPensionFirstPillar = AddAllBenefitEntriesToProtokolBlock(blockname, firstPillarList, endOfAnalysis,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionFirstPillar, family, provisionGeneralSettings.WithIntrest, false);
            // Only the second pillar can show the interest marker, and only for DisabilityIllness
            // and DisabilityAccident. That is the same condition as isStt, written as a pattern.
            var protokolBlockPensionSecondPillar = AddAllBenefitEntriesToProtokolBlock(blockname, secondPillarList, endOfAnalysis,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionSecondPillar, family, provisionGeneralSettings.WithIntrest, eventType is EventType.DisabilityIllness or EventType.DisabilityAccident);

            var protokolBlockPensionThirdPillar = AddAllBenefitEntriesToProtokolBlock(blockname, thirdPillarList, endOfAnalysis,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionThirdPillar, family, provisionGeneralSettings.WithIntrest, false);

            var protokolBlockPensionThirdPillarPlaned = AddAllBenefitEntriesToProtokolBlock(blockname, thirdPillarListPlaned, endOfAnalysis,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionThirdPillarPlanned, family, provisionGeneralSettings.WithIntrest, false);

            var protokolBlockPensionAsset = AddAllBenefitEntriesToProtokolBlock(blockname, assetList, endOfAnalysis,
                Properties.ReportStrings.ProvisionAnalysisDetailPensionAsset, family, provisionGeneralSettings.WithIntrest, false);

            // needResult also feeds the short-term coverage above, so both summaries use the same
            // need data.
            var protokolBlockTotal = AddAllTotalEntriesToProtokolBlock(blockname, totalisationResults, needResult);

            var protokolBlockFundingGap = AddFundingGapEntriesToProtokolBlock(blockname, fundingGapResult, eventType,
                provisionPersonalSettings, provisionGeneralSettings);

            // Null sections keep their slot instead of shifting the later blocks forward.
            return new List<ProtocolBlock>
            {
                headerBlock,
                protokolBlockShorttime,
                protokolBlockShorttimeTotal,
                protokolBlockPensionFirstPillar,
                protokolBlockPensionSecondPillar,
                protokolBlockPensionThirdPillar,
                protokolBlockPensionThirdPillarPlaned,
                protokolBlockPensionAsset,
                protokolBlockTotal,
                protokolBlockFundingGap
            };
        }

        /// <summary>
        /// Returns two blocks: a detail table that lists each short-term benefit's day range from
        /// the analysis date, and a separate total block with the period length, need, summed
        /// benefits and coverage. It returns (null, null) when the list is null or empty or when
        /// there is no event start date. Every benefit row and the total share the same totalDays.
        /// </summary>
        private static (ProtocolBlock shortTimeBlock, ProtocolBlock shortTimeTotalBlock) AddShortTimeBenefitEntriesToProtocolBlock(string blockname, DateTime dateOfAnalysis,
            IList<BenefitDefinitionResult> benefitResults, Family family, DateTime? eventStartDate, EventType eventType, Collection<NeedResult> needResults)
        {
            if (benefitResults == null || !benefitResults.Any() || !eventStartDate.HasValue)
            {
                return (null, null);
            }

            var protokolBlockShorttime = new ProtocolBlock(blockname, TableStyleType.Main);

            // Four columns from the shared helper: description, from-day, to-day and monthly
            // amount.
            var table = CreateTableInDataBlockWithHeaderForDetails(protokolBlockShorttime,
                Properties.ReportStrings.ProvisionAnalysisDetailBlockTitleShortTerm,
                Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleShortTimeFrom,
                Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleShortTimeTo);

            // totalDays counts the days from the analysis date to the start of the long-term
            // benefits. Example: analysis on 1 January and event start on 31 January give 30. It
            // caps every row's end and is printed as the period in the total table.
            double totalDays = eventStartDate.Value.Subtract(dateOfAnalysis).TotalDays;

            foreach (var benefit in benefitResults)
            {
                var benefitDescription = GetBenefitDefinitionDescription(benefit, family);
                benefitDescription = string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisDetailBlockTitleMonthlyValue, benefitDescription);
                // Days are counted from the analysis date starting at one. Example: a benefit
                // starting on the analysis date gives 0 + 1 = 1, and one starting 14 days later
                // gives 15. Fractional days from time parts are rounded only by the "N0" display.
                var fromDays = benefit.StartDate.Subtract(dateOfAnalysis).TotalDays + 1;
                // A benefit with no end date keeps toDays null through the lifted + 1, which
                // leaves its "to" cell empty.
                double? toDays = benefit.EndDate?.Subtract(dateOfAnalysis).TotalDays + 1;

                if (toDays.HasValue)
                {
                    // Clamps the end to the event start. Example: analysis on 1 January and event
                    // start on 31 January give totalDays 30. A benefit ending 10 February computes
                    // 41 and is shown as 30.
                    toDays = Math.Min(toDays.Value, totalDays);
                }

                // Cells follow the header order. The last column shows BaseAmountMonthly, while
                // the pillar tables show BaseAmount. The amount column's converter prints it
                // without decimals.
                table.AddRowWithDefaultCellStyle(new object[]
                {
                    benefitDescription,
                    fromDays.ToString("N0", CultureInfo.CurrentCulture),
                    toDays.HasValue ? toDays.Value.ToString("N0", CultureInfo.CurrentCulture) : null,
                    benefit.BaseAmountMonthly
                });
            }

            // Accident wording is used for DisabilityAccident and DeathAccident. Every other event
            // type, including DisabilityIllness, gets the illness wording.
            var rowColSpanDescription = eventType is EventType.DisabilityAccident or EventType.DeathAccident
                ? Properties.ReportStrings.ShortTermAccidenctRowFootLineFirstDay
                : Properties.ReportStrings.ShortTermIllnessRowFootLineFirstDay;
            // Adds a Neutral-style note row padded with empty values, then sets a column span so
            // the note runs across the table.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral, rowColSpanDescription).SetColSpan(5, 0);

            // The total table is its own block with the Total suffix and is returned as the second
            // tuple element.
            var protokolBlock = new ProtocolBlock(blockname + TOTAL_LAYOUT_NAME_ADDITION, TableStyleType.Main);
            // Five columns: description and period left-aligned, need and benefits right-aligned
            // with no decimals, coverage formatted as a percent.
            var tableTotal = protokolBlock.AddRow().AddTable(TableStyleType.Main, true);
            tableTotal.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            tableTotal.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            tableTotal.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            tableTotal.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            tableTotal.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCulturePercent, BorderStyleType.None);

            var headerForTotalBlock = new List<ProtocolCell>
            {
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ShortTermTotalBlockDescription),
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ShortTermTotalBlockPeriod),
                new(ContentAlignmentType.Right, FontStyleType.None, true, Properties.ReportStrings.ShortTermTotalBlockNeed),
                new(ContentAlignmentType.Right, FontStyleType.None, true, Properties.ReportStrings.ShortTermTotalBlockBenefits),
                new(ContentAlignmentType.Right, FontStyleType.None, true, Properties.ReportStrings.ShortTermTotalBlockPercentageOfNeed)
            };

            tableTotal.AddRow(headerForTotalBlock, true, RowStyleType.Neutral);
            // The sum is computed from the same filtered list and dates as the detail rows.
            // GetNeedAndCoverage takes that sum as input, so this call must come first.
            var sum = ShortTermBenefitCalculator.CalculateTotalBenefits(benefitResults, eventStartDate, dateOfAnalysis, false);
            var (need, coverageRatio) = ShortTermBenefitCalculator.GetNeedAndCoverage(needResults, sum, dateOfAnalysis);

            // The period cell puts totalDays into a resource pattern. Need, sum and coverage land
            // in the columns whose converters format them.
            tableTotal.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[]
            {
                Properties.ReportStrings.ShortTermTotalBlockDescriptionText,
                string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ShortTermTotalBlockPeriodText, totalDays),
                need,
                sum,
                coverageRatio,
            });

            return (protokolBlockShorttime, protokolBlock);
        }

        /// <summary>
        /// Builds one pillar table with a row per benefit: description, capital or pension type,
        /// year range and base amount. It returns null for a null or empty list. When
        /// showWithInterestText is set, each description except RetirementCredits gets the
        /// total-sign marker. A footnote row then says whether the figures are with or without
        /// interest, following withInterests.
        /// </summary>
        private static ProtocolBlock AddAllBenefitEntriesToProtokolBlock(string blockname,
            IList<BenefitDefinitionResult> benefitResults, DateTime endOfAnalysis, string entryTitle,
            Family family, bool withInterests, bool showWithInterestText)
        {
            if (benefitResults == null || benefitResults.Count == 0)
            {
                return null;
            }

            var protokolBlockPensionFirstPillar = new ProtocolBlock(blockname, TableStyleType.Main);

            if (benefitResults.Any())
            {
                var table = CreateTableInDataBlockWithHeaderForDetails(protokolBlockPensionFirstPillar,
                    entryTitle,
                    Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleType,
                    Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleTimeRange);

                foreach (var benefit in benefitResults)
                {
                    // RetirementCredits rows never carry the marker, even when
                    // showWithInterestText is set.
                    var description = showWithInterestText && benefit.BenefitType != BenefitType.RetirementCredits
                        ? string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisProtocolWithInterest,
                            GetBenefitDefinitionDescription(benefit, family), Properties.ReportStrings.ProvisionAnalysisDetailPensionTotalSign)
                        : GetBenefitDefinitionDescription(benefit, family);
                    // IsCapital decides both this type label and the duration format below.
                    var type = benefit.IsCapital ? Properties.ReportStrings.ProvisionAnalysisDetailTypeCapital : Properties.ReportStrings.ProvisionAnalysisDetailTypePension;
                    var duration = GetBenefitDefinitionDuration(benefit, endOfAnalysis);

                    // BaseAmount goes into the right-aligned amount column, which prints no
                    // decimals.
                    table.AddRowWithDefaultCellStyle(new object[] { description, type, duration, benefit.BaseAmount });

                }

                if (showWithInterestText)
                {
                    // The footnote begins with the same total-sign marker, so it explains the
                    // marked descriptions above.
                    table.AddRowWithDefaultCellStyle(new object[] { Properties.ReportStrings.ProvisionAnalysisDetailPensionTotalSign +
                                                (withInterests ? Properties.ReportStrings.ProvisionAnalysisBasicDataWithInterests : Properties.ReportStrings.ProvisionAnalysisBasicDataWithoutInterests) });
                }
            }

            return protokolBlockPensionFirstPillar;
        }

        /// <summary>
        /// Capital benefits show only their start year. Pensions with no end date, or ending
        /// exactly at endOfAnalysis, show a "from" text with the start year. Any other pension
        /// shows start and end years. Example: 2030 to 2045 uses the duration format, and an end
        /// equal to endOfAnalysis shows from 2030. The equality compares full DateTime values, so
        /// an end one day earlier still gives a range.
        /// </summary>
        private static string GetBenefitDefinitionDuration(BenefitDefinitionResult benefitDefinitionResult, DateTime endOfAnalysis)
        {
            var startDate = benefitDefinitionResult.StartDate;
            if (benefitDefinitionResult.IsCapital)
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}", startDate.Year);
            }

            var endDate = benefitDefinitionResult.EndDate;
            if (endDate == endOfAnalysis || !endDate.HasValue)
            {
                return string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisDetailTimeFromFormat, startDate.Year);
            }

            return string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisDetailDurationFormat, startDate.Year, endDate.Value.Year);
        }

        /// <summary>
        /// Joins the generated benefit text with a short description of its owner. The owner is the
        /// leading person when OwnerId equals PersonLeading.Id. Any other owner id is described as
        /// PersonSecond, so a non-matching id is shown as the second person.
        /// </summary>
        private static string GetBenefitDefinitionDescription(BenefitDefinitionResult benefitDefinitionResult, Family family)
        {
            var detailDescription = BenefitDescriptionGenerator.GenerateDescription(benefitDefinitionResult);
            var isPersonLeading = family.PersonLeading.Id == benefitDefinitionResult.OwnerId;
            var personOwner = PersonDescriptionGenerator.GenerateShortPersonDescription(isPersonLeading ? family.PersonLeading : family.PersonSecond,
                family.Name, isPersonLeading, false);

            return string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisDetailBenefitDescription,
                detailDescription, personOwner);
        }

        /// <summary>
        /// Returns null only for a null collection. An empty one still gives a table with its
        /// header and closing note. Each totalisation row shows the localized type with the total
        /// sign, the due date as a short date, the need for that year, the amount and the coverage
        /// as percent text.
        /// </summary>
        private static ProtocolBlock AddAllTotalEntriesToProtokolBlock(string blockname,
            ICollection<TotalisationResult> totalEvents, ICollection<NeedResult> needResults)
        {
            if (totalEvents == null)
            {
                return null;
            }

            var protokolBlockTotal = new ProtocolBlock(blockname + TOTAL_LAYOUT_NAME_ADDITION, TableStyleType.Main);

            var table = CreateTableInDataBlockWithHeaderForTotalDetails(protokolBlockTotal);

            var localizer = new TotalisationTypeLocalizer();
            var percentConverter = DecimalConverter.CurrentCulturePercent;

            foreach (var totalisation in totalEvents)
            {
                var description = localizer.GetLocalizedString(totalisation.TotalisationType) + Properties.ReportStrings.ProvisionAnalysisDetailPensionTotalSign;
                // Matches a need to a total by the calendar year of its StartDate and the due
                // date. No match leaves the need cell empty. Two needs in the same year make
                // SingleOrDefault throw InvalidOperationException.
                var need = needResults.SingleOrDefault(nr => nr.StartDate.Year == totalisation.DueDate.Year);
                // Coverage is turned into text here, since the fifth column of the totals table
                // has no converter.
                var percent = percentConverter.Convert(totalisation.CoverageRatio);
                table.AddRowWithDefaultCellStyle(new object[]
                {
                    description,
                    totalisation.DueDate.ToShortDateString(),
                    need?.BaseAmount,
                    totalisation.Amount,
                    percent
                });
            }

            // The closing note explains the total-sign marker appended to every description above.
            table.AddRowWithDefaultCellStyle(new object[] { Properties.ReportStrings.ProvisionAnalysisDetailPensionTotalSignNote, string.Empty, string.Empty, string.Empty });

            return protokolBlockTotal;
        }

        /// <summary>
        /// Always returns a block with the FundingGap suffix. It gets a table only when a result
        /// exists, its type is not None, and the gap picked by UseCapitalAsPension is not null. The
        /// table has two rows for the same period, one for the gap as capital and one for the gap
        /// as pension.
        /// </summary>
        private static ProtocolBlock AddFundingGapEntriesToProtokolBlock(string blockname, FundingGapResult fundingGapResult, EventType eventType,
            ProvisionPersonalSettings provisionPersonalSettings, ProvisionGeneralSettings provisionGeneralSettings)
        {
            var protokolBlockFundingGap = new ProtocolBlock(blockname + FUNDING_GAP_LAYOUT_NAME_ADDITION, TableStyleType.Main);

            if (fundingGapResult is { FundingGapResultType: not FundingGapResultType.None })
            {
                var gap = provisionGeneralSettings.UseCapitalAsPension
                    ? fundingGapResult.GapCapitalsAsPension
                    : fundingGapResult.GapCapitalsFilledIn;
                if (gap != null)
                {
                    var table = CreateTableInDataBlockWithHeaderForDetails(protokolBlockFundingGap,
                        Properties.ReportStrings.ProvisionAnalysisDetailFundingGap,
                        string.Empty,
                        Properties.ReportStrings.ProvisionAnalysisDetailColumnTitlePeriod);

                    // The duration format, which gets start and end years in
                    // GetBenefitDefinitionDuration, receives full short dates here.
                    var timePeriod = string.Format(CultureInfo.CurrentCulture, Properties.ReportStrings.ProvisionAnalysisDetailDurationFormat,
                        fundingGapResult.StartDate.ToShortDateString(), fundingGapResult.EndDate.ToShortDateString());

                    var calculationType = FundingGapDescriptionGenerator.GenerateDescription(fundingGapResult, eventType, provisionPersonalSettings, provisionGeneralSettings);

                    // Amounts become text here so that a zero or negative gap can be replaced by
                    // the no-gap text in the same cell. Example: a Capital of 0 shows the no-gap
                    // text, and 12500 is shown without decimals.
                    var capital = gap.Capital > decimal.Zero
                        ? DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(gap.Capital)
                        : Properties.ReportStrings.ProvisionAnalysisDetailFundingGapNoGapAmount;
                    var pension = gap.Pension > decimal.Zero
                        ? DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(gap.Pension)
                        : Properties.ReportStrings.ProvisionAnalysisDetailFundingGapNoGapAmount;

                    // Only the first row carries the calculation description. The second leaves
                    // that cell empty so the pair reads as one entry.
                    table.AddRowWithDefaultCellStyle(new object[]
                    { calculationType, Properties.ReportStrings.ProvisionAnalysisDetailTypeAsCapital, timePeriod, capital });
                    table.AddRowWithDefaultCellStyle(new object[]
                    { string.Empty, Properties.ReportStrings.ProvisionAnalysisDetailTypeAsPension, timePeriod, pension });
                }
            }

            return protokolBlockFundingGap;
        }

        /// <summary>
        /// Adds a new block row holding a four-column table and writes its Neutral header row. The
        /// first header cell is the section title, and the fourth is the amount column,
        /// right-aligned without decimals. The short-term, pillar and funding gap tables all use
        /// it, so their rows must give cells in this order.
        /// </summary>
        private static ProtocolBlockTableRowColumnTable CreateTableInDataBlockWithHeaderForDetails(
            ProtocolBlock protocolBlock, string title, string header2, string header3)
        {
            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);

            var headerBlock = new List<ProtocolCell>
            {
                new(ContentAlignmentType.Left, FontStyleType.None, true, title),
                new(ContentAlignmentType.Left, FontStyleType.None, true, header2),
                new(ContentAlignmentType.Left, FontStyleType.None, true, header3),
                new(ContentAlignmentType.Right, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleAmount)
            };

            table.AddRow(headerBlock, true, RowStyleType.Neutral);

            return table;
        }

        /// <summary>
        /// Five-column layout for the totals table. The need and benefits columns are left-aligned
        /// with no-decimal converters. The percent column has no converter and expects text that is
        /// already formatted.
        /// </summary>
        private static ProtocolBlockTableRowColumnTable CreateTableInDataBlockWithHeaderForTotalDetails(
            ProtocolBlock protocolBlock)
        {
            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, null, BorderStyleType.None);

            var headerBlock = new List<ProtocolCell>
            {
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailPensionTotal),
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleTimePoint),
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailNeed),
                new(ContentAlignmentType.Left, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailColumnTitleTotalBenefits),
                new(ContentAlignmentType.Right, FontStyleType.None, true, Properties.ReportStrings.ProvisionAnalysisDetailColumnTitlePercentOfNeed)
            };

            table.AddRow(headerBlock, true, RowStyleType.Neutral);

            return table;
        }

        /// <summary>
        /// Get an enumerable of benefit definition result, ordered by year.
        /// </summary>
        /// <param name="provisionResult">The provision result.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="pillarType">Type of the pillar.</param>
        /// <param name="existing"> Is the benefit existing or planned (<see cref="Logic.Result.Events.BenefitDefinitionResult.IsExisting"/>)</param>
        /// <returns>%IEnumerable<BenefitDefinitionResult>%.</returns>
        private static IEnumerable<BenefitDefinitionResult> GetEventBenefitListOrderedByYear(ProvisionResult provisionResult, EventType eventType, PillarType pillarType, bool existing = true)
        {
            // Picks the event results of eventType and, inside each, the benefits of pillarType
            // whose IsExisting equals existing. The result is a sequence of sequences. A null
            // provisionResult or EventResults gives null, which returns an empty list.
            var list = provisionResult?.EventResults?
                .Where(ev => ev.EventType == eventType)
                .Select(eventResult => eventResult.BenefitDefinitionResults?
                    .Where(benefit => benefit.PillarType == pillarType && benefit.IsExisting == existing));

            var result = new List<BenefitDefinitionResult>();

            if (list == null)
            {
                return result;
            }

            // Flattens the event groups into one list in event order.
            list.ForEach(benefit => result.AddRange(benefit.Select(b => b)));

            // OrderBy is stable, so benefits with equal start dates keep their event and list
            // order.
            return result.OrderBy(o => o.StartDate);
        }

        #endregion
    }
}
