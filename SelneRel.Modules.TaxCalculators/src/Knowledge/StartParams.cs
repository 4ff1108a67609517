using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Knowledge
{
    /// <summary>
    /// Parameter für Start-Modul
    /// </summary>
    public class StartParams
    {
        /// <summary>
        /// Steuerkanton
        /// </summary>
        public CantonType? Canton { get; set; }

        /// <summary>
        /// Auswahl Seitenkategorien
        /// </summary>
        public PageCategoryType PageCategories { get; set; }

        /// <summary>
        /// Fremdschlüssel-Inhalte
        /// </summary>
        public ICollection<KnowledgeFilterValueBase> FilterValues { get; set; }
    }
}
