namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Tax
{
    using System;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImport = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure;
    using BarCodeImportecH20132 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
    using BarCodeImportecH20153 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
    using BarCodeImportecH20150 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    /// <summary>
    /// Shared converter from a canton abbreviation in the 0119_4 barcode structure to the import
    /// canton. It holds no state, so one instance serves every caller.
    /// </summary>
    internal class Canton
    {
        #region fields

        private static readonly Lazy<Canton> instance = new Lazy<Canton>(() => new Canton());

        #endregion

        #region constructors

        private Canton()
        {
        }

        #endregion

        #region properties

        public static Canton Instance
        {
            get
            {
                return instance.Value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Each abbreviation maps to the import member with the same name. Both enums must keep
        /// matching member names for this switch to stay correct.
        /// </summary>
        public DataImport.CantonType importtaxCanton(BarCodeImportecH20150.cantonAbbreviationType cantonAbbreviationData)
        {
            switch (cantonAbbreviationData)
            {
                // Adding a canton to the source enum needs a case here too. Without it, the new
                // value falls through to the default below.
                case BarCodeImportecH20150.cantonAbbreviationType.AG: return DataImport.CantonType.AG;
                case BarCodeImportecH20150.cantonAbbreviationType.AI: return DataImport.CantonType.AI;
                case BarCodeImportecH20150.cantonAbbreviationType.AR: return DataImport.CantonType.AR;
                case BarCodeImportecH20150.cantonAbbreviationType.BE: return DataImport.CantonType.BE;
                case BarCodeImportecH20150.cantonAbbreviationType.BL: return DataImport.CantonType.BL;
                case BarCodeImportecH20150.cantonAbbreviationType.BS: return DataImport.CantonType.BS;
                case BarCodeImportecH20150.cantonAbbreviationType.FR: return DataImport.CantonType.FR;
                case BarCodeImportecH20150.cantonAbbreviationType.GE: return DataImport.CantonType.GE;
                case BarCodeImportecH20150.cantonAbbreviationType.GL: return DataImport.CantonType.GL;
                case BarCodeImportecH20150.cantonAbbreviationType.GR: return DataImport.CantonType.GR;
                case BarCodeImportecH20150.cantonAbbreviationType.JU: return DataImport.CantonType.JU;
                case BarCodeImportecH20150.cantonAbbreviationType.LU: return DataImport.CantonType.LU;
                case BarCodeImportecH20150.cantonAbbreviationType.NE: return DataImport.CantonType.NE;
                case BarCodeImportecH20150.cantonAbbreviationType.NW: return DataImport.CantonType.NW;
                case BarCodeImportecH20150.cantonAbbreviationType.OW: return DataImport.CantonType.OW;
                case BarCodeImportecH20150.cantonAbbreviationType.SG: return DataImport.CantonType.SG;
                case BarCodeImportecH20150.cantonAbbreviationType.SH: return DataImport.CantonType.SH;
                case BarCodeImportecH20150.cantonAbbreviationType.SO: return DataImport.CantonType.SO;
                case BarCodeImportecH20150.cantonAbbreviationType.SZ: return DataImport.CantonType.SZ;
                case BarCodeImportecH20150.cantonAbbreviationType.TG: return DataImport.CantonType.TG;
                case BarCodeImportecH20150.cantonAbbreviationType.TI: return DataImport.CantonType.TI;
                case BarCodeImportecH20150.cantonAbbreviationType.UR: return DataImport.CantonType.UR;
                case BarCodeImportecH20150.cantonAbbreviationType.VD: return DataImport.CantonType.VD;
                case BarCodeImportecH20150.cantonAbbreviationType.VS: return DataImport.CantonType.VS;
                case BarCodeImportecH20150.cantonAbbreviationType.ZG: return DataImport.CantonType.ZG;
                case BarCodeImportecH20150.cantonAbbreviationType.ZH: return DataImport.CantonType.ZH;
                // Any unmatched value, including an out-of-range cast integer, becomes AG. An
                // unknown canton is therefore indistinguishable from Aargau.
                default: return DataImport.CantonType.AG;
            }
        }

        #endregion
    }
}
