/*
 * Gives callers single-call access to LOB calculators, where each call opens its own unit of work,
 * lets a LobCalculatorManager do the work, commits, and returns the result.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    public static class LobCalculatorFacade {

        public static IList<LobCalculator> GetLobCalculatorByDossier(int dossierId) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new LobCalculatorManager(unitOfWork);
                IList<LobCalculator> calculator = calculatorManager.GetCalculatorByDossier(dossierId);
                unitOfWork.Commit();

                return calculator;
            }
        }

        public static LobCalculator SaveLobCalculator(LobCalculator calculator) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new LobCalculatorManager(unitOfWork);
                // SaveCalculator throws ArgumentNullException for a null calculator, and that
                // happens before Commit.
                LobCalculator resultingCalculator = calculatorManager.SaveCalculator(calculator);
                unitOfWork.Commit();

                return resultingCalculator;
            }
        }
    }

}
