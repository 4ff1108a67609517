/*
 * Converts the salary-definition codes "0" to "5" into LobSalaryDefinitionType and back through
 * one shared set of constants. Each direction checks the known values in turn; anything unmatched
 * is logged as an error and then rejected with InvalidTaxDataException.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class LobSalaryDefinitionTypeMapper
    {
        /// <summary>
        /// Codes are single digits compared ordinally; the reader and writer below both depend on
        /// these values, so editing one affects both directions.
        /// </summary>
        private const string CORRESPONDIG_LOB = "0";
        private const string WITHOUT_COORD_OFFSET = "1";
        private const string WITHOUT_LIMIT_WITH_COORD_OFFSET = "2";
        private const string WITHOUT_LIMIT_WITHOUT_COORD_OFFSET = "3";
        private const string LIMIT_UVG_WITH_COORD_OFFSET = "4";
        private const string INDIVIDUAL_LIMIT = "5";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LobSalaryDefinitionTypeMapper));

        /// <summary>
        /// Tries each code in turn and returns on the first exact match; unlike the
        /// calculation-target mapper there is no fallback for null or empty input, which throws.
        /// </summary>
        public static LobSalaryDefinitionType Map(string value)
        {
            if (string.Equals(value, CORRESPONDIG_LOB, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.CorrespondigLob;
            }

            if (string.Equals(value, WITHOUT_COORD_OFFSET, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.WithoutCoordinationOffset;
            }

            if (string.Equals(value, WITHOUT_LIMIT_WITH_COORD_OFFSET, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.WithoutLimitWithCoordinationOffset;
            }

            if (string.Equals(value, WITHOUT_LIMIT_WITHOUT_COORD_OFFSET, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.WithoutLimitWithoutCoordinationOffset;
            }

            if (string.Equals(value, LIMIT_UVG_WITH_COORD_OFFSET, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.LimitUvgWithCoordinationOffset;
            }

            if (string.Equals(value, INDIVIDUAL_LIMIT, StringComparison.Ordinal))
            {
                return LobSalaryDefinitionType.IndividualLimit;
            }

            // The log entry is the only place the offending value is kept; the exception message
            // omits it.
            Logger.ErrorFormat("Cannot convert '{0}' to '{1}'", value,
                typeof (LobSalaryDefinitionType));
            throw new InvalidTaxDataException("Cannot convert LobSalaryDefinitionType");
        }

        /// <summary>
        /// Writing back yields the same code the reader accepts, e.g. IndividualLimit gives "5",
        /// which Map(string) turns into IndividualLimit again.
        /// </summary>
        public static string Map(LobSalaryDefinitionType value)
        {
            switch (value)
            {
                case LobSalaryDefinitionType.CorrespondigLob:
                    return CORRESPONDIG_LOB;

                case LobSalaryDefinitionType.WithoutCoordinationOffset:
                    return WITHOUT_COORD_OFFSET;

                case LobSalaryDefinitionType.WithoutLimitWithCoordinationOffset:
                    return WITHOUT_LIMIT_WITH_COORD_OFFSET;

                case LobSalaryDefinitionType.WithoutLimitWithoutCoordinationOffset:
                    return WITHOUT_LIMIT_WITHOUT_COORD_OFFSET;

                case LobSalaryDefinitionType.LimitUvgWithCoordinationOffset:
                    return LIMIT_UVG_WITH_COORD_OFFSET;

                case LobSalaryDefinitionType.IndividualLimit:
                    return INDIVIDUAL_LIMIT;

                // Reached only by an enum value outside the six named members, for example one
                // cast from an integer; it is logged and rejected.
                default:
                    Logger.ErrorFormat("Enum value '{0}' cannot be converted", value);
                    throw new InvalidTaxDataException("Cannot convert LobSalaryDefinitionType");

            }
        }
    }
}
