/*
 * Gathers miscellaneous amounts of an income detail, received and paid, such as alimonies,
 * insurance premiums, donations, training and health costs, each as a decimal with an export key.
 * Amounts for the two people appear as Leading and Second pairs, and canton and federal amounts
 * appear as separate properties. The constructor sets the insurance lump-sum flag to true, so new
 * instances start with it on.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDetailVarious : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Without this line the flag would start as false, the bool default.
        /// </summary>
        public IncomeDetailVarious()
        {
            InsuranceDeductionsLumpsum = true;
        }
        [ExportableValue("assistanceReceived")]
        public decimal AssistanceReceived { get; set; }
        [ExportableValue("alimoniesReceived")]
        public decimal AlimoniesReceived { get; set; }
        [ExportableValue("payment3ALeading")]
        public decimal Payment3ALeading { get; set; }
        [ExportableValue("payment3ASecond")]
        public decimal Payment3ASecond { get; set; }
        [ExportableValue("paymentLobLeading")]
        public decimal PaymentLobLeading { get; set; }
        [ExportableValue("paymentLobSecond")]
        public decimal PaymentLobSecond { get; set; }
        [ExportableValue("healthInsurancePrimes")]
        public decimal HealthInsurancePrimes { get; set; }
        [ExportableValue("healthInsurancePrimesReduction")]
        public decimal HealthInsurancePrimesReduction { get; set; }
        [ExportableValue("otherInsurancePrimes")]
        public decimal OtherInsurancePrimes { get; set; }
        [ExportableValue("payment3BLeading")]
        public decimal Payment3BLeading { get; set; }
        [ExportableValue("payment3BSecond")]
        public decimal Payment3BSecond { get; set; }
        [ExportableValue("donationsCharity")]
        public decimal DonationsCharity { get; set; }
        [ExportableValue("alimoniesPayed")]
        public decimal AlimoniesPayed { get; set; }
        /// <summary>
        /// The export key drops the Leading suffix, while the Second counterpart keeps its suffix
        /// in its key. This key therefore cannot be derived from the property name and has to be
        /// kept as written when the property is renamed.
        /// </summary>
        [ExportableValue("trainingCosts")]
        public decimal TrainingCostsLeading { get; set; }
        [ExportableValue("trainingCostsSecond")]
        public decimal TrainingCostsSecond { get; set; }
        [ExportableValue("donationsPoliticalParties")]
        public decimal DonationsPoliticalParties { get; set; }
        [ExportableValue("healthExpenses")]
        public decimal HealthExpenses { get; set; }
        [ExportableValue("handicapExpenses")]
        public decimal HandicapExpenses { get; set; }
        [ExportableValue("insuranceDeductionsLumpsum")]
        public bool InsuranceDeductionsLumpsum { get; set; }
        [ExportableValue("assistancePayed")]
        public decimal AssistancePayed { get; set; }
        [ExportableValue("careOfInfantsCanton")]
        public decimal CareOfInfantsCanton { get; set; }
        [ExportableValue("careOfInfantsFederal")]
        public decimal CareOfInfantsFederal { get; set; }
        [ExportableValue("otherPaymentsCanton")]
        public decimal OtherPaymentsCanton { get; set; }
        [ExportableValue("otherPaymentsFederal")]
        public decimal OtherPaymentsFederal { get; set; }
        /// <summary>
        /// These two properties are named SocialDeductionsCorrections but are exported under
        /// otherSocialDeductions keys. The cantonal key ends in Cantonal, while the other canton
        /// fields of this class use Canton.
        /// </summary>
        [ExportableValue("otherSocialDeductionsFederal")]
        public decimal SocialDeductionsCorrectionsFederal { get; set; }
        [ExportableValue("otherSocialDeductionsCantonal")]
        public decimal SocialDeductionsCorrectionsCantonal { get; set; }
        [ExportableValue("otherSocialDeductionsAssets")]
        public decimal OtherSocialDeductionsAssets { get; set; }
    }
}
