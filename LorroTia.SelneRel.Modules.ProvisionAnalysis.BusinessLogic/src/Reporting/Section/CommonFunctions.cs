/*
 * Finds one event's result within a provision result, and lists that event's benefits for a
 * pillar, optionally filtered and sorted by start date. Both helpers return null when given null
 * input.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static class CommonFunctions
    {
        /// <summary>
        /// SingleOrDefault returns null when no event matches. It throws InvalidOperationException
        /// when more than one result has the same event type.
        /// </summary>
        public static EventResult GetEventResult(ProvisionResult provisionResult, EventType eventType)
        {
            return provisionResult?.EventResults?.SingleOrDefault(ev => ev.EventType == eventType);
        }

        /// <summary>
        /// The whole chain is null-conditional, so a null event result or benefit list gives null,
        /// not an empty list. OrderBy is stable, so benefits with equal start dates keep their
        /// original order.
        /// </summary>
        public static IList<BenefitDefinitionResult> GetEventBenefitListOrderedByYear(EventResult eventResult,
                                                                                      PillarType pillarType,
                                                                                      bool? existing = null,
                                                                                      bool withShortTerm = true)
        {
            return
                eventResult?.BenefitDefinitionResults?.Where(
                        benefit =>
                        {
                            if (benefit.PillarType == pillarType)
                            {
                                // A null existing lets both existing and new benefits pass.
                                if (existing.HasValue
                                    && benefit.IsExisting != existing.Value)
                                {
                                    return false;
                                }

                                // With withShortTerm false, a non-capital benefit is dropped when
                                // it does not start on or after the event's benefit start and has
                                // an end date on or before it, such as a rent ending exactly at
                                // the event start. Benefits with no end date stay.
                                if (!withShortTerm && !benefit.IsCapital && !(benefit.StartDate >= eventResult.BenefitStartDate)
                                    && benefit.EndDate.HasValue && benefit.EndDate.Value <= eventResult.BenefitStartDate)
                                {
                                    return false;
                                }

                                return true;
                            }
                            return false;
                        }).
                        OrderBy(o=>o.StartDate).ToList();
        }
    }
}
