/*
 * Builds a report block that tabulates short-term disability benefits, for illness or for
 * accident, for one or two persons from a provision variant result. The table has one label column
 * and two columns per person, and its header gives the block title plus one two-column span per
 * person. Wage-continuation and daily-allowance benefits are read from the leading result and, for
 * a second person, from the second result. They are then written row by row through the entry
 * helpers. The method returns null instead of a block when the relevant benefit lists all exist
 * and are empty.
 */
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        /// <summary>
        /// forIllness selects both the title string and the event type searched for, so illness and
        /// accident blocks share one layout.
        /// </summary>
        public static ProtocolBlock CreateDisabilityShortTermBlock(string blockname, ProvisionVariantResult result,
            ICollection<string> personDescriptions, PersonSelectionType personSelectionType,
            System.DateTime dateOfAnalysis, bool forIllness)
        {
            ProtocolBlock block = new ProtocolBlock(blockname, TableStyleType.Main);
            string title = forIllness ? ReportStrings.ProvisionAnalysisBasicDataDisabilityIllnessShortTerm :
                                            ReportStrings.ProvisionAnalysisBasicDataDisabilityAccidentShortTerm;
            EventType eventType = forIllness ? EventType.DisabilityIllness : EventType.DisabilityAccident;


            // The column count is 1 + 2 × personDescriptions.Count; for example, two persons give
            // five columns, which the header row below must match.
            var table = block.AddRow().AddTable(TableStyleType.Main, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            for (int i = 0; i < personDescriptions.Count; i++)
            {
                // The first column of each person's pair formats with the current culture and no
                // decimal places; the second column has no converter.
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            }


            var headerRow = new List<ProtocolCell>()
                {
                  new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, title)
            };
            // Each person header spans two columns, so the title cell plus N spanning cells covers
            // all 1 + 2N columns.
            headerRow.AddRange(personDescriptions.Select(headerDescription => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, headerDescription) { HeaderColSpan = "2" }));

            table.AddRow(headerRow, true, RowStyleType.Neutral);

            // The leading result is always read; if ProvisionLeadingResult or its EventResults is
            // null, both lists come back null.
            var (wageContinuationResultsPrimary, dailyAllowanceResultsPrimary) = GetWageContinuationAndDailyAllowanceResults(result.ProvisionLeadingResult?.EventResults, eventType);

            if (personDescriptions.Count > 1)
            {
                // Any description count above one takes this branch, and only
                // ProvisionSecondResult is read besides the leading result.
                var (wageContinuationResultsSecond, dailyAllowanceResultsSecond) = GetWageContinuationAndDailyAllowanceResults(result.ProvisionSecondResult?.EventResults, eventType);

                // This returns null only when all four lists exist and are empty; a null list from
                // a missing result never leads to a null return here.
                if (dailyAllowanceResultsSecond?.Count == 0 &&
                    dailyAllowanceResultsPrimary != null && dailyAllowanceResultsPrimary.Count() == 0 &&
                    wageContinuationResultsSecond?.Count == 0 &&
                    wageContinuationResultsPrimary != null && wageContinuationResultsPrimary.Count() == 0)
                {
                    return null;
                }

                // Rows pair entries by index up to the longer list, and ElementAtOrDefault yields
                // null for the shorter side. For example, 2 primary and 3 second entries give 3
                // rows, the last with a null primary entry.
                for (int i = 0; i < System.Math.Max((wageContinuationResultsPrimary?.Count ?? 0), (wageContinuationResultsSecond?.Count ?? 0)); i++)
                {
                    AddWageContinuationEntryToTable(table,
                        wageContinuationResultsPrimary != null ? wageContinuationResultsPrimary.ElementAtOrDefault(i) : null,
                        wageContinuationResultsSecond != null ? wageContinuationResultsSecond.ElementAtOrDefault(i) : null,
                        true, dateOfAnalysis);
                }
                // Daily allowances follow all wage-continuation rows and are paired by index the
                // same way, keeping the helper's pillar-then-start-date order.
                for (int i = 0; i < System.Math.Max(dailyAllowanceResultsPrimary != null ? dailyAllowanceResultsPrimary.Count() : 0,
                    dailyAllowanceResultsSecond != null ? dailyAllowanceResultsSecond.Count() : 0); i++)
                {
                    AddDailyAllowanceEntryToTable(table,
                        dailyAllowanceResultsPrimary != null ? dailyAllowanceResultsPrimary.ElementAtOrDefault(i) : null,
                        dailyAllowanceResultsSecond != null ? dailyAllowanceResultsSecond.ElementAtOrDefault(i) : null,
                        true, dateOfAnalysis);
                }
            }
            else
            {
                // In the single-person case, null is returned only when both lists exist and are
                // empty.
                if (wageContinuationResultsPrimary?.Count == 0 &&
                    dailyAllowanceResultsPrimary != null && dailyAllowanceResultsPrimary.Count() == 0)
                {
                    return null;
                }

                // Each entry gets its own row with null for the second person; wage-continuation
                // rows come first, then daily-allowance rows.
                if (wageContinuationResultsPrimary != null && wageContinuationResultsPrimary.Any())
                {
                    foreach (var wageContinuationResult in wageContinuationResultsPrimary)
                    {
                        AddWageContinuationEntryToTable(table, wageContinuationResult, null, false, dateOfAnalysis);
                    }
                }

                if (dailyAllowanceResultsPrimary != null && dailyAllowanceResultsPrimary.Any())
                {
                    foreach (var dailyAllowanceResult in dailyAllowanceResultsPrimary)
                    {
                        AddDailyAllowanceEntryToTable(table, dailyAllowanceResult, null, false, dateOfAnalysis);
                    }
                }
            }
            return block;
        }
        /// <summary>
        /// Returns the pair (wage continuation, daily allowance); both are null when eventResults
        /// is null.
        /// </summary>
        private static (List<BenefitDefinitionResult> , List<BenefitDefinitionResult> ) GetWageContinuationAndDailyAllowanceResults(Collection<EventResult> eventResults, EventType eventType)
        {
            // Single throws unless exactly one event result has the given type, so a duplicate or
            // missing event aborts the whole block. The list is null when that event has no
            // BenefitDefinitionResults, and is otherwise ordered by StartDate.
            var wageContinuationResults = eventResults?.Single(eventResult => eventResult.EventType == eventType).
                                            BenefitDefinitionResults?.
                                                Where(benefitDefinitionResult => benefitDefinitionResult.BenefitType == BenefitType.WageContinuation)
                                                    .OrderBy(b => b.StartDate).ToList();
            // Only benefits with at least one periodic benefit are kept, ordered by PillarType and
            // then StartDate. A null BenefitDefinitionResults counts as empty, so this list is
            // never null while eventResults is non-null.
            var dailyAllowanceResults = eventResults?.Where(eventResult => eventResult.EventType == eventType)
                                        .SelectMany(eventResult =>
                                            eventResult.BenefitDefinitionResults?
                                            .Where(benefit => benefit.BenefitType == BenefitType.DailyAllowance &&
                                                              benefit.PeriodicBenefits.Count > 0
                                                              ) ?? Enumerable.Empty<BenefitDefinitionResult>())
                                        .OrderBy(b => b.PillarType).ThenBy(b => b.StartDate).ToList();
            return (wageContinuationResults, dailyAllowanceResults);
        }
    }
}
