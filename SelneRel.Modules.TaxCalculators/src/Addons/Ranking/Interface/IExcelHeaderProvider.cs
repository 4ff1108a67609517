namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface
{
    /// <summary>
    /// A view model whose grid export starts with header lines describing the calculation.
    /// </summary>
    public interface IExcelHeaderProvider
    {
        string GetExcelExportHeaderText();
    }
}
