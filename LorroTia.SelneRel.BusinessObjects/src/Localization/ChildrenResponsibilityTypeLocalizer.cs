/*
 * Maps the four ChildrenResponsibilityType members None, Half, Full and Mixed to Resources strings
 * for the EnumLocalizer base. The resource names drop the word Type, as in
 * ChildrenResponsibilityHalf.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;
using System;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    public class ChildrenResponsibilityTypeLocalizer : EnumLocalizer<ChildrenResponsibilityType> {

        protected override string GetLocalizedEnumString(ChildrenResponsibilityType value) {
            switch (value) {
                // None is a real member with its own text, so it is distinct from the null that
                // the default branch returns for unlisted values.
                case ChildrenResponsibilityType.None:
                    return Resources.ChildrenResponsibilityNone;
                case ChildrenResponsibilityType.Half:
                    return Resources.ChildrenResponsibilityHalf;
                case ChildrenResponsibilityType.Full:
                    return Resources.ChildrenResponsibilityFull;
                case ChildrenResponsibilityType.Mixed:
                    return Resources.ChildrenResponsibilityMixed;
                default:
                    return null;
            }
        }
    }
}
