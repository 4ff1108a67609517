/*
 * Maps an employment between the business object and its database entity, in both directions. The
 * entity stores enums as integers: EmploymentType is required, while the workplace canton and the
 * wage-continuation scale are optional and use nullable casts, so null passes through unchanged.
 * All other values, including the income, rates and days, are copied directly.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper {
    internal class EmploymentMapper : Mapper<Employment, EmploymentEntity> {
        /// <summary>
        /// Load direction, entity to business object.
        /// </summary>
        protected override void Perform(EmploymentEntity source, Employment target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.EarnedIncomeDetailsId = source.EarnedIncomeDetailsId;

            // Plain cast with no range check. An integer that matches no EmploymentType member
            // still loads, as an unnamed enum value.
            target.EmploymentType = (EmploymentType)source.EmploymentType;
            target.Description = source.Description;
            // The nullable cast keeps a missing canton as null.
            target.CantonWorkplace = (LorroTia.SelneRel.BusinessObjects.CantonType?)source.CantonWorkplace;
            target.EmploymentSince = source.EmploymentSince;
            target.FinalRetirementAge = source.FinalRetirementAge;

            target.GrossIncome = source.GrossIncome;
            target.EmploymentRate = source.EmploymentRate;

            // The wage-continuation scale is optional, so the cast is nullable and a null column
            // stays null.
            target.ScaleWageContinuationType = (ScaleWageContinuationType?)source.ScaleWageContinuationType;
            target.WageContinuationDays = source.WageContinuationDays;
            target.IsAccordingToLaw = source.IsAccordingToLaw;
            target.WageContinousRate = source.WageContinousRate;
        }

        /// <summary>
        /// Save direction, which reverses each cast of the load method.
        /// </summary>
        protected override void Perform(Employment source, EmploymentEntity target) {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (target == null) throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.EarnedIncomeDetailsId = source.EarnedIncomeDetailsId;

            // Stores the underlying number of the EmploymentType member, which ties saved rows to
            // the current enum numbering.
            target.EmploymentType = (int)source.EmploymentType;
            target.Description = source.Description;
            target.CantonWorkplace = (int?)source.CantonWorkplace;
            target.EmploymentSince = source.EmploymentSince;
            target.FinalRetirementAge = source.FinalRetirementAge;

            target.GrossIncome = source.GrossIncome;
            target.EmploymentRate = source.EmploymentRate;

            // The cast to int? stores null when no scale is set.
            target.ScaleWageContinuationType = (int?)source.ScaleWageContinuationType;
            target.WageContinuationDays = source.WageContinuationDays;
            target.IsAccordingToLaw = source.IsAccordingToLaw;
            target.WageContinousRate = source.WageContinousRate;
        }
    }
}
