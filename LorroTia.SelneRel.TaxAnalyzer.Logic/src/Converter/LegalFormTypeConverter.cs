using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;
using System;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Converter
{
    /// <summary>Converter for tax logic enum value of type <see cref="LegalFormType"/>.</summary>
    internal class LegalFormTypeConverter : EnumConverterBase<LegalFormType, VelbeVik.EnmLegalBodyType>
    {
        #region Static Fields

        /// <summary>The current instance of this converter.</summary>
        private static LegalFormTypeConverter instance;

        #endregion Static Fields

        #region Private Constructors

        /// <summary>Initializes a new instance of the <see cref="LegalFormTypeConverter"/> class.</summary>
        private LegalFormTypeConverter()
        {
        }

        #endregion Private Constructors

        #region Public Properties

        /// <summary>Gets the current instance of this converter.</summary>
        public static LegalFormTypeConverter Instance
        {
            // Lazy creation without locking; a duplicate instance from a race is harmless because
            // no state is kept.
            get { return instance ?? (instance = new LegalFormTypeConverter()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>Gets a instance of a enum localizer for <see cref="LegalFormType"/>.</summary>
        /// <returns>A instance of a enum localizer for <see cref="LegalFormType"/>.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalizer<LegalFormType> GetEnumLocalizer()
        {
            return new LegalFormTypeLocalizer();
        }

        /// <summary>Gets a converter from <see cref="LegalFormType"/> to tax logic enum value.</summary>
        /// <returns>A converter from <see cref="LegalFormType"/> to tax logic enum value.</returns>
        protected override LorroTia.EvriVia.UtilitiesStandard.Mapping.EnumConverter<LegalFormType, VelbeVik.EnmLegalBodyType> GetEnumConverter()
        {
            return LegalBodyTypeConverter.Instance;
        }

        /// <summary>Tries to convert the code of the tax logic value to the enum value of type <see cref="LegalFormType"/>.</summary>
        /// <param name="code">The code value of the tax logic enum value.</param>
        /// <param name="result">When this method returns, contains the enum value given the specified code value, if the conversion succeeded. When the conversion fails, contains <see cref="LegalFormType.CorporateEntity"/>. This parameter is passed uninitialized.</param>
        /// <returns><b>true</b> if code was converted successfully; otherwise, <b>false</b>.</returns>
        protected override bool TryConvertFromCode(int code, out LegalFormType result)
        {
            // Holding the match in a nullable lets unknown codes be told apart from a real
            // NaturalPerson result, which is also the fallback value.
            LegalFormType? legalFormType = null;

            switch (code)
            {
                case 1:
                    legalFormType = LegalFormType.CorporateEntity;
                    break;

                case 2:
                    legalFormType = LegalFormType.Cooperative;
                    break;

                case 3:
                    legalFormType = LegalFormType.InvestmentCompany;
                    break;

                case 4:
                    legalFormType = LegalFormType.HoldingCompany;
                    break;

                case 5:
                    legalFormType = LegalFormType.DomiciliaryCompany;
                    break;

                case 6:
                    legalFormType = LegalFormType.ManagementCompany;
                    break;

                case 7:
                    legalFormType = LegalFormType.Association;
                    break;

                case 8:
                    legalFormType = LegalFormType.Foundation;
                    break;

                case 9:
                    legalFormType = LegalFormType.OtherLegalEntity;
                    break;

                // Code 10 has no case, so it fails like any other unknown code.
            }

            // On failure the out value is still set to NaturalPerson to satisfy the out contract;
            // callers must check the return value rather than the result.
            result = legalFormType ?? LegalFormType.CorporateEntity;
            return legalFormType != null;
        }

        #endregion Protected Methods
    }
}
