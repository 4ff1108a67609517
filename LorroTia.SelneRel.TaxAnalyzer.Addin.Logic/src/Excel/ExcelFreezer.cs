namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel
{
using NetOffice.ExcelApi.Enums;

using System;

/// <summary>
/// Turns off screen updating ect.
/// </summary>
/// <seealso cref="IDisposable" />
public class ExcelFreezer : IDisposable
{
    /// <summary>
    /// The enable events
    /// </summary>
    private readonly bool enableEvents;

    /// <summary>
    /// The screen updateing
    /// </summary>
    private readonly bool screenUpdateing;

    /// <summary>
    /// The calculation mode
    /// </summary>
    private readonly XlCalculation calculationMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcelFreezer"/> class.
    /// </summary>
    public ExcelFreezer()
    {
        // Counted first so the shared state reports frozen while the settings are being changed.
        ExcelFreezerState.Instance.AddFreezer();

        this.screenUpdateing = ExcelHandler.Instance.ActiveWorkbook.Application.ScreenUpdating;
        this.calculationMode = ExcelHandler.Instance.ActiveWorkbook.Application.Calculation;
        this.enableEvents = ExcelHandler.Instance.ActiveWorkbook.Application.EnableEvents;

        ExcelHandler.Instance.ActiveWorkbook.Application.ScreenUpdating = false;
        // Manual calculation stops each cell write from triggering a full recalculation during
        // bulk work.
        ExcelHandler.Instance.ActiveWorkbook.Application.Calculation = XlCalculation.xlCalculationManual;
        ExcelHandler.Instance.ActiveWorkbook.Application.EnableEvents = false;
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        ExcelFreezerState.Instance.RemoveFreezer();

        ExcelHandler.Instance.ActiveWorkbook.Application.ScreenUpdating = this.screenUpdateing;
        ExcelHandler.Instance.ActiveWorkbook.Application.EnableEvents = this.enableEvents;
        // Calculation is restored last, after events are back on.
        ExcelHandler.Instance.ActiveWorkbook.Application.Calculation = this.calculationMode;
    }
}
}
