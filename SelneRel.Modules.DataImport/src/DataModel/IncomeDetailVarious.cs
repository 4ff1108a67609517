using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The deductions and other income of a domicile.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailVarious
    {
        public decimal AlimoniesPayed { get; set; }
        public decimal AlimoniesReceived { get; set; }
        public decimal AssistancePayed { get; set; }
        public decimal AssistanceReceived { get; set; }
        public decimal CareOfInfantsCanton { get; set; }
        public decimal CareOfInfantsFederal { get; set; }
        public decimal DonationsCharity { get; set; }
        public decimal DonationsPoliticalParties { get; set; }
        public decimal EducationCostsForChildrenInSchoolorTraining { get; set; }
        public decimal HandicapExpenses { get; set; }
        public decimal HealthExpenses { get; set; }
        public decimal HealthInsurancePrimes { get; set; }
        public decimal HealthInsurancePrimesReduction { get; set; }
        /// <summary>
        /// Defaults to false, unlike the lump-sum flags of IncomeDetailRealEstate, which its
        /// constructor sets to true.
        /// </summary>
        public bool InsuranceDeductionsLumpsum { get; set; }
        public decimal OtherInsurancePrimes { get; set; }
        public decimal OtherPaymentsCanton { get; set; }
        public decimal OtherPaymentsFederal { get; set; }
        public decimal OtherSocialDeductionsAssets { get; set; }
        public decimal Payment3ALeading { get; set; }
        public decimal Payment3ASecond { get; set; }
        public decimal Payment3BLeading { get; set; }
        public decimal Payment3BSecond { get; set; }
        public decimal PaymentLobLeading { get; set; }
        public decimal PaymentLobSecond { get; set; }
        public decimal SocialDeductionsCorrectionsCantonal { get; set; }
        public decimal SocialDeductionsCorrectionsFederal { get; set; }
        /// <summary>
        /// TrainingCosts sits beside the per-taxpayer fields for the leading and second taxpayer;
        /// all three are separate values and none is derived from the others.
        /// </summary>
        public decimal TrainingCosts { get; set; }
        public decimal TrainingCostsLeading { get; set; }
        public decimal TrainingCostsSecond { get; set; }
        public decimal LumpSumPaymentForRecurringPayments { get; set; }
        /// <summary>
        /// Year count paired with the amount above; as an int it is 0 when unset.
        /// </summary>
        public int LumpSumPaymentForRecurringPaymentsYears { get; set; }
    }
}
