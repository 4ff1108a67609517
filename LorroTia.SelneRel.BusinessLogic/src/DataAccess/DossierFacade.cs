using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// DossierFacade.
    /// </summary>
    public static class DossierFacade
    {
        /// <summary>
        /// Gets the dossier.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        /// <returns><see cref="Dossier"/></returns>
        public static Dossier GetDossier(int dossierId)
        {
            // Each call opens its own unit of work and commits before returning, so the dossier is
            // read and loaded in one scope.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                DossierManager manager = new DossierManager(unitOfWork);
                Dossier result = manager.GetDossier(dossierId);
                unitOfWork.Commit();
                return result;
            }
        }
		
        /// <summary>
        /// Gets the dossiers.
        /// </summary>
        /// <returns>A list of <see cref="Dossier"/> objects or an empty list</returns>
        public static IList<Dossier> GetDossiers()
        {
            // Only the dossier rows are returned here; the variant and calculator collections are
            // filled by GetDossier alone.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                DossierManager manager = new DossierManager(unitOfWork);
                IList<Dossier> result = manager.GetDossiers();
                unitOfWork.Commit();
                return result;
            }
        }

        /// <summary>
        /// Saves the dossier.
        /// </summary>
        /// <param name="dossier">The dossier.</param>
        /// <returns><see cref="Dossier"/></returns>
        public static Dossier SaveDossier(Dossier dossier)
        {
            // The dossier and all its variants and calculators are saved in one unit of work; the
            // commit only runs if every save returns without throwing.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                DossierManager manager = new DossierManager(unitOfWork);
                Dossier result = manager.SaveDossier(dossier);
                unitOfWork.Commit();
                return result;
            }
        }
    }
}
