using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Solothurn (barcode file): built by the dossier factory from the file's values, with the notes for Solothurn.
    /// </summary>
    internal class Solothurn : IMapper<BarcodeFile>
    {
        public Dossier CreateDossier(BarcodeFile dataStructure)
        {
            return new DossierFactoryBcr101(new BarcodeFileData(dataStructure)).Create(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoSo;
        }
    }
}
