/*
 * Maps each CreditType value to its display text from the project resources by overriding the base
 * enum localizer's lookup hook. Values outside the seven listed cases raise an exception instead
 * of yielding text.
 */
using System;
using System.Globalization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization
{
    public class CreditTypeLocalizer : EnumLocalizer<CreditType>
    {
        protected override string GetLocalizedEnumString(CreditType value)
        {
            switch (value)
            {
                case CreditType.CreditPreviousYear:
                    return Resources.CreditTypeEnumCreditPreviousYear;
                case CreditType.LumpsumCharging:
                    return Resources.CreditTypeEnumLumpSumCharging;
                case CreditType.Other:
                    return Resources.CreditTypeEnumOther;
                case CreditType.Prepayment:
                    return Resources.CreditTypeEnumPrepayment;
                case CreditType.TaxRetentionUs:
                    return Resources.CreditTypeEnumTaxRetentionUs;
                case CreditType.WithholdingTax:
                    return Resources.CreditTypeEnumWithholdingTax;
                case CreditType.TaxAtSource:
                    return Resources.TaxAtSource;
                // Any value without a case, such as an integer cast to CreditType that names no
                // member, ends here. The message embeds the value, formatted with the current UI
                // culture, so the caller can see which value was unmapped.
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentUICulture,
                                                                      "Invalid enum type '{0}'",
                                                                      value));
            }
        }
    }
}
