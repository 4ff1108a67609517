/*
 * Translates languages between the application's Language enum and VelbeVik's EnmLanguage, in both
 * directions, through one lazily created shared instance. Each override switches on the incoming
 * member, stores the match in a nullable local and returns whether one was found. The five members
 * pair by name, NotSet included, so a converted value converts back to what it was.
 */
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
        /// Cached instance; it stays null until Instance is first read.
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
            get { return _instance ?? (_instance = new LanguageTypeConverter()); }
        }

        protected override bool TryConvertValue(EnmLanguage value, out Language convertedValue)
        {
            // Null means no match; NotSet is mapped explicitly, so it converts with true rather
            // than counting as a failure.
            Language? result = null;

            switch (value)
            {
                case EnmLanguage.NotSet:
                    result = Language.NotSet;
                    break;
                case EnmLanguage.German:
                    result = Language.German;
                    break;
                case EnmLanguage.French:
                    result = Language.French;
                    break;
                case EnmLanguage.Italian:
                    result = Language.Italian;
                    break;
                case EnmLanguage.English:
                    result = Language.English;
                    break;
            }

            // For example, (EnmLanguage)99 matches no case: result stays null, convertedValue gets
            // default(Language), and the method returns false.
            convertedValue = result ?? default(Language);

            return result.HasValue;
        }

        /// <summary>
        /// Same pairs in reverse; a language added to Language but not to this switch returns false
        /// here.
        /// </summary>
        protected override bool TryConvertValue(Language value, out EnmLanguage convertedValue)
        {
            EnmLanguage? result = null;

            switch (value)
            {
                case Language.NotSet:
                    result = EnmLanguage.NotSet;
                    break;
                case Language.German:
                    result = EnmLanguage.German;
                    break;
                case Language.French:
                    result = EnmLanguage.French;
                    break;
                case Language.Italian:
                    result = EnmLanguage.Italian;
                    break;
                case Language.English:
                    result = EnmLanguage.English;
                    break;
            }

            convertedValue = result ?? default(EnmLanguage);

            return result.HasValue;
        }
    }
}
