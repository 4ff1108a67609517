using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich of 2016 (eCH-0119 2015/3): imported by the 2016 importer, with the notes for the canton.
    /// </summary>
    internal class Zuerich16 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new BarCodeImportV15().ImportBarCode(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
