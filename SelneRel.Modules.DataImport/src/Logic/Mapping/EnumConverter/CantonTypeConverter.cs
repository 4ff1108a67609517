/*
 * Converts canton codes between the import data model's CantonType and the business objects'
 * CantonType, and also parses a two-letter code string into the import model's CantonType. All
 * three conversions are switches that pair members by identical name or by exact code text, so
 * adding a canton means adding a case to each of them. A shared Instance, created on first use,
 * exposes them. The two enum directions are protected overrides of EnumConverter, while the string
 * parser is public and can be called directly. Every conversion returns false on a miss and writes
 * the target enum's zero default rather than a named fallback.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter
{
    public class CantonTypeConverter  : EnumConverter<BusinessObjects.CantonType, DataModel.CantonType>
    {
        /// <summary>
        /// Cached shared converter; null until Instance is first read.
        /// </summary>
        private static CantonTypeConverter instance;

        /// <summary>
        /// Private, so Instance is the only source of a converter object.
        /// </summary>
        private CantonTypeConverter()
        {
        }

        public static CantonTypeConverter Instance
        {
            // Builds the converter on the first read and hands back the same object afterwards.
            get { return instance ?? (instance = new CantonTypeConverter()); }
        }

        /// <summary>
        /// Maps an import-model canton to the business-object member of the same name. temp remains
        /// null only when the value matches none of the listed codes, such as an undefined integer
        /// cast to the enum.
        /// </summary>
        protected override bool TryConvertValue(DataModel.CantonType value, out BusinessObjects.CantonType convertedValue)
        {
            BusinessObjects.CantonType? temp = null;
            // Cases pair members by name, not by numeric value, so the two enums may order or
            // number their cantons differently without breaking the mapping.
            switch (value)
            {
                // Each case maps one code. The string parser further down uses the same codes as
                // literal text, so keep the three switches aligned.
                case DataModel.CantonType.AG:
                    temp = BusinessObjects.CantonType.AG;
                    break;


                case DataModel.CantonType.AI:
                    temp = BusinessObjects.CantonType.AI;
                    break;


                case DataModel.CantonType.AR:
                    temp = BusinessObjects.CantonType.AR;
                    break;


                case DataModel.CantonType.BE:
                    temp = BusinessObjects.CantonType.BE;
                    break;


                case DataModel.CantonType.BL:
                    temp = BusinessObjects.CantonType.BL;
                    break;


                case DataModel.CantonType.BS:
                    temp = BusinessObjects.CantonType.BS;
                    break;

                case DataModel.CantonType.FR:
                    temp = BusinessObjects.CantonType.FR;
                    break;

                case DataModel.CantonType.GE:
                    temp = BusinessObjects.CantonType.GE;
                    break;

                case DataModel.CantonType.GL:
                    temp = BusinessObjects.CantonType.GL;
                    break;

                case DataModel.CantonType.GR:
                    temp = BusinessObjects.CantonType.GR;
                    break;

                case DataModel.CantonType.JU:
                    temp = BusinessObjects.CantonType.JU;
                    break;

                case DataModel.CantonType.LU:
                    temp = BusinessObjects.CantonType.LU;
                    break;

                case DataModel.CantonType.NE:
                    temp = BusinessObjects.CantonType.NE;
                    break;

                case DataModel.CantonType.NW:
                    temp = BusinessObjects.CantonType.NW;
                    break;

                case DataModel.CantonType.OW:
                    temp = BusinessObjects.CantonType.OW;
                    break;

                case DataModel.CantonType.SG:
                    temp = BusinessObjects.CantonType.SG;
                    break;

                case DataModel.CantonType.SH:
                    temp = BusinessObjects.CantonType.SH;
                    break;

                case DataModel.CantonType.SO:
                    temp = BusinessObjects.CantonType.SO;
                    break;

                case DataModel.CantonType.SZ:
                    temp = BusinessObjects.CantonType.SZ;
                    break;

                case DataModel.CantonType.TG:
                    temp = BusinessObjects.CantonType.TG;
                    break;

                case DataModel.CantonType.TI:
                    temp = BusinessObjects.CantonType.TI;
                    break;

                case DataModel.CantonType.UR:
                    temp = BusinessObjects.CantonType.UR;
                    break;

                case DataModel.CantonType.VD:
                    temp = BusinessObjects.CantonType.VD;
                    break;

                case DataModel.CantonType.VS:
                    temp = BusinessObjects.CantonType.VS;
                    break;

                case DataModel.CantonType.ZG:
                    temp = BusinessObjects.CantonType.ZG;
                    break;

                case DataModel.CantonType.ZH:
                    temp = BusinessObjects.CantonType.ZH;
                    break;
            }

            // A miss yields default(BusinessObjects.CantonType), the enum's zero value, together
            // with false. Detect failure from the returned bool, not from convertedValue.
            convertedValue = temp.GetValueOrDefault();
            return temp != null;
        }

        /// <summary>
        /// Reverse direction with the same name-for-name pairs. Keep its cases in step with the
        /// method above so that a round trip returns the starting canton.
        /// </summary>
        protected override bool TryConvertValue(BusinessObjects.CantonType value, out DataModel.CantonType convertedValue)
        {
            DataModel.CantonType? temp = null;
            // Any business-object value not listed below leaves temp null.
            switch (value)
            {
                case BusinessObjects.CantonType.AG:
                    temp = DataModel.CantonType.AG;
                    break;


                case BusinessObjects.CantonType.AI:
                    temp = DataModel.CantonType.AI;
                    break;


                case BusinessObjects.CantonType.AR:
                    temp = DataModel.CantonType.AR;
                    break;


                case BusinessObjects.CantonType.BE:
                    temp = DataModel.CantonType.BE;
                    break;


                case BusinessObjects.CantonType.BL:
                    temp = DataModel.CantonType.BL;
                    break;


                case BusinessObjects.CantonType.BS:
                    temp = DataModel.CantonType.BS;
                    break;

                case BusinessObjects.CantonType.FR:
                    temp = DataModel.CantonType.FR;
                    break;

                case BusinessObjects.CantonType.GE:
                    temp = DataModel.CantonType.GE;
                    break;

                case BusinessObjects.CantonType.GL:
                    temp = DataModel.CantonType.GL;
                    break;

                case BusinessObjects.CantonType.GR:
                    temp = DataModel.CantonType.GR;
                    break;

                case BusinessObjects.CantonType.JU:
                    temp = DataModel.CantonType.JU;
                    break;

                case BusinessObjects.CantonType.LU:
                    temp = DataModel.CantonType.LU;
                    break;

                case BusinessObjects.CantonType.NE:
                    temp = DataModel.CantonType.NE;
                    break;

                case BusinessObjects.CantonType.NW:
                    temp = DataModel.CantonType.NW;
                    break;

                case BusinessObjects.CantonType.OW:
                    temp = DataModel.CantonType.OW;
                    break;

                case BusinessObjects.CantonType.SG:
                    temp = DataModel.CantonType.SG;
                    break;

                case BusinessObjects.CantonType.SH:
                    temp = DataModel.CantonType.SH;
                    break;

                case BusinessObjects.CantonType.SO:
                    temp = DataModel.CantonType.SO;
                    break;

                case BusinessObjects.CantonType.SZ:
                    temp = DataModel.CantonType.SZ;
                    break;

                case BusinessObjects.CantonType.TG:
                    temp = DataModel.CantonType.TG;
                    break;

                case BusinessObjects.CantonType.TI:
                    temp = DataModel.CantonType.TI;
                    break;

                case BusinessObjects.CantonType.UR:
                    temp = DataModel.CantonType.UR;
                    break;

                case BusinessObjects.CantonType.VD:
                    temp = DataModel.CantonType.VD;
                    break;

                case BusinessObjects.CantonType.VS:
                    temp = DataModel.CantonType.VS;
                    break;

                case BusinessObjects.CantonType.ZG:
                    temp = DataModel.CantonType.ZG;
                    break;

                case BusinessObjects.CantonType.ZH:
                    temp = DataModel.CantonType.ZH;
                    break;
            }

            // Same failure rule as the other direction: the zero default plus false.
            convertedValue = temp.GetValueOrDefault();
            return temp != null;
        }

        /// <summary>
        /// Parses a canton code from text into the import model's enum. Matching is exact and
        /// case-sensitive, because a C# switch on a string compares ordinally. For example, "ZH"
        /// gives ZH and true, while "zh", " ZH" or a full canton name match nothing. A null string
        /// also matches no case and returns false without throwing.
        /// </summary>
        public bool TryConvertValue(string value, out DataModel.CantonType? convertedValue)
        {
            // Stays null unless one of the codes below matches exactly.
            DataModel.CantonType? temp = null;
            // No trimming or case folding happens here. Normalise the input first if it may carry
            // spaces or lower-case letters.
            switch (value)
            {
                // Case labels are the literal two-letter code texts, the same names as the enum
                // members they produce.
                case "AG":
                    temp = DataModel.CantonType.AG;
                    break;


                case "AI":
                    temp = DataModel.CantonType.AI;
                    break;


                case "AR":
                    temp = DataModel.CantonType.AR;
                    break;


                case "BE":
                    temp = DataModel.CantonType.BE;
                    break;


                case "BL":
                    temp = DataModel.CantonType.BL;
                    break;


                case "BS":
                    temp = DataModel.CantonType.BS;
                    break;

                case "FR":
                    temp = DataModel.CantonType.FR;
                    break;

                case "GE":
                    temp = DataModel.CantonType.GE;
                    break;

                case "GL":
                    temp = DataModel.CantonType.GL;
                    break;

                case "GR":
                    temp = DataModel.CantonType.GR;
                    break;

                case "JU":
                    temp = DataModel.CantonType.JU;
                    break;

                case "LU":
                    temp = DataModel.CantonType.LU;
                    break;

                case "NE":
                    temp = DataModel.CantonType.NE;
                    break;

                case "NW":
                    temp = DataModel.CantonType.NW;
                    break;

                case "OW":
                    temp = DataModel.CantonType.OW;
                    break;

                case "SG":
                    temp = DataModel.CantonType.SG;
                    break;

                case "SH":
                    temp = DataModel.CantonType.SH;
                    break;

                case "SO":
                    temp = DataModel.CantonType.SO;
                    break;

                case "SZ":
                    temp = DataModel.CantonType.SZ;
                    break;

                case "TG":
                    temp = DataModel.CantonType.TG;
                    break;

                case "TI":
                    temp = DataModel.CantonType.TI;
                    break;

                case "UR":
                    temp = DataModel.CantonType.UR;
                    break;

                case "VD":
                    temp = DataModel.CantonType.VD;
                    break;

                case "VS":
                    temp = DataModel.CantonType.VS;
                    break;

                case "ZG":
                    temp = DataModel.CantonType.ZG;
                    break;

                // Last listed code. Any text not listed above falls through the switch and leaves
                // temp null.
                case "ZH":
                    temp = DataModel.CantonType.ZH;
                    break;
            }

            // GetValueOrDefault returns a non-nullable enum, so convertedValue always holds a
            // value, even on a miss, where it is the enum's zero value. Test the returned bool
            // rather than convertedValue.HasValue.
            convertedValue = temp.GetValueOrDefault();
            // True only when a code matched; this bool is the sole success signal.
            return temp != null;
        }
    }
}
