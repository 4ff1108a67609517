using System;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// Wert-Typ gebundenen Fremdschlüssel-Inhalt von typ <see cref="KnowledgeFilterType.Enum" />
    /// </summary>
    public class KnowledgeEnumFilterValue : KnowledgeFilterValueBase
    {
        /// <summary>
        /// Enumwert
        /// </summary>
        public Enum Value { get; set; }
    }
}
