/*
 * Wraps a contract DAO with logging. Each person-based lookup is logged at debug level and passed
 * unchanged to the wrapped instance, and any exception is logged as an error and then rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class IxsaNiaContractDao : DaoBase<Providence3ARoiContract>, IProvidence3ARoiContractDao
    {
        #region Properties

        /// <summary>
        /// This is the instance given to the base, kept under its specific interface because only
        /// that interface exposes the person lookup.
        /// </summary>
        private IProvidence3ARoiContractDao WrappedProvidenceCapitalContractDao { get; set; }

        #endregion Properties

        #region Constructors

        public IxsaNiaContractDao(IProvidence3ARoiContractDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidenceCapitalContractDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidence3ARoiContractDao Members

        public IEnumerable<Providence3ARoiContract> GetItemsByProvidence3ARoiPerson(int ixsaNiaPersonId)
        {
            Logger.DebugFormat("Getting 3a roi contract by providence capital 3a roi variant '{0}'",
                               ixsaNiaPersonId);
            try
            {
                // Only exceptions thrown by this call are caught. If the wrapped DAO returns a
                // deferred sequence, failures during later enumeration reach the caller without an
                // error entry here.
                return WrappedProvidenceCapitalContractDao.GetItemsByProvidence3ARoiPerson(ixsaNiaPersonId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting person by providence capital 3a roi contract '{0}' failed",
                                      ixsaNiaPersonId), ex);

                // Rethrows unchanged, so logging adds information but never replaces or hides the
                // failure.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
