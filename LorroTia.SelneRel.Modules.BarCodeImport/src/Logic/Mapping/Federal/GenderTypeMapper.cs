using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using V4 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal
{
    /// <summary>
    /// Reads the sex of an eCH-0119 (version 4) person as the version 3 converter does: 2 female,
    /// any other value male.
    /// </summary>
    internal class GenderTypeMapper
    {
        private static readonly Lazy<GenderTypeMapper> instance = new Lazy<GenderTypeMapper>(() => new GenderTypeMapper());

        private GenderTypeMapper()
        {
        }

        public static GenderTypeMapper Instance => instance.Value;

        public GenderType Convert(sexType sex)
        {
            return sex == sexType.Item2 ? GenderType.Female : GenderType.Male;
        }
    }
}
