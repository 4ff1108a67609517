/*
 * Maps one plan of a life-annuity and withdrawal-plan calculator between the business object and
 * its database entity. Both overloads copy the same fifteen values one by one, all assigned
 * without conversion. The key to the owning calculator has a different name on each side, so it is
 * the only line where the source and target property names differ. Any new plan property must be
 * added to both overloads, or it will be dropped in one direction.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using System;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper
{
    internal class LifeAnnuityWithdrawalPlanCalculatorPlanMapper : Mapper<LifeAnnuityWithdrawalPlanCalculatorPlan, LifeAnnuityWithdrawalPlanCalculatorPlanEntity>
    {
        protected override void Perform(LifeAnnuityWithdrawalPlanCalculatorPlanEntity source, LifeAnnuityWithdrawalPlanCalculatorPlan target)
        {
            // The guards run before any assignment, so a failed call leaves the target untouched.
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // The entity calls the owning-calculator key LifeAnnuityWithdrawalCalculatorId, while
            // the business object calls it LifeAnnuityWithdrawalPlanCalculatorId; the value is the
            // same.
            target.LifeAnnuityWithdrawalPlanCalculatorId = source.LifeAnnuityWithdrawalCalculatorId;
            target.IsLeading = source.IsLeading;
            target.CalculationTarget = source.CalculationTarget;
            target.CapitalPlanValue = source.CapitalPlanValue;
            target.CapitalPlanYear = source.CapitalPlanYear;
            target.CapitalStartValue = source.CapitalStartValue;
            target.CapitalStartYear = source.CapitalStartYear;
            target.CapitalYield = source.CapitalYield;
            target.IsLifeAnnuityDeferred = source.IsLifeAnnuityDeferred;
            target.LifeAnnuityRate = source.LifeAnnuityRate;
            target.LifeAnnuityStartYear = source.LifeAnnuityStartYear;
            target.WithdrawalPlanDuration = source.WithdrawalPlanDuration;
            target.WithdrawalPlanYearlyValue = source.WithdrawalPlanYearlyValue;
            target.WithdrawalPlanYield = source.WithdrawalPlanYield;
        }

        protected override void Perform(LifeAnnuityWithdrawalPlanCalculatorPlan source, LifeAnnuityWithdrawalPlanCalculatorPlanEntity target)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (target == null) throw new ArgumentNullException("target");

            target.Id = source.Id;
            // This is the reverse of the renamed key on load, so a saved plan stays attached to
            // its calculator.
            target.LifeAnnuityWithdrawalCalculatorId = source.LifeAnnuityWithdrawalPlanCalculatorId;
            // From here on, the names match on both sides and each value is assigned directly.
            target.IsLeading = source.IsLeading;
            target.CalculationTarget = source.CalculationTarget;
            target.CapitalPlanValue = source.CapitalPlanValue;
            target.CapitalPlanYear = source.CapitalPlanYear;
            target.CapitalStartValue = source.CapitalStartValue;
            target.CapitalStartYear = source.CapitalStartYear;
            target.CapitalYield = source.CapitalYield;
            target.IsLifeAnnuityDeferred = source.IsLifeAnnuityDeferred;
            target.LifeAnnuityRate = source.LifeAnnuityRate;
            target.LifeAnnuityStartYear = source.LifeAnnuityStartYear;
            target.WithdrawalPlanDuration = source.WithdrawalPlanDuration;
            target.WithdrawalPlanYearlyValue = source.WithdrawalPlanYearlyValue;
            target.WithdrawalPlanYield = source.WithdrawalPlanYield;
        }
    }
}
