namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization
{
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;

    /// <summary>
    ///  Localization of <see cref="ProgressionTaxType"/>.
    /// </summary>
    public class ProgressionTaxTypeLocalizer : EnumLocalizer<ProgressionTaxType>
    {
        /// <summary>
        /// Gets a localized string of an enum of type <see cref="T:LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression.ProgressionTaxType" />.
        /// </summary>
        /// <param name="value">Value of enum.</param>
        /// <returns>
        /// Localized string of enum.
        /// </returns>
        protected override string GetLocalizedEnumString(ProgressionTaxType value)
        {
            // Each listed tax type maps to exactly one resource text, so the shown text follows
            // the current UI culture of the resources. Adding an enum member without a case here
            // yields no text for it.
            switch (value)
            {
                case ProgressionTaxType.Income:
                    return Properties.Resources.TaxEnumIncome;
                case ProgressionTaxType.Asset:
                    return Properties.Resources.TaxEnumAsset;
                case ProgressionTaxType.ProvidenceCapitalAtSource:
                    return Properties.Resources.TaxEnumProvidenceCapitalAtSource;
                case ProgressionTaxType.ProvidenceCapital:
                    return Properties.Resources.TaxEnumProvidenceCapital;
                // EstateOfInheritance deliberately uses the resource named TaxEnumInheritance.
                // Resource keys and enum names do not have to match.
                case ProgressionTaxType.EstateOfInheritance:
                    return Properties.Resources.TaxEnumInheritance;
                // Unlisted values, including out-of-range casts, return null rather than throwing.
                // Callers must be prepared for a null text.
                default:
                    return null;
            }
        }
    }
}
