using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using System;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for tax logic enum value of type <see cref="WithSecondPillarType"/>.</summary>
    internal class WithSecondPillarTypeConverter : EnumConverterBase<WithSecondPillarType, VelbeVik.EnmWithSecondPillar>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static WithSecondPillarTypeConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="WithSecondPillarTypeConverter"/> class.</summary>
        private WithSecondPillarTypeConverter()
        {
            // Lets the base class accept null input for this type, unlike the other enum
            // converters shown.
            this.AllowNullInput = true;
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static WithSecondPillarTypeConverter Instance
        {
            // Lazy creation without locking; a duplicate from a race behaves identically.
            get { return instance ?? (instance = new WithSecondPillarTypeConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Gets a instance of a enum localizer for <see cref="WithSecondPillarType"/>.</summary>
        /// <returns>A instance of a enum localizer for <see cref="WithSecondPillarType"/>.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalizer<WithSecondPillarType> GetEnumLocalizer()
        {
            return new WithSecondPillarTypeLocalizer();
        }

        /// <summary>Tries to convert the code of the tax logic value to the enum value of type <see cref="WithSecondPillarType"/>.</summary>
        /// <param name="code">The code value of the tax logic enum value.</param>
        /// <param name="result">When this method returns, contains the enum value given the specified code value, if the conversion succeeded. When the conversion fails, contains <see cref="WithSecondPillarType.None"/>. This parameter is passed uninitialized.</param>
        /// <returns><b>true</b> if code was converted successfully; otherwise, <b>false</b>.</returns>
        protected override bool TryConvertFromCode(int code, out WithSecondPillarType result)
        {
            WithSecondPillarType? withSecondPillarType = null;

            switch (code)
            {
                // Code 0 is a valid value here, so zero cannot double as a "not set" marker for
                // this type.
                case 0:
                    withSecondPillarType = WithSecondPillarType.None;
                    break;

                case 1:
                    withSecondPillarType = WithSecondPillarType.OnePartnerOrSingle;
                    break;

                case 2:
                    withSecondPillarType = WithSecondPillarType.TwoPartners;
                    break;
            }

            // The fallback equals the code-0 result, so only the return value distinguishes code 0
            // from an unknown code.
            result = withSecondPillarType ?? WithSecondPillarType.None;
            return withSecondPillarType != null;
        }

        /// <summary>Gets a converter from <see cref="WithSecondPillarType"/> to tax logic enum value.</summary>
        /// <returns>A converter from <see cref="WithSecondPillarType"/> to tax logic enum value.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter<WithSecondPillarType, VelbeVik.EnmWithSecondPillar> GetEnumConverter()
        {
            return TaxCalculation.Wrapper.Mapping.Converter.WithSecondPillarTypeConverter.Instance;
        }

        #endregion Protected Methods
    }
}
