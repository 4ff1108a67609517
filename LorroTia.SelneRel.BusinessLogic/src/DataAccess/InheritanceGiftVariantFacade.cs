/*
 * Exposes the inheritance/gift variant operations as static calls, each running in its own unit of
 * work. Every method gets a unit of work from UnitOfWorkFactory with the same two true arguments
 * and hands it to a new InheritanceGiftVariantManager, which does the reading or writing. The
 * method then calls Commit before returning. Because Commit is the last step inside the using
 * block, an exception from the manager skips Commit and the unit of work is only disposed.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    public static class InheritanceGiftVariantFacade
    {
        public static IList<InheritanceGiftVariant> GetInheritanceGiftVariantsByDossier(int dossierId)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                InheritanceGiftVariantManager inheritanceGiftManager = new InheritanceGiftVariantManager(unitOfWork);

                var result = inheritanceGiftManager.GetInheritanceGiftVariantsByDossier(dossierId);

                // Commit follows the read as well, so reads go through the same open, commit and
                // dispose cycle as writes; the result is taken before disposal and returned
                // afterwards.
                unitOfWork.Commit();

                return result;
            }
        }

        public static InheritanceGiftVariant SaveInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                InheritanceGiftVariantManager inheritanceGiftManager = new InheritanceGiftVariantManager(unitOfWork);

                var result = inheritanceGiftManager.SaveInheritanceGiftVariant(variant);

                unitOfWork.Commit();

                return result;
            }
        }

        public static void SaveInheritanceGiftVariants(Dossier dossier)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                InheritanceGiftVariantManager inheritanceGiftManager = new InheritanceGiftVariantManager(unitOfWork);
                inheritanceGiftManager.SaveInheritanceGiftVariants(dossier);
                unitOfWork.Commit();
            }
        }

        public static void DeleteInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                InheritanceGiftVariantManager inheritanceGiftManager = new InheritanceGiftVariantManager(unitOfWork);
                inheritanceGiftManager.DeleteInheritanceGiftVariant(variant);
                unitOfWork.Commit();
            }
        }
    }
}
