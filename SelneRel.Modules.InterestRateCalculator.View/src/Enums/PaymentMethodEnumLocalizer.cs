/*
 * Supplies localized display text for PaymentMethod values to the EnumLocalizer base; the
 * calculator view model builds its list of payment methods from it.
 */
namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.Enums {
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using Logic.Enums;
    using Properties;

    internal class PaymentMethodEnumLocalizer : EnumLocalizer<PaymentMethod> {
        protected override string GetLocalizedEnumString(PaymentMethod value) {
            switch (value) {
            case PaymentMethod.InAdvance:
                return Resources.PaymentMethodEnumInAdvance;
            case PaymentMethod.InArrear:
                return Resources.PaymentMethodEnumInArrear;
            default:
                // Any value other than InAdvance and InArrear has no text.
                return null;
            }
        }
    }
}
