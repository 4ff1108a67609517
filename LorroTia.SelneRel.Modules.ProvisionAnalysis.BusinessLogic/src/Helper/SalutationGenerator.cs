/*
 * Builds the salutation of a provision analysis in every configured language. GenerateSalutation
 * switches the current culture for each language and calls GenerateSalutationText. That method
 * picks a single, couple or family wording from the variant's family and fills report string
 * templates. GetSalutationSingle supplies the gendered form of address.
 */
using System.Globalization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Standard.Logic;
using JetBrains.Annotations;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper
{
    internal class SalutationGenerator
    {
        /// <summary>
        /// Returns a LocalizableString with one LocalizedString for each entry of
        /// LanguageConfiguration.AvailableLanguages, in that order.
        /// </summary>
        public static LocalizableString GenerateSalutation(ProvisionVariant variant)
        {
            var localizableString = new LocalizableString
            {
                LocalizedStrings = new LocalizableStringList()
            };

            foreach (var language in LanguageConfiguration.AvailableLanguages)
            {
                // The switch must wrap the text generation, because the resource lookups and the
                // CultureInfo.CurrentCulture formatting in GenerateSalutationText read the current
                // culture. The switcher is disposed before the next language is handled.
                using (new TemporaryLanguageSwitcher(language.GetCultureInfo()))
                {
                    var localizedSalutation = GenerateSalutationText(variant);
                    localizableString.LocalizedStrings.Add(
                        new LocalizedString { LanguageCode = language.LanguageCode, Text = localizedSalutation });
                }
            }

            return localizableString;
        }

        [NotNull]
        private static string GenerateSalutationText(ProvisionVariant variant)
        {
            string salutation;
            // The family decides the wording. If no second person is required, the single form is
            // used even when there are children. A second person with no children gives the couple
            // form, and a null Children list counts as zero. A second person with children gives
            // the family form.
            if (!ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
            {
                //single
                salutation = string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisSalutationTemplate,
                    GetSalutationSingle(
                        variant.Family.PersonLeading.Gender),
                    BusinessObjects.Helper.PersonDescriptionGenerator
                        .GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false));
            }
            else if ((variant.Family.Children?.Count ?? 0) == 0)
            {
                //couple
                var salutationP1 = string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisSalutationTemplate,
                    GetSalutationSingle(
                        variant.Family.PersonLeading.Gender),
                    BusinessObjects.Helper.PersonDescriptionGenerator
                        .GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false));
                // The second person's description passes false as the third argument, where the
                // leading person's passes true.
                var salutationP2 = string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisSalutationTemplate,
                    GetSalutationSingle(
                        variant.Family.PersonSecond.Gender),
                    BusinessObjects.Helper.PersonDescriptionGenerator
                        .GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false));
                // Each person's complete salutation is built first, and the two are then placed
                // into the couple template.
                salutation = string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisSalutationTemplateCouple,
                    salutationP1,
                    salutationP2);
            }
            else
            {
                //family
                salutation = string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.ProvisionAnalysisSalutationTemplate,
                    ReportStrings.ProvisionAnalysisSalutationFamily,
                    Logic.Helper.FamilyDescriptionGenerator.GenerateFamilyDescription(variant, false));
            }

            return salutation;
        }

        /// <summary>
        /// A null gender gives the neutral salutation. Male gives the male form, and any other
        /// value, not only Female, gives the female form.
        /// </summary>
        private static string GetSalutationSingle(GenderType? gender)
        {
            if (!gender.HasValue)
            {
                return ReportStrings.ProvisionAnalysisSalutation;
            }

            return gender == GenderType.Male ?
                ReportStrings.ProvisionAnalysisSalutationMale :
                ReportStrings.ProvisionAnalysisSalutationFemale;
        }
    }
}
