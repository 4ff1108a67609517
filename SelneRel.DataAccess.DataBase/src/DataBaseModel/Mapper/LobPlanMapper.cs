/*
 * Copies a LobPlan between its business form and its LobPlanEntity database form, with one Perform
 * override for each direction. Each override checks both arguments first and then assigns the
 * plan's properties one by one onto an object the caller already created. The two enum properties
 * are stored as ints on the entity side and cast back on the way in. Every other value is assigned
 * as it is. A property added to either class must be added to both overrides, or it will be lost
 * on one leg of a save-and-load round trip.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    /// <summary>
    /// The first type argument is the business type and the second is the entity type.
    /// MapperFactory.GetMapper&lt;LobPlan, LobPlanEntity&gt; finds this class by exactly that pair,
    /// so swapping them would stop the lookup from matching.
    /// </summary>
    internal class LobPlanMapper : Mapper<LobPlan, LobPlanEntity>
    {
        /// <summary>
        /// Entity-to-business direction: fills a LobPlan that already exists. Any property of the
        /// target that is not assigned below keeps the value it had before the call.
        /// </summary>
        protected override void Perform(LobPlanEntity source, LobPlan target)
        {
            // Both null checks run before any assignment, so a null argument throws
            // ArgumentNullException and leaves the other object exactly as it was.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Key values are copied unchanged, so the business object carries the same identity
            // values the row had.
            target.Id = source.Id;
            target.LobDetailsId = source.LobDetailsId;
            target.EmploymentId = source.EmploymentId;
            // An explicit int-to-enum cast does no range check. A stored 99 with no matching
            // LobPlanType member gives an enum holding 99 instead of throwing, and the same holds
            // for LobRegistrationType on the next line.
            target.LobPlanType = (LobPlanType)source.LobPlanType;
            target.LobRegistrationType = (LobRegistrationType)source.LobRegistrationType;
            target.Insurer = source.Insurer;
            target.InsuredSalaryAge = source.InsuredSalaryAge;
            target.InsuredSalaryRisk = source.InsuredSalaryRisk;
            target.ReportingDate = source.ReportingDate;
            target.ExistingCapitalMandatory = source.ExistingCapitalMandatory;
            target.ExistingCapitalSupplementary = source.ExistingCapitalSupplementary;

            target.WithdrawalMaximum = source.WithdrawalMaximum;

            target.PurchaseInvestementOfDivorce = source.PurchaseInvestementOfDivorce;
            target.PurchaseMaximum = source.PurchaseMaximum;

            target.RetirementFirstDesiredAge = source.RetirementFirstDesiredAge;
            target.RetirementFinalDesiredAge = source.RetirementFinalDesiredAge;

            // The accident block copies each Total/Mandatory pair as two independent values. The
            // mapper does not check that a Mandatory amount stays within its Total, and neither
            // does the illness block that follows.
            target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
            target.DisabilityPensionAccidentTotal = source.DisabilityPensionAccidentTotal;
            target.DisabilityPensionAccidentMandatory = source.DisabilityPensionAccidentMandatory;
            target.DisabilityChildrenPensionAccidentTotal = source.DisabilityChildrenPensionAccidentTotal;
            target.DisabilityChildrenPensionAccidentMandatory = source.DisabilityChildrenPensionAccidentMandatory;
            target.SurvivorsPensionAccidentTotal = source.SurvivorsPensionAccidentTotal;
            target.SurvivorsPensionAccidentMandatory = source.SurvivorsPensionAccidentMandatory;
            target.OrphansPensionAccidentTotal = source.OrphansPensionAccidentTotal;
            target.OrphansPensionAccidentMandatory = source.OrphansPensionAccidentMandatory;
            target.DeathCapitalAccidentTotal = source.DeathCapitalAccidentTotal;

            target.DisabilityPensionIllnessTotal = source.DisabilityPensionIllnessTotal;
            target.DisabilityPensionIllnessMandatory = source.DisabilityPensionIllnessMandatory;
            target.DisabilityChildrenPensionIllnessTotal = source.DisabilityChildrenPensionIllnessTotal;
            target.DisabilityChildrenPensionIllnessMandatory = source.DisabilityChildrenPensionIllnessMandatory;
            target.SurvivorsPensionIllnessTotal = source.SurvivorsPensionIllnessTotal;
            target.SurvivorsPensionIllnessMandatory = source.SurvivorsPensionIllnessMandatory;
            target.NoLimitSurvivorsPension = source.NoLimitSurvivorsPension;
            target.OrphansPensionIllnessTotal = source.OrphansPensionIllnessTotal;
            target.OrphansPensionIllnessMandatory = source.OrphansPensionIllnessMandatory;
            target.DeathCapitalIllnessTotal = source.DeathCapitalIllnessTotal;

            // Conversion rates and the drawing rate are assigned without any scaling. The entity
            // and the business object must therefore hold these values in the same unit.
            target.PensionConversionRateMandatoryAtRegularRetirement = source.PensionConversionRateMandatoryAtRegularRetirement;
            target.PensionConversionRateSupplementaryAtRegularRetirement = source.PensionConversionRateSupplementaryAtRegularRetirement;
            target.PensionConversionRateMandatoryAtFirstDesiredRetirementAge = source.PensionConversionRateMandatoryAtFirstDesiredRetirementAge;
            target.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = source.PensionConversionRateMandatoryAtFinalDesiredRetirementAge;
            target.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge = source.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge;
            target.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = source.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge;
            target.DrawingRetirementBenefitsFirstDesiredRate = source.DrawingRetirementBenefitsFirstDesiredRate;

            target.HasPremiumWaiver = source.HasPremiumWaiver;

            target.BenefitingPartnerInTheEventOfDeath = source.BenefitingPartnerInTheEventOfDeath;
        }


        /// <summary>
        /// Business-to-entity direction: writes a LobPlan onto an existing LobPlanEntity and
        /// overwrites every listed column, including Id.
        /// </summary>
        protected override void Perform(LobPlan source, LobPlanEntity target)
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
            target.LobDetailsId = source.LobDetailsId;
            target.EmploymentId = source.EmploymentId;
            // The cast stores the enum's underlying number. Renumbering or reordering LobPlanType
            // or LobRegistrationType members would change how rows that are already stored read
            // back through the reverse cast.
            target.LobPlanType = (int)source.LobPlanType;
            target.LobRegistrationType = (int)source.LobRegistrationType;
            target.Insurer = source.Insurer;
            target.InsuredSalaryAge = source.InsuredSalaryAge;
            target.InsuredSalaryRisk = source.InsuredSalaryRisk;
            target.ReportingDate = source.ReportingDate;
            target.ExistingCapitalMandatory = source.ExistingCapitalMandatory;
            target.ExistingCapitalSupplementary = source.ExistingCapitalSupplementary;

            target.WithdrawalMaximum = source.WithdrawalMaximum;

            target.PurchaseInvestementOfDivorce = source.PurchaseInvestementOfDivorce;
            target.PurchaseMaximum = source.PurchaseMaximum;

            target.RetirementFinalDesiredAge = source.RetirementFinalDesiredAge;

            target.RetirementFirstDesiredAge = source.RetirementFirstDesiredAge;
            target.RetirementFinalDesiredAge = source.RetirementFinalDesiredAge;

            target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
            target.DisabilityPensionAccidentTotal = source.DisabilityPensionAccidentTotal;
            target.DisabilityPensionAccidentMandatory = source.DisabilityPensionAccidentMandatory;
            target.DisabilityChildrenPensionAccidentTotal = source.DisabilityChildrenPensionAccidentTotal;
            target.DisabilityChildrenPensionAccidentMandatory = source.DisabilityChildrenPensionAccidentMandatory;
            target.SurvivorsPensionAccidentTotal = source.SurvivorsPensionAccidentTotal;
            target.SurvivorsPensionAccidentMandatory = source.SurvivorsPensionAccidentMandatory;
            target.OrphansPensionAccidentTotal = source.OrphansPensionAccidentTotal;
            target.OrphansPensionAccidentMandatory = source.OrphansPensionAccidentMandatory;
            target.DeathCapitalAccidentTotal = source.DeathCapitalAccidentTotal;

            target.DisabilityPensionIllnessTotal = source.DisabilityPensionIllnessTotal;
            target.DisabilityPensionIllnessMandatory = source.DisabilityPensionIllnessMandatory;
            target.DisabilityChildrenPensionIllnessTotal = source.DisabilityChildrenPensionIllnessTotal;
            target.DisabilityChildrenPensionIllnessMandatory = source.DisabilityChildrenPensionIllnessMandatory;
            target.SurvivorsPensionIllnessTotal = source.SurvivorsPensionIllnessTotal;
            target.SurvivorsPensionIllnessMandatory = source.SurvivorsPensionIllnessMandatory;
            target.NoLimitSurvivorsPension = source.NoLimitSurvivorsPension;
            target.OrphansPensionIllnessTotal = source.OrphansPensionIllnessTotal;
            target.OrphansPensionIllnessMandatory = source.OrphansPensionIllnessMandatory;
            target.DeathCapitalIllnessTotal = source.DeathCapitalIllnessTotal;

            target.PensionConversionRateMandatoryAtRegularRetirement = source.PensionConversionRateMandatoryAtRegularRetirement;
            target.PensionConversionRateSupplementaryAtRegularRetirement = source.PensionConversionRateSupplementaryAtRegularRetirement;
            target.PensionConversionRateMandatoryAtRegularRetirement = source.PensionConversionRateMandatoryAtRegularRetirement;
            target.PensionConversionRateSupplementaryAtRegularRetirement = source.PensionConversionRateSupplementaryAtRegularRetirement;
            target.PensionConversionRateMandatoryAtFirstDesiredRetirementAge = source.PensionConversionRateMandatoryAtFirstDesiredRetirementAge;
            target.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = source.PensionConversionRateMandatoryAtFinalDesiredRetirementAge;
            target.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge = source.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge;
            target.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = source.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge;
            target.DrawingRetirementBenefitsFirstDesiredRate = source.DrawingRetirementBenefitsFirstDesiredRate;

            target.HasPremiumWaiver = source.HasPremiumWaiver;

            target.BenefitingPartnerInTheEventOfDeath = source.BenefitingPartnerInTheEventOfDeath;
        }
    }
}
