using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Progression
{
    /// <summary>
    /// A capital withdrawal domicile in the progression's toggle tree: besides the common domicile values it
    /// carries the persons' ages and genders and whether the capital is taxed at source.
    /// </summary>
    public class ToggleTreeDomicileProvidenceCapital : ToggleTreeDomicile
    {
        /// <summary>
        /// Ages may be null and are stored unchanged. The progression view model copies them onto
        /// its parameter as they are, null included, when this domicile is selected.
        /// </summary>
        public ToggleTreeDomicileProvidenceCapital(
            int id,
            int taxYear,
            PartnershipType partnership,
            TariffType tariff,
            TariffType tariffFederation,
            DenominationType denominationLeading,
            DenominationType denominationSecond,
            AssignedPersonsType assignedPersons,
            int childrenCount,
            CantonType canton,
            string municipality,
            string parishLeading,
            string parishSecond,
            int? ageLeading,
            int? ageSecond,
            GenderType genderLeading,
            GenderType genderSecond,
            bool isTaxAtSource)
            : base(id, taxYear, partnership, tariff, tariffFederation, denominationLeading, denominationSecond, assignedPersons, childrenCount, canton, municipality, parishLeading, parishSecond)
        {
            AgeLeading = ageLeading;
            AgeSecond = ageSecond;
            GenderLeading = genderLeading;
            GenderSecond = genderSecond;
            IsTaxAtSource = isTaxAtSource;
        }

        public int? AgeLeading { get; }

        public int? AgeSecond { get; }

        public GenderType GenderLeading { get; }

        public GenderType GenderSecond { get; }

        /// <summary>
        /// When the domicile is selected, this flag picks the at-source or the ordinary progression
        /// tax type.
        /// </summary>
        public bool IsTaxAtSource { get; }
    }
}
