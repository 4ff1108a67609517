/*
 * Builds the display text for one benefit from a localized benefit-type label and a provider
 * label. Both labels come from localizers that every call shares. They are formatted into a
 * resource template under the current culture.
 */
using System;
using System.Globalization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using JetBrains.Annotations;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics
{
    internal static class BenefitDescriptionGenerator
    {
        [NotNull] private static readonly BenefitTypeLocalizer BenefitDesriptionTypeLocalizer = new BenefitTypeLocalizer();
        [NotNull] private static readonly ProviderTypeLocalizer ProviderDescriptionTypeLocalizer = new ProviderTypeLocalizer();

        /// <summary>
        /// Generate benefit description
        /// </summary>
        /// <param name="benefit">Benefit</param>
        /// <returns>Benefit Description</returns>
        [ItemNotNull]
        public static string GenerateDescription([NotNull] this BenefitDefinitionResult benefit)
        {
            if (benefit is null)
            {
                throw new ArgumentNullException(nameof(benefit));
            }

            var typeDescription = BenefitDesriptionTypeLocalizer.GetLocalizedString(benefit.BenefitType);
            // A non-blank Description on the benefit wins. Only when it is null, empty or
            // whitespace is the text taken from the localized provider type and pillar type.
            var providerDescription = !string.IsNullOrWhiteSpace(benefit.Description) ? benefit.Description : ProviderDescriptionTypeLocalizer.GetLocalizedString(benefit.ProviderType, benefit.PillarType);

            // When both labels match after trimming, ignoring case under the current culture, the
            // provider text fills the type slot and the provider slot becomes empty, so the
            // template does not show the same text twice.
            if (string.Equals(typeDescription.Trim(), providerDescription.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                typeDescription = providerDescription;
                providerDescription = string.Empty;
            }

            return string.Format(
                CultureInfo.CurrentCulture,
                Properties.Resources.BenefitDescriptionTypeDetails,
                typeDescription,
                providerDescription);
        }
    }
}
