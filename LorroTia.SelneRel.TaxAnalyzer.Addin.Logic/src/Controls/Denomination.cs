using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>The denomination where a variant has one person only: the leading person's control with a plain label.</summary>
    internal class Denomination : DenominationLeading
    {
        protected override string GetLabelText()
        {
            return Resources.DenominationLabelText;
        }
    }
}
