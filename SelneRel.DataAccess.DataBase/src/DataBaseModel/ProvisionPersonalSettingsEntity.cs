/*
 * Row shape for the ProvisionPersonalSettings table: per-provision needs and gap-calculation
 * settings, tied to one ProvisionEntity through ProvisionId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("ProvisionPersonalSettings")]
    public class ProvisionPersonalSettingsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int? RetirementAge { get; set; }

        /// <summary>
        /// Each needs rate is required and defaults to 0, while the matching Need amount is
        /// nullable, so an amount that is not set stays null and is not confused with 0.
        /// </summary>
        public decimal RetirementNeedsRate { get; set; }

        public decimal? NeedRetirement { get; set; }

        public decimal DisabilityNeedsRate { get; set; }

        public decimal DisabilityShortTermNeedsRate { get; set; }

        public decimal? NeedDisability { get; set; }

        public decimal? NeedDisabilityShortTerm { get; set; }

        public decimal DeathNeedsRate { get; set; }

        public decimal? NeedDeath { get; set; }

        /// <summary>
        /// Gap calculation types are stored as raw int codes. The nullable UntilAge fields next to
        /// them may be null.
        /// </summary>
        public int GapCalculationTypeDisability { get; set; }

        public int? GapCalculationDisabilityUntilAge { get; set; }

        public int GapCalculationTypeDeath { get; set; }

        public int? GapCalculationDeathUntilAgeSpouse { get; set; }



        public int ProvisionId { get; set; }

        public virtual ProvisionEntity Provision { get; set; }
    }
}
