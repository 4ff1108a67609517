using System.Collections.ObjectModel;
using Five.Services.Knowledge.Core.Model.V1.Enums;

namespace Five.Services.Knowledge.Core.Model.V1
{
    public enum StatusCode
    {
        Success,
        Error
    }

    /// <summary>
    /// Every answer of the knowledge service carries a status; its content counts only on Success.
    /// </summary>
    public abstract class ResponseBase
    {
        public StatusCode StatusCode { get; set; }
    }

    /// <summary>
    /// A search for the canton's short name ("CH" for federal content), with texts in the UI
    /// language and content in the languages in the given order of preference.
    /// </summary>
    public abstract class SearchRequestBase
    {
        public string Canton { get; set; }

        public LanguageType UiLanguage { get; set; }

        public Collection<OrderedContentLanguage> OrderedContentLanguages { get; set; } = new Collection<OrderedContentLanguage>();
    }

    /// <summary>
    /// A content language and its rank (0 first).
    /// </summary>
    public class OrderedContentLanguage
    {
        public LanguageType LanguageType { get; set; }

        public int Sequence { get; set; }
    }

    /// <summary>
    /// A link with its description and category; lower priorities are listed first.
    /// </summary>
    public class LinkItem
    {
        public string Url { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public int Priority { get; set; }
    }
}

namespace Five.Services.Knowledge.Core.Model.V1.Enums
{
    public enum LanguageType
    {
        German,
        French,
        Italian,
        English
    }

    public enum DocumentType
    {
        Instructions,
        LeafLet,
        TaxEducationMaterial,
        InheritanceLaw
    }

    public enum LinkType
    {
        Instructions,
        InheritanceLaw,
        KnowledgeTaxes,
        Occupation
    }

    /// <summary>
    /// Whether law links concern the tax law of a canton (or the federation) or provision.
    /// </summary>
    public enum AreaType
    {
        Canton,
        Providence
    }

    /// <summary>
    /// The kinds of tax a document or law link concerns; a filter lists each kind separately.
    /// </summary>
    [System.Flags]
    public enum TaxKindType
    {
        IncomeAsset = 1,
        ProvidenceCapital = 2,
        RealEstate = 4,
        InheritanceGift = 8,
        ProfitCapital = 16,
        Providence = 32
    }
}
