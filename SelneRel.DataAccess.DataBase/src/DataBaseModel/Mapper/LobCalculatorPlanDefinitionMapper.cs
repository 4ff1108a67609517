/*
 * Maps a LobCalculatorPlanDefinition between the business object and its database entity. Both
 * overloads copy the same twenty-three values by matching name, with no casts or calculations, so
 * the property types on both sides must stay assignable to each other. The definition is linked to
 * its parent data record through LobCalculatorDataId. Keep the two overloads in step: any property
 * added to only one is silently dropped when data is loaded or saved.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LobCalculatorPlanDefinitionMapper : Mapper<LobCalculatorPlanDefinition, LobCalculatorPlanDefinitionEntity>
    {
        protected override void Perform(LobCalculatorPlanDefinitionEntity source, LobCalculatorPlanDefinition target)
        {
            // Both arguments are validated before the first assignment, so a null argument throws
            // and nothing is copied.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Copying Id keeps the business object matched to its own database row.
            target.Id = source.Id;
            // LobCalculatorDataId is the parent key; the age groups mapped elsewhere point back to
            // this definition through their LobCalculatorPlanDefinitionId.
            target.LobCalculatorDataId = source.LobCalculatorDataId;
            target.AnnuityRateAbove = source.AnnuityRateAbove;
            target.AnnuityRateLob = source.AnnuityRateLob;
            target.ChildrenPensionAboveRate = source.ChildrenPensionAboveRate;
            target.ChildrenPensionLobRate = source.ChildrenPensionLobRate;
            target.CoordinationOffset = source.CoordinationOffset;
            target.IsCoordinationOffsetLaw = source.IsCoordinationOffsetLaw;
            target.LobSavingsAboveInterest = source.LobSavingsAboveInterest;
            target.LobSavingsInterest = source.LobSavingsInterest;
            target.PlanDescription = source.PlanDescription;
            // Each risk base value is copied together with its matching Part value; the two are
            // separate properties, and neither is derived from the other here.
            target.RiskBaseInvalidityPension = source.RiskBaseInvalidityPension;
            target.RiskBaseInvalidityPensionPart = source.RiskBaseInvalidityPensionPart;
            target.RiskBaseInvChildrenPension = source.RiskBaseInvChildrenPension;
            target.RiskBaseInvChildrenPensionPart = source.RiskBaseInvChildrenPensionPart;
            target.RiskBaseOrphansPension = source.RiskBaseOrphansPension;
            target.RiskBaseOrphansPensionPart = source.RiskBaseOrphansPensionPart;
            target.RiskBaseSpousePension = source.RiskBaseSpousePension;
            target.RiskBaseSpousePensionPart = source.RiskBaseSpousePensionPart;
            target.SalaryDefinitionAge = source.SalaryDefinitionAge;
            target.SalaryDefinitionAgeAmount = source.SalaryDefinitionAgeAmount;
            // The two salary-definition amount and value pairs are listed in a different order
            // than the age pair, but each line is an independent assignment, so the order has no
            // effect.
            target.SalaryDefinitionRiskAmount = source.SalaryDefinitionRiskAmount;
            target.SalaryDefinitionRisk = source.SalaryDefinitionRisk;
        }

        protected override void Perform(LobCalculatorPlanDefinition source, LobCalculatorPlanDefinitionEntity target)
        {
            // Same null guards as the load direction, applied to the business object and the
            // entity being filled.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            // Mirrors the load overload line for line, so a round trip returns every one of the
            // twenty-three values unchanged.
            target.Id = source.Id;
            target.LobCalculatorDataId = source.LobCalculatorDataId;
            target.AnnuityRateAbove = source.AnnuityRateAbove;
            target.AnnuityRateLob = source.AnnuityRateLob;
            target.ChildrenPensionAboveRate = source.ChildrenPensionAboveRate;
            target.ChildrenPensionLobRate = source.ChildrenPensionLobRate;
            target.CoordinationOffset = source.CoordinationOffset;
            target.IsCoordinationOffsetLaw = source.IsCoordinationOffsetLaw;
            target.LobSavingsAboveInterest = source.LobSavingsAboveInterest;
            target.LobSavingsInterest = source.LobSavingsInterest;
            target.PlanDescription = source.PlanDescription;
            target.RiskBaseInvalidityPension = source.RiskBaseInvalidityPension;
            target.RiskBaseInvalidityPensionPart = source.RiskBaseInvalidityPensionPart;
            target.RiskBaseInvChildrenPension = source.RiskBaseInvChildrenPension;
            target.RiskBaseInvChildrenPensionPart = source.RiskBaseInvChildrenPensionPart;
            target.RiskBaseOrphansPension = source.RiskBaseOrphansPension;
            target.RiskBaseOrphansPensionPart = source.RiskBaseOrphansPensionPart;
            target.RiskBaseSpousePension = source.RiskBaseSpousePension;
            target.RiskBaseSpousePensionPart = source.RiskBaseSpousePensionPart;
            target.SalaryDefinitionAge = source.SalaryDefinitionAge;
            target.SalaryDefinitionAgeAmount = source.SalaryDefinitionAgeAmount;
            target.SalaryDefinitionRiskAmount = source.SalaryDefinitionRiskAmount;
            target.SalaryDefinitionRisk = source.SalaryDefinitionRisk;
        }
    }
}
