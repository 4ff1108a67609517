/*
 * Builds the tables of a one-page provision overview report from a calculated provision variant: a
 * header block, a short-term disability block, a block used for long-term disability or for death,
 * and a retirement block. Each public method picks the leading or second person's ProvisionResult,
 * takes the event results it needs through CommonFunctions.GetEventResult, and fills a
 * ProtocolBlock table row by row with amounts from the private helpers. Amounts come from summing
 * benefit or need entries that are active on a given date or fall in a given year. Rows whose
 * values are all zero or missing are left out or removed again, and each table ends with a funding
 * gap row that shows either a formatted amount or a "covered" text. The methods share no state, so
 * they can be called in any order.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
    using Providence.Calculation.Logic;

    /// <summary>
    /// Defines the <see cref="ProvisionAnalysisOnePageOverviewDataBlock" />.
    /// </summary>
    internal static class ProvisionAnalysisOnePageOverviewDataBlock
    {
        /// <summary>
        /// This method creates a header block with title and person name.
        /// </summary>
        /// <param name="personName">The <see cref="string"/> person name of provision variant.</param>
        /// <returns>A <see cref="ProtocolBlock"/> with table having title and person name.</returns>
        public static ProtocolBlock CreateHeaderBlock(string personName)
        {
            // The block name and the Id each come from a separate call to Guid.NewGuid, so they
            // hold two different random values.
            var headerBlock = new ProtocolBlock(Guid.NewGuid().ToString(), TableStyleType.Main)
            {
                Id = Guid.NewGuid().ToString(),
            };

            // The title resource is formatted with string.Empty as its argument, so any
            // placeholder in it is filled with nothing.
            var title = string.Format(CultureInfo.CurrentCulture, ReportStrings.OnePageOverviewTitle, string.Empty);
            // The "header" and "subheader" strings are style keys for the two rows; the person
            // name goes into the second row unchanged, even when it is null or empty.
            headerBlock.AddRow(false, false, false, title, "header");
            headerBlock.AddRow(false, false, false, personName, "subheader");
            return headerBlock;
        }

        /// <summary>
        /// This method creates "Disability short-term insurance" block for report.
        /// </summary>
        /// <param name="variant">The <see cref="ProvisionVariant"/> under calculation.</param>
        /// <param name="blockname">The <see cref="string"/> block name.</param>
        /// <param name="result">The <see cref="ProvisionVariantResult"/> of provision variant calculation.</param>
        /// <param name="leading">The <see cref="bool"/> whether person should be leading or not.</param>
        /// <returns>Returns "Disability short-term insurance" <see cref="ProtocolBlock"/>.</returns>
        public static ProtocolBlock CreateDisabilityShortTermBlock(
    ProvisionVariant variant,
    string blockname,
    ProvisionVariantResult result,
    bool leading)
        {
            // When short-term disability is turned off in the general settings no block is built,
            // so callers must be ready for a null result.
            if (!variant.GeneralSettings.WithShortTermDisability)
            {
                return null;
            }

            // The leading flag picks the leading or the second person's result; every later lookup
            // in this method works on that result.
            var provisionResult = leading ? result.ProvisionLeadingResult : result.ProvisionSecondResult;
            var eventResultAccident = CommonFunctions.GetEventResult(provisionResult, EventType.DisabilityAccident);
            var eventResultIllness = CommonFunctions.GetEventResult(provisionResult, EventType.DisabilityIllness);

            // Unlike the header block, this block is named by the caller and gets no separate Id.
            var block = new ProtocolBlock(blockname, TableStyleType.Main);

            // The table has five columns: a row label, then a start day and a monthly amount for
            // accident, then the same pair for illness.
            var table = block.AddRow().AddTable(TableStyleType.Main, true);

            // Both amount columns use the no-decimal-places converter, while the two "from day"
            // columns hold text that is already formatted.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            // Each cause heading spans two columns, so the title cell plus two spanning cells
            // cover all five columns of the table.
            var headerColumn2 = new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, ReportStrings.OnePageOverviewColumnTitleCausedByAccident);
            headerColumn2.SetColSpan(2);
            var headerColumn3 = new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, ReportStrings.OnePageOverviewColumnTitleCausedByIllness);
            headerColumn3.SetColSpan(2);

            var columns = new List<ProtocolCell>
    {
        new (ContentAlignmentType.Left, FontStyleType.Bold, true, ReportStrings.OnePageOverviewBlockTitleDisabilityShortTerm),
        headerColumn2,
        headerColumn3,
    };
            // The second argument marks this row as the table header row.
            table.AddRow(columns, true);

            // Only non-pension, non-capital benefits that start before the event's benefit start
            // date count as short-term; that start date is where the long-term block takes over.
            var benefitsAccident = eventResultAccident
            .BenefitDefinitionResults
            .Where(b => b.BenefitType != BenefitType.Pension &&
            !b.IsCapital &&
            b.StartDate < eventResultAccident.BenefitStartDate)
            .OrderBy(o => o.StartDate)
            .ToList();

            // The illness list is cut at the illness event's own benefit start date, so each
            // column uses its own short-term window.
            var benefitsIllness = eventResultIllness
            .BenefitDefinitionResults
            .Where(
    b =>
    b.BenefitType != BenefitType.Pension &&
    !b.IsCapital &&
    b.StartDate < eventResultIllness.BenefitStartDate)
            .OrderBy(o => o.StartDate)
            .ToList();

            // Each column gets its own list of change dates, so accident and illness may have a
            // different number of rows.
            var relevantDatesAccident = GetRelevantDatesShortTerm(benefitsAccident, eventResultAccident.BenefitStartDate);
            var relevantDatesIllness = GetRelevantDatesShortTerm(benefitsIllness, eventResultIllness.BenefitStartDate);

            // When neither cause has a change date, a single "no benefits" row is written and the
            // block is returned without totals, gap rows or the foot line.
            if (!relevantDatesIllness.Any() && !relevantDatesAccident.Any())
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.OnePageNoBenefits, null, null, null, null);
                return block;
            }

            // The loop runs for the longer of the two date lists. For example, two accident dates
            // and three illness dates give three rows, and the accident cells of the third row
            // stay empty.
            for (var i = 0; i < Math.Max(relevantDatesAccident.Count, relevantDatesIllness.Count); i++)
            {
                // An index past the end of a list yields a null date, which leaves that side's
                // "from day" cell empty.
                var dateAccident = relevantDatesAccident.Count > i ? relevantDatesAccident[i] : (DateTime?)null;
                var dateIllness = relevantDatesIllness.Count > i ? relevantDatesIllness[i] : (DateTime?)null;

                // The monthly amount is worked out from the benefits of one cause at the row's
                // date; a null date is passed on to the calculator as it is.
                var payoutAccident = ShortTermBenefitCalculator.GetMonthlyBaseAmountForShortTerm(dateAccident, benefitsAccident);
                var payoutIllness = ShortTermBenefitCalculator.GetMonthlyBaseAmountForShortTerm(dateIllness, benefitsIllness);

                // Only the first row carries the "benefits monthly" label, so the rows below read
                // as steps of the same list.
                string rowTitle = null;
                if (i == 0)
                {
                    rowTitle = ReportStrings.OnePageOverviewDisabilityShortTermRowTitleBenefitsMonthly;
                }

                string fromDayAccident = null;
                if (dateAccident.HasValue)
                {
                    // The day number counts from the analysis date. A benefit that starts 30 days
                    // after it gives 30 + 1 = 31, so the cell reads "from day 31", and a benefit
                    // starting on the analysis date reads day 1.
                    var day = dateAccident.Value.Subtract(variant.DateOfAnalysis).TotalDays + 1; // +1 to start counting at 1 and not with 0
                    fromDayAccident = string.Format(CultureInfo.CurrentUICulture, ReportStrings.OnePageOverviewDisabilityShortTermFromDay, day);
                }

                string fromDayIllness = null;
                if (dateIllness.HasValue)
                {
                    var day = dateIllness.Value.Subtract(variant.DateOfAnalysis).TotalDays + 1; // +1 to start counting at 1 and not with 0
                    fromDayIllness = string.Format(CultureInfo.CurrentUICulture, ReportStrings.OnePageOverviewDisabilityShortTermFromDay, day);
                }

                table.AddRowWithDefaultCellStyle(rowTitle, fromDayAccident, payoutAccident, fromDayIllness, payoutIllness);
            }

            // Both totals use each cause's own benefit list and own benefit start date, the same
            // window used for the rows above.
            var totalShortTermBenefits = ShortTermBenefitCalculator.CalculateTotalBenefits(benefitsIllness, eventResultIllness.BenefitStartDate, variant.DateOfAnalysis, true);
            var totalShortTermBenefitsAccident = ShortTermBenefitCalculator.CalculateTotalBenefits(benefitsAccident, eventResultAccident.BenefitStartDate, variant.DateOfAnalysis, true);
            // The monthly gap compares the cause's need with the total benefits just worked out,
            // both taken relative to the analysis date.
            var gapMonthlyIllness = ShortTermBenefitCalculator.GetMonthlyGap(eventResultIllness.Need, totalShortTermBenefits, variant.DateOfAnalysis);
            var gapMonthlyAccident = ShortTermBenefitCalculator.GetMonthlyGap(eventResultAccident.Need, totalShortTermBenefitsAccident, variant.DateOfAnalysis);

            // Values are passed in the column order accident then illness, so on the next two rows
            // the illness total goes into the fifth column.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);
            table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewMonthlyAverageBenefits, null, totalShortTermBenefitsAccident, null, totalShortTermBenefits);
            table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewMonthlyAverageFundingGap, null, gapMonthlyAccident, null, gapMonthlyIllness);
            // The foot line is written into a separator row and its cell is stretched over all
            // five columns.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator, ReportStrings.OnePageOverviewShortTermRowFootLineFirstDay).SetColSpan(5);

            return block;
        }

        /// <summary>
        /// This method creates "Disability long-term insurance" block for report.
        /// </summary>
        /// <param name="blockname">The <see cref="string"/> block name.</param>
        /// <param name="result">The <see cref="ProvisionVariantResult"/> of provision variant calculation.</param>
        /// <param name="leading">The <see cref="bool"/> whether person should be leading or not.</param>
        /// <param name="disabilityLongTerm">The <see cref="bool"/> for providing either disability long-term or death result.</param>
        /// <param name="useCapitalAsPension">The <see cref="bool"/> whether to use capital as Pension or not.</param>
        /// <returns>Returns "Disability long-term insurance" <see cref="ProtocolBlock"/> and if <c>disabilityLongTerm</c> was <c>false</c> returns death block.</returns>
        public static ProtocolBlock CreateDisabilityLongTermOrDeathBlock(
            string blockname,
            ProvisionVariantResult result,
            bool leading,
            bool disabilityLongTerm,
            bool useCapitalAsPension)
        {
            // The leading flag picks the person's result exactly as in the short-term block.
            var provisionResult = leading ? result.ProvisionLeadingResult : result.ProvisionSecondResult;
            // The disabilityLongTerm flag picks between the disability events and the death
            // events, so the same row layout serves both blocks.
            var eventResultAccident = CommonFunctions.GetEventResult(provisionResult, disabilityLongTerm ? EventType.DisabilityAccident : EventType.DeathAccident);
            var eventResultIllness = CommonFunctions.GetEventResult(provisionResult, disabilityLongTerm ? EventType.DisabilityIllness : EventType.DeathIllness);

            var block = new ProtocolBlock(blockname, TableStyleType.Main);

            // Row titles throughout this method are chosen with the same flag, so a death block
            // never shows disability labels.
            var title = disabilityLongTerm
                ? ReportStrings.OnePageOverviewBlockTitleDisabilityLongTerm
                : ReportStrings.OnePageOverviewBlockTitleDeath;

            // The shared three-column layout is used here: a label column and one amount column
            // for each cause.
            var table = CreateProtocolBlockTable(
                block,
                title,
                ReportStrings.OnePageOverviewColumnTitleCausedByAccident,
                ReportStrings.OnePageOverviewColumnTitleCausedByIllness);

            // Need is summed for the calendar year of each cause's own benefit start date.
            var annualNeedAmountAccident = GetNeedBaseAmount(eventResultAccident, eventResultAccident.BenefitStartDate);
            var annualNeedAmountIllness = GetNeedBaseAmount(eventResultIllness, eventResultIllness.BenefitStartDate);
            // The need row is written when at least one of the two sums has a value.
            if (annualNeedAmountAccident.HasValue || annualNeedAmountIllness.HasValue)
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisAnnualNeedTitle, annualNeedAmountAccident, annualNeedAmountIllness);
            }

            // This row only carries the bold "Pensions" heading; its value cells are filled with
            // empty values.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(ReportStrings.OnePageOverviewRowTitlePensions).AppendFontStyle(FontStyleType.Bold);

            // The first and second pillar rows are always written, even when both amounts are null
            // or zero, while the third pillar rows below are written only when there is something
            // to show.
            var firstPillarAccidentPension = GetBaseAmount(
                eventResultAccident,
                PillarType.FirstPillar,
                false,
                eventResultAccident.BenefitStartDate);
            var firstPillarIllnessPension = GetBaseAmount(
                eventResultIllness,
                PillarType.FirstPillar,
                false,
                eventResultAccident.BenefitStartDate);

            var firstPillarAccidentTitle = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleFirstPillarPension
                : ReportStrings.OnePageOverviewDeathRowTitleFirstPillarPension;

            table.AddRowWithDefaultCellStyle(firstPillarAccidentTitle, firstPillarAccidentPension, firstPillarIllnessPension);

            var secondPillarAccidentPension = GetBaseAmount(
                eventResultAccident,
                PillarType.SecondPillar,
                false,
                eventResultAccident.BenefitStartDate);
            var secondPillarIllnessPension = GetBaseAmount(
                eventResultIllness,
                PillarType.SecondPillar,
                false,
                eventResultAccident.BenefitStartDate);

            var secondPillarAccidentTitle = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleSecondPillarPension
                : ReportStrings.OnePageOverviewDeathRowTitleSecondPillarPension;

            table.AddRowWithDefaultCellStyle(secondPillarAccidentTitle, secondPillarAccidentPension, secondPillarIllnessPension);

            var thirdPillarAccidentPensionExisting = GetBaseAmount(
                eventResultAccident,
                PillarType.ThirdPillar,
                false,
                eventResultAccident.BenefitStartDate,
                existing: true);
            var thirdPillarIllnessPensionExisting = GetBaseAmount(
                eventResultIllness,
                PillarType.ThirdPillar,
                false,
                eventResultAccident.BenefitStartDate,
                existing: true);

            var thirdPillarAccidentTitleExisting = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionExisting
                : ReportStrings.OnePageOverviewDeathRowTitleThirdPillarPensionExisting;

            // A null amount makes the lifted comparison false, so the row is written only when at
            // least one cause has a positive existing third pillar pension.
            if (thirdPillarAccidentPensionExisting > 0 || thirdPillarIllnessPensionExisting > 0)
            {
                table.AddRowWithDefaultCellStyle(
                    thirdPillarAccidentTitleExisting,
                    thirdPillarAccidentPensionExisting,
                    thirdPillarIllnessPensionExisting);
            }

            var thirdPillarAccidentPensionOffer = GetBaseAmount(
                eventResultAccident,
                PillarType.ThirdPillar,
                false,
                eventResultAccident.BenefitStartDate,
                existing: false);
            var thirdPillarIllnessPensionOffer = GetBaseAmount(
                eventResultIllness,
                PillarType.ThirdPillar,
                false,
                eventResultAccident.BenefitStartDate,
                existing: false);

            var thirdPillarAccidentTitleOffer = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionOffers
                : ReportStrings.OnePageOverviewDeathRowTitleThirdPillarPensionOffers;

            if (thirdPillarAccidentPensionOffer > 0 || thirdPillarIllnessPensionOffer > 0)
            {
                table.AddRowWithDefaultCellStyle(
                    thirdPillarAccidentTitleOffer,
                    thirdPillarAccidentPensionOffer,
                    thirdPillarIllnessPensionOffer);
            }

            // Null amounts count as zero in the sums, so the total row always shows a number for
            // both causes.
            var pensionSumAccident = firstPillarAccidentPension.GetValueOrDefault()
                                     + secondPillarAccidentPension.GetValueOrDefault()
                                     + thirdPillarAccidentPensionExisting.GetValueOrDefault()
                                     + thirdPillarAccidentPensionOffer.GetValueOrDefault();
            var pensionSumIllness = firstPillarIllnessPension.GetValueOrDefault()
                                    + secondPillarIllnessPension.GetValueOrDefault()
                                    + thirdPillarIllnessPensionExisting.GetValueOrDefault()
                                    + thirdPillarIllnessPensionOffer.GetValueOrDefault();

            // The total row is written in bold whatever the sums are.
            table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewRowTitleTotal, pensionSumAccident, pensionSumIllness)
                .AppendFontStyle(FontStyleType.Bold);

            // The separator and the "Capitals" heading are added before it is known whether any
            // capital exists; their references are kept so both can be taken out again further
            // down.
            var previousAdded1 = table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(
                false,
                RowStyleType.Separator);

            // The heading row is styled bold after it has been added, through the reference
            // returned by the add call.
            var rowCapitals2 = table.AddRowWithDefaultCellStyleFillWithEmptyValues(ReportStrings.OnePageOverviewRowTitleCapitals);
            rowCapitals2.AppendFontStyle(FontStyleType.Bold);

            var secondPillarAccidentCapital = GetBaseAmount(
                eventResultAccident,
                PillarType.SecondPillar,
                true,
                eventResultAccident.BenefitStartDate);
            var secondPillarIllnessCapital = GetBaseAmount(
                eventResultIllness,
                PillarType.SecondPillar,
                true,
                eventResultAccident.BenefitStartDate);

            var secondPillarAccidentTitleCapital = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleSecondPillarCapital
                : ReportStrings.OnePageOverviewDeathRowTitleSecondPillarCapital;

            // Each capital row appears only when at least one cause has a positive amount for it.
            if (secondPillarAccidentCapital > 0 || secondPillarIllnessCapital > 0)
            {
                table.AddRowWithDefaultCellStyle(secondPillarAccidentTitleCapital, secondPillarAccidentCapital, secondPillarIllnessCapital);
            }

            var thirdPillarAccidentCapitalExisting = GetBaseAmount(
                eventResultAccident,
                PillarType.ThirdPillar,
                true,
                eventResultAccident.BenefitStartDate,
                existing: true);
            var thirdPillarIllnessCapitalExisting = GetBaseAmount(
                eventResultIllness,
                PillarType.ThirdPillar,
                true,
                eventResultAccident.BenefitStartDate,
                existing: true);

            var thirdPillarAccidentTitleCapitalExisting = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionExisting
                : ReportStrings.OnePageOverviewDeathRowTitleThirdPillarPensionExisting;

            if (thirdPillarAccidentCapitalExisting > 0 || thirdPillarIllnessCapitalExisting > 0)
            {
                table.AddRowWithDefaultCellStyle(
                    thirdPillarAccidentTitleCapitalExisting,
                    thirdPillarAccidentCapitalExisting,
                    thirdPillarIllnessCapitalExisting);
            }

            var thirdPillarAccidentCapitalOffer = GetBaseAmount(
                eventResultAccident,
                PillarType.ThirdPillar,
                true,
                eventResultAccident.BenefitStartDate,
                existing: false);
            var thirdPillarIllnessCapitalOffer = GetBaseAmount(
                eventResultIllness,
                PillarType.ThirdPillar,
                true,
                eventResultAccident.BenefitStartDate,
                existing: false);

            var thirdPillarAccidentTitleCapitalOffer = disabilityLongTerm
                ? ReportStrings.OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionOffers
                : ReportStrings.OnePageOverviewDeathRowTitleThirdPillarPensionOffers;

            if (thirdPillarAccidentCapitalOffer > 0 || thirdPillarIllnessCapitalOffer > 0)
            {
                table.AddRowWithDefaultCellStyle(
                    thirdPillarAccidentTitleCapitalOffer,
                    thirdPillarAccidentCapitalOffer,
                    thirdPillarIllnessCapitalOffer);
            }

            // The capital sums repeat the pension pattern, with nulls counted as zero; the first
            // pillar gets no capital row here.
            var capitalSumAccident = secondPillarAccidentCapital.GetValueOrDefault()
                                     + thirdPillarAccidentCapitalExisting.GetValueOrDefault()
                                     + thirdPillarAccidentCapitalOffer.GetValueOrDefault();
            var capitalSumIllness = secondPillarIllnessCapital.GetValueOrDefault()
                                    + thirdPillarIllnessCapitalExisting.GetValueOrDefault()
                                    + thirdPillarIllnessCapitalOffer.GetValueOrDefault();

            // With a positive capital total on either side the bold total row is written;
            // otherwise the capital section is undone.
            if (capitalSumAccident > 0 || capitalSumIllness > 0)
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewRowTitleTotal, capitalSumAccident, capitalSumIllness)
                    .AppendFontStyle(FontStyleType.Bold);
            }
            else
            {
                // Removing the heading and the separator added above leaves no empty "Capitals"
                // section, so the pension total is followed straight by the final separator.
                table.Rows.Remove(rowCapitals2);
                table.Rows.Remove(previousAdded1);
            }

            // This separator is added after the possible removal, so it always stands between the
            // last section and the funding gap row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            // The funding gap cells get text, either a formatted amount or the "covered" label, so
            // they do not go through the column's decimal converter as a number.
            var foundingGapPensionAccident = GetFoundingGapPension(eventResultAccident, useCapitalAsPension);
            var foundingGapPensionIllness = GetFoundingGapPension(eventResultIllness, useCapitalAsPension);
            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisAnnualFundingGapTitle,
                foundingGapPensionAccident,
                foundingGapPensionIllness);

            return block;
        }

        /// <summary>
        /// This method creates "Retirement" block for report.
        /// </summary>
        /// <param name="blockname">The <see cref="string"/> block name.</param>
        /// <param name="variant">The <see cref="ProvisionVariant"/> under calculation.</param>
        /// <param name="result">The <see cref="ProvisionVariantResult"/> of provision variant calculation.</param>
        /// <param name="hasSecond">The <see cref="bool"/> whether provision variant has second person.</param>
        /// <param name="leading">The <see cref="bool"/> whether person should be leading or not.</param>
        /// <param name="numberOfVariableColumns">The <see cref="int"/> number of variable columns which is generated in this method dynamically.</param>
        /// <returns>Returns "Retirement" <see cref="ProtocolBlock"/>.</returns>
        public static ProtocolBlock CreateRetirementBlock(
            string blockname,
            ProvisionVariant variant,
            ProvisionVariantResult result,
            bool hasSecond,
            bool leading,
            out int numberOfVariableColumns)
        {
            // The person and spouse swap roles with the leading flag, so the column headers show
            // the selected person's age first.
            var person = leading ? variant.Family.PersonLeading : variant.Family.PersonSecond;
            var spouse = !leading ? variant.Family.PersonLeading : variant.Family.PersonSecond;
            // Both persons' results are taken because retirement dates are gathered from each of
            // them, while the amounts below come only from the selected person's retirement event.
            var provisionResult = leading ? result.ProvisionLeadingResult : result.ProvisionSecondResult;
            var provisionResultPartner = !leading ? result.ProvisionLeadingResult : result.ProvisionSecondResult;
            var eventResult = CommonFunctions.GetEventResult(provisionResult, EventType.Retirement);

            var block = new ProtocolBlock(blockname, TableStyleType.Main);

            // The dates come back distinct and sorted, and each date becomes one amount column of
            // the table.
            var destinationDates = GetRelevantRetirementDates(
                person,
                spouse,
                provisionResult,
                provisionResultPartner,
                hasSecond);

            // The column count is handed out so the caller knows how wide this table turned out;
            // when no date is found it is zero and only the label column exists.
            numberOfVariableColumns = destinationDates.Count;

            var blockRow = block.AddRow();
            var table = blockRow.AddTable(TableStyleType.Main, true);

            // One centered, no-decimal column is added per date, in date order, so the column at
            // position i matches the date at index i.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            destinationDates.ForEach(d => table.AddColumn(ContentAlignmentType.Center, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces));

            var columns = new List<ProtocolCell>
    {
        new (ContentAlignmentType.Left, FontStyleType.Bold, true, ReportStrings.OnePageOverviewBlockTitleRetirement),
    };

            // One header cell is built per date, in the same order as the columns added above.
            foreach (var destinationDate in destinationDates)
            {
                // An age is worked out only when a date of birth is known; otherwise null is
                // passed to the header format.
                var age = person.DateOfBirth.HasValue
                              ? ProvisionAnalysisCalculator.GetAge(destinationDate.Date, person.DateOfBirth.Value)
                              : (int?)null;
                var partnerAge = hasSecond && spouse.DateOfBirth.HasValue
                                     ? ProvisionAnalysisCalculator.GetAge(destinationDate.Date, spouse.DateOfBirth.Value)
                                     : (int?)null;

                // With a second person the header shows the year, the person's age and the
                // partner's age; without one it shows only the year and the person's age.
                var header = hasSecond
                                 ? string.Format(
                                     CultureInfo.CurrentUICulture,
                                     ReportStrings.OnePageOverviewRetirementColumnHeaderFromAgeWithSpouse,
                                     destinationDate.Year,
                                     age,
                                     partnerAge)
                                 : string.Format(
                                     CultureInfo.CurrentUICulture,
                                     ReportStrings.OnePageOverviewRetirementColumnHeaderFromAgeWithoutSpouse,
                                     destinationDate.Year,
                                     age);

                var col = new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, true, header);
                columns.Add(col);
            }

            // The header row holds the block title followed by one cell per retirement date.
            table.AddRow(columns, true);

            // Need is summed for the calendar year of each column's date, giving one value per
            // column in column order.
            var annualNeedAmounts = destinationDates.Select(date => GetNeedBaseAmount(eventResult, date)).ToList();

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisAnnualNeedTitle,
                annualNeedAmounts.Extract(d => d));

            // This row only carries the bold "Pensions" heading with empty value cells.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(ReportStrings.OnePageOverviewRowTitlePensions).AppendFontStyle(FontStyleType.Bold);

            // Every amount list below is built from the same date list, so each has exactly one
            // entry per column and the entries line up by index.
            var firstPillarAccidentPension = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.FirstPillar,
                    false,
                    date))
                .ToList();

            table.AddRowWithDefaultCellStyle(
                ReportStrings.OnePageOverviewRetirementRowTitleFirstPillarPension,
                firstPillarAccidentPension.Extract(d => d));

            var secondPillarAccidentPension = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.SecondPillar,
                    false,
                    date))
                .ToList();

            table.AddRowWithDefaultCellStyle(
                ReportStrings.OnePageOverviewRetirementRowTitleSecondPillarPension,
                secondPillarAccidentPension.Extract(d => d));

            var thirdPillarAccidentPensionExisting = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.ThirdPillar,
                    false,
                    date,
                    existing: true))
                .ToList();

            // An optional row appears when any column has a positive value; null and zero entries
            // alone keep it hidden.
            if (thirdPillarAccidentPensionExisting.Any(d => d.HasValue && d.Value > 0))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.OnePageOverviewRetirementRowTitleThirdPillarPensionExisting,
                    thirdPillarAccidentPensionExisting.Extract(d => d));
            }

            var thirdPillarAccidentPensionOffer = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.ThirdPillar,
                    false,
                    date,
                    existing: false))
                .ToList();

            if (thirdPillarAccidentPensionOffer.Any(d => d.HasValue && d.Value > 0))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.OnePageOverviewRetirementRowTitleThirdPillarPensionOffers,
                    thirdPillarAccidentPensionOffer.Extract(d => d));
            }

            // Because the dates are distinct, IndexOf returns each date's own position, so this
            // yields the indexes 0 to n-1. For three dates the totals are sums at indexes 0, 1 and
            // 2, with nulls counted as zero.
            var pensionSum = destinationDates.Select(item => destinationDates.IndexOf(item))
                .Select(
                    i =>
                        firstPillarAccidentPension[i].GetValueOrDefault() +
                        secondPillarAccidentPension[i].GetValueOrDefault() +
                        thirdPillarAccidentPensionExisting[i].GetValueOrDefault() +
                        thirdPillarAccidentPensionOffer[i].GetValueOrDefault())
                .ToList();

            table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewRowTitleTotal, pensionSum.Extract(d => d))
                .AppendFontStyle(FontStyleType.Bold);

            // As in the long-term block, the separator and "Capitals" heading are added first and
            // removed later when there is no capital in any column.
            var previousAdded1 = table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(
                false,
                RowStyleType.Separator);

            var rowCapitals2 = table.AddRowWithDefaultCellStyleFillWithEmptyValues(ReportStrings.OnePageOverviewRowTitleCapitals);
            rowCapitals2.AppendFontStyle(FontStyleType.Bold);

            var secondPillarAccidentCapital = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.SecondPillar,
                    true,
                    date))
                .ToList();

            if (secondPillarAccidentCapital.Any(d => d.HasValue && d.Value > 0))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.OnePageOverviewRetirementRowTitleSecondPillarCapital,
                    secondPillarAccidentCapital.Extract(d => d));
            }

            var thirdPillarAccidentCapitalExisting = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.ThirdPillar,
                    true,
                    date,
                    existing: true))
                .ToList();

            if (thirdPillarAccidentCapitalExisting.Any(d => d.HasValue && d.Value > 0))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.OnePageOverviewRetirementRowTitleThirdPillarCapitalExisting,
                    thirdPillarAccidentCapitalExisting.Extract(d => d));
            }

            var thirdPillarAccidentCapitalOffer = destinationDates.Select(
                date => GetBaseAmount(
                    eventResult,
                    PillarType.ThirdPillar,
                    true,
                    date,
                    existing: false))
                .ToList();

            if (thirdPillarAccidentCapitalOffer.Any(d => d.HasValue && d.Value > 0))
            {
                table.AddRowWithDefaultCellStyle(
                    ReportStrings.OnePageOverviewRetirementRowTitleThirdPillarCapitalOffers,
                    thirdPillarAccidentCapitalOffer.Extract(d => d));
            }

            // Capital totals are built index by index like the pension totals; the first pillar is
            // not part of them.
            var capitalSum = destinationDates.Select(item => destinationDates.IndexOf(item))
                .Select(
                    i =>
                        secondPillarAccidentCapital[i].GetValueOrDefault() +
                        thirdPillarAccidentCapitalExisting[i].GetValueOrDefault() +
                        thirdPillarAccidentCapitalOffer[i].GetValueOrDefault())
                .ToList();

            // The capital total row is written when any column is positive, else the heading and
            // separator added above are removed.
            if (capitalSum.Any(d => d > 0))
            {
                table.AddRowWithDefaultCellStyle(ReportStrings.OnePageOverviewRowTitleTotal, capitalSum.Extract(d => d))
                    .AppendFontStyle(FontStyleType.Bold);
            }
            else
            {
                // After the removal the pension total is followed directly by the separator added
                // next.
                table.Rows.Remove(rowCapitals2);
                table.Rows.Remove(previousAdded1);
            }

            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            // One funding gap text is produced per date so the row has a value for every column;
            // the UseCapitalAsPension setting comes from the variant here rather than from a
            // parameter.
            var foundingGapPension = destinationDates.Select(
                date => GetFoundingGapPension(
                    eventResult,
                    variant.GeneralSettings.UseCapitalAsPension))
                .ToList();

            table.AddRowWithDefaultCellStyle(
                ReportStrings.ProvisionAnalysisAnnualFundingGapTitle,
                foundingGapPension.Extract(d => d));

            return block;
        }

        /// <summary>
        /// This method gets need base amount.
        /// </summary>
        /// <param name="eventResult">The <see cref="EventResult"/> of provision result.</param>
        /// <param name="date">The <see cref="DateTime"/> relevant for Provision.</param>
        /// <returns>Returns need base amount.</returns>
        private static decimal? GetNeedBaseAmount(EventResult eventResult, DateTime date)
        {
            // Only need entries whose start date falls in the same calendar year as the given date
            // count, whatever their month. When none match, Sum returns zero rather than null.
            var value = eventResult.Need.Where(n => n.StartDate.Year ==
                                                    date.Year).Sum(b => b.BaseAmount);
            return value;
        }

        /// <summary>
        /// This method gets founding gap pension.
        /// </summary>
        /// <param name="eventResult">The <see cref="EventResult"/> of provision event result.</param>
        /// <param name="useCapitalAsPension">The <see cref="bool"/> whether to use capital as Pension.</param>
        /// <returns>Returns founding gap pension.</returns>
        private static string GetFoundingGapPension(EventResult eventResult, bool useCapitalAsPension)
        {
            // The settings flag picks which gap figure is read; a missing funding gap result or a
            // missing gap object gives null through the null-conditional operators.
            var foundingGapPension = useCapitalAsPension
                ? eventResult.FundingGapResult?.GapCapitalsAsPension?.Pension
                : eventResult.FundingGapResult?.GapCapitalsFilledIn?.Pension;

            // Null, zero and negative gaps all show the "covered" text; a positive gap, such as
            // 2500, is formatted as a number with no decimal places.
            return foundingGapPension == null || foundingGapPension <= 0
                ? ReportStrings.ProvisionAnalysisFundingGapCovered
                : DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(foundingGapPension);
        }

        /// <summary>
        /// This method gets relevant dates for Provision.
        /// </summary>
        /// <param name="benefits">The <see cref="List{BenefitDefinitionResult}"/> of provision event benefit definition result.</param>
        /// <param name="endOfShortTerm">The <see cref="DateTime"/> end of short term.</param>
        /// <returns>Returns relevant dates for RowTitleBenefitsMonthly.</returns>
        private static List<DateTime> GetRelevantDatesShortTerm(List<BenefitDefinitionResult> benefits, DateTime endOfShortTerm)
        {
            // A benefit without an end date gives only its start date; one with an end date also
            // gives the day after it ends, where the monthly amount changes. A benefit running to
            // the end of one month and another starting the next day both give that next day, and
            // Distinct keeps one copy.
            var dates = benefits
                .SelectMany(
                    b => b.EndDate == null
                            ? new List<DateTime> { b.StartDate }
                            : new List<DateTime> { b.StartDate, b.EndDate.Value.AddDays(1) })
                .Distinct()
                .Where(b => b < endOfShortTerm)
                .OrderBy(d => d)
                .ToList();
            return dates;
        }

        /// <summary>
        /// This method gets relevant retirement dates for Provision.
        /// </summary>
        /// <param name="personLeading">The <see cref="Person"/> leading.</param>
        /// <param name="personSecond">The <see cref="Person"/> second.</param>
        /// <param name="provisionResultLeading">The <see cref="ProvisionResult"/> leading of provision variant result.</param>
        /// <param name="provisionResultSecond">The <see cref="ProvisionResult"/> second of provision variant result.</param>
        /// <param name="hasPartner">The <see cref="bool"/> whether provision variant has second person.</param>
        /// <returns>Returns relevant retirement dates.</returns>
        private static List<DateTime> GetRelevantRetirementDates(
            Person personLeading,
            Person personSecond,
            ProvisionResult provisionResultLeading,
            ProvisionResult provisionResultSecond,
            bool hasPartner)
        {
            // Without this person's date of birth no retirement dates are worked out at all, and
            // the retirement table ends up with no amount columns.
            if (personLeading.DateOfBirth == null)
            {
                return new List<DateTime>();
            }

            var retirementDates = new List<DateTime>();
            // This first call reads the date of birth through Value, which the check above makes
            // safe.
            retirementDates.AddRange(GetRetirementDates(provisionResultLeading, personLeading));

            // The partner's dates are added only when a partner is flagged, their result exists
            // and their date of birth is known, because GetRetirementDates also reads the date of
            // birth through Value.
            if (hasPartner && provisionResultSecond != null)
            {
                if (personSecond.DateOfBirth != null)
                {
                    retirementDates.AddRange(GetRetirementDates(provisionResultSecond, personSecond));
                }
            }

            // Duplicates are removed so that dates shared by both persons give only one column,
            // and sorting puts the columns in time order.
            var distinctDates = retirementDates.Distinct()
                .OrderBy(d => d)
                .ToList();
            return distinctDates;
        }

        /// <summary>
        /// This method gets retirement dates.
        /// </summary>
        /// <param name="provisionResult">The <see cref="ProvisionResult"/> of provision variant result.</param>
        /// <param name="person">The <see cref="Person"/> under calculation.</param>
        /// <returns>Returns retirement dates.</returns>
        private static List<DateTime> GetRetirementDates(ProvisionResult provisionResult, Person person)
        {
            var retirementDates = new List<DateTime>();
            // The highest final desired age over all plans is used; a missing detail result or a
            // missing plan list leaves it null, and then no extra date is added.
            var finalDesiredAge = provisionResult.LobDetailResult?.LobPlanResults?.Max(l => l.RetirementFinalDesiredAge);

            // With first pillar details, the date is the date of birth plus the retirement age in
            // years and the retirement month in months, passed through
            // AgeLogic.GetBenefitStartDate. For example, age 65 and month 3 use the date of birth
            // plus 65 years and 3 months.
            if (provisionResult.FirstPillarDetailResult != null)
            {
                retirementDates.Add(
                    AgeLogic.GetBenefitStartDate(
                        person.DateOfBirth.Value.AddYears(provisionResult.FirstPillarDetailResult.RetirementAge)
                            .AddMonths(provisionResult.FirstPillarDetailResult.RetirementMonth)));
            }
            else
            {
                // Without first pillar details, the retirement date from the personal settings
                // result is used as it is.
                retirementDates.Add(provisionResult.ProvisionPersonalSettingsResult.RetirementDate);
            }

            // A second date is added for the final desired age; it may equal the first, and such
            // duplicates are removed by the caller.
            if (finalDesiredAge.HasValue)
            {
                retirementDates.Add(AgeLogic.GetBenefitStartDate(person.DateOfBirth.Value.AddYears(finalDesiredAge.Value)));
            }

            return retirementDates;
        }

        /// <summary>
        /// This method gets base amount.
        /// </summary>
        /// <param name="eventResult">The <see cref="EventResult"/> of provision result.</param>
        /// <param name="pillar">The <see cref="PillarType"/> of pillar.</param>
        /// <param name="isCapital">The <see cref="bool"/> whether it is a capital or not.</param>
        /// <param name="effectiveDate">The <see cref="DateTime"/> to get effective date.</param>
        /// <param name="existing"><see cref="bool"/> value, used for the "existing" or "offer" third pillars.</param>
        /// <returns>Returns base amount.</returns>
        private static decimal? GetBaseAmount(
            EventResult eventResult,
            PillarType pillar,
            bool isCapital,
            DateTime effectiveDate,
            bool? existing = null)
        {
            // A null list from CommonFunctions makes the whole amount null, which leaves the cell
            // empty; the existing flag picks existing or offered third pillar entries, and null is
            // passed on for the other pillars.
            var benefits = CommonFunctions.GetEventBenefitListOrderedByYear(eventResult, pillar, existing);
            if (benefits == null)
            {
                return null;
            }

            // Only entries of the asked kind, capital or pension, that are active on the date
            // count, with both the start and end day included; an entry with no end date stays
            // active. When nothing matches, the result is zero rather than null.
            return benefits
                .Where(
                    b => b.IsCapital == isCapital &&
                         b.StartDate <= effectiveDate &&
                         (b.EndDate == null || b.EndDate.Value >= effectiveDate))
                .Sum(b => b.BaseAmount);
        }

        /// <summary>
        /// This method a protocol block table.
        /// </summary>
        /// <param name="protocolBlock">The <see cref="ProtocolBlock"/> protocol block.</param>
        /// <param name="title">The <see cref="string"/> title.</param>
        /// <param name="titleDataColumn1">The <see cref="string"/> title data column 1.</param>
        /// <param name="titleDataColumn2">The <see cref="string"/> title data column 2.</param>
        /// <param name="contentAlignment">The <see cref="ContentAlignmentType"/> content alignment.</param>
        /// <returns>Returns a protocol block table.</returns>
        private static LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel.ProtocolBlockTableRowColumnTable CreateProtocolBlockTable(
            ProtocolBlock protocolBlock,
            string title,
            string titleDataColumn1,
            string titleDataColumn2,
            ContentAlignmentType contentAlignment = ContentAlignmentType.Center)
        {
            // A new block row is added for the table, so this must be called once per block before
            // any data rows.
            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main, true);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            // Both amount columns share the given alignment and format their numbers with no
            // decimal places.
            table.AddColumn(contentAlignment, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            table.AddColumn(contentAlignment, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

            // The header row uses bold for all three cells, while the short-term and retirement
            // headers make only the title cell bold.
            var columns = new List<ProtocolCell>
    {
        new (ContentAlignmentType.Left, FontStyleType.Bold, true, title),
        new (contentAlignment, FontStyleType.Bold, true, titleDataColumn1),
        new (contentAlignment, FontStyleType.Bold, true, titleDataColumn2),
    };

            table.AddRow(columns, true);
            return table;
        }
    }
}
