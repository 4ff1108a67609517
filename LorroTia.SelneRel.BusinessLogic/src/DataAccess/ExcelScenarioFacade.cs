using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// ExcelScenarioFacade.
    /// </summary>
    public static class ExcelScenarioFacade
    {
        /// <summary>
        /// Gets the ExcelScenarios by Dossier.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        /// <returns><see cref="ExcelScenario"/></returns>
        public static IList<ExcelScenario> GetExcelScenariosByDossier(int dossierId)
        {
            // Every method opens its own unit of work and commits only after the manager call
            // returns, so a thrown exception skips Commit.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                ExcelScenarioManager manager = new ExcelScenarioManager(unitOfWork);
                IList<ExcelScenario> result = manager.GetExcelScenariosByDossier(dossierId);
                unitOfWork.Commit();
                return result;
            }
        }

        /// <summary>
        /// Saves the excel szenarios list (this is for variantselection).
        /// </summary>
        /// <param name="dossier">The dossier.</param>
        public static void SaveExcelScenarios(Dossier dossier)
        {
            // Null is rejected before a unit of work is opened, so a bad argument never creates
            // one.
            if (dossier == null)
                throw new ArgumentNullException("dossier");

            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                ExcelScenarioManager manager = new ExcelScenarioManager(unitOfWork);
                // Saves the dossier's scenario list alone. It is the same manager call that
                // DossierManager.SaveDossier makes during a full dossier save.
                manager.SaveExcelScenarios(dossier);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Saves the excel scenario.
        /// </summary>
        /// <param name="excelScenario"><see cref="ExcelScenario"/></param>
        public static ExcelScenario SaveExcelScenario(ExcelScenario excelScenario)
        {
            // Checked before the unit of work is opened, like the other write methods.
            if (excelScenario == null)
                throw new ArgumentNullException("excelScenario");

            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                ExcelScenarioManager manager = new ExcelScenarioManager(unitOfWork);
                ExcelScenario savedExcelScenario = manager.SaveExcelScenario(excelScenario);
                unitOfWork.Commit();
                // Returns the manager's result after the commit has succeeded.
                return savedExcelScenario;
            }
        }

        /// <summary>
        /// Deletes the excel scenario.
        /// </summary>
        /// <param name="excelScenario">The excel scenario.</param>
        public static void DeleteExcelScenario(ExcelScenario excelScenario)
        {
            // A null scenario throws here, before anything is opened or deleted.
            if (excelScenario == null)
                throw new ArgumentNullException("excelScenario");

            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                ExcelScenarioManager manager = new ExcelScenarioManager(unitOfWork);
                manager.DeleteExcelScenario(excelScenario);
                // The delete is committed on its own unit of work, apart from any dossier save.
                unitOfWork.Commit();
            }
        }
    }
}
