using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// contains all data for a oasi-benefit calculation with non-gainful income
    /// </summary>
    [Serializable]
    public class OasiNonGainful : IBusinessObject
    {
        /// <summary>
        /// Initializes a new instance of the OasiNonGainful class.
        /// </summary>
        public OasiNonGainful()
        {
            // Both collections are created empty so that readers and serializers always meet a
            // list and never a null reference on a new object. Pensions is set up first and Assets
            // second, but neither depends on the other, so swapping the two lines changes nothing.
            // Each entry holds its own nullable Total alongside the separate components, so it
            // carries no built-in link between that total and the sum of its parts. Because the
            // setters are public, a caller can replace either list with null after construction,
            // so code that receives an object from elsewhere cannot rely on these defaults. The
            // leading and second person are kept in paired fields throughout the class, and these
            // two lists are the only members that are not split per person.
            Pensions = new Collection<OasiNonGainfulPension>();
            // Assets is created empty for the same reason as Pensions. An empty list means no
            // asset rows exist yet, which is not the same as a row whose amounts are all zero.
            Assets = new Collection<OasiNonGainfulAsset>();
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the dossier id.
        /// </summary>
        /// <value>
        /// The dossier id.
        /// </value>
        public int DossierId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the family.
        /// </summary>
        /// <value>
        /// The family.
        /// </value>
        public Family Family { get; set; }

        /// <summary>
        /// Gets or sets the family id.
        /// </summary>
        /// <value>
        /// The family id.
        /// </value>
        public int? FamilyId { get; set; }

        /// <summary>
        /// Gets or sets the partnership.
        /// </summary>
        /// <value>
        /// The partnership.
        /// </value>
        public PartnershipType? Partnership { get; set; }

        /// <summary>
        /// Gets or sets the name leading.
        /// </summary>
        /// <value>
        /// The name leading.
        /// </value>
        public string NameLeading { get; set; }

        /// <summary>
        /// Gets or sets the name second.
        /// </summary>
        /// <value>
        /// The name second.
        /// </value>
        public string NameSecond { get; set; }

        /// <summary>
        /// Gets or sets the gender leading.
        /// </summary>
        /// <value>
        /// The gender leading.
        /// </value>
        public GenderType? GenderLeading { get; set; }

        /// <summary>
        /// Gets or sets the gender second.
        /// </summary>
        /// <value>
        /// The gender second.
        /// </value>
        public GenderType? GenderSecond { get; set; }

        /// <summary>
        /// Gets or sets the date of birth leading.
        /// </summary>
        /// <value>
        /// The date of birth leading.
        /// </value>
        public DateTime? DateOfBirthLeading { get; set; }

        /// <summary>
        /// Gets or sets the date of birth second.
        /// </summary>
        /// <value>
        /// The date of birth second.
        /// </value>
        public DateTime? DateOfBirthSecond { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the is fully employed leading.
        /// </summary>
        /// <value>
        /// The is fully employed leading.
        /// </value>
        public bool IsFullyEmployedLeading { get; set; }

        /// <summary>
        /// Gets or sets the is fully employed second.
        /// </summary>
        /// <value>
        /// The is fully employed second.
        /// </value>
        public bool IsFullyEmployedSecond { get; set; }

        /// <summary>
        /// Gets or sets has domicile outside ch leading.
        /// </summary>
        /// <value>
        /// The has domicile outside ch leading.
        /// </value>
        public bool HasDomicileOutsideChLeading { get; set; }

        /// <summary>
        /// Gets or sets has domicile outside ch second.
        /// </summary>
        /// <value>
        /// The has domicile outside ch second.
        /// </value>
        public bool HasDomicileOutsideChSecond { get; set; }

        /// <summary>
        /// Gets or sets gross income leading.
        /// </summary>
        /// <value>
        /// The gross income leading.
        /// </value>
        public decimal GrossIncomeLeading { get; set; }

        /// <summary>
        /// Gets or sets gross income second.
        /// </summary>
        /// <value>
        /// The gross income second.
        /// </value>
        public decimal GrossIncomeSecond { get; set; }

        /// <summary>
        /// Gets or sets the is allowance retirement desired leading.
        /// </summary>
        /// <value>
        /// The is allowance retirement desired leading.
        /// </value>
        public bool? IsAllowanceRetirementDesiredLeading { get; set; }

        /// <summary>
        /// Gets or sets the is allowance retirement desired second.
        /// </summary>
        /// <value>
        /// The is allowance retirement desired second.
        /// </value>
        public bool? IsAllowanceRetirementDesiredSecond { get; set; }

        /// <summary>
        /// Gets or sets the arrival ch leading.
        /// </summary>
        /// <value>
        /// The arrival ch leading.
        /// </value>
        public DateTime? ArrivalChLeading { get; set; }

        /// <summary>
        /// Gets or sets the arrival ch second.
        /// </summary>
        /// <value>
        /// The arrival ch second.
        /// </value>
        public DateTime? ArrivalChSecond { get; set; }

        /// <summary>
        /// Gets or sets the departure ch leading.
        /// </summary>
        /// <value>
        /// The departure ch leading.
        /// </value>
        public DateTime? DepartureChLeading { get; set; }

        /// <summary>
        /// Gets or sets the departure ch second.
        /// </summary>
        /// <value>
        /// The departure ch second.
        /// </value>
        public DateTime? DepartureChSecond { get; set; }

        /// <summary>
        /// Gets or sets the decease date leading.
        /// </summary>
        /// <value>
        /// The decease date leading.
        /// </value>
        public DateTime? DeceaseDateLeading { get; set; }

        /// <summary>
        /// Gets or sets the decease date second.
        /// </summary>
        /// <value>
        /// The decease date second.
        /// </value>
        public DateTime? DeceaseDateSecond { get; set; }

        /// <summary>
        /// Gets or sets the administration cost rate leading.
        /// </summary>
        /// <value>
        /// The administration cost rate leading.
        /// </value>
        public decimal? AdministrationCostRateLeading { get; set; }

        /// <summary>
        /// Gets or sets the administration cost rate second.
        /// </summary>
        /// <value>
        /// The administration cost rate second.
        /// </value>
        public decimal? AdministrationCostRateSecond { get; set; }

        /// <summary>
        /// Gets or sets assets.
        /// </summary>
        /// <value>
        /// The assets.
        /// </value>
        public Collection<OasiNonGainfulAsset> Assets { get; set; }

        /// <summary>
        /// Gets or sets pensions.
        /// </summary>
        /// <value>
        /// The pensions.
        /// </value>
        public Collection<OasiNonGainfulPension> Pensions { get; set; }
        
        /// <summary>
        /// Gets or sets canton leading.
        /// </summary>
        /// <value>
        /// canton leading.
        /// </value>
        public CantonType? CantonLeading { get; set; }

        /// <summary>
        /// Gets or sets canton second.
        /// </summary>
        /// <value>
        /// canton second.
        /// </value>
        public CantonType? CantonSecond { get; set; }
    }

}
