namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.Enums {
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using Logic.Enums;
    using Properties;

    /// <summary>
    /// Supplies the display text for each payment frequency shown in the periodic payment selector.
    /// </summary>
    internal class PeriodicPaymentEnumLocalizer : EnumLocalizer<PeriodicPayments> {
        /// <summary>
        /// Each frequency maps to its resource string. A new frequency also needs a place in the
        /// view model's filter masks, or monthly and quarterly terms will hide it.
        /// </summary>
        protected override string GetLocalizedEnumString(PeriodicPayments value) {
            switch (value) {
            case PeriodicPayments.Daily:
                return Resources.PeriodicPaymentEnumDaily;
            case PeriodicPayments.Monthly:
                return Resources.PeriodicPaymentEnumMonthly;
            case PeriodicPayments.Quarterly:
                return Resources.PeriodicPaymentEnumQuarterly;
            case PeriodicPayments.Semiyearly:
                return Resources.PeriodicPaymentEnumSemiyearly;
            case PeriodicPayments.Yearly:
                return Resources.PeriodicPaymentEnumYearly;
            default:
                return null;
            }
        }
    }
}
