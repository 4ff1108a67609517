using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for tax logic enum value of type <see cref="TariffType"/>.</summary>
    internal class TariffTypeConverter : EnumConverterBase<TariffType, EnmTariffIncomeAssets>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static TariffTypeConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="TariffTypeConverter"/> class.</summary>
        private TariffTypeConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static TariffTypeConverter Instance
        {
            // Lazily created without locking; duplicate instances from a race are harmless.
            get { return instance ?? (instance = new TariffTypeConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Gets a instance of a enum localizer for <see cref="TariffType"/>.</summary>
        /// <returns>A instance of a enum localizer for <see cref="TariffType"/>.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalizer<TariffType> GetEnumLocalizer()
        {
            return new TariffTypeLocalizer();
        }

        /// <summary>Gets a converter from <see cref="TariffType"/> to tax logic enum value.</summary>
        /// <returns>A converter from <see cref="TariffType"/> to tax logic enum value.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter<TariffType, EnmTariffIncomeAssets> GetEnumConverter()
        {
            return TaxCalculation.Wrapper.Mapping.Converter.TariffTypeConverter.Instance;
        }

        /// <summary>Tries to convert the code of the tax logic value to the enum value of type <see cref="TariffType"/>.</summary>
        /// <param name="code">The code value of the tax logic enum value.</param>
        /// <param name="result">When this method returns, contains the enum value given the specified code value, if the conversion succeeded. When the conversion fails, contains <see cref="TariffType.Tariff"/>. This parameter is passed uninitialized.</param>
        /// <returns><b>true</b> if code was converted successfully; otherwise, <b>false</b>.</returns>
        protected override bool TryConvertFromCode(int code, out TariffType result)
        {
            // The nullable separates a real match from the Tariff fallback so unknown codes report
            // false.
            TariffType? tariffType = null;

            switch (code)
            {
                case 1:
                    tariffType = TariffType.I;
                    break;

                case 2:
                    tariffType = TariffType.Reduced;
                    break;
            }

            // Tariff is only the out-parameter placeholder on failure; callers must rely on the
            // return value.
            result = tariffType ?? TariffType.I;
            return tariffType != null;
        }

        #endregion Protected Methods
    }
}
