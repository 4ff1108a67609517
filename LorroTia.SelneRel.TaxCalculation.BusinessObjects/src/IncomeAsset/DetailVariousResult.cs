/*
 * Holds a flat set of decimal amounts and one enum for the various-income and various-deduction
 * part of a result, each tagged with an ExportableValue key string; nothing is computed here, and
 * callers set every value. Most amounts come in pairs: a non-nullable Canton property and a
 * nullable Federal property. An unset federal figure therefore reads as null, while an unset
 * cantonal one reads as 0. The exceptions are noted where they occur.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// The class is marked [Serializable], but the attribute is not inherited. Runtime
    /// serialization of an instance therefore also needs ResultBase itself to be marked
    /// serializable.
    /// </summary>
    [Serializable]
    public class DetailVariousResult : ResultBase
    {
        [ExportableValue("variousIncomeTotalCanton")]
        public decimal VariousIncomeTotalCanton { get; set; }

        [ExportableValue("variousIncomeTotalFederal")]
        public decimal? VariousIncomeTotalFederal { get; set; }

        [ExportableValue("alimoniesReceivedCanton")]
        public decimal AlimoniesReceivedCanton { get; set; }

        [ExportableValue("alimoniesReceivedFederal")]
        public decimal? AlimoniesReceivedFederal { get; set; }

        [ExportableValue("assistanceReceivedCanton")]
        public decimal AssistanceReceivedCanton { get; set; }

        [ExportableValue("assistanceReceivedFederal")]
        public decimal? AssistanceReceivedFederal { get; set; }

        [ExportableValue("donationsCharityCanton")]
        public decimal DonationsCharityCanton { get; set; }

        [ExportableValue("donationsCharityFederal")]
        public decimal? DonationsCharityFederal { get; set; }

        [ExportableValue("donationsPoliticalPartiesCanton")]
        public decimal DonationsPoliticalPartiesCanton { get; set; }

        [ExportableValue("donationsPoliticalPartiesFederal")]
        public decimal? DonationsPoliticalPartiesFederal { get; set; }

        [ExportableValue("handicapExpensesCanton")]
        public decimal HandicapExpensesCanton { get; set; }

        [ExportableValue("handicapExpensesFederal")]
        public decimal? HandicapExpensesFederal { get; set; }

        [ExportableValue("healthExpensesCanton")]
        public decimal HealthExpensesCanton { get; set; }

        [ExportableValue("healthExpensesFederal")]
        public decimal? HealthExpensesFederal { get; set; }

        /// <summary>
        /// A single amount with no Canton/Federal split, unlike the pairs around it.
        /// </summary>
        [ExportableValue("insurancePrimes")]
        public decimal InsurancePrimes { get; set; }

        /// <summary>
        /// Exported under insurancePrimesDeductionTotalCanton, a key without the Without3B part of
        /// the property name, so searching by key and by property name gives different strings.
        /// Unlike most pairs, both halves here are non-nullable and start at 0.
        /// </summary>
        [ExportableValue("insurancePrimesDeductionTotalCanton")]
        public decimal InsurancePrimesDeductionTotalWithout3BCanton { get; set; }

        [ExportableValue("insurancePrimesDeductionTotalFederal")]
        public decimal InsurancePrimesDeductionTotalWithout3BFederal { get; set; }

        /// <summary>
        /// Both health insurance figures are nullable, so on the canton side too null, not 0, marks
        /// a value that was never set.
        /// </summary>
        [ExportableValue("healthInsurancePrimesCanton")]
        public decimal? HealthInsurancePrimesCanton { get; set; }

        [ExportableValue("healthInsurancePrimesFederal")]
        public decimal? HealthInsurancePrimesFederal { get; set; }

        /// <summary>
        /// Also nullable on both sides, so callers reading the cantonal value must handle null here
        /// as well.
        /// </summary>
        [ExportableValue("deductionInsurancePrimesSavingsCantonal")]
        public decimal? DeductionInsurancePrimesSavingsCantonal { get; set; }

        [ExportableValue("deductionInsurancePrimesSavingsFederal")]
        public decimal? DeductionInsurancePrimesSavingsFederal { get; set; }

        [ExportableValue("payment3ACanton")]
        public decimal Payment3ACanton { get; set; }

        [ExportableValue("payment3AFederal")]
        public decimal? Payment3AFederal { get; set; }

        /// <summary>
        /// Nullable even on the canton side, unlike Payment3ACanton just above, which starts at 0
        /// when unset.
        /// </summary>
        [ExportableValue("payment3BCanton")]
        public decimal? Payment3BCanton { get; set; }

        [ExportableValue("payment3BFederal")]
        public decimal? Payment3BFederal { get; set; }

        [ExportableValue("paymentLobCanton")]
        public decimal PaymentLobCanton { get; set; }

        [ExportableValue("paymentLobFederal")]
        public decimal? PaymentLobFederal { get; set; }

        [ExportableValue("payment3ALobTotalCanton")]
        public decimal Payment3ALobTotalCanton { get; set; }

        [ExportableValue("payment3ALobTotalFederal")]
        public decimal? Payment3ALobTotalFederal { get; set; }

        [ExportableValue("variousExpensesTotalCanton")]
        public decimal VariousExpensesTotalCanton { get; set; }

        [ExportableValue("variousExpensesTotalFederal")]
        public decimal? VariousExpensesTotalFederal { get; set; }

        /// <summary>
        /// The only enum in the class. Besides the value key, its attribute sets ExportableEnumKey
        /// to secondPillarTypeCode. The property name speaks of a social deduction while its type
        /// is WithSecondPillarType, so look it up by either name. An instance that never sets it
        /// holds the enum's zero value.
        /// </summary>
        [ExportableValue("withSocialDeduction", ExportableEnumKey = "secondPillarTypeCode")]
        public WithSecondPillarType WithSocialDeduction { get; set; }

        [ExportableValue("alimoniesPayedCanton")]
        public decimal AlimoniesPayedCanton { get; set; }

        [ExportableValue("alimoniesPayedFederal")]
        public decimal? AlimoniesPayedFederal { get; set; }

        [ExportableValue("trainingCostsCanton")]
        public decimal TrainingCostsCanton { get; set; }

        [ExportableValue("trainingCostsFederal")]
        public decimal? TrainingCostsFederal { get; set; }

        [ExportableValue("assistancePayedCanton")]
        public decimal AssistancePayedCanton { get; set; }

        [ExportableValue("assistancePayedFederal")]
        public decimal? AssistancePayedFederal { get; set; }
    }
}
