/*
 * Copies a partial retirement step (its employment link, rate and start value) between
 * PartialRetirement and PartialRetirementEntity. Unlike most of the mappers here, the
 * business-to-entity override comes first. Both overrides copy the same four properties under the
 * same names after rejecting null arguments.
 */
namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;
    using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

    class PartialRetirementMapper : Mapper<PartialRetirement, PartialRetirementEntity>
    {
        protected override void Perform(PartialRetirement source, PartialRetirementEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            // EmploymentId ties the step to its employment record and is carried over unchanged,
            // so the step stays attached to the same employment after a round trip.
            target.EmploymentId = source.EmploymentId;
            target.EmploymentRate = source.EmploymentRate;
            target.EmploymentFrom = source.EmploymentFrom;
        }
        
        protected override void Perform(PartialRetirementEntity source, PartialRetirement target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Id = source.Id;
            target.EmploymentId = source.EmploymentId;
            target.EmploymentRate = source.EmploymentRate;
            target.EmploymentFrom = source.EmploymentFrom;
        }
    }
}
