/*
 * Groups the results of one event: its benefit definitions, needs and totals as exported child
 * lists, one funding-gap child object, the event type and a benefit start date. These types nest,
 * with BenefitDefinitionResult, NeedResult, TotalisationResult and FundingGapResult sitting under
 * this class.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class EventResult
    {
        /// <summary>
        /// None of the collections, nor FundingGapResult, is created in this class. Each stays null
        /// until assigned, so code that reads them must check for null first.
        /// </summary>
        [ExportableChildList("benefitDefinitions", "benefitDefinition")]
        public Collection<BenefitDefinitionResult> BenefitDefinitionResults { get; set; }

        [ExportableValue("eventType", ExportableEnumKey = "eventTypeCode")]
        public EventType EventType { get; set; }

        [ExportableChildObject("fundingGapResult")]
        public FundingGapResult FundingGapResult { get; set; }

        [ExportableValue("benefitStartDate")]
        public DateTime BenefitStartDate { get; set; }

        [ExportableChildList("needs", "need")]
        public Collection<NeedResult> Need { get; set; }

        [ExportableChildList("totals", "total")]
        public Collection<TotalisationResult> Totals { get; set; }
    }
}
