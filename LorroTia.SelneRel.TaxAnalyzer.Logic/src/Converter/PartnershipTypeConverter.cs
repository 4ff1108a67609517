using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for tax logic enum value of type <see cref="PartnershipType"/>.</summary>
    internal class PartnershipTypeConverter : EnumConverterBase<PartnershipType, EnmPartnership>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static PartnershipTypeConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="PartnershipTypeConverter"/> class.</summary>
        private PartnershipTypeConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static PartnershipTypeConverter Instance
        {
            // Lazy creation without locking; duplicate instances from a race are harmless.
            get { return instance ?? (instance = new PartnershipTypeConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Gets a instance of a enum localizer for <see cref="PartnershipType"/>.</summary>
        /// <returns>A instance of a enum localizer for <see cref="PartnershipType"/>.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalizer<PartnershipType> GetEnumLocalizer()
        {
            return new PartnershipTypeLocalizer();
        }

        /// <summary>Gets a converter from <see cref="PartnershipType"/> to tax logic enum value.</summary>
        /// <returns>A converter from <see cref="PartnershipType"/> to tax logic enum value.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter<PartnershipType, EnmPartnership> GetEnumConverter()
        {
            return TaxCalculation.Wrapper.Mapping.Converter.PartnershipTypeConverter.Instance;
        }

        /// <summary>Tries to convert the code of the tax logic value to the enum value of type <see cref="PartnershipType"/>.</summary>
        /// <param name="code">The code value of the tax logic enum value.</param>
        /// <param name="result">When this method returns, contains the enum value given the specified code value, if the conversion succeeded. When the conversion fails, contains <see cref="PartnershipType.SimpleCompany"/>. This parameter is passed uninitialized.</param>
        /// <returns><b>true</b> if code was converted successfully; otherwise, <b>false</b>.</returns>
        protected override bool TryConvertFromCode(int code, out PartnershipType result)
        {
            // A nullable holds the match so an unknown code is distinguishable from the fallback
            // SimpleCompany.
            PartnershipType? partnershipType = null;

            switch (code)
            {
                case 1:
                    partnershipType = PartnershipType.Marriage;
                    break;

                case 2:
                    partnershipType = PartnershipType.Single;
                    break;

                case 3:
                    partnershipType = PartnershipType.Registered;
                    break;

            }

            // SimpleCompany is only a placeholder for the out parameter on failure; the boolean
            // result is what signals success.
            result = partnershipType ?? PartnershipType.Single;
            return partnershipType != null;
        }

        #endregion Protected Methods
    }
}
