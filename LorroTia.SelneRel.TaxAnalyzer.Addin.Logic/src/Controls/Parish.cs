using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Properties;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Controls
{
    /// <summary>
    /// Representiert die Umsetzung des IVariant-Controls für Parish führende Person
    /// </summary>
    internal class Parish : ParishLeading
    {   
        /// <summary>
        /// Gibt den Benutzerschnittstellentext an, welcher durch das Label angezeigt wird.
        /// </summary>
        protected override string GetLabelText()
        {
            // Only the label differs; cell name, kind and list logic all come from ParishLeading.
            return Resources.ParishLabelText;
        }
    }
}
