namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// The button the naming dialog was closed with.
    /// </summary>
    public enum ChooseNameDialogResultState
    {
        Cancel,
        DontSave,
        SaveInSelneRel,
        SaveAsExcelWorkbook,
        Override
    }
}
