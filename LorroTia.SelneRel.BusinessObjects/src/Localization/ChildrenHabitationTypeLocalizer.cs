/*
 * Supplies the EnumLocalizer base with display text for ChildrenHabitationType, mapping Home and
 * External to their ChildrenHabitationEnum Resources strings.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    public class ChildrenHabitationTypeLocalizer : EnumLocalizer<ChildrenHabitationType> {

        protected override string GetLocalizedEnumString(ChildrenHabitationType value) {
            switch (value) {
                case ChildrenHabitationType.Home:
                    return Resources.ChildrenHabitationEnumHome;
                case ChildrenHabitationType.External:
                    return Resources.ChildrenHabitationEnumExternal;
                // Any other value, including an unlisted number cast to the enum, yields null.
                default:
                    return null;
            }
        }
    }
}
