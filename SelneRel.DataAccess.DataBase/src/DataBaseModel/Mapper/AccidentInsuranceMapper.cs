/*
 * Copies every accident-insurance field between the business object and AccidentInsuranceEntity:
 * one Perform override fills the business object from the entity, and the other fills the entity
 * from the business object. Both check their arguments first, then assign the same fields in the
 * same order with no condition or conversion, so a round trip from entity to object and back
 * reproduces the values. Only the keys of related records are copied, not the related objects. A
 * property added to either type needs a line in both overrides, or it keeps its old value in that
 * direction.
 */
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    using LorroTia.EvriVia.UtilitiesStandard.Mapping;

    class AccidentInsuranceMapper : Mapper<LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance, AccidentInsuranceEntity>
    {
        /// <summary>
        /// Read direction: fills an existing business object from a loaded entity. Nothing on the
        /// target outside the assignments below is reset.
        /// </summary>
        protected override void Perform(AccidentInsuranceEntity source, LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // The key is copied too, so the business object keeps the identity of the row it came
            // from.
            target.Id = source.Id;

            // Only the foreign keys to the details record and to the employment are carried over.
            // The details record has its own mapper, AccidentInsuranceDetailsMapper.
            target.AccidentInsuranceDetailsId = source.AccidentInsuranceDetailsId;

            target.EmploymentId = source.EmploymentId;



            target.HasAccidentInsurance = source.HasAccidentInsurance;

            target.AccidentInsuranceInsuredSalary = source.AccidentInsuranceInsuredSalary;

            target.AccidentInsuranceInsurerDescription = source.AccidentInsuranceInsurerDescription;

            // The supplementary values below are copied whether or not this flag is set, so values
            // stored for a switched-off supplementary cover pass through unchanged.
            target.HasAccidentInsuranceSupplementary = source.HasAccidentInsuranceSupplementary;

            target.AccidentInsuranceSupplementaryInsuredSalary = source.AccidentInsuranceSupplementaryInsuredSalary;

            target.AccidentInsuranceSupplementaryInsurerDescription = source.AccidentInsuranceSupplementaryInsurerDescription;



            // Each benefit has a pair of factors, one below max and one over max. Both members of
            // every pair are copied, grouped by benefit: death capital, survivors pension,
            // disability capital, disability pension, and daily allowance.
            target.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax = source.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax;

            target.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax = source.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax;



            target.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax = source.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax;

            target.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax = source.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax;



            target.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax = source.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax;

            target.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax = source.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax;



            target.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax = source.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax;

            target.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax = source.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax;



            // The daily allowance is the only benefit that carries a waiting period next to its
            // factor pair.
            target.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary = source.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary;

            target.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax = source.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax;

            target.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax = source.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax;
        }

        /// <summary>
        /// Write direction: fills an entity from the business object. The Id assigned below
        /// overwrites whatever key the target entity already held, so the entity passed in takes
        /// the business object's identity.
        /// </summary>
        protected override void Perform(LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance source, AccidentInsuranceEntity target)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            target.Id = source.Id;

            target.AccidentInsuranceDetailsId = source.AccidentInsuranceDetailsId;

            target.EmploymentId = source.EmploymentId;



            target.HasAccidentInsurance = source.HasAccidentInsurance;

            target.AccidentInsuranceInsuredSalary = source.AccidentInsuranceInsuredSalary;

            target.AccidentInsuranceInsurerDescription = source.AccidentInsuranceInsurerDescription;

            target.HasAccidentInsuranceSupplementary = source.HasAccidentInsuranceSupplementary;

            target.AccidentInsuranceSupplementaryInsuredSalary = source.AccidentInsuranceSupplementaryInsuredSalary;

            target.AccidentInsuranceSupplementaryInsurerDescription = source.AccidentInsuranceSupplementaryInsurerDescription;



            target.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax = source.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax;

            target.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax = source.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax;



            target.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax = source.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax;

            target.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax = source.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax;



            target.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax = source.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax;

            target.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax = source.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax;



            target.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax = source.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax;

            target.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax = source.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax;



            target.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary = source.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary;

            target.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax = source.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax;

            target.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax = source.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax;
        }
    }
}
