/*
 * Gives each CantonType member its display text for the EnumLocalizer<CantonType> base class by
 * switching on the value inside the GetLocalizedEnumString override. Each of the 26 listed codes
 * returns the Resources property named CantonEnum followed by the same code, so AG reads
 * CantonEnumAG. Values outside those cases get null. The class keeps no state, so it needs no
 * setup before being called.
 */
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Properties;

namespace LorroTia.SelneRel.BusinessObjects.Localization {
    public class CantonTypeLocalizer : EnumLocalizer<CantonType> {

        /// <summary>
        /// Codes are paired with Resources properties by name only. A new CantonType member needs
        /// both a case here and a CantonEnum resource, otherwise it falls to the default.
        /// </summary>
        protected override string GetLocalizedEnumString(CantonType value) {
            switch (value) {
                case CantonType.AG:
                    return Resources.CantonEnumAG;
                case CantonType.AI:
                    return Resources.CantonEnumAI;
                case CantonType.AR:
                    return Resources.CantonEnumAR;
                case CantonType.BE:
                    return Resources.CantonEnumBE;
                case CantonType.BL:
                    return Resources.CantonEnumBL;
                case CantonType.BS:
                    return Resources.CantonEnumBS;
                case CantonType.FR:
                    return Resources.CantonEnumFR;
                case CantonType.GE:
                    return Resources.CantonEnumGE;
                case CantonType.GL:
                    return Resources.CantonEnumGL;
                case CantonType.GR:
                    return Resources.CantonEnumGR;
                case CantonType.JU:
                    return Resources.CantonEnumJU;
                case CantonType.LU:
                    return Resources.CantonEnumLU;
                case CantonType.NE:
                    return Resources.CantonEnumNE;
                case CantonType.NW:
                    return Resources.CantonEnumNW;
                case CantonType.OW:
                    return Resources.CantonEnumOW;
                case CantonType.SG:
                    return Resources.CantonEnumSG;
                case CantonType.SH:
                    return Resources.CantonEnumSH;
                case CantonType.SO:
                    return Resources.CantonEnumSO;
                case CantonType.SZ:
                    return Resources.CantonEnumSZ;
                case CantonType.TI:
                    return Resources.CantonEnumTI;
                // TG follows TI here, out of alphabetical order; this has no effect, because
                // switch cases are matched by value rather than position.
                case CantonType.TG:
                    return Resources.CantonEnumTG;
                case CantonType.UR:
                    return Resources.CantonEnumUR;
                case CantonType.VD:
                    return Resources.CantonEnumVD;
                case CantonType.VS:
                    return Resources.CantonEnumVS;
                case CantonType.ZG:
                    return Resources.CantonEnumZG;
                case CantonType.ZH:
                    return Resources.CantonEnumZH;
                // Unlisted values, such as a number cast to CantonType that names none of these
                // members, return null instead of raising an error.
                default:
                    return null;
            }
        }
    }
}
