/*
 * Collects the miscellaneous deduction and receipt amounts of one IncomeDetailEntity in the
 * IncomeDetailVarious table: alimonies, donations, health and insurance costs, pension payments,
 * training costs and other deductions. Every amount is a non-nullable decimal, so an unset value
 * is stored as zero. IncomeDetailId links the row to its IncomeDetail navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailVarious")]
    public class IncomeDetailVariousEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal AlimoniesPayed { get; set; }

        public decimal AlimoniesReceived { get; set; }

        public decimal DonationsCharity { get; set; }

        public decimal DonationsPoliticalParties { get; set; }

        public decimal HandicapExpenses { get; set; }

        public decimal HealthExpenses { get; set; }

        public decimal HealthInsurancePrimes { get; set; }

        public decimal HealthInsurancePrimesReduction { get; set; }

        public decimal OtherInsurancePrimes { get; set; }

        /// <summary>
        /// Pension payments are split into Leading and Second columns for each payment kind, while
        /// the alimony, donation and health amounts above hold a single value for the whole row.
        /// </summary>
        public decimal Payment3ALeading { get; set; }

        public decimal Payment3ASecond { get; set; }

        public decimal Payment3BLeading { get; set; }

        public decimal Payment3BSecond { get; set; }

        public decimal PaymentLobLeading { get; set; }

        public decimal PaymentLobSecond { get; set; }

        public decimal AssistanceReceived { get; set; }

        public bool InsuranceDeductionsLumpsum { get; set; }

        public decimal AssistancePayed { get; set; }

        public decimal TrainingCostsLeading { get; set; }

        public decimal TrainingCostsSecond { get; set; }

        /// <summary>
        /// Several of the following amounts come as separate canton and federal columns, which are
        /// stored independently rather than derived from one another.
        /// </summary>
        public decimal CareOfInfantsCanton { get; set; }

        public decimal CareOfInfantsFederal { get; set; }

        public decimal OtherPaymentsCanton { get; set; }

        public decimal OtherPaymentsFederal { get; set; }

        public decimal OtherSocialDeductionsFederal { get; set; }

        public decimal OtherSocialDeductionsCantonal { get; set; }

        public decimal OtherSocialDeductionsAssets { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
