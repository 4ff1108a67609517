namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// Basisklasse für gebundene Fremdschlüssel-Inhalte
    /// </summary>
    public abstract class KnowledgeFilterValueBase
    {
        /// <summary>
        /// Name des "Knowledge"-Filters
        /// </summary>
        public KnowledgeFilterType Key { get; set; }
    }
}
