/*
 * Translates a canton abbreviation from the eCH data structure into the import data model's
 * CantonType through one shared converter instance. Callers reach the converter through Instance
 * and then call ConvertCantonType. The converter holds no state, so the order of calls does not
 * matter. The mapping is a fixed switch with one case per listed abbreviation and a single
 * fallback.
 */
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Class for converting cantons.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class TaxAuthorityConverter
    {
        /// <summary>
        /// The converter
        /// </summary>
        private static readonly System.Lazy<TaxAuthorityConverter> _converter =
            new System.Lazy<TaxAuthorityConverter>(() => new TaxAuthorityConverter());

        /// <summary>
        /// Prevents a default instance of the <see cref="TaxAuthorityConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private TaxAuthorityConverter()
        {
            
        }

        /// <summary>
        /// Gets the instance of the connecter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static TaxAuthorityConverter Instance
        {
            get
            {
                // The Lazy field builds the converter on first access, not at type load. A Lazy
                // made with only a factory uses its default thread-safety mode, so concurrent
                // first reads all get the same one instance.
                return _converter.Value;
            }
        }

        /// <summary>
        /// Converts the provided value to tax authority type.
        /// </summary>
        /// <param name="value">The authority.</param>
        /// <returns>taxAuthorityType of type <see cref="DataImport.DataModel.CantonType"/></returns>
        public CantonType ConvertCantonType(cantonAbbreviationType value)
        {
      // Members are matched by name, not by their numeric value. This keeps the mapping correct
      // even if the two enums declare their members in a different order or with different
      // underlying numbers.
      switch (value)
            {
                // Each case returns the CantonType member with the same abbreviation; for example,
                // cantonAbbreviationType.ZH returns CantonType.ZH.
                case cantonAbbreviationType.AG:
                    return CantonType.AG;
                case cantonAbbreviationType.AI:
                    return CantonType.AI;
                case cantonAbbreviationType.AR:
                    return CantonType.AR;
                case cantonAbbreviationType.BE:
                    return CantonType.BE;
                case cantonAbbreviationType.BL:
                    return CantonType.BL;
                case cantonAbbreviationType.BS:
                    return CantonType.BS;
                case cantonAbbreviationType.FR:
                    return CantonType.FR;
                case cantonAbbreviationType.GE:
                    return CantonType.GE;
                case cantonAbbreviationType.GL:
                    return CantonType.GL;
                case cantonAbbreviationType.GR:
                    return CantonType.GR;
                case cantonAbbreviationType.JU:
                    return CantonType.JU;
                case cantonAbbreviationType.LU:
                    return CantonType.LU;
                case cantonAbbreviationType.NE:
                    return CantonType.NE;
                case cantonAbbreviationType.NW:
                    return CantonType.NW;
                case cantonAbbreviationType.OW:
                    return CantonType.OW;
                case cantonAbbreviationType.SG:
                    return CantonType.SG;
                case cantonAbbreviationType.SH:
                    return CantonType.SH;
                case cantonAbbreviationType.SO:
                    return CantonType.SO;
                case cantonAbbreviationType.SZ:
                    return CantonType.SZ;
                case cantonAbbreviationType.TG:
                    return CantonType.TG;
                case cantonAbbreviationType.TI:
                    return CantonType.TI;
                case cantonAbbreviationType.UR:
                    return CantonType.UR;
                case cantonAbbreviationType.VD:
                    return CantonType.VD;
                case cantonAbbreviationType.VS:
                    return CantonType.VS;
                case cantonAbbreviationType.ZG:
                    return CantonType.ZG;
                case cantonAbbreviationType.ZH:
                    return CantonType.ZH;
            }

            // A value that matches none of the cases above returns AG. An example is an integer
            // cast to cantonAbbreviationType that is not one of its named members. Callers cannot
            // tell this result apart from a real AG input.
            return CantonType.AG;
        }
    }
}
