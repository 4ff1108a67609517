/*
 * Reads, deletes and saves enterprises through the enterprise DAO of a shared unit of work.
 * UpdateEnterprise builds on these to replace or remove an enterprise that another record refers
 * to by id. Like the other managers, it never commits.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// EnterpriseManager
    /// </summary>
    internal class EnterpriseManager : ManagerBase
    {
        #region constructor (1)

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="unitOfWork"></param>
        public EnterpriseManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        #endregion constructor (1)

        #region methods (4)

        public Enterprise GetEnterprise(int id)
        {
            Enterprise enterprise = UnitOfWork.GetEnterpriseDao().GetItem(id);
            // A missing enterprise yields null.
            if (enterprise == null)
                return null;

            return enterprise;
        }

        public void DeleteEnterprise(Enterprise item)
        {
            UnitOfWork.GetEnterpriseDao().DeleteItem(item);
        }

        public Enterprise SaveEnterprise(Enterprise item)
        {
            #region initialization and pre-conditions

            // Only SaveEnterprise checks its argument. Get and Delete pass their input straight to
            // the DAO.
            if (item == null)
                throw new ArgumentNullException("item");

            #endregion initialization and pre-conditions

            UnitOfWork.GetEnterpriseDao().SaveItem(item);
            // Returns the same instance. UpdateEnterprise reads its Id after this call.
            return item;
        }

        /// <summary>
        /// Updates the enterprise.
        /// </summary>
        /// <param name="enterprise">The enterprise.</param>
        /// <param name="oldEnterpriseId">The old enterprise id.</param>
        /// <returns>the new id of the enterprise if it has been set/added</returns>
        internal int? UpdateEnterprise(Enterprise enterprise, int? oldEnterpriseId)
        {
            Enterprise oldEnterprise = null;
            // An old id that no longer matches a stored enterprise leaves oldEnterprise null, so
            // nothing is deleted later.
            if (oldEnterpriseId.HasValue)
            {
                oldEnterprise = GetEnterprise(oldEnterpriseId.Value);
            }

            if (enterprise != null)
            {
                // enterprise changed
                if (oldEnterprise != null && oldEnterprise.Id != enterprise.Id)
                {
                    // The old enterprise is deleted only when its id differs from the new one. For
                    // example, old id 5 and new Id 7 deletes 5, saves 7 and returns 7. With both
                    // at 5, nothing is deleted and 5 is returned after the save.
                    DeleteEnterprise(oldEnterprise);
                }
                enterprise = SaveEnterprise(enterprise);
                // The return value is taken from the saved enterprise, not from the id passed in.
                oldEnterpriseId = enterprise.Id;
            }
            else
            {
                // enterprise deleted
                if (oldEnterprise != null)
                {
                    // A null enterprise means the reference was removed. For example, old id 5
                    // deletes enterprise 5 and the method returns null.
                    DeleteEnterprise(oldEnterprise);
                }
                oldEnterpriseId = null;
            }

            return oldEnterpriseId;
        }

        #endregion methods (4)
    }
}
