/*
 * Builds text and table rows for a provision analysis report section.
 * AddDailyAllowanceEntryToTable calls GetDailyAllowanceData for each allowance definition. That
 * method combines CreateBenefitDescription, GetDurationDay and GetMonthlyAmountPension into a
 * nullable tuple, and the caller writes the tuples into a single row. The retirement age and
 * expiration age methods pair each result with its source object by Id and append one formatted
 * line per result. CreateProtocolBlockTable adds a new table to a protocol block, with a title
 * column and one column per person, and returns it so callers can add rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using System.Text;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    #region internal declarations

    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        #region static fields

        private static readonly CantonTypeLocalizer CantonTypeLocalizer = new CantonTypeLocalizer();

        private static readonly DenominationTypeLocalizer
            DenominationTypeLocalizer = new DenominationTypeLocalizer();

        private static readonly OasiCalculationMethodTypeLocalizer OasiCalculationMethodTypeLocalizer =
            new OasiCalculationMethodTypeLocalizer();

        #endregion static fields

        #region static methods

        /// <summary>
        ///     Produce an table entry for an daily allowance
        /// </summary>
        /// <param name="table">The table to add the entry</param>
        /// <param name="benefitDefinitionLeading">The definition of the first allowance</param>
        /// <param name="benefitDefinitionSecond">The definition of the second allowance (optional)</param>
        /// <param name="hasSecond">Boolen if u want to add a second entry</param>
        /// <param name="dateOfAnalysis">The date the analysis was created</param>
        private static void AddDailyAllowanceEntryToTable(ProtocolBlockTableRowColumnTable table,
                                                          BenefitDefinitionResult benefitDefinitionLeading,
                                                          BenefitDefinitionResult benefitDefinitionSecond,
                                                          bool hasSecond,
                                                          DateTime dateOfAnalysis)
        {
            #region input validation

            // Only the case where both are null is rejected. A null leading definition with a
            // non-null second still passes, and its slot then yields null cells.
            if (benefitDefinitionLeading == null && benefitDefinitionSecond == null)
            {
                throw new InvalidOperationException("both benefit definitions can't be null");
            }

            #endregion input validation

            #region production

            // Nullable tuples let a missing definition keep its place in the list as null, so each
            // allowance's amount and duration cells stay at fixed positions in the row.
            Collection<(string BenefitDescription, string DurationDays, decimal? MonthlyAmount)?> allowanceData =
                new Collection<(string BenefitDescription, string DurationDays, decimal? MonthlyAmount)?>();

            // 1-st allowance
            (string BenefitDescription, string DurationDays, decimal? MonthlyAmount)? dailyAllowanceDataLeading =
                    GetDailyAllowanceData(benefitDefinitionLeading, dateOfAnalysis);
            // The leading entry is added even when it is null, so the first amount/duration pair
            // always occupies the row's second and third cells.
            allowanceData.Add(dailyAllowanceDataLeading);

            // 2-nd allowance (optional)
            if (hasSecond)
            {
                (string BenefitDescription, string DurationDays, decimal? MonthlyAmount)? dailyAllowanceDataSecond =
                    GetDailyAllowanceData(benefitDefinitionSecond, dateOfAnalysis);
                // The second definition is read only when hasSecond is true; otherwise
                // benefitDefinitionSecond is ignored even if it is set.
                allowanceData.Add(dailyAllowanceDataSecond);
            }

            // Concatenate all descriptions to one field
            string[] allowanceDescriptions = allowanceData.Where(d => d?.BenefitDescription != null)
                                                          .Select(d => d?.BenefitDescription)
                                                          .ToArray();
            // Null entries and null descriptions were filtered out above, so for descriptions A
            // and B this gives A, the separator, a space, then B; a single description is used
            // unchanged.
            string description = string.Join(ReportStrings.BenefitDescriptionSeparator + ReportStrings.Space,
                                             allowanceDescriptions);

            // Create text and add row
            string formattedDescription = string.Format(CultureInfo.CurrentCulture,
                                                        ReportStrings.
                                                        ProvisionAnalysisBasicDataShortTermDisabilityDailyAllowance,
                                                        description);
            // The row starts with the formatted description; the loop then appends two cells per
            // allowance, giving 3 cells with one allowance and 5 with two.
            Collection<object> tableRow = new Collection<object> { formattedDescription };
            foreach (var data in allowanceData)
            {
                // For a null tuple the null-conditional access yields null, so the amount and
                // duration cells stay empty instead of the call throwing.
                tableRow.Add(data?.MonthlyAmount);
                tableRow.Add(data?.DurationDays);
            }

            // The row is added with default cell style. Its length is 3 or 5 cells depending on
            // hasSecond.
            table.AddRowWithDefaultCellStyle(tableRow.ToArray());

            #endregion production
        }

        /// <summary>
        ///     Gets the data for on daily allowance entry
        /// </summary>
        /// <param name="benefitDefinitionResult">The benefit definition to get the data from</param>
        /// <param name="dateOfAnalysis">The data of the analysis creation date</param>
        /// <returns>The data or null on null input for benefitDefinitionResult</returns>
        private static (string BenefitDescription, string DurationDays, decimal? MonthlyAmount)?
        GetDailyAllowanceData(BenefitDefinitionResult benefitDefinitionResult, DateTime dateOfAnalysis)
        {
            // Returning null rather than throwing lets the caller keep an empty placeholder for
            // this allowance.
            if (benefitDefinitionResult == null)
            {
                return null;
            }

            string benefitDescription = CreateBenefitDescription(benefitDefinitionResult);
            // Only the date part is passed, so the time of day at which the analysis ran cannot
            // shift the day counts.
            string durationDays = GetDurationDay(benefitDefinitionResult, dateOfAnalysis.Date);
            decimal? monthlyAmount = GetMonthlyAmountPension(benefitDefinitionResult);

            return (benefitDescription, durationDays, monthlyAmount);
        }

        /// <summary>
        /// Uses the definition's own description, falling back to the UVG or UVGZ label only when
        /// that description is blank and the provider type matches. Otherwise a blank or null
        /// description is returned as is.
        /// </summary>
        private static string CreateBenefitDescription(BenefitDefinitionResult benefitDefinition)
        {
            if (benefitDefinition == null)
            {
                return null;
            }

            string description = benefitDefinition.Description;

            // Whitespace-only text counts as missing. The two fallbacks are exclusive because the
            // provider type can match only one of them.
            if (string.IsNullOrWhiteSpace(description) && benefitDefinition.ProviderType == ProviderType.AccidentInsurance)
            {
                // Display as 'UVG' the title instead of the description
                description = ReportStrings.UVG;
            }

            if (string.IsNullOrWhiteSpace(description) && benefitDefinition.ProviderType == ProviderType.AdditionalAccidentInsurance)
            {
                // Display as 'UVGZ' the title instead of the description
                description = ReportStrings.UVGZ;
            }

            return description;
        }

        private static decimal? GetMonthlyAmountPension(BenefitDefinitionResult benefitDefinitionResult)
        {
            // Returns the monthly base amount unchanged; the value may be null. Null input is
            // screened by GetDailyAllowanceData before this is reached.
            return benefitDefinitionResult.BaseAmountMonthly;
        }



        /// <summary>
        /// Produces a day-count text relative to the analysis date, either a single day or a
        /// from–to range. Returns null when no valid period exists.
        /// </summary>
        private static string GetDurationDay(BenefitDefinitionResult benefitDefinitionResults, DateTime dateOfAnalysis)
        {
            if (benefitDefinitionResults == null)
            {
                return null;
            }

            // Start and end are truncated to dates to match the date-only analysis date, so the
            // subtractions below give whole days.
            DateTime startDate = benefitDefinitionResults.StartDate.Date;
            DateTime? endDate = benefitDefinitionResults.EndDate?.Date;

            // Check for invalid or missing data in the daily allowance
            if (endDate != null && startDate < endDate)
            {
                // Each count is days from the analysis date to the day after the boundary, floored
                // at 1. For example, with analysis on 10 Jan, start 10 Jan and end 20 Jan,
                // startDays is 1 and endDays is 11. A start of 1 Jan gives -8, which is raised to
                // 1.
                int startDays = Math.Max(1, (startDate.AddDays(1) - dateOfAnalysis).Days);
                int endDays = Math.Max(1, (endDate.Value.AddDays(1) - dateOfAnalysis).Days);
                // Since start is before end, the two counts can only be equal when both are
                // clamped to 1. For example, start 1 Jan, end 5 Jan and analysis 10 Jan all give
                // 1.
                if (startDays == endDays)
                {
                    // We consume in the same day. Display as one single point in time
                    return string.Format(CultureInfo.CurrentCulture, ReportStrings.BenefitDurationInDaysSingleDay,
                                         startDays);
                }

                // Display as a range
                return string.Format(CultureInfo.CurrentCulture, ReportStrings.BenefitDurationInDays, startDays,
                                     endDays);
            }

            // Reached when there is no end date or when the end is not after the start.
            return null;
        }


        /// <summary>
        /// Builds one line per plan result, made of the age text and the plan's generated
        /// description. Single throws unless exactly one plan has the result's Id.
        /// </summary>
        private static string GetLobRetirementAgeLeadingDescription(Collection<LobPlan> lobPlans,
                                                                    Collection<LobPlanResult> lobPlanResults)
        {
            var stringBuilder = new StringBuilder();
            {
                foreach (var lobPlanResult in lobPlanResults)
                {
                    LobPlan lobPlan = lobPlans.Single(plan => plan.Id == lobPlanResult.Id);

                    // When a first desired age exists, both ages go into the first/final template,
                    // with the final age falling back to the regular age. For example, first 60
                    // with no final and regular 65 formats 60 and 65. Without a first age only one
                    // number is printed, such as 63.
                    string firstFinal = lobPlanResult.RetirementFirstDesiredAge != null
                                            ? string.Format(CultureInfo.CurrentCulture,
                                                            ReportStrings.LobProtocolFirstFinalRetirementAge,
                                                            (int)lobPlanResult.RetirementFirstDesiredAge,
                                                            lobPlanResult.RetirementFinalDesiredAge ??
                                                            lobPlanResult.RetirementAgeRegular)
                                            : (lobPlanResult.RetirementFinalDesiredAge ??
                                               lobPlanResult.RetirementAgeRegular).ToString(CultureInfo.CurrentCulture);

                    // The template takes the age text first and the plan description second.
                    string concreteLobPlanDescription = string.Format(CultureInfo.CurrentCulture,
                                                                      ReportStrings
                                                                          .
                                                                          ProvisionAnalysisBasicDataLobRetirementAgeDescription,
                                                                      firstFinal,
                                                                      LobPlanDescriptionGenerator
                                                                          .GenerateDescription(lobPlan));
                    // AppendLine ends every line with a newline, including the last, so the result
                    // has a trailing newline. With no results it is an empty string.
                    stringBuilder.AppendLine(concreteLobPlanDescription);
                }
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds one line per third pillar account result and then one per policy result, using
        /// the same template as the plan ages: expiration age first, then the item's description.
        /// </summary>
        private static string GetThirdPillarExpirationAgeDescription(
            IList<ThirdPillarAccount> thirdPillarAccounts,
            IList<ThirdPillarAccountResult> thirdPillarAccountResults,
            IList<ThirdPillarPolicy> thirdPillarPolicies,
            IList<ThirdPillarPolicyResult> thirdPillarPolicyResults)
        {
            var stringBuilder = new StringBuilder();
            {
                foreach (var thirdPillarAccountResult in thirdPillarAccountResults)
                {
                    // Single throws if no account, or more than one account, has the result's Id.
                    var thirdPillarAccount =
                        thirdPillarAccounts.Single(account => account.Id == thirdPillarAccountResult.Id);

                    string concreteThirdPillarDescription = string.Format(CultureInfo.CurrentCulture,
                                                                          ReportStrings
                                                                              .
                                                                              ProvisionAnalysisBasicDataLobRetirementAgeDescription,
                                                                          thirdPillarAccountResult
                                                                              .ExpirationAgeRegular,
                                                                          thirdPillarAccount.Description);
                    // Account lines are always written before any policy lines.
                    stringBuilder.AppendLine(concreteThirdPillarDescription);
                }

                foreach (var thirdPillarPolicyResult in thirdPillarPolicyResults)
                {
                    // Policies are matched by Id in the same way, so a missing or duplicated
                    // policy Id throws here.
                    var thirdPillarPolicy = thirdPillarPolicies.Single(policy => policy.Id == thirdPillarPolicyResult.Id);

                    string concreteThirdPillarDescription = string.Format(CultureInfo.CurrentCulture,
                                                                          ReportStrings
                                                                              .
                                                                              ProvisionAnalysisBasicDataLobRetirementAgeDescription,
                                                                          thirdPillarPolicyResult
                                                                              .ExpirationAgeRegular,
                                                                          thirdPillarPolicy.Description);
                    stringBuilder.AppendLine(concreteThirdPillarDescription);
                }
            }

            return stringBuilder.ToString();
        }

        #endregion static methods

        #region internal methods

        /// <summary>
        /// Adds a new row to the block and a main-style table inside it. The first column is left
        /// aligned and holds the title; each person then gets a column with the given alignment. A
        /// header row is added before the table is returned.
        /// </summary>
        internal static ProtocolBlockTableRowColumnTable CreateProtocolBlockTable(
                ProtocolBlock protocolBlock,
                string blockname,
                string title,
                IEnumerable<string> personNames,
                ContentAlignmentType contentAlignment = ContentAlignmentType.Right)
        {
            ProtocolBlockTableRowColumnTable dataProviderTable =
                protocolBlock.AddRow()
                             .AddTable(TableStyleType.Main, true);

            // The title column is created before the loop, so the person columns start at the
            // second position, in the order of personNames.
            dataProviderTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            List<ProtocolCell> headers = new List<ProtocolCell>
                                         {
                                             new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, title)
                                         };
            // With no person names the table has only the title column and a one-cell header.
            foreach (string personName in personNames)
            {
                // Person columns use a number format without decimal places, so amounts in them
                // are shown as whole numbers.
                dataProviderTable.AddColumn(contentAlignment, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                headers.Add(new ProtocolCell(contentAlignment, FontStyleType.None, true, personName));
            }
            // Adding the header row last ensures it holds exactly one cell per column created
            // above.
            dataProviderTable.AddRow(headers, true);

            return dataProviderTable;
        }

        /// <summary>
        /// Picks one of four labels: pension or capital by isCapital, each with or without
        /// interests by withInterests.
        /// </summary>
        private static string GetTextForLobInterest(bool withInterests, bool isCapital)
        {
            if (isCapital == false)
            {
                if (withInterests == false)
                {
                    return ReportStrings.ProvisionAnalysisBasicDataLobRetirementPensionWithoutInterests;
                }

                return ReportStrings.ProvisionAnalysisBasicDataLobRetirementPensionWithInterests;
            }

            if (withInterests == false)
            {
                return ReportStrings.ProvisionAnalysisBasicDataLobEstimatedWithoutIntrestsCapital;
            }

            return ReportStrings.ProvisionAnalysisBasicDataLobEstimatedWithInterestsCapital;
        }
        #endregion internal methods
    }
    #endregion internal declarations
}
