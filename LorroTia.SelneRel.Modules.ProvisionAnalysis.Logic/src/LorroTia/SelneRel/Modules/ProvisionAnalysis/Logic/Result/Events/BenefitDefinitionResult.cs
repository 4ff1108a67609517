/*
 * Describes one benefit over a date range: its amounts, index rate, classification enums, owner
 * and a list of its periodic payments. Every property is a plain auto-property except
 * BaseAmountMonthly, which is derived. The enum properties carry both an export key and an
 * ExportableEnumKey, so each is exported under two names. EndDate is nullable while StartDate is
 * not, so only the end of the range can be left unset.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class BenefitDefinitionResult
    {
        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        [ExportableValue("endDate")]
        public DateTime? EndDate { get; set; }

        [ExportableValue("description")]
        public String Description { get; set; }

        [ExportableValue("indexRate")]
        public Decimal IndexRate { get; set; }

        [ExportableValue("baseAmount")]
        public Decimal BaseAmount { get; set; }

        /// <summary>
        /// Computed on every read and has no setter, so it always follows BaseAmount. Decimal
        /// division keeps the fraction: 30000 gives 2500, and 1000 gives 83.333… with no rounding
        /// applied.
        /// </summary>
        [ExportableValue("baseAmountMonthly")]
        public Decimal BaseAmountMonthly => BaseAmount / 12;

        [ExportableValue("baseAmountPension")]
        public Decimal BaseAmountPension { get; set; }

        [ExportableValue("isCapital")]
        public Boolean IsCapital { get; set; }

        [ExportableValue("specialEventType", ExportableEnumKey = "specialEventTypeCode")]
        public SpecialEventType SpecialEventType { get; set; }

        /// <summary>
        /// Unlike every other property here, this one carries no export attribute. It starts as
        /// null because nothing in the class creates it.
        /// </summary>
        public Collection<PeriodicBenefitResult> PeriodicBenefits { get; set; }

        [ExportableValue("pillarType", ExportableEnumKey = "pillarTypeCode")]
        public PillarType PillarType { get; set; }

        [ExportableValue("benefitType", ExportableEnumKey = "benefitTypeCode")]
        public BenefitType BenefitType { get; set; }

        [ExportableValue("providerType", ExportableEnumKey = "providerTypeCode")]
        public ProviderType ProviderType { get; set; }

        [ExportableValue("isExisting")]
        public Boolean IsExisting { get; set; }

        [ExportableValue("ownerId")]
        public Int32 OwnerId { get; set; }
    }
}
