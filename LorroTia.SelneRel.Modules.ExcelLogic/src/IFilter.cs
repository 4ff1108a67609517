namespace LorroTia.SelneRel.Modules.ExcelLogic
{
    /// <summary>
    /// Decides which named ranges read from a workbook are kept.
    /// </summary>
    public interface IFilter
    {
        bool DoProcess(string name);
    }
}
