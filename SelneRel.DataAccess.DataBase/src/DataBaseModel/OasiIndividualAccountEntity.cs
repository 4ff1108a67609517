/*
 * Maps the account summary of a first pillar record to the OasiIndividualAccount table, holding
 * totals up to today and the effective admission year, linked by FirstPillarId.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiIndividualAccount")]
    public class OasiIndividualAccountEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int FirstPillarId { get; set; }
        public virtual FirstPillarDetailsEntity FirstPillar { get; set; }

        /// <summary>
        /// Every total is nullable, so a missing figure stays NULL instead of zero.
        /// </summary>
        public decimal? IncomeUntilTodayTotal { get; set; }
        public decimal? EducationalCreditsUntilTodayTotal { get; set; }
        public decimal? EducationalCreditsCorrectionUntilTodayTotal { get; set; }
        public int? AdmissionYearEffective { get; set; }
    }
}
