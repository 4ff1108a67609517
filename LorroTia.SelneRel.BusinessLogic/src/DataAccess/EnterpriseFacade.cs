/*
 * Static entry points for enterprises. Each method opens its own unit of work, makes one
 * EnterpriseManager call on it, and commits before returning.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// EnterpriseFacade.
    /// </summary>
    public static class EnterpriseFacade
    {
        /// <summary>
        /// Gets the enterprise.
        /// </summary>
        /// <param name="id">The enterprise id.</param>
        /// <returns><see cref="Enterprise"/></returns>
        public static Enterprise GetEnterprise(int id)
        {
            // The using block disposes the unit of work on every path. If the manager throws,
            // Commit is never reached.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                EnterpriseManager manager = new EnterpriseManager(unitOfWork);
                Enterprise result = manager.GetEnterprise(id);
                // Commit runs before the result is returned, so a failed commit throws instead of
                // returning the enterprise.
                unitOfWork.Commit();
                return result;
            }
        }

        /// <summary>
        /// Deletes the enterprise.
        /// </summary>
        /// <param name="enterprise">The enterprise.</param>
        public static void DeleteEnterprise(Enterprise enterprise)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                EnterpriseManager manager = new EnterpriseManager(unitOfWork);
                // Deletion goes straight to the DAO with no null check here or in the manager.
                manager.DeleteEnterprise(enterprise);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Saves the enterprise.
        /// </summary>
        /// <param name="enterprise">The enterprise.</param>
        /// <returns><see cref="Enterprise"/></returns>
        public static Enterprise SaveEnterprise(Enterprise enterprise)
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                EnterpriseManager manager = new EnterpriseManager(unitOfWork);
                // A null enterprise throws ArgumentNullException from the manager before anything
                // is saved or committed.
                Enterprise result = manager.SaveEnterprise(enterprise);
                unitOfWork.Commit();
                return result;
            }
        }
    }
}
