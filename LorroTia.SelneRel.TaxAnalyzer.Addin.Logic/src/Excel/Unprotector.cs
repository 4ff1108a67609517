using System;
using LorroTia.EvriVia.Logging;
using NetOffice.ExcelApi;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel
{
    /// <summary>
    /// Lifts the protection (without password) of a worksheet or workbook for its lifetime and sets it again
    /// at the end. Protection with a password stays; callers check the sheet again.
    /// </summary>
    public sealed class Unprotector : IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Unprotector));

        private readonly Worksheet sheet;
        private readonly Workbook workbook;
        /// <summary>
        /// Flags are captured before unprotecting, so Dispose restores the protection that was
        /// found.
        /// </summary>
        private readonly bool contents, drawingObjects, scenarios, structure, windows;

        public Unprotector(Worksheet sheet)
        {
            this.sheet = sheet;
            contents = sheet.ProtectContents;
            drawingObjects = sheet.ProtectDrawingObjects;
            scenarios = sheet.ProtectScenarios;
            if (contents || drawingObjects || scenarios)
            {
                // Unprotect without a password; if it fails, the warning is logged and the sheet
                // stays protected.
                Try(() => sheet.Unprotect());
            }
        }

        public Unprotector(Workbook workbook)
        {
            this.workbook = workbook;
            structure = workbook.ProtectStructure;
            windows = workbook.ProtectWindows;
            if (structure || windows)
            {
                Try(() => workbook.Unprotect());
            }
        }

        public void Dispose()
        {
            if (sheet != null && (contents || drawingObjects || scenarios))
            {
                // Arguments in order: password left out, drawing objects, contents, scenarios.
                Try(() => sheet.Protect(Type.Missing, drawingObjects, contents, scenarios));
            }

            if (workbook != null && (structure || windows))
            {
                // Password left out, then structure and windows.
                Try(() => workbook.Protect(Type.Missing, structure, windows));
            }
        }

        /// <summary>
        /// Protection changes never throw from here, so Dispose cannot fail the using block.
        /// </summary>
        private static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Logger.Warn("Changing the protection failed.", ex);
            }
        }
    }
}
