/*
 * Translates the risk-base code "0" or "1" into LobRiskBaseType and back, logging and throwing
 * InvalidTaxDataException for anything else.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class LobRiskBaseTypeMapper
    {
        /// <summary>
        /// These two codes are the only accepted input and the only output.
        /// </summary>
        private const string PART_OF_AGE_CAPITAL = "0";
        private const string PART_OF_INSURED_SALARY = "1";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LobRiskBaseTypeMapper));

        /// <summary>
        /// There is no default for missing input: null, empty or any other code is logged and
        /// rejected, so callers must ensure the field is present.
        /// </summary>
        public static LobRiskBaseType Map(string value)
        {
            if (string.Equals(value, PART_OF_AGE_CAPITAL, StringComparison.Ordinal))
            {
                return LobRiskBaseType.PartOfAgeCapital;
            }

            if (string.Equals(value, PART_OF_INSURED_SALARY, StringComparison.Ordinal))
            {
                return LobRiskBaseType.PartOfInsuredSalary;
            }

            Logger.ErrorFormat("Cannot convert '{0}' to '{1}'", value, typeof(LobRiskBaseTypeMapper));
            throw new InvalidTaxDataException("Cannot convert LobRiskBaseType");
        }

        /// <summary>
        /// Writes the enum back as "0" or "1"; a value outside the two named members is logged and
        /// rejected.
        /// </summary>
        public static string Map(LobRiskBaseType value)
        {
            switch (value)
            {
                case LobRiskBaseType.PartOfAgeCapital:
                    return PART_OF_AGE_CAPITAL;

                case LobRiskBaseType.PartOfInsuredSalary:
                    return PART_OF_INSURED_SALARY;

                default:
                    Logger.ErrorFormat("Enum value '{0}' cannot be converted", value);
                    throw new InvalidTaxDataException("Cannot convert LobRiskBaseType");
            }
        }
    }
}
