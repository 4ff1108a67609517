using BO = LorroTia.SelneRel.BusinessObjects;
using VelbeVik;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    /// Maps whether a tariff applies to assets or income. The business enum uses upper-case names
    /// and the engine enum uses Pascal case.
    /// </summary>
    public class TariffTypeConverter : EnumConverter<BO.TariffType, EnmTariffIncomeAssets>
    {
        static TariffTypeConverter instance;

        TariffTypeConverter() { }

        public static TariffTypeConverter Instance
        {
            // The instance is created on first access and reused after that. The constructor is
            // private, so this property is the only way to get a converter.
            get { return TariffTypeConverter.instance ?? (TariffTypeConverter.instance = new TariffTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmTariffIncomeAssets value, out BO.TariffType convertedValue)
        {
            BO.TariffType? result = null;

            switch (value)
            {
                case EnmTariffIncomeAssets.Assets:
                    result = BO.TariffType.ASSETS;
                    break;
                case EnmTariffIncomeAssets.Income:
                    result = BO.TariffType.INCOME;
                    break;
            }
            // When neither Assets nor Income matched, the output is the zero value and the method
            // returns false. The output must not be used in that case.
            convertedValue = result.HasValue ? result.Value : (BO.TariffType)0;

            return result.HasValue;
        }

        /// <summary>
        /// The reverse direction covers only ASSETS and INCOME. Any other business value returns
        /// false.
        /// </summary>
        protected override bool TryConvertValue(BO.TariffType value,
            out EnmTariffIncomeAssets convertedValue)
        {
            EnmTariffIncomeAssets? result = null;

            switch (value)
            {
                case BO.TariffType.ASSETS:
                    result = EnmTariffIncomeAssets.Assets;
                    break;
                case BO.TariffType.INCOME:
                    result = EnmTariffIncomeAssets.Income;
                    break;
            }
            convertedValue = result.HasValue ? result.Value : (EnmTariffIncomeAssets)0;

            return result.HasValue;
        }
    }
}
