/*
 * Maps a canton abbreviation from the barcode data onto the import data model's canton enum, each
 * member going to the member of the same name. The class is a singleton created lazily on the
 * first read of Instance. Its one method, importtaxCanton, holds no state, so the shared object
 * can serve any number of callers and threads. An input that matches none of the named members
 * does not raise an error; it becomes AG.
 */
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Tax
{
    using System;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImport = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure;
    using BarCodeImportecH20132 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
    using BarCodeImportecH20153 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
    using BarCodeImportecH20150 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    internal class Canton
    {
        #region fields

        /// <summary>
        /// Holds the single object; the factory runs once, on the first read of Instance, and
        /// Lazy&lt;T&gt;'s default mode keeps it to one run under concurrent reads.
        /// </summary>
        private static readonly Lazy<Canton> instance = new Lazy<Canton>(() => new Canton());

        #endregion

        #region constructors

        /// <summary>
        /// Private, so no code outside the class can create a second object.
        /// </summary>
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
        /// Each of the 26 cases matches by member name, not by underlying number. For example,
        /// cantonAbbreviationType.BE gives CantonType.BE, even if the two enums list their members
        /// in different orders.
        /// </summary>
        public DataImport.CantonType importtaxCanton(cantonAbbreviationType cantonAbbreviationData)
        {
            switch (cantonAbbreviationData)
            {
                case cantonAbbreviationType.AG: return DataImport.CantonType.AG;
                case cantonAbbreviationType.AI: return DataImport.CantonType.AI;
                case cantonAbbreviationType.AR: return DataImport.CantonType.AR;
                case cantonAbbreviationType.BE: return DataImport.CantonType.BE;
                case cantonAbbreviationType.BL: return DataImport.CantonType.BL;
                case cantonAbbreviationType.BS: return DataImport.CantonType.BS;
                case cantonAbbreviationType.FR: return DataImport.CantonType.FR;
                case cantonAbbreviationType.GE: return DataImport.CantonType.GE;
                case cantonAbbreviationType.GL: return DataImport.CantonType.GL;
                case cantonAbbreviationType.GR: return DataImport.CantonType.GR;
                case cantonAbbreviationType.JU: return DataImport.CantonType.JU;
                case cantonAbbreviationType.LU: return DataImport.CantonType.LU;
                case cantonAbbreviationType.NE: return DataImport.CantonType.NE;
                case cantonAbbreviationType.NW: return DataImport.CantonType.NW;
                case cantonAbbreviationType.OW: return DataImport.CantonType.OW;
                case cantonAbbreviationType.SG: return DataImport.CantonType.SG;
                case cantonAbbreviationType.SH: return DataImport.CantonType.SH;
                case cantonAbbreviationType.SO: return DataImport.CantonType.SO;
                case cantonAbbreviationType.SZ: return DataImport.CantonType.SZ;
                case cantonAbbreviationType.TG: return DataImport.CantonType.TG;
                case cantonAbbreviationType.TI: return DataImport.CantonType.TI;
                case cantonAbbreviationType.UR: return DataImport.CantonType.UR;
                case cantonAbbreviationType.VD: return DataImport.CantonType.VD;
                case cantonAbbreviationType.VS: return DataImport.CantonType.VS;
                case cantonAbbreviationType.ZG: return DataImport.CantonType.ZG;
                case cantonAbbreviationType.ZH: return DataImport.CantonType.ZH;
                // Only an out-of-range value, such as an integer cast to cantonAbbreviationType,
                // gets here. It maps to AG, so downstream code sees it as an ordinary AG.
                default: return DataImport.CantonType.AG;
            }
        }

        #endregion
    }
}
