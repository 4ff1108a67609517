using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Adds logging around scenario-scoped value queries, both full items and ids only.
    /// </summary>
    public class ExcelValueDao : DaoBase<ExcelValue>, IExcelValueDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelValueDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped Dao.</param>
        public ExcelValueDao(IExcelValueDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class keeps only IDao<ExcelValue>, so this typed reference is needed for
            // the scenario queries.
            WrappedExcelValueDao = wrappedDao;
        }

        /// <summary>
        /// Gets or sets the wrapped excel value dao
        /// </summary>
        private IExcelValueDao WrappedExcelValueDao { get; set; }

        /// <summary>
        /// Gets the items by excel scenario id.
        /// </summary>
        /// <param name="excelScenarioId">The excel scenario id.</param>
        public IEnumerable<ExcelValue> GetItemsByExcelScenarioId(int excelScenarioId)
        {
            Logger.DebugFormat("Getting excel values by scanario id '{0}'", excelScenarioId);
            try
            {
                // Failures that occur while a deferred result is enumerated later are not logged
                // here.
                return WrappedExcelValueDao.GetItemsByExcelScenarioId(excelScenarioId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting excel values for scenario '{0}' failed", excelScenarioId), exception);
                }
                throw;
            }
        }

        /// <summary>
        /// Gets the items by excel scenario id.
        /// </summary>
        /// <param name="excelScenarioId">The excel scenario id.</param>
        public IList<int> GetItemsIdsByExcelScenarioId(int excelScenarioId)
        {
            Logger.DebugFormat("Getting excel value ids by scanario id '{0}'", excelScenarioId);
            try
            {
                // This call returns only ids, which fits callers that need the ids but not the
                // full values, for example for DeleteItems.
                return WrappedExcelValueDao.GetItemsIdsByExcelScenarioId(excelScenarioId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting excel value ids for scenario '{0}' failed", excelScenarioId), exception);
                }
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
    }
}
