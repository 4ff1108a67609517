/*
 * Static entry points for reading, saving and deleting the profit/capital variants of a dossier.
 * Each method opens its own unit of work from UnitOfWorkFactory with the same two true arguments,
 * passes it to a new LegalBodyVariantManager, and commits after the manager call returns. A thrown
 * exception skips Commit, and the using block then only disposes the unit of work.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    public static class LegalBodyVariantFacade
    {
        public static IList<ProfitCapitalVariant> GetProfitCapitalVariantsByDossier(int dossierId)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                LegalBodyVariantManager legalBodyVariantManager = new LegalBodyVariantManager(unitOfWork);

                var result = legalBodyVariantManager.GetProfitCapitalVariantsByDossier(dossierId);

                unitOfWork.Commit();

                return result;
            }
        }

        /// <summary>
        /// Whole-dossier save; what is written or removed is decided by LegalBodyVariantManager,
        /// and all of it shares one Commit.
        /// </summary>
        public static void SaveProfitCapitalVariants(Dossier dossier)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                LegalBodyVariantManager legalBodyVariantManager = new LegalBodyVariantManager(unitOfWork);
                legalBodyVariantManager.SaveProfitCapitalVariants(dossier);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Returns whatever the manager returns, read before the unit of work is disposed.
        /// </summary>
        public static ProfitCapitalVariant SaveProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                LegalBodyVariantManager legalBodyVariantManager = new LegalBodyVariantManager(unitOfWork);

                var result = legalBodyVariantManager.SaveProfitCapitalVariant(profitCapitalVariant);

                unitOfWork.Commit();

                return result;
            }
        }

        /// <summary>
        /// The delete is committed at once in its own unit of work, separate from any other facade
        /// call.
        /// </summary>
        public static void DeleteProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                LegalBodyVariantManager legalBodyVariantManager = new LegalBodyVariantManager(unitOfWork);
                legalBodyVariantManager.DeleteProfitCapitalVariant(profitCapitalVariant);
                unitOfWork.Commit();
            }
        }
    }
}
