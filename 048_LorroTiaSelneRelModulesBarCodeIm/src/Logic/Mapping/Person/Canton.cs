namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Person
{
    using System;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImportecH20119 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;

    /// <summary>
    /// Person canton converter. Unlike the tax mapping version, it reads the abbreviation enum from
    /// the 0119_3 structure, so the two converters take different parameter types.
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
        public DataImport.CantonType importtaxCanton(BarCodeImportecH20119.cantonAbbreviationType cantonAbbreviationData)
        {
            switch (cantonAbbreviationData)
            {
                // Adding a canton to the 0119_3 enum needs a case here too. Without it, the new
                // value falls through to the default below.
                case BarCodeImportecH20119.cantonAbbreviationType.AG: return DataImport.CantonType.AG;
                case BarCodeImportecH20119.cantonAbbreviationType.AI: return DataImport.CantonType.AI;
                case BarCodeImportecH20119.cantonAbbreviationType.AR: return DataImport.CantonType.AR;
                case BarCodeImportecH20119.cantonAbbreviationType.BE: return DataImport.CantonType.BE;
                case BarCodeImportecH20119.cantonAbbreviationType.BL: return DataImport.CantonType.BL;
                case BarCodeImportecH20119.cantonAbbreviationType.BS: return DataImport.CantonType.BS;
                case BarCodeImportecH20119.cantonAbbreviationType.FR: return DataImport.CantonType.FR;
                case BarCodeImportecH20119.cantonAbbreviationType.GE: return DataImport.CantonType.GE;
                case BarCodeImportecH20119.cantonAbbreviationType.GL: return DataImport.CantonType.GL;
                case BarCodeImportecH20119.cantonAbbreviationType.GR: return DataImport.CantonType.GR;
                case BarCodeImportecH20119.cantonAbbreviationType.JU: return DataImport.CantonType.JU;
                case BarCodeImportecH20119.cantonAbbreviationType.LU: return DataImport.CantonType.LU;
                case BarCodeImportecH20119.cantonAbbreviationType.NE: return DataImport.CantonType.NE;
                case BarCodeImportecH20119.cantonAbbreviationType.NW: return DataImport.CantonType.NW;
                case BarCodeImportecH20119.cantonAbbreviationType.OW: return DataImport.CantonType.OW;
                case BarCodeImportecH20119.cantonAbbreviationType.SG: return DataImport.CantonType.SG;
                case BarCodeImportecH20119.cantonAbbreviationType.SH: return DataImport.CantonType.SH;
                case BarCodeImportecH20119.cantonAbbreviationType.SO: return DataImport.CantonType.SO;
                case BarCodeImportecH20119.cantonAbbreviationType.SZ: return DataImport.CantonType.SZ;
                case BarCodeImportecH20119.cantonAbbreviationType.TG: return DataImport.CantonType.TG;
                case BarCodeImportecH20119.cantonAbbreviationType.TI: return DataImport.CantonType.TI;
                case BarCodeImportecH20119.cantonAbbreviationType.UR: return DataImport.CantonType.UR;
                case BarCodeImportecH20119.cantonAbbreviationType.VD: return DataImport.CantonType.VD;
                case BarCodeImportecH20119.cantonAbbreviationType.VS: return DataImport.CantonType.VS;
                case BarCodeImportecH20119.cantonAbbreviationType.ZG: return DataImport.CantonType.ZG;
                case BarCodeImportecH20119.cantonAbbreviationType.ZH: return DataImport.CantonType.ZH;
                // Any unmatched value, including an out-of-range cast integer, becomes AG. An
                // unknown canton is therefore indistinguishable from Aargau.
                default: return DataImport.CantonType.AG;
            }
        }

        #endregion
    }
}
