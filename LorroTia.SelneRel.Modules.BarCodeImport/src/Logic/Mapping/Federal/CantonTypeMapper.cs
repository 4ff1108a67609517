using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using V4 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal
{
    /// <summary>
    /// Reads the canton abbreviation of an eCH-0119 (version 4) message as the data model's canton
    /// of the same two letters.
    /// </summary>
    internal class CantonTypeMapper
    {
        private static readonly Lazy<CantonTypeMapper> instance = new Lazy<CantonTypeMapper>(() => new CantonTypeMapper());

        private CantonTypeMapper()
        {
        }

        public static CantonTypeMapper Instance => instance.Value;

        public CantonType Convert(cantonAbbreviationType canton)
        {
            return (CantonType)Enum.Parse(typeof(CantonType), canton.ToString());
        }
    }
}
