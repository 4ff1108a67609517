using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using message = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.message;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Zurich of 2022 (eCH-0119 version 4): read by the 2022 barcode
    /// reader, with the notes for the canton.
    /// </summary>
    internal class Zuerich22 : IMapper<message>
    {
        public Dossier CreateDossier(message dataStructure)
        {
            return new BolBoleroDataImportReaderBcz().GetDossier(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoZh;
        }
    }
}
