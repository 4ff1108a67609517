using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich of 2018 to 2021 (eCH-0119 version 3): mapped by the 2018
    /// mapper, with the notes for the canton.
    /// </summary>
    internal class Zuerich18 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new Cantons.ZH._2018.Mapper().MapDossier(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
