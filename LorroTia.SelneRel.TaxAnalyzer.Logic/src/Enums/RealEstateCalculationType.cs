namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Enums
{
    /// <summary>What a real estate tax function returns (worksheet codes: 1 tax amount, 2 tax rate).</summary>
    public enum RealEstateCalculationType
    {
        TaxAmount = 1,
        TaxRate = 2
    }
}
