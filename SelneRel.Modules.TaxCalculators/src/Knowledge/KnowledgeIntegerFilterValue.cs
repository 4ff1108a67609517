namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// Wert-Typ gebundenen Fremdschlüssel-Inhalt von typ <see cref="KnowledgeFilterType.Integer" />
    /// </summary>
    public class KnowledgeIntegerFilterValue : KnowledgeFilterValueBase
    {
        /// <summary>
        /// Integer Wert
        /// </summary>
        public int? Value { get; set; }
    }
}
