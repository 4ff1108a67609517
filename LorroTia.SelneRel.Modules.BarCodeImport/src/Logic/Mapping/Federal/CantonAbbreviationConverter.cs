using System;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using V3 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal
{
    /// <summary>
    /// Reads the canton abbreviation of an eCH-0119 message as the data model's canton of the same
    /// two letters.
    /// </summary>
    internal class CantonAbbreviationConverter
    {
        private static readonly Lazy<CantonAbbreviationConverter> instance = new Lazy<CantonAbbreviationConverter>(() => new CantonAbbreviationConverter());

        private CantonAbbreviationConverter()
        {
        }

        public static CantonAbbreviationConverter Instance => instance.Value;

        public CantonType Convert(cantonAbbreviationType canton)
        {
            return (CantonType)Enum.Parse(typeof(CantonType), canton.ToString());
        }
    }
}
