/*
 * Middle level of the toggle tree: a described tax payer whose domicile list starts empty and can
 * be replaced through its public setter.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree
{
    public class ToggleTreeTaxPayer<TVariant, TTaxPayer, TDomicile>
    {
        public ToggleTreeTaxPayer(int id, string description)
        {
            Description = description;
            Domiciles = new List<ToggleTreeDomicile<TVariant, TTaxPayer, TDomicile>>();
        }

        public string Description { get; set; }
        public List<ToggleTreeDomicile<TVariant, TTaxPayer, TDomicile>> Domiciles { get; set; }
    }
}
