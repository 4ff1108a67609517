using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich from 2023 (eCH-0119 version 4): mapped by the 2023 mapper,
    /// with the notes for the canton.
    /// </summary>
    internal class Zuerich23 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new Cantons.ZH._2023.Mapper().Map(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
