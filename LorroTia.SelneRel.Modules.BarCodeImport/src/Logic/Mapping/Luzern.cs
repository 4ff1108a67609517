using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.ScanTaxXml;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Lucerne (barcode file or ScanTax XML): built by the dossier factory from the values read, with the notes for Lucerne.
    /// </summary>
    internal class Luzern : IMapper<BarcodeFile>, IMapper<ScanTax>
    {
        private readonly IScanTaxReader reader;

        public Luzern(IScanTaxReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// The values come from the reader; the file passed is not read again.
        /// </summary>
        public Dossier CreateDossier(BarcodeFile dataStructure)
        {
            return new DossierFactoryBcr101(this.reader).Create(dataStructure);
        }

        /// <summary>
        /// The values come from the reader; the document passed is not read again.
        /// </summary>
        public Dossier CreateDossier(ScanTax dataStructure)
        {
            return new DossierFactoryBcr101(this.reader).Create(dataStructure);
        }

        public string GetUserInfoText()
        {
            return Resources.InfoLu;
        }
    }
}
