using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common
{
    /// <summary>
    /// A domicile in the progression's toggle tree: the values a progression takes over when the
    /// domicile is chosen.
    /// </summary>
    public class ToggleTreeDomicile
    {
        /// <summary>
        /// Values are stored as given, without checks. OnSelectedTreeViewItemChanged copies them
        /// into the progression parameter and compares ParishLeading and ParishSecond with the
        /// display text of the current parish selections.
        /// </summary>
        public ToggleTreeDomicile(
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
            string parishSecond)
        {
            Id = id;
            TaxYear = taxYear;
            Partnership = partnership;
            Tariff = tariff;
            TariffFederation = tariffFederation;
            DenominationLeading = denominationLeading;
            DenominationSecond = denominationSecond;
            AssignedPersons = assignedPersons;
            ChildrenCount = childrenCount;
            Canton = canton;
            Municipality = municipality;
            ParishLeading = parishLeading;
            ParishSecond = parishSecond;
        }

        /// <summary>
        /// Neither Equals nor GetHashCode is overridden, so two domiciles with the same Id are
        /// still different objects to collections and comparisons.
        /// </summary>
        public int Id { get; }

        public int TaxYear { get; }

        public PartnershipType Partnership { get; }

        public TariffType Tariff { get; }

        public TariffType TariffFederation { get; }

        public DenominationType DenominationLeading { get; }

        public DenominationType DenominationSecond { get; }

        public AssignedPersonsType AssignedPersons { get; }

        public int ChildrenCount { get; }

        public CantonType Canton { get; }

        /// <summary>
        /// May be null or empty. Description then shows only the canton.
        /// </summary>
        public string Municipality { get; }

        public string ParishLeading { get; }

        public string ParishSecond { get; }

        /// <summary>
        /// The text of the domicile's tree leaf.
        /// </summary>
        public virtual string Description => string.IsNullOrEmpty(Municipality) ? Canton.ToString() : $"{Municipality} ({Canton})";
    }
}
