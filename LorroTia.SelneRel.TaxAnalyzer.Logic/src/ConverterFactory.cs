/*
 * Picks the enum converter singleton that belongs to a given enum type, so callers can look up a
 * converter from a Type at run time. The type is compared by exact equality against nine enum
 * types in turn, and the first match returns that converter's shared Instance. When nothing
 * matches, the miss is logged at info level and null is returned, so callers must check for null.
 */
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik.Models;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Class to create enum-converter for enums.
    /// </summary>
    public static class ConverterFactory
    {
        /// <summary>
        /// In a static field initializer GetCurrentMethod is the type initializer, so DeclaringType
        /// is ConverterFactory and log entries are attributed to this class.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ISelneRelToExcelConverter GetConverter(System.Type enumType)
        {
            // The comparison is exact, so a nullable form such as typeof(GenderType?) matches
            // nothing here and ends in the null result.
            if (enumType == typeof(BeneficiaryType))
                return BeneficiaryTypeConverter.Instance;
            if (enumType == typeof(DenominationType))
                return DenominationTypeConverter.Instance;
            if (enumType == typeof(GenderType))
                return GenderTypeConverter.Instance;
            if (enumType == typeof(LegalFormType))
                return LegalFormTypeConverter.Instance;
            if (enumType == typeof(PartnershipType))
                return PartnershipTypeConverter.Instance;
            if (enumType == typeof(TariffType))
                return TariffTypeConverter.Instance;
            if (enumType == typeof(WithSecondPillarType))
                return WithSecondPillarTypeConverter.Instance;
            if (enumType == typeof(CantonType))
                return CantonTypeConverter.Instance;
            if (enumType == typeof(ChildrenResponsibilityType))
                return ChildrenResponsibilityTypeConverter.Instance;

            Logger.InfoFormat("Cannot find enum converter for type '{0}'", enumType);
            return null;
        }
    }
}
