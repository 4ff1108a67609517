using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IChildDao"/> that has logging applied whilst dealing with <see cref="Child"/>
    /// </summary>
    public class ChildDao : DaoBase<Child>, IChildDao
    {
        /// <summary>
        /// The base class keeps only IDao&lt;Child&gt;, so the three family queries need this typed
        /// reference.
        /// </summary>
        private IChildDao WrappedChildDao { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChildDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ChildDao(IChildDao wrappedDao) : base(wrappedDao)
        {
            WrappedChildDao = wrappedDao;
        }

        /// <summary>
        /// Gets the items by family identifier.
        /// </summary>
        /// <param name="familyId">
        /// The family identifier.
        /// </param>
        /// <returns>The items by family identifier.</returns>
        public IEnumerable<Child> GetItemsByFamilyId(int familyId)
        {
            // Logged before the call so the request is recorded even if the call hangs or throws.
            Logger.DebugFormat("Getting children for family '{0}'", familyId);
            try
            {
                // Only exceptions from this call are logged; failures while enumerating a deferred
                // result happen outside this try.
                return WrappedChildDao.GetItemsByFamilyId(familyId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting children for family '{0}' failed", familyId), exception);
                }
                // The bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Gets the items by family parent leading identifier.
        /// </summary>
        /// <param name="familyParentLeadingId">
        /// The family parent leading identifier.
        /// </param>
        /// <returns>The items by family parent leading identifier.</returns>
        public IEnumerable<Child> GetItemsByFamilyParentLeadingId(int familyParentLeadingId)
        {
            Logger.DebugFormat("Getting children for family parent leading '{0}'", familyParentLeadingId);
            try
            {
                // As with the family query, failures during later enumeration of the sequence
                // escape this catch.
                return WrappedChildDao.GetItemsByFamilyParentLeadingId(familyParentLeadingId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The message includes the identifier, so a failure can be traced to the
                    // parent that was queried.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting children for family parent leading '{0}' failed", familyParentLeadingId), exception);
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the items by family parent second identifier.
        /// </summary>
        /// <param name="familyParentSecondId">
        /// The family parent second identifier.
        /// </param>
        /// <returns>The items by family parent second identifier.</returns>
        public IEnumerable<Child> GetItemsByFamilyParentSecondId(int familyParentSecondId)
        {
            Logger.DebugFormat("Getting children for family parent second '{0}'", familyParentSecondId);
            try
            {
                // Same wrapping as the other two queries: log the request, delegate, then log and
                // rethrow any failure.
                return WrappedChildDao.GetItemsByFamilyParentSecondId(familyParentSecondId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting children for family parent second '{0}' failed", familyParentSecondId), exception);
                }
                // Rethrown unchanged, so logging never changes what the caller sees.
                throw;
            }
        }
    }
}
