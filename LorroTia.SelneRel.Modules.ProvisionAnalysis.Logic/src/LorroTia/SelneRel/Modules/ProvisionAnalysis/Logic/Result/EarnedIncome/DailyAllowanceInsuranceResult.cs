/*
 * Holds the annual daily-allowance insurance amounts for illness and for accident as an exportable
 * result object. It implements IBusinessResultObject, and Id carries the primary-key export
 * marker. Both amounts are plain decimals, so they read as zero until a caller sets them.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class DailyAllowanceInsuranceResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("dailyAllowanceInsuranceAnnualAmountIllness")]
        public Decimal DailyAllowanceInsuranceAnnualAmountIllness { get; set; }

        [ExportableValue("dailyAllowanceInsuranceAnnualAmountAccident")]
        public Decimal DailyAllowanceInsuranceAnnualAmountAccident { get; set; }
    }
}
