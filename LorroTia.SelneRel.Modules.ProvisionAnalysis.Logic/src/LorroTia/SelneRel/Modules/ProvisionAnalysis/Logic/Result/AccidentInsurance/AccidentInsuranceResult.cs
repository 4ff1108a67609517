/*
 * Carries the figures for one accident insurance: an optional insured salary and, for each of five
 * benefit kinds, a supplementary value split into a below-max and an over-max part. Every property
 * has an export attribute whose key matches its name in camel case, and Id serves as the primary
 * key.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance
{
    [Serializable]
    public class AccidentInsuranceResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Nullable so that an absent salary stays distinct from a salary of zero.
        /// </summary>
        [ExportableValue("accidentInsuranceInsuredSalary")]
        public decimal? AccidentInsuranceInsuredSalary { get; set; }

        /// <summary>
        /// The supplementary values below are non-nullable and default to zero; they come in
        /// BelowMax/OverMax pairs for death capital, survivors pension, disability capital,
        /// disability pension and daily allowance.
        /// </summary>
        [ExportableValue("deathCapitalAccidentInsuranceSupplementaryValueBelowMax")]
        public decimal DeathCapitalAccidentInsuranceSupplementaryValueBelowMax { get; set; }

        [ExportableValue("deathCapitalAccidentInsuranceSupplementaryValueOverMax")]
        public decimal DeathCapitalAccidentInsuranceSupplementaryValueOverMax { get; set; }

        [ExportableValue("survivorsPensionAccidentInsuranceSupplementaryValueBelowMax")]
        public decimal SurvivorsPensionAccidentInsuranceSupplementaryValueBelowMax { get; set; }

        [ExportableValue("survivorsPensionAccidentInsuranceSupplementaryValueOverMax")]
        public decimal SurvivorsPensionAccidentInsuranceSupplementaryValueOverMax { get; set; }

        [ExportableValue("disabilityCapitalAccidentInsuranceSupplementaryValueBelowMax")]
        public decimal DisabilityCapitalAccidentInsuranceSupplementaryValueBelowMax { get; set; }

        [ExportableValue("disabilityCapitalAccidentInsuranceSupplementaryValueOverMax")]
        public decimal DisabilityCapitalAccidentInsuranceSupplementaryValueOverMax { get; set; }

        [ExportableValue("disabilityPensionAccidentInsuranceSupplementaryValueBelowMax")]
        public decimal DisabilityPensionAccidentInsuranceSupplementaryValueBelowMax { get; set; }

        [ExportableValue("disabilityPensionAccidentInsuranceSupplementaryValueOverMax")]
        public decimal DisabilityPensionAccidentInsuranceSupplementaryValueOverMax { get; set; }

        /// <summary>
        /// The daily allowance pair is the only one here with no matching total in
        /// AccidentInsuranceTotalResult.
        /// </summary>
        [ExportableValue("dailyAllowanceAccidentInsuranceSupplementaryValueBelowMax")]
        public decimal DailyAllowanceAccidentInsuranceSupplementaryValueBelowMax { get; set; }

        [ExportableValue("dailyAllowanceAccidentInsuranceSupplementaryValueOverMax")]
        public decimal DailyAllowanceAccidentInsuranceSupplementaryValueOverMax { get; set; }
    }
}
