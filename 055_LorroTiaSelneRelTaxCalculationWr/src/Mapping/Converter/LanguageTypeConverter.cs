using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using VelbeVik.TextLookup;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter
{
    /// <summary>
    ///     Converter for handling the translation of language types between the VelbeVik and BusinessObjects namespace enums.
    /// </summary>
    internal class LanguageTypeConverter : EnumConverter<Language, EnmLanguage>
    {
        /// <summary>
        /// Created on first access through Instance; the private constructor keeps this the only
        /// instance this class creates.
        /// </summary>
        private static LanguageTypeConverter _instance;

        /// <summary>
        ///     Constructor constraint to ensure that a new instance of the converter cannot be created using the default
        ///     constructor.
        /// </summary>
        private LanguageTypeConverter()
        {
        }

        /// <summary>
        ///     Gets the singleton instance dynamically from the Mapper.
        /// </summary>
        public static LanguageTypeConverter Instance
        {
            // Unsynchronized lazy creation; concurrent first calls may build duplicates, which is
            // harmless because no state is held.
            get { return _instance ?? (_instance = new LanguageTypeConverter()); }
        }

        /// <summary>
        ///     Converts the SelneRel value to the BusinessObject value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The SelneRel value.</param>
        /// <param name="convertedValue">Out parameter containing the converted BusinessObject value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(EnmLanguage value, out Language convertedValue)
        {
            // NotSet is an explicit case, so an unset language converts successfully; only
            // unlisted values fail.
            Language? result = null;

            switch (value)
            {
                case EnmLanguage.NotSet:
                    result = Language.NotSet;
                    break;

                case EnmLanguage.English:
                    result = Language.English;
                    break;

                case EnmLanguage.French:
                    result = Language.French;
                    break;

                case EnmLanguage.Spanish:
                    result = Language.Spanish;
                    break;
            }

            // Yields the zero value on failure, which may equal NotSet; rely on the return value.
            convertedValue = result ?? default(Language);

            return result != null;
        }

        /// <summary>
        ///     Converts the BusinessObject value to the SelneRel value, or indicates a value cannot be converted.
        /// </summary>
        /// <param name="value">The BusinessObject value.</param>
        /// <param name="convertedValue">Out parameter containing the converted SelneRel value.</param>
        /// <returns>Returns true if the conversion is possible, false otherwise.</returns>
        protected override bool TryConvertValue(Language value, out EnmLanguage convertedValue)
        {
            // Null means the language has no library equivalent.
            EnmLanguage? result = null;

            switch (value)
            {
                case Language.NotSet:
                    result = EnmLanguage.NotSet;
                    break;

                case Language.English:
                    result = EnmLanguage.English;
                    break;

                case Language.French:
                    result = EnmLanguage.French;
                    break;

                case Language.Spanish:
                    result = EnmLanguage.Spanish;
                    break;
            }

            // Falls back to the library enum's zero value when unmapped.
            convertedValue = result ?? default(EnmLanguage);

            return result != null;
        }
    }
}
