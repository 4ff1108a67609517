/*
 * Adds logging around another capital payment DAO of the same interface. The person-based lookup
 * is passed to the wrapped instance, with a debug entry written before the call and an error entry
 * written if the call throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class IxsaNiaCapitalPaymentDao : DaoBase<Providence3ARoiCapitalPayment>, IProvidence3ARoiCapitalPaymentDao
    {
        #region Properties

        /// <summary>
        /// Holds the same object that was passed to the base constructor, typed so that the
        /// person-specific query can be forwarded. It is assigned only in the constructor.
        /// </summary>
        private IProvidence3ARoiCapitalPaymentDao WrappedProvidenceCapitalPaymentDao { get; set; }

        #endregion Properties

        #region Constructors

        public IxsaNiaCapitalPaymentDao(IProvidence3ARoiCapitalPaymentDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidenceCapitalPaymentDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidence3ARoiCapitalPaymentDao Members

        public IEnumerable<Providence3ARoiCapitalPayment> GetItemsByprovidencec3ARoiPerson(int providence3ARoiPersonId)
        {
            // The debug entry is written before delegating, so it appears even when the lookup
            // fails.
            Logger.DebugFormat("Getting 3a roi capital payment by providence capital 3a roi person '{0}'",
                               providence3ARoiPersonId);
            try
            {
                return WrappedProvidenceCapitalPaymentDao.GetItemsByprovidencec3ARoiPerson(providence3ARoiPersonId);
            }
            catch (Exception ex)
            {
                // The error text is built only when error logging is on. It uses the invariant
                // culture, so the id is written the same way under any thread culture.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting roi capital payment by providence capital 3a roi person '{0}' failed",
                                      providence3ARoiPersonId), ex);

                // A bare throw rethrows the original exception with its stack trace, so callers
                // see the same failure they would get without this wrapper.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
