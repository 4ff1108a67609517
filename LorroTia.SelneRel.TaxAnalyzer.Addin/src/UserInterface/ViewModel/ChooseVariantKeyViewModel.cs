using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface.ViewModel
{
    /// <summary>The key that tells a second variant of the same kind apart from the first.</summary>
    public class ChooseVariantKeyViewModel
    {
        public ChooseVariantKeyViewModel(VariantType variantType)
        {
            VariantType = variantType;
        }

        public VariantType VariantType { get; }

        public string SelectedKey { get; set; } = string.Empty;
    }
}
