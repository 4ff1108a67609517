/*
 * Translates the tariff between the business objects' TariffType and the engine's
 * EnmTariffIncomeAssets through two inverse two-case switches, returning false with the target's
 * zero value for anything else, and shares one converter through Instance.
 */
using BO = LorroTia.SelneRel.BusinessObjects;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps the income tax tariff: the business enum's I is the engine's normal tariff, Reduced is
    /// reduced on both sides.
    /// </summary>
    public class TariffTypeConverter : EnumConverter<BO.TariffType, EnmTariffIncomeAssets>
    {
        static TariffTypeConverter instance;

        TariffTypeConverter() { }

        public static TariffTypeConverter Instance
        {
            // Creates the converter on the first read; later reads return the stored one.
            get { return TariffTypeConverter.instance ?? (TariffTypeConverter.instance = new TariffTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmTariffIncomeAssets value, out BO.TariffType convertedValue)
        {
            BO.TariffType? result = null;

            // Only Normal and Reduced are covered; any other engine tariff value returns false.
            switch (value)
            {
                case EnmTariffIncomeAssets.Normal:
                    result = BO.TariffType.I;
                    break;
                case EnmTariffIncomeAssets.Reduced:
                    result = BO.TariffType.Reduced;
                    break;
            }

            // The zero value set on a false return is not a tariff the engine gave, so callers
            // check the bool.
            convertedValue = result ?? default(BO.TariffType);

            return result.HasValue;
        }

        protected override bool TryConvertValue(BO.TariffType value, out EnmTariffIncomeAssets convertedValue)
        {
            EnmTariffIncomeAssets? result = null;

            // For example TariffType.I yields Normal and true, and converting Normal back yields
            // I.
            switch (value)
            {
                case BO.TariffType.I:
                    result = EnmTariffIncomeAssets.Normal;
                    break;
                case BO.TariffType.Reduced:
                    result = EnmTariffIncomeAssets.Reduced;
                    break;
            }

            convertedValue = result ?? default(EnmTariffIncomeAssets);

            return result.HasValue;
        }
    }
}
