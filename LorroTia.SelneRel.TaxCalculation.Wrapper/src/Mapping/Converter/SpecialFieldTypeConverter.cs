/*
 * Translates special-field values between the calculation's SpecialFieldType and the engine's
 * EnmSpecialField, in both directions. Each TryConvertValue override switches over eleven pairs,
 * fills a nullable result, sets the out value to that result or the target enum's zero value, and
 * returns whether a case matched. Several pairs differ in spelling, for example Realestate against
 * RealestateValue and TaxPrivilegedDividend against PrivilegedDividend, so the pairs cannot be
 * found by matching member names. The two switches are exact inverses, and the one shared
 * converter comes from Instance.
 */
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Internal, so only code in this assembly can reach it.
    /// </summary>
    internal class SpecialFieldTypeConverter : EnumConverter<TaxCalculation.BusinessObjects.Enums.SpecialFieldType, EnmSpecialField>
    {
        static SpecialFieldTypeConverter instance;

        /// <summary>
        /// Private, so the converter is obtained only through Instance.
        /// </summary>
        SpecialFieldTypeConverter() { }

        public static SpecialFieldTypeConverter Instance
        {
            // Creates the converter on the first read while the field is null and returns the
            // stored one afterwards.
            get { return SpecialFieldTypeConverter.instance ?? (SpecialFieldTypeConverter.instance = new SpecialFieldTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmSpecialField value, out TaxCalculation.BusinessObjects.Enums.SpecialFieldType convertedValue)
        {
            // Null until a case matches; an engine value outside the eleven cases below keeps it
            // null.
            TaxCalculation.BusinessObjects.Enums.SpecialFieldType? result = null;

            switch (value)
            {
                // Letter case differs between the sides: DividendNextYear becomes
                // Dividendnextyear, and ProportionalCapital below becomes Proportionalcapital.
                case EnmSpecialField.DividendNextYear:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Dividendnextyear;
                    break;
                case EnmSpecialField.ProportionalCapital:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Proportionalcapital;
                    break;
                case EnmSpecialField.RealestateValue:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Realestate;
                    break;
                case EnmSpecialField.InvestmentIncome:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.InvestmentIncome;
                    break;
                case EnmSpecialField.MovablePropertyIncome:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.MovablePropertyIncome;
                    break;
                case EnmSpecialField.PureIncome:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.PureIncome;
                    break;
                // TaxRebateGe pairs with RebateGe; each name is kept as it stands on its own side.
                case EnmSpecialField.TaxRebateGe:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.RebateGe;
                    break;
                case EnmSpecialField.SecondaryIncome:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.SecondaryIncome;
                    break;
                case EnmSpecialField.SocialDeductions:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.SocialDeductions;
                    break;
                case EnmSpecialField.PrivilegedDividend:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.TaxPrivilegedDividend;
                    break;
                // Mirror of the NetProfitReducedType case in the other method; changing one of
                // these two cases means changing both.
                case EnmSpecialField.NetIncomeDeducted:
                    result = TaxCalculation.BusinessObjects.Enums.SpecialFieldType.NetProfitReducedType;
                    break;
            }

            // No match leaves the out value at SpecialFieldType's zero value and returns false, so
            // callers must check the bool first.
            convertedValue = result ?? default(TaxCalculation.BusinessObjects.Enums.SpecialFieldType);

            return result.HasValue;
        }

        /// <summary>
        /// NetProfitReducedType is the field the net income after deductions is asked under (the income taxable
        /// value calculation); the engine calls it NetIncomeDeducted.
        /// </summary>
        protected override bool TryConvertValue(TaxCalculation.BusinessObjects.Enums.SpecialFieldType value, out EnmSpecialField convertedValue)
        {
            EnmSpecialField? result = null;

            // Each case mirrors one in the method above: SpecialFieldType.Realestate gives
            // RealestateValue, and converting that back gives Realestate again.
            switch (value)
            {
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Dividendnextyear:
                    result = EnmSpecialField.DividendNextYear;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Proportionalcapital:
                    result = EnmSpecialField.ProportionalCapital;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.Realestate:
                    result = EnmSpecialField.RealestateValue;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.InvestmentIncome:
                    result = EnmSpecialField.InvestmentIncome;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.MovablePropertyIncome:
                    result = EnmSpecialField.MovablePropertyIncome;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.PureIncome:
                    result = EnmSpecialField.PureIncome;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.RebateGe:
                    result = EnmSpecialField.TaxRebateGe;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.SecondaryIncome:
                    result = EnmSpecialField.SecondaryIncome;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.SocialDeductions:
                    result = EnmSpecialField.SocialDeductions;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.TaxPrivilegedDividend:
                    result = EnmSpecialField.PrivilegedDividend;
                    break;
                case TaxCalculation.BusinessObjects.Enums.SpecialFieldType.NetProfitReducedType:
                    result = EnmSpecialField.NetIncomeDeducted;
                    break;
            }

            convertedValue = result ?? default(EnmSpecialField);

            // False for any SpecialFieldType with no case, with the out value left at
            // EnmSpecialField's zero value.
            return result.HasValue;
        }
    }
}
