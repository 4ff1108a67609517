using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Adds logging around dossier-scoped scenario queries on top of the generic DaoBase
    /// operations.
    /// </summary>
    public class ExcelScenarioDao : DaoBase<ExcelScenario>, IExcelScenarioDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelScenarioDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped Dao.</param>
        public ExcelScenarioDao(IExcelScenarioDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class keeps only IDao<ExcelScenario>, so this typed reference is needed for
            // GetItemsByDossierId.
            WrappedExcelScenarioDao = wrappedDao;
        }

        /// <summary>
        /// Gets or sets the wrapped excel scenario Dao.
        /// </summary>
        private IExcelScenarioDao WrappedExcelScenarioDao { get; set; }

        /// <summary>
        /// Gets the items by dossier id.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        public IEnumerable<ExcelScenario> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting excel scenarios by dossier '{0}'", dossierId);
            try
            {
                // Only exceptions from this call are logged, not failures during later enumeration
                // of the result.
                return WrappedExcelScenarioDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Getting excel scenarios for dossier '{0}' failed",
                            dossierId),
                        exception);
                }
                // Rethrown after logging, so the caller sees the same exception.
                throw;
            }
        }
    }
}
