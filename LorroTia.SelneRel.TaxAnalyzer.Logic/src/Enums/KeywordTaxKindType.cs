namespace LorroTia.SelneRel.TaxAnalyzer.Logic.Enums
{
    /// <summary>The tax calculation (variant) a keyword belongs to.</summary>
    public enum KeywordTaxKindType
    {
        IncomeAsset,
        InheritanceGift,
        ProfitCapital,
        ProvidenceCapital,
        RealestateGain
    }
}
