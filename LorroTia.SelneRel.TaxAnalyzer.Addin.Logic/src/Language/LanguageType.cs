namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language
{
    /// <summary>Languages of the add-in: the creator language of templates and the user language.</summary>
    public enum LanguageType
    {
        German,
        French,
        Italian,
        English
    }
}
