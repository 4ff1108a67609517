namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants
{
    /// <summary>Kind of a variant (a set of combo boxes for one calculation); stored by name in the workbook's settings.</summary>
    public enum VariantType
    {
        IncomeAsset,
        InheritanceGift,
        ProfitCapital,
        ProvidenceCapital,
        RealestateGain,
        Migration,
        Language
    }
}
