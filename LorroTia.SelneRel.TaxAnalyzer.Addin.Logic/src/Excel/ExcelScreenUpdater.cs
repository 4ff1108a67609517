namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel
{
using LorroTia.EvriVia.Logging;

using NetOffice.ExcelApi;

using System;

/// <summary>
/// Updates Excel screens
/// </summary>
/// <seealso cref="IDisposable" />
public class ExcelScreenUpdater : IDisposable
{
    /// <summary>
    /// The logger.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExcelScreenUpdater));

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcelScreenUpdater"/> class.
    /// </summary>
    public ExcelScreenUpdater()
    {
        ExcelHandler.Instance.ActiveWorkbook.Application.ScreenUpdating = false;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        try
        {
            // Chart sheets and other non-worksheets skip the redraw, but screen updating is still
            // restored in the finally block.
            if (ExcelHandler.Instance.ActiveWorkbook.ActiveSheet is not Worksheet worksheet)
            {
                return;
            }

            // Add "temp" sheet
            Worksheet tempSheet;

            using (new Unprotector(ExcelHandler.Instance.ActiveWorkbook))
            {
                // The new sheet goes after the last sheet, so the order of existing sheets is
                // unchanged.
                tempSheet = ExcelHandler.Instance.ActiveWorkbook.Worksheets.Add(null, ExcelHandler.Instance.ActiveWorkbook.Worksheets[ExcelHandler.Instance.ActiveWorkbook.Worksheets.Count]) as Worksheet;
                worksheet.Activate();
            }

            // Excel now firing worksheet's Activate event.
            if (tempSheet != null)
            {
                using (new Unprotector(ExcelHandler.Instance.ActiveWorkbook))
                {
                    // Alerts are turned off so Excel does not ask the user to confirm deleting the
                    // sheet.
                    tempSheet.Application.DisplayAlerts = false;
                    tempSheet.Delete();
                }
            }

            worksheet.Select();
        }
        catch (Exception ex)
        {
            Logger.Error("Error on updating excel.", ex);
        }
        finally
        {
            // Always runs, so screen updating is back on even if the redraw failed.
            ExcelHandler.Instance.ActiveWorkbook.Application.ScreenUpdating = true;
            ExcelHandler.Instance.ActiveWorkbook.Application.DisplayAlerts = true;
        }
    }
}
}
