namespace LorroTia.SelneRel.Modules.ExcelLogic
{
    /// <summary>
    /// Keeps every name.
    /// </summary>
    public class DummyFilter : IFilter
    {
        public bool DoProcess(string name)
        {
            return true;
        }
    }
}
