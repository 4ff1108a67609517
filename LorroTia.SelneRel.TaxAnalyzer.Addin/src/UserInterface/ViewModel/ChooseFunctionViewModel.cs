using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface.ViewModel
{
    /// <summary>Choice of a worksheet function to insert, and of the variant whose cells fill its arguments.</summary>
    public class ChooseFunctionViewModel
    {
        public ChooseFunctionViewModel(IEnumerable<Function> functions, IEnumerable<VariantBase> variants)
        {
            Functions = functions.Where(f => !f.IsHidden).OrderBy(f => f.Name).Select(f => new FunctionItemViewModel(f)).ToList();
            Variants = variants.Select(v => new VariantItemViewModel(v)).ToList();
            SelectedFunction = Functions.FirstOrDefault();
            SelectedVariant = Variants.FirstOrDefault();
        }

        public IList<FunctionItemViewModel> Functions { get; }

        public IList<VariantItemViewModel> Variants { get; }

        public FunctionItemViewModel SelectedFunction { get; set; }

        public VariantItemViewModel SelectedVariant { get; set; }
    }
}
