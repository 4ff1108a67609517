/*
 * Extension methods on ProvisionVariant that turn its Family into report text and flags. They
 * produce a family description passed through to the business-objects helper of the same name, a
 * check whether the leading and second person share an address, and a label for who holds
 * responsibility for a child. The address and responsibility methods branch on
 * ProvisionAnalysisCalculator.IsSecondPersonRequired for the partnership. When no second person is
 * required, they never read the second person's data.
 */
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    public static class FamilyDescriptionGenerator
    {
        /// <summary>
        /// Checks the variant and its Family before delegating. A variant whose Family is null also
        /// throws ArgumentNullException, and both cases name provisionVariant as the parameter;
        /// onlyRealnames is passed through unchanged.
        /// </summary>
        public static string GenerateFamilyDescription(this ProvisionVariant provisionVariant, bool onlyRealnames = false)
        {
            var family = provisionVariant?.Family;
            if (provisionVariant == null || family == null)
            {
                throw new ArgumentNullException(nameof(provisionVariant));
            }

            return BusinessObjects.Helper.FamilyDescriptionGenerator.GenerateFamilyDescription(family, onlyRealnames);
        }

        /// <summary>
        /// Returns true only when both zip-city strings are equal under current-culture comparison
        /// and both streets are non-blank and equal. The out flags only say which zip-city strings
        /// are non-blank and are set independently of the result. The variant, its Family and
        /// PersonLeading are dereferenced without checks.
        /// </summary>
        public static bool HasSameAddress(this ProvisionVariant provisionVariant, out bool doPrintLeading, out bool doPrintSecond)
        {
            string leadingCityCity = PersonDescriptionGenerator.GetZipCity(provisionVariant.Family.PersonLeading);

            // With only one person required, the address counts as shared: the result is true,
            // doPrintSecond is false and PersonSecond is never touched.
            if (!ProvisionAnalysisCalculator.IsSecondPersonRequired(provisionVariant.Family.Partnership))
            {
                doPrintLeading = !string.IsNullOrWhiteSpace(leadingCityCity);
                doPrintSecond = false;
                return true;
            }

            string secondCityCity = PersonDescriptionGenerator.GetZipCity(provisionVariant.Family.PersonSecond);

            // Blank streets never match, so two persons with equal zip-city strings but empty
            // streets give false.
            bool leadingSecondAddressSameStreet =
                !string.IsNullOrWhiteSpace(provisionVariant.Family.PersonLeading.Street) && !string.IsNullOrWhiteSpace(provisionVariant.Family.PersonSecond.Street) &&
                string.Equals(provisionVariant.Family.PersonLeading.Street, provisionVariant.Family.PersonSecond.Street, StringComparison.CurrentCulture);

            doPrintLeading = !string.IsNullOrWhiteSpace(leadingCityCity);
            doPrintSecond = !string.IsNullOrWhiteSpace(secondCityCity);

            return string.Equals(leadingCityCity, secondCityCity, StringComparison.CurrentCulture) &&
                leadingSecondAddressSameStreet;
        }

        /// <summary>
        /// Builds the label from ParentLeadingPart and ParentSecondPart. With a second person
        /// required, Half/Half or Full/Full gives the "both" resource and None/Full gives the
        /// second person's description. Full/Half matches no branch and keeps the leading
        /// description, and None/None keeps the "none" resource.
        /// </summary>
        public static string GetChildrenResponsibility(this BusinessObjects.Child child, ProvisionVariant variant)
        {
            var isSecondRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership);
            var Fam = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false);
            // Default label is the "none" resource when the leading part is None, otherwise the
            // leading person's short description. Without a required second person this default is
            // the result.
            var Partner = child.ParentLeadingPart == BusinessObjects.ChildrenResponsibilityType.None ? ReportStrings.ProvisionAnalysisBasicDataChildrenResponsibilityNone : Fam;

            if (isSecondRequired)
            {
                var leadingFullPart = child.ParentLeadingPart == BusinessObjects.ChildrenResponsibilityType.Full;
                var secondFullPart = child.ParentSecondPart == BusinessObjects.ChildrenResponsibilityType.Full;

                var leadingHalfPart = child.ParentLeadingPart == BusinessObjects.ChildrenResponsibilityType.Half;
                var secondHalfPart = child.ParentSecondPart == BusinessObjects.ChildrenResponsibilityType.Half;

                var leadingNonePart = child.ParentLeadingPart == BusinessObjects.ChildrenResponsibilityType.None;
                var secondNonePart = child.ParentSecondPart == BusinessObjects.ChildrenResponsibilityType.None;

                if (leadingFullPart && secondFullPart || (leadingHalfPart && secondHalfPart))
                {
                    Partner = ReportStrings.ProvisionAnalysisBasicDataChildrenResponsibilityBoth;
                }

                // Runs after the "both" check but cannot overwrite it, since each branch needs one
                // side to be None, which the "both" case excludes.
                if ((leadingFullPart || leadingHalfPart) && secondNonePart)
                {
                    Partner = Fam;
                }
                else if ((secondFullPart || secondHalfPart) && leadingNonePart)
                {
                    Partner = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false);
                }
            }

            return Partner;
        }
    }
}
