/*
 * Converts the OASI income-calculation code between tax-data strings and OasiCalculationMethodType
 * in both directions, logging and throwing InvalidTaxDataException for anything it does not
 * recognise.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class OasiCalculationMethodTypeMapper
    {
        /// <summary>
        /// The codes mix case, "IK" upper while the others are lower, and matching is ordinal, so
        /// "ik" or "MAX" are rejected.
        /// </summary>
        private const string AVARAGE_INCOME = "eink";
        private const string INDIVIDUAL_INCOME = "IK";
        private const string MAXIMAL_INCOME = "max";
        private const string MINIMAL_INCOME = "min";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(OasiCalculationMethodTypeMapper));

        /// <summary>
        /// Null and empty strings match none of the four codes and therefore throw; there is no
        /// default method.
        /// </summary>
        public static OasiCalculationMethodType Map(string ahvEinkErf)
        {
            if (string.Equals(ahvEinkErf, AVARAGE_INCOME, StringComparison.Ordinal))
            {
                return OasiCalculationMethodType.AverageIncome;
            }

            if (string.Equals(ahvEinkErf, INDIVIDUAL_INCOME, StringComparison.Ordinal))
            {
                return OasiCalculationMethodType.IndividualIncome;
            }

            if (string.Equals(ahvEinkErf, MAXIMAL_INCOME, StringComparison.Ordinal))
            {
                return OasiCalculationMethodType.MaximalIncome;
            }

            if (string.Equals(ahvEinkErf, MINIMAL_INCOME, StringComparison.Ordinal))
            {
                return OasiCalculationMethodType.MinimalIncome;
            }

            // The error log keeps the rejected value, which the exception message leaves out.
            Logger.ErrorFormat("Cannot convert '{0}' to '{1}'", ahvEinkErf,
                typeof (OasiCalculationMethodType));
            throw new InvalidTaxDataException("Cannot convert OasiCalculationMethodType");
        }

        /// <summary>
        /// Each of the four members writes back the exact code Map(string) accepts, so a value read
        /// can be written unchanged.
        /// </summary>
        public static string Map(OasiCalculationMethodType value)
        {
            switch (value)
            {
                case OasiCalculationMethodType.AverageIncome:
                    return AVARAGE_INCOME;

                case OasiCalculationMethodType.IndividualIncome:
                    return INDIVIDUAL_INCOME;

                case OasiCalculationMethodType.MaximalIncome:
                    return MAXIMAL_INCOME;

                case OasiCalculationMethodType.MinimalIncome:
                    return MINIMAL_INCOME;

                // Only a value outside the four named members gets here.
                default:
                    Logger.ErrorFormat("Enum value '{0}' cannot be converted", value);
                    throw new InvalidTaxDataException("Cannot convert OasiCalculationMethodType");
            }
        }
    }
}
