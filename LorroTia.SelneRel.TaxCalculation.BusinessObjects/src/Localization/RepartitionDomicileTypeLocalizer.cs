namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization
{
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

    /// <summary>
    ///  Localization of <see cref="RepartitionDomicileType"/>.
    /// </summary>
    public class RepartitionDomicileTypeLocalizer : EnumLocalizer<RepartitionDomicileType>
    {
        /// <summary>
        /// Gets a localized string of an enum of type <see cref="T:LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.RepartitionDomicileType" />.
        /// </summary>
        /// <param name="value">Value of enum.</param>
        /// <returns>
        /// Localized string of enum.
        /// </returns>
        protected override string GetLocalizedEnumString(RepartitionDomicileType value)
        {
            // Only the three domicile types below have a display text. Any other value falls
            // through to null.
            switch (value)
            {
                case RepartitionDomicileType.Main:
                    return Properties.Resources.RepartitionDomicileTypeMain;
                case RepartitionDomicileType.Business:
                    return Properties.Resources.RepartitionDomicileTypeBusiness;
                // The resource key is spelled Realestate, unlike the enum member RealEstate. A
                // rename has to keep the key as it is in the resource file.
                case RepartitionDomicileType.RealEstate:
                    return Properties.Resources.RepartitionDomicileTypeRealestate;
                // Null is returned instead of an exception for unknown values, so the base
                // localizer or caller decides how to show a missing text.
                default:
                    return null;
            }
        }
    }
}
