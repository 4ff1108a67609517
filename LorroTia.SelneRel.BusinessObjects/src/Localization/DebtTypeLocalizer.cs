/*
 * Maps each DebtType value to its display text from the project resources by overriding the base
 * enum localizer's lookup hook.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
    public class DebtTypeLocalizer : EnumLocalizer<DebtType>
    {
        protected override string GetLocalizedEnumString(DebtType value)
        {
            switch (value)
            {
                case DebtType.Misc:
                    return Resources.DebtTypeMisc;
                case DebtType.PrivateCredit:
                    return Resources.DebtTypePrivateCredit;
                case DebtType.Loan:
                    return Resources.DebtTypeLoan;
                case DebtType.LombardCredit:
                    return Resources.DebtTypeLombardCredit;
                case DebtType.Mortgage:
                    return Resources.DebtTypeMortgage;
            }
            // Unlike the credit localizer, a value without a case yields null here rather than an
            // exception, so callers must handle a missing string.
            return null;
        }
    }
}
