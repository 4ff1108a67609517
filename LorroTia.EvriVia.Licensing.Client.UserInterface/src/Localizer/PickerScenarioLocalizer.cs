using LorroTia.EvriVia.Licensing.Client.UserInterface.Enums;
using LorroTia.EvriVia.Licensing.Client.UserInterface.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.Localizer
{
    public class PickerScenarioLocalizer : EnumLocalizer<PickerScenario>
    {
        protected override string GetLocalizedEnumString(PickerScenario value)
        {
            switch (value)
            {
                case PickerScenario.NoKey:
                    // Each text is looked up in Resources.Culture, and a null culture means the
                    // current UI culture.
                    return Resources.PickerScenarioNoKey;
                case PickerScenario.NoValidLicense:
                    return Resources.PickerScenarioNoValidLicense;
                case PickerScenario.ChangeKey:
                    return Resources.PickerScenarioChangeKey;
                default:
                    // Values outside the three members, such as a cast integer, give null rather
                    // than an exception.
                    return null;
            }
        }
    }
}
