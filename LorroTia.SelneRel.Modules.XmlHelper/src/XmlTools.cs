using System.Globalization;

namespace LorroTia.SelneRel.Modules.XmlHelper
{
    /// <summary>
    /// Writes values as the texts of declaration XML. Written from its caller (048's DeclarationIncomeRealEstate).
    /// </summary>
    public static class XmlTools
    {
        /// <summary>
        /// The invariant text of an amount with the given number of digits after the decimal point; null for no value.
        /// </summary>
        public static string DecimalToString(decimal? value, int additionalDigits = 2)
        {
            return value?.ToString("F" + additionalDigits, CultureInfo.InvariantCulture);
        }
    }
}
