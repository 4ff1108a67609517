namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization
{
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;

    /// <summary>
    ///  Localization of <see cref="WithSecondPillarType"/>.
    /// </summary>
    public class WithSecondPillarTypeLocalizer : EnumLocalizer<WithSecondPillarType>
    {
        /// <summary>
        /// Gets a localized string of an enum of type <see cref="T:LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums.WithSecondPillarType" />.
        /// </summary>
        /// <param name="value">Value of enum.</param>
        /// <returns>
        /// Localized string of enum.
        /// </returns>
        protected override string GetLocalizedEnumString(WithSecondPillarType value)
        {
            // Maps how many partners have a second pillar to its display text: none, one partner
            // or a single person, or both partners.
            switch (value)
            {
                case WithSecondPillarType.None:
                    return Properties.Resources.WithSecondPillarTypeNone;

                // A single taxpayer and a couple where only one partner has a second pillar share
                // one value and one text.
                case WithSecondPillarType.OnePartnerOrSingle:
                    return Properties.Resources.WithSecondPillarTypeSingleOrPartner;

                case WithSecondPillarType.TwoPartners:
                    return Properties.Resources.WithSecondPillarTypeBoth;

                // Any other value gets no text and returns null. A new enum member needs its own
                // case and resource entry here.
                default:
                    return null;
            }
        }
    }
}
