namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// The filters a start parameter can preset: the tax year and the calculator.
    /// </summary>
    public enum KnowledgeFilterType
    {
        Year,
        Calculator
    }
}
