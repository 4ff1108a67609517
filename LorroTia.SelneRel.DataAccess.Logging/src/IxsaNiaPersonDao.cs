/*
 * A logging decorator for a person DAO. It forwards the variant-based lookup to the instance
 * supplied at construction and returns that result as it is.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class IxsaNiaPersonDao : DaoBase<Providence3ARoiPerson>, IProvidence3ARoiPersonDao
    {
        #region Properties

        private IProvidence3ARoiPersonDao WrappedProvidenceCapitalPersonDao { get; set; }

        #endregion Properties

        #region Constructors

        public IxsaNiaPersonDao(IProvidence3ARoiPersonDao wrappedDao)
            : base(wrappedDao)
        {
            // Assigned once here. The base class receives the same reference through its
            // constructor.
            WrappedProvidenceCapitalPersonDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidence3ARoiPersonDao Members

        public IEnumerable<Providence3ARoiPerson> GetItemsByIxsaNiaVariant(int ixsaNiaVariantId)
        {
            Logger.DebugFormat("Getting person by providence capital 3a roi variant '{0}'",
                               ixsaNiaVariantId);
            try
            {
                // No filtering or copying happens here. An empty or null result from the wrapped
                // DAO goes straight back to the caller.
                return WrappedProvidenceCapitalPersonDao.GetItemsByIxsaNiaVariant(ixsaNiaVariantId);
            }
            catch (Exception ex)
            {
                // The IsErrorEnabled check skips formatting the message when error logging is off.
                // The exception object is passed to the logger together with the text.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting person by providence capital 3a roi variant '{0}' failed",
                                      ixsaNiaVariantId), ex);

                // Rethrowing keeps the original exception type and stack trace for callers.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
