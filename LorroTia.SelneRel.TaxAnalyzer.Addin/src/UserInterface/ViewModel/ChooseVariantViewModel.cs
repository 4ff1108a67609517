using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface.ViewModel
{
    /// <summary>Choice of one of the workbook's variants (to remove its controls).</summary>
    public class ChooseVariantViewModel
    {
        public ChooseVariantViewModel(IEnumerable<VariantBase> variants)
        {
            Variants = variants.Select(v => new VariantItemViewModel(v)).ToList();
            SelectedVariant = Variants.FirstOrDefault();
        }

        public IList<VariantItemViewModel> Variants { get; }

        public VariantItemViewModel SelectedVariant { get; set; }
    }
}
