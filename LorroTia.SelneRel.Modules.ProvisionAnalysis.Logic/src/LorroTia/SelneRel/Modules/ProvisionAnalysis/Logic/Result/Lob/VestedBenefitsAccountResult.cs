/*
 * Holds the results for a vested-benefits account: a reporting date, the regular expiration age,
 * and five TaxableCapitalResult children. The children cover retirement capital, retirement
 * capital after disability from accident or illness, and death capital from accident or illness.
 * It implements IBusinessResultObject with Id as primary key. Each child export key is prefixed so
 * it stays apart from the matching policy keys.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    [Serializable]
    public class VestedBenefitsAccountResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("reportingDate")]
        public DateTime ReportingDate { get; set; }

        [ExportableValue("expirationAgeRegular")]
        public Int32 ExpirationAgeRegular { get; set; }

        /// <summary>
        /// Property initializers create a separate TaxableCapitalResult for each of the five
        /// children on construction. A new instance therefore never has a null child, and no two
        /// children share an object, unless a caller replaces one through its setter.
        /// </summary>
        [ExportableChildObject("vestedBenefitsAccountRetirementCapital")]
        public TaxableCapitalResult RetirementCapital { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsAccountRetirementCapitalAfterDisabilityAccident")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityAccident { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsAccountRetirementCapitalAfterDisabilityIllness")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityIllness { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsAccountDeathCapitalAccident")]
        public TaxableCapitalResult DeathCapitalAccident { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsAccountDeathCapitalIllness")]
        public TaxableCapitalResult DeathCapitalIllness { get; set; } = new TaxableCapitalResult();
    }
}
