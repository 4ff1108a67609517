using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for Person
    /// </summary>
    public class PersonDao : DaoBase<Person>,
                             IPersonDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public PersonDao(IPersonDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class receives the same instance for its generic operations. This typed
            // reference serves the lookup by family.
            WrappedPersonDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IPersonDao WrappedPersonDao { get; set; }

        #endregion

        #region Implementation of IPersonDao

        /// <summary>
        /// Gets the items by family id.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Person> GetItemsByFamilyId(int familyId)
        {
            // DebugFormat defers formatting, so disabled debug output costs only the level check.
            Logger.DebugFormat("Getting persons for family '{0}'", familyId);

            // Only exceptions thrown during the call are caught. If the returned sequence is lazy,
            // failures while enumerating it go to the caller unlogged.
            try
            {
                return WrappedPersonDao.GetItemsByFamilyId(familyId);
            }
            catch (Exception ex)
            {
                // The guard avoids the string.Format cost when error logging is off.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting persons for family '{0}' failed", familyId), ex);
                }
                // A bare throw rethrows with the original stack trace, so callers see the wrapped
                // dao's failure.
                throw;
            }
        }

        #endregion
    }
}
