/*
 * Gives callers single-call access to non-gainful OASI calculators. Each call opens its own unit
 * of work, passes it to an OasiNonGainfulCalculatorManager, commits after the manager returns, and
 * then hands back the loaded list or the saved calculator.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    public static class OasiNonGainfulCalculatorFacade {

        public static IList<OasiNonGainful> GetOasiNonGainfulCalculatorByDossier(int dossierId) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new OasiNonGainfulCalculatorManager(unitOfWork);
                // The list comes back from the manager's dossier query, and the unit of work is
                // committed and disposed before the caller gets it.
                IList<OasiNonGainful> calculator = calculatorManager.GetOasiNonGainfulCalculatorByDossier(dossierId);
                unitOfWork.Commit();

                return calculator;
            }
        }

        public static OasiNonGainful SaveOasiNonGainfulCalculatorCalculator(OasiNonGainful calculator) {
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true)) {
                var calculatorManager = new OasiNonGainfulCalculatorManager(unitOfWork);
                OasiNonGainful resultingCalculator = calculatorManager.SaveCalculator(calculator);
                // If the manager throws, the exception skips this commit and the using block still
                // disposes the unit of work.
                unitOfWork.Commit();

                return resultingCalculator;
            }
        }
    }

}
