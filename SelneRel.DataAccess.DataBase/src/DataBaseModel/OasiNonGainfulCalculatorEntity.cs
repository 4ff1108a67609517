/*
 * Maps one calculation to the OasiNonGainfulCalculators table. After a description and year, the
 * same set of fields appears twice, once with the Leading suffix and once with Second, followed by
 * partnership, names, genders and birth dates for both. Each row belongs to one dossier and may
 * belong to a family.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("OasiNonGainfulCalculators")]
    public class OasiNonGainfulCalculatorEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }
        public int Year { get; set; }

        // Leading data
        public bool IsFullyEmployedLeading { get; set; }
        public bool HasDomicileOutsideChLeading { get; set; }
        public decimal GrossIncomeLeading { get; set; }
        /// <summary>
        /// Arrival, departure and decease dates are nullable, so an unknown date stays NULL.
        /// </summary>
        public DateTime? ArrivalChLeading { get; set; }
        public DateTime? DepartureChLeading { get; set; }
        public DateTime? DeceaseDateLeading { get; set; }
        public decimal? AdministrationCostRateLeading { get; set; }
        public bool? IsAllowanceRetirementDesiredLeading { get; set; }
        /// <summary>
        /// The canton is stored as a nullable int, not as an enum.
        /// </summary>
        public int? CantonLeading { get; set; }

        public bool IsFullyEmployedSecond { get; set; }
        public bool HasDomicileOutsideChSecond { get; set; }
        public decimal GrossIncomeSecond { get; set; }
        public DateTime? ArrivalChSecond { get; set; }
        public DateTime? DepartureChSecond { get; set; }
        public DateTime? DeceaseDateSecond { get; set; }
        public decimal? AdministrationCostRateSecond { get; set; }
        public bool? IsAllowanceRetirementDesiredSecond { get; set; }
        public int? CantonSecond { get; set; }

        public PartnershipType? Partnership { get; set; }
        public string NameLeading { get; set; }
        public string NameSecond { get; set; }
        public GenderType? GenderLeading { get; set; }
        public GenderType? GenderSecond { get; set; }
        public DateTime? DateOfBirthLeading { get; set; }
        public DateTime? DateOfBirthSecond { get; set; }

        /// <summary>
        /// DossierId is a non-nullable int, so the dossier link is required by convention.
        /// </summary>
        public int DossierId { get; set; }
        public virtual DossierEntity Dossier { get; set; }

        /// <summary>
        /// A nullable key makes the family link optional, so a calculator can be saved with no
        /// family row.
        /// </summary>
        public int? FamilyId { get; set; }
        public virtual FamilyEntity Family { get; set; }
    }
}
