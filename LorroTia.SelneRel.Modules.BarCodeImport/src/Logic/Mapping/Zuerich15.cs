using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich up to 2015 (eCH-0119 2013/2): converted by the 2015 converter, with the notes for the canton.
    /// </summary>
    internal class Zuerich15 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new NewSelnerelDataStructureConverter().ConvertToDataStructure(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
