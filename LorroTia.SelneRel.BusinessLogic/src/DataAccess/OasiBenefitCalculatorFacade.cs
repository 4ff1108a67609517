/*
 * Gives callers single-call access to OASI benefit calculators, even though the method names say
 * Lob. Each call opens a unit of work, passes it to an OasiBenefitCalculatorManager, commits, and
 * returns the manager's result.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    public static class OasiBenefitCalculatorFacade {

        public static IList<OasiBenefitCalculator> GetLobCalculatorByDossier(int dossierId) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new OasiBenefitCalculatorManager(unitOfWork);
                IList<OasiBenefitCalculator> calculator = calculatorManager.GetCalculatorByDossier(dossierId);
                unitOfWork.Commit();

                return calculator;
            }
        }

        public static OasiBenefitCalculator SaveLobCalculator(OasiBenefitCalculator calculator) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new OasiBenefitCalculatorManager(unitOfWork);
                OasiBenefitCalculator resultingCalculator = calculatorManager.SaveCalculator(calculator);
                // This runs only if SaveCalculator returned; a null calculator throws before it.
                unitOfWork.Commit();

                return resultingCalculator;
            }
        }
    }

}
