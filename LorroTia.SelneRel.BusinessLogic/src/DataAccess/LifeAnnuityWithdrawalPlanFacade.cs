/*
 * Runs each read or save of life annuity withdrawal plan calculators in its own unit of work,
 * created by UnitOfWorkFactory and disposed by the using block. Each method hands that unit of
 * work to a new LifeAnnuityWithdrawalPlanCalculatorManager, commits, then returns the manager's
 * result.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    public static class LifeAnnuityWithdrawalPlanFacade {

        public static IList<LifeAnnuityWithdrawalPlanCalculator> GetLifeAnnuityWithdrawalPlanCalculatorByDossier(int dossierId) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new LifeAnnuityWithdrawalPlanCalculatorManager(unitOfWork);
                IList<LifeAnnuityWithdrawalPlanCalculator> calculator = calculatorManager.GeLifeAnnuityWithdrawalPlanCalculatorByDossier(dossierId);
                // Commit runs for the read too; if the manager throws, Commit is skipped and the
                // unit of work is only disposed.
                unitOfWork.Commit();

                return calculator;
            }
        }

        public static LifeAnnuityWithdrawalPlanCalculator SaveLifeAnnuityWithdrawalPlanCalculator(LifeAnnuityWithdrawalPlanCalculator calculator) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new LifeAnnuityWithdrawalPlanCalculatorManager(unitOfWork);
                LifeAnnuityWithdrawalPlanCalculator resultingCalculator = calculatorManager.SaveCalculator(calculator);
                unitOfWork.Commit();

                return resultingCalculator;
            }
        }

    }

}
