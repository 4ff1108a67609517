/*
 * Keeps the dossier's single LifeAnnuityWithdrawalPlanCalculator.
 * CreateLifeAnnuityWithdrawalPlanCalculator builds a calculator with a leading plan and a second
 * plan, each with its own id, without storing it. SetLifeAnnuityWithdrawalPlanCalculator then puts
 * a calculator on the dossier, replacing whatever was there before.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class LifeAnnuityWithdrawalPlanCalculatorRepository : RepositoryBase<LifeAnnuityWithdrawalPlanCalculator>
    {
        internal LifeAnnuityWithdrawalPlanCalculatorRepository()
        {
        }

        public LifeAnnuityWithdrawalPlanCalculator GetLifeAnnuityWithdrawalPlanCalculator()
        {
            return Dossier.LifeAnnuityWithdrawalPlanCalculator;
        }

        public LifeAnnuityWithdrawalPlanCalculator CreateLifeAnnuityWithdrawalPlanCalculator()
        {
            var newCalculator = new LifeAnnuityWithdrawalPlanCalculator
                                    {
                                        Id = IdGenerator.Instance.GetNewId()
                                    };
            // The leading slot gets a plan with IsLeading true and the second slot one with
            // IsLeading false, so each plan's flag matches the property that holds it.
            LifeAnnuityWithdrawalPlanCalculatorPlan leadingPlan = CreatePlan();
            leadingPlan.IsLeading = true;
            newCalculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading = leadingPlan;
            LifeAnnuityWithdrawalPlanCalculatorPlan secondPlan = CreatePlan();
            secondPlan.IsLeading = false;
            newCalculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond = secondPlan;

            return newCalculator;
        }

        public void SetLifeAnnuityWithdrawalPlanCalculator(LifeAnnuityWithdrawalPlanCalculator calculator)
        {
            // Null is refused, so the dossier's calculator cannot be cleared through this method.
            if (calculator == null)
            {
                throw new ArgumentNullException("calculator");
            }
            Dossier.LifeAnnuityWithdrawalPlanCalculator = calculator;
        }

        /// <summary>
        /// Returns a plan that has only a new id. The caller sets IsLeading.
        /// </summary>
        static LifeAnnuityWithdrawalPlanCalculatorPlan CreatePlan()
        {
            return new LifeAnnuityWithdrawalPlanCalculatorPlan
                       {
                           Id = IdGenerator.Instance.GetNewId()
                       };
        }
    }
}
