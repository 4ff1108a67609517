using System.Xml.Linq;

namespace VelbeVik
{
    /// <summary>
    /// Language suffix of the canton names in the tax data ("bez.DE", "bez.FR", "bez.IT").
    /// </summary>
    public enum Language
    {
        DE,
        FR,
        IT
    }

    /// <summary>
    /// Canton abbreviations (attribute "abk" of a canton).
    /// </summary>
    public enum EnmCanton
    {
        AG, AI, AR, BE, BL, BS, FR, GE, GL, GR, JU, LU, NE, NW, OW, SG, SH, SO, SZ, TG, TI, UR, VD, VS, ZG, ZH
    }

    public partial class TaxCalculator
    {
        /// <summary>
        /// A "Kanton" element names a canton unless it says isKanton="false" (the federation).
        /// </summary>
        private bool IsCantonValid(XElement xCanton)
        {
            return (bool?)xCanton.Attribute(IsCantonAttributeName) ?? true;
        }
    }
}
