/*
 * Top level of the toggle tree: a described variant with an untyped object tag. Its tax payer list
 * starts empty and is filled in place, because the list reference has a private setter.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree
{
    public class ToggleTreeVariant<TVariant, TTaxPayer, TDomicile>
    {
        public ToggleTreeVariant(object variant, string description)
        {
            VariantTag = variant;
            Description = description;
            TaxPayers = new List<ToggleTreeTaxPayer<TVariant, TTaxPayer, TDomicile>>();
        }

        public string Description { get; set; }
        public object VariantTag { get; set; }
        public IList<ToggleTreeTaxPayer<TVariant, TTaxPayer, TDomicile>> TaxPayers { get; private set; }
    }
}
