/*
 * Copies a daily-allowance insurance record between business object and entity, in both
 * directions. All fields map one to one with no conversion, and the record is tied to its
 * employment by EmploymentId.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class DailyAllowanceInsuranceMapper : Mapper<DailyAllowanceInsurance, DailyAllowanceInsuranceEntity> {
        /// <summary>
        /// Load direction, entity to business object. The null checks come before any write.
        /// </summary>
        protected override void Perform(DailyAllowanceInsuranceEntity source, DailyAllowanceInsurance target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.EmploymentId = source.EmploymentId;

            // The illness and accident rates are separate values, and each is copied unchanged, so
            // both sides must use the same rate scale.
            target.DailyAllowanceInsuranceRateIllness = source.DailyAllowanceInsuranceRateIllness;
            target.DailyAllowanceInsuranceRateAccident = source.DailyAllowanceInsuranceRateAccident;

            // The waiting period and the payment duration are day counts, copied as they are with
            // no unit conversion or range check.
            target.DailyAllowanceWaitingPeriodDays = source.DailyAllowanceWaitingPeriodDays;
            target.DailyAllowancePaymentDurationDays = source.DailyAllowancePaymentDurationDays;
        }

        /// <summary>
        /// Save direction, which mirrors the load method.
        /// </summary>
        protected override void Perform(DailyAllowanceInsurance source, DailyAllowanceInsuranceEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.EmploymentId = source.EmploymentId;

            target.DailyAllowanceInsuranceRateIllness = source.DailyAllowanceInsuranceRateIllness;
            target.DailyAllowanceInsuranceRateAccident = source.DailyAllowanceInsuranceRateAccident;

            target.DailyAllowanceWaitingPeriodDays = source.DailyAllowanceWaitingPeriodDays;
            target.DailyAllowancePaymentDurationDays = source.DailyAllowancePaymentDurationDays;
        }
    }
}
