/*
 * Holds one need amount and its base amount for a date range. Both dates are required values,
 * unlike the nullable EndDate in BenefitDefinitionResult.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class NeedResult
    {
        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        [ExportableValue("endDate")]
        public DateTime EndDate { get; set; }

        [ExportableValue("amount")]
        public Decimal Amount { get; set; }

        [ExportableValue("baseAmount")]
        public Decimal BaseAmount { get; set; }
    }
}
