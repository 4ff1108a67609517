/*
 * Holds the results for a vested-benefits policy. It has the same retirement and death capital
 * children as VestedBenefitsAccountResult, plus disability capitals for illness and accident, a
 * disability expiration date and the regular expiration age. It implements IBusinessResultObject
 * with Id as primary key, and each of the seven children is created eagerly. Every child export
 * key starts with the policy prefix.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    [Serializable]
    public class VestedBenefitsPolicyResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        /// <summary>
        /// Takes the place of the account's ReportingDate; it is non-nullable, so it always holds
        /// some date, DateTime.MinValue if never set.
        /// </summary>
        [ExportableValue("disabilityExpirationDate")]
        public DateTime DisabilityExpirationDate { get; set; }

        [ExportableValue("expirationAgeRegular")]
        public Int32 ExpirationAgeRegular { get; set; }

        [ExportableChildObject("vestedBenefitsPolicyRetirementCapital")]
        public TaxableCapitalResult RetirementCapital { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsPolicyRetirementCapitalAfterDisabilityAccident")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityAccident { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsPolicyRetirementCapitalAfterDisabilityIllness")]
        public TaxableCapitalResult RetirementCapitalAfterDisabilityIllness { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsPolicyDeathCapitalAccident")]
        public TaxableCapitalResult DeathCapitalAccident { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsPolicyDeathCapitalIllness")]
        public TaxableCapitalResult DeathCapitalIllness { get; set; } = new TaxableCapitalResult();

        /// <summary>
        /// These two disability capitals exist only on the policy, not on the account. Like the
        /// other five children, each starts as its own new TaxableCapitalResult instance, so it can
        /// be read without a null check.
        /// </summary>
        [ExportableChildObject("vestedBenefitsPolicyDisabilityCapitalIllness")]
        public TaxableCapitalResult DisabilityCapitalIllness { get; set; } = new TaxableCapitalResult();

        [ExportableChildObject("vestedBenefitsPolicyDisabilityCapitalAccident")]
        public TaxableCapitalResult DisabilityCapitalAccident { get; set; } = new TaxableCapitalResult();
    }
}
