/*
 * Maps a sex code from the barcode data to the import model's gender value, through a lazily
 * created singleton reached via Instance. Item1 maps to Male and Item2 to Female. Every other
 * value also maps to Male, so the method never throws.
 */
using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Tax
{
    using System;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImport = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure;
    using BarCodeImportecH20132 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
    using BarCodeImportecH20153 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
    using BarCodeImportecH20150 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    internal class Sex
    {
        #region fields

        /// <summary>
        /// Created once, when Instance is first read.
        /// </summary>
        private static readonly Lazy<Sex> instance = new Lazy<Sex>(() => new Sex());

        #endregion

        #region constructors

        private Sex()
        {
        }

        #endregion

        #region properties

        public static Sex Instance
        {
            get
            {
                return instance.Value;
            }
        }

        #endregion

        #region methods

        public DataImport.GenderType importsex(sexType sexData)
        {
            switch (sexData)
            {
                case sexType.Item1:
                    return DataImport.GenderType.Male;
                case sexType.Item2:
                    return DataImport.GenderType.Female;
            }

            // Used for any value that is neither Item1 nor Item2, such as a cast integer. It gives
            // Male, so such input looks the same as Item1 to the caller.
            return DataImport.GenderType.Male;
        }

        #endregion
    }
}
