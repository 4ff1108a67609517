using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;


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
      // Every abbreviation is mapped one to one; the list must be extended whenever the
      // abbreviation enumeration gains a member.
      switch (value)
            {
                case cantonAbbreviationType.AG:
                    return CantonType.Aargau;
                case cantonAbbreviationType.AI:
                    return CantonType.AppenzellInnerrhoden;
                case cantonAbbreviationType.AR:
                    return CantonType.AppenzellAusserrhoden;
                case cantonAbbreviationType.BE:
                    return CantonType.Bern;
                case cantonAbbreviationType.BL:
                    return CantonType.BaselLandschaft;
                case cantonAbbreviationType.BS:
                    return CantonType.BaselStadt;
                case cantonAbbreviationType.FR:
                    return CantonType.Fribourg;
                case cantonAbbreviationType.GE:
                    return CantonType.Geneva;
                case cantonAbbreviationType.GL:
                    return CantonType.Glarus;
                case cantonAbbreviationType.GR:
                    return CantonType.Grisons;
                case cantonAbbreviationType.JU:
                    return CantonType.Jura;
                case cantonAbbreviationType.LU:
                    return CantonType.Lucerne;
                case cantonAbbreviationType.NE:
                    return CantonType.Neuchatel;
                case cantonAbbreviationType.NW:
                    return CantonType.Nidwalden;
                case cantonAbbreviationType.OW:
                    return CantonType.Obwalden;
                case cantonAbbreviationType.SG:
                    return CantonType.St_Gallen;
                case cantonAbbreviationType.SH:
                    return CantonType.Schaffhausen;
                case cantonAbbreviationType.SO:
                    return CantonType.Solothurn;
                case cantonAbbreviationType.SZ:
                    return CantonType.Schwyz;
                case cantonAbbreviationType.TG:
                    return CantonType.Thurgau;
                case cantonAbbreviationType.TI:
                    return CantonType.Ticino;
                case cantonAbbreviationType.UR:
                    return CantonType.Uri;
                case cantonAbbreviationType.VD:
                    return CantonType.Vaud;
                case cantonAbbreviationType.VS:
                    return CantonType.Valais;
                case cantonAbbreviationType.ZG:
                    return CantonType.Zug;
                case cantonAbbreviationType.ZH:
                    return CantonType.Zurich;
            }

            // Reached only for values outside the listed members, such as a numeric cast to the
            // enum; such values fall back to Aargau instead of failing, so a bad canton cannot be
            // told apart from a real Aargau entry.
            return CantonType.Aargau;
        }
    }
}
