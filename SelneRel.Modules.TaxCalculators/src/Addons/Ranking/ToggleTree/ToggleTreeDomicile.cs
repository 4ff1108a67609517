/*
 * Leaf record of the toggle tree. It holds display text plus the typed variant, tax payer and
 * domicile tags. The builder stores the whole object as the leaf item's Tag.
 */
namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree
{
    public class ToggleTreeDomicile<TVariant, TTaxPayer, TDomicile>
    {
        public ToggleTreeDomicile(TVariant variantTag, TTaxPayer taxPayerTag, TDomicile domicileTag, string description)
        {
            DomicileTag = domicileTag;
            Description = description;
            TaxPayerTag = taxPayerTag;
            VariantTag = variantTag;
        }

        public string Description { get; set; }
        public TDomicile DomicileTag { get; set; }
        public TVariant VariantTag { get; set; }
        public TTaxPayer TaxPayerTag { get; set; }
    }
}
