using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface.ViewModel
{
    /// <summary>A variant in a dialog's list: its kind (localized) and key.</summary>
    public class VariantItemViewModel
    {
        public VariantItemViewModel(VariantBase variant)
        {
            Variant = variant;
            var kind = new VariantTypeLocalizer().GetLocalizedString(variant.VariantType);
            Description = string.IsNullOrEmpty(variant.VariantKey) ? kind : kind + " (" + variant.VariantKey + ")";
        }

        public VariantBase Variant { get; }

        public string Description { get; }
    }

    /// <summary>A worksheet function in a dialog's list: its name and description.</summary>
    public class FunctionItemViewModel
    {
        public FunctionItemViewModel(Function function)
        {
            Function = function;
            Description = function.Name + " - " + function.Description;
        }

        public Function Function { get; }

        public string Description { get; }
    }
}
