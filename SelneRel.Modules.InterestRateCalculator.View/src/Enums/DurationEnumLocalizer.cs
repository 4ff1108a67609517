/*
 * Maps each Duration value to its localized display text from the module's resources, so the
 * EnumLocalizer base class can build the localized period lists.
 */
namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.Enums {
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using Logic.Enums;
    using Properties;

    internal class DurationEnumLocalizer : EnumLocalizer<Duration> {
        protected override string GetLocalizedEnumString(Duration value) {
            switch (value) {
            case Duration.Month:
                return Resources.DurationEnumMonth;
            case Duration.Quarter:
                return Resources.DurationEnumQuarter;
            case Duration.Year:
                return Resources.DurationEnumYear;
            default:
                // Values other than Month, Quarter and Year get no text.
                return null;
            }
        }
    }
}
