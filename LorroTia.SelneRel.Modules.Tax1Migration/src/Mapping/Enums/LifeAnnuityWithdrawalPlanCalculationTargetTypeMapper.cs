/*
 * Converts calculation-target codes "0" to "5" to LifeAnnuityWithdrawalPlanCalculationTargetType
 * and back, sharing one set of string constants so both directions stay symmetric. Unknown input
 * is logged as an error and then rejected with InvalidTaxDataException; only a null or empty
 * string gets a default instead.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using System;

namespace LorroTia.SelneRel.Modules.Tax1Migration.Mapping.Enums
{
    internal static class LifeAnnuityWithdrawalPlanCalculationTargetTypeMapper
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(LifeAnnuityWithdrawalPlanCalculationTargetTypeMapper));


        /// <summary>
        /// Each constant is used both for reading and for writing; changing one value alters
        /// parsing and output together.
        /// </summary>
        private const string CAPITAL_ACTUAL_VALUE = "0";
        private const string CAPITAL_YIELD = "1";
        private const string LIFE_ANNUITY_VALUE = "2";
        private const string WITHDRAWAL_PLAN_DURATION = "3";
        private const string WITHDRAWAL_PLAN_YIELD = "4";
        private const string WITHDRAWAL_PLAN_VALUE = "5";

        public static LifeAnnuityWithdrawalPlanCalculationTargetType Map(string value)
        {
            // Missing input defaults to CapitalActualValue, so a blank field round-trips as "0"
            // rather than as an empty string.
            if (string.IsNullOrEmpty(value))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.CapitalActualValue;
            }

            // Ordinal comparison means " 1" or "01" does not match and reaches the error path
            // below.
            if (string.Equals(value, CAPITAL_ACTUAL_VALUE, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.CapitalActualValue;
            }

            if (string.Equals(value, CAPITAL_YIELD, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.CapitalYield;
            }

            if (string.Equals(value, LIFE_ANNUITY_VALUE, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.LifeAnnuityValue;
            }

            if (string.Equals(value, WITHDRAWAL_PLAN_DURATION, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanDuration;
            }

            if (string.Equals(value, WITHDRAWAL_PLAN_YIELD, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanYield;
            }

            if (string.Equals(value, WITHDRAWAL_PLAN_VALUE, StringComparison.Ordinal))
            {
                return LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanValue;

            }

            // Logging comes before the throw so the offending value is recorded; the exception
            // message itself does not include it.
            Logger.ErrorFormat("Cannot convert '{0}' to '{1}'", value,
                typeof(LifeAnnuityWithdrawalPlanCalculationTargetType));

            throw new InvalidTaxDataException("Cannot convert OasiCalculationMethodType");
        }

        /// <summary>
        /// Reverse direction, used when writing tax data; every named member has a code, so the
        /// default is reached only by a value cast from an undefined integer.
        /// </summary>
        public static string Map(LifeAnnuityWithdrawalPlanCalculationTargetType value)
        {
            switch (value)
            {
                case LifeAnnuityWithdrawalPlanCalculationTargetType.CapitalActualValue:
                    return CAPITAL_ACTUAL_VALUE;

                case LifeAnnuityWithdrawalPlanCalculationTargetType.CapitalYield:
                    return CAPITAL_YIELD;

                case LifeAnnuityWithdrawalPlanCalculationTargetType.LifeAnnuityValue:
                    return LIFE_ANNUITY_VALUE;

                case LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanDuration:
                    return WITHDRAWAL_PLAN_DURATION;

                case LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanYield:
                    return WITHDRAWAL_PLAN_YIELD;

                case LifeAnnuityWithdrawalPlanCalculationTargetType.WithdrawalPlanValue:
                    return WITHDRAWAL_PLAN_VALUE;

                default:
                    // An undefined enum value is logged with its number before the exception is
                    // raised.
                    Logger.ErrorFormat("Cannot convert enum value '{0}'", value);

                    throw new InvalidTaxDataException("Cannot convert OasiCalculationMethodType");

            }
        }
    }
}
