/*
 * Maps a LobPlanDefinition between its business object and its database entity. Most properties
 * are rates, flags and waiting periods that are copied directly. Six values are stored as integers
 * in the entity and held as enums in the business object: two SalaryDefinitionType values and four
 * RiskBenefitBaseType values. The load overload casts each integer to its enum, and the save
 * overload casts it back. Every property must appear in both overloads for a round trip to keep
 * it.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobPlanDefinitionMapper : Mapper<LobPlanDefinition, LobPlanDefinitionEntity>
    {
        protected override void Perform(LobPlanDefinitionEntity source, LobPlanDefinition target)
        {
            // Null checks run before any copying, so an invalid call throws ArgumentNullException
            // and leaves the target unchanged.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // LobPlanId is the parent key that ties the definition to its plan; it is copied along
            // with the row's own Id.
            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            target.Description = source.Description;
            target.IsCoordinationDeductionLaw = source.IsCoordinationDeductionLaw;
            target.CoordinationDeduction = source.CoordinationDeduction;
            // Both salary-definition types are cast from integers without validation; a number
            // outside the enum's members still produces a value of that enum type.
            target.SalaryDefinitionTypeAge = (SalaryDefinitionType) source.SalaryDefinitionTypeAge;
            target.SalaryDefinitionAge = source.SalaryDefinitionAge;
            target.SalaryDefinitionTypeRisk = (SalaryDefinitionType) source.SalaryDefinitionTypeRisk;
            target.SalaryDefinitionRisk = source.SalaryDefinitionRisk;
            target.InterestRateMandatory = source.InterestRateMandatory;
            target.InterestRateSupplementary = source.InterestRateSupplementary;
            target.ConversionRateMandatory = source.ConversionRateMandatory;
            target.ConversionRateSupplementary = source.ConversionRateSupplementary;
            // The benefit base for disability, disability-children, survivors and orphans pensions
            // is each cast to RiskBenefitBaseType in the same unchecked way, and each comes with
            // separate illness and accident rates.
            target.DisabilityPensionBenefitBase = (RiskBenefitBaseType) source.DisabilityPensionBenefitBase;
            target.DisabilityPensionRateIllness = source.DisabilityPensionRateIllness;
            target.DisabilityPensionRateAccident = source.DisabilityPensionRateAccident;
            target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
            target.DisabilityChildrenPensionBenefitBase = (RiskBenefitBaseType) source.DisabilityChildrenPensionBenefitBase;
            target.DisabilityChildrenPensionRateIllness = source.DisabilityChildrenPensionRateIllness;
            target.DisabilityChildrenPensionRateAccident = source.DisabilityChildrenPensionRateAccident;
            target.SurvivorsPensionBenefitBase = (RiskBenefitBaseType) source.SurvivorsPensionBenefitBase;
            target.SurvivorsPensionRateIllness = source.SurvivorsPensionRateIllness;
            target.SurvivorsPensionRateAccident = source.SurvivorsPensionRateAccident;
            // NoLimitSurvivorsPension, the premium-waiver settings and the Is…Law and Has…Law
            // flags are plain values and are copied without conversion.
            target.NoLimitSurvivorsPension = source.NoLimitSurvivorsPension;
            target.OrphansPensionBenefitBase = (RiskBenefitBaseType) source.OrphansPensionBenefitBase;
            target.OrphansPensionRateIllness = source.OrphansPensionRateIllness;
            target.OrphansPensionRateAccident = source.OrphansPensionRateAccident;
            target.DeathCapitalRateIllness = source.DeathCapitalRateIllness;
            target.DeathCapitalRateAccident = source.DeathCapitalRateAccident;
            target.HasPremiumWaiver = source.HasPremiumWaiver;
            target.PremiumWaiverWaitingPeriod = source.PremiumWaiverWaitingPeriod;
            target.HasRiskLaw = source.HasRiskLaw;
            target.IsConversionRateLaw = source.IsConversionRateLaw;
            target.IsInterestRateLaw = source.IsInterestRateLaw;
        }

        protected override void Perform(LobPlanDefinition source, LobPlanDefinitionEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Id and LobPlanId are written back first so that the entity keeps its row and its
            // parent link.
            target.Id = source.Id;
            target.LobPlanId = source.LobPlanId;
            target.Description = source.Description;
            target.IsCoordinationDeductionLaw = source.IsCoordinationDeductionLaw;
            target.CoordinationDeduction = source.CoordinationDeduction;
            // Each enum is turned back into its underlying integer for storage, which reverses the
            // cast made when loading.
            target.SalaryDefinitionTypeAge = (int)source.SalaryDefinitionTypeAge;
            target.SalaryDefinitionAge = source.SalaryDefinitionAge;
            target.SalaryDefinitionTypeRisk = (int)source.SalaryDefinitionTypeRisk;
            target.SalaryDefinitionRisk = source.SalaryDefinitionRisk;
            target.InterestRateMandatory = source.InterestRateMandatory;
            target.InterestRateSupplementary = source.InterestRateSupplementary;
            target.ConversionRateMandatory = source.ConversionRateMandatory;
            target.ConversionRateSupplementary = source.ConversionRateSupplementary;
            // The four benefit-base enums are stored as integers in the same way, so reading them
            // again gives the same enum values.
            target.DisabilityPensionBenefitBase = (int) source.DisabilityPensionBenefitBase;
            target.DisabilityPensionRateIllness = source.DisabilityPensionRateIllness;
            target.DisabilityPensionRateAccident = source.DisabilityPensionRateAccident;
            target.DisabilityPensionWaitingPeriodInDays = source.DisabilityPensionWaitingPeriodInDays;
            target.DisabilityChildrenPensionBenefitBase = (int) source.DisabilityChildrenPensionBenefitBase;
            target.DisabilityChildrenPensionRateIllness = source.DisabilityChildrenPensionRateIllness;
            target.DisabilityChildrenPensionRateAccident = source.DisabilityChildrenPensionRateAccident;
            target.SurvivorsPensionBenefitBase = (int) source.SurvivorsPensionBenefitBase;
            target.SurvivorsPensionRateIllness = source.SurvivorsPensionRateIllness;
            target.SurvivorsPensionRateAccident = source.SurvivorsPensionRateAccident;
            target.NoLimitSurvivorsPension = source.NoLimitSurvivorsPension;
            target.OrphansPensionBenefitBase = (int) source.OrphansPensionBenefitBase;
            target.OrphansPensionRateIllness = source.OrphansPensionRateIllness;
            target.OrphansPensionRateAccident = source.OrphansPensionRateAccident;
            target.DeathCapitalRateIllness = source.DeathCapitalRateIllness;
            target.DeathCapitalRateAccident = source.DeathCapitalRateAccident;
            // The remaining properties mirror the load overload one for one, and no value is
            // derived or checked on save.
            target.HasPremiumWaiver = source.HasPremiumWaiver;
            target.PremiumWaiverWaitingPeriod = source.PremiumWaiverWaitingPeriod;
            target.HasRiskLaw = source.HasRiskLaw;
            target.IsConversionRateLaw = source.IsConversionRateLaw;
            target.IsInterestRateLaw = source.IsInterestRateLaw;
        }
    }
}
