using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IFirstPillarDetailsDao"/> that has logging applied whilst dealing with <see cref="FirstPillarDetails"/>
    /// </summary>
    public class FirstPillarDetailsDao : DaoBase<FirstPillarDetails>, IFirstPillarDetailsDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FirstPillarDetailsDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public FirstPillarDetailsDao(IFirstPillarDetailsDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByProvisionId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IFirstPillarDetailsDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by provision.
        /// </summary>
        /// <param name="provision">
        /// The provision.
        /// </param>
        /// <returns>The items by provision.</returns>
        public IEnumerable<FirstPillarDetails> GetItemsByProvisionId(
            int provision)
        {
            Logger.DebugFormat("Getting provision for first pillar details '{0}'", provision);
            try
            {
                // Only exceptions from this call are logged, not those raised during later
                // enumeration of the result.
                return WrappedProvisionDao.GetItemsByProvisionId(provision);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    // Formatted with the invariant culture, and only when error logging is
                    // enabled.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provision for first pillar details '{0}' failed", provision), exception);
                }
                // Rethrown unchanged after logging.
                throw;
            }
        }
    }
}
