using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich of 2017 (eCH-0119 2015/3): mapped by the 2017 mapper, with the notes for the canton.
    /// </summary>
    internal class Zuerich17 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new Cantons.ZH._2017.MappingDossier().Map(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
