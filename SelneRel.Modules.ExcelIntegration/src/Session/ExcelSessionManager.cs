/*
 * Tracks the TaxExcelSession objects registered by the workbook-opening code and closes them on
 * request. A session is removed from the set when it raises TaxExcelSessionDisposed, whose handler
 * also unsubscribes from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    internal class ExcelSessionManager
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof (ExcelSessionManager));

        /// <summary>
        /// Created lazily on the first Instance access, without locking.
        /// </summary>
        private static ExcelSessionManager instance;

        /// <summary>
        /// A HashSet, so adding the same session twice neither stores it twice nor subscribes the
        /// handler twice.
        /// </summary>
        private readonly HashSet<TaxExcelSession> activeSessions = new HashSet<TaxExcelSession>();

        #region Public Properties

        public static ExcelSessionManager Instance => instance ?? (instance = new ExcelSessionManager());

        #endregion

        #region Public Methods

        public void AddSession(TaxExcelSession session)
        {
            bool added = activeSessions.Add(session);
            if (added)
            {
                session.TaxExcelSessionDisposed += SessionTaxExcelSessionDisposed;
            }
        }

        public bool CloseAllSessions()
        {
            // Works on a snapshot, so activeSessions can change during the loop, for example
            // through the disposed handler.
            var localCopy = activeSessions.ToList();

            for (int i = localCopy.Count - 1; i >= 0; i--)
            {
                TaxExcelSession session = localCopy[i];
                Logger.DebugFormat("About to close excel session '{0}'", session.Id);
                // Stops at the first session whose EnsureDataSaved returns false and reports
                // false; sessions already disposed before it stay closed.
                if (session.EnsureDataSaved(true))
                {
                    Logger.DebugFormat("Excel session '{0}' was closed", session.Id);
                    session.Dispose();
                }
                else
                {
                    Logger.DebugFormat("Excel session '{0}' was not closed", session.Id);
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Private Methods

        private void SessionTaxExcelSessionDisposed(object sender, EventArgs e)
        {
            TaxExcelSession session = (TaxExcelSession)sender;
            session.TaxExcelSessionDisposed -= SessionTaxExcelSessionDisposed;
            activeSessions.Remove(session);
        }

        #endregion
    }
}
