using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping
{
    using Dossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

    /// <summary>
    /// The tax returns of canton Bern (barcode file): built by the dossier factory from the values read, with the notes for Bern.
    /// </summary>
    internal class Bern : IMapper<BarcodeFile>
    {
        private readonly IScanTaxReader reader;

        public Bern(IScanTaxReader reader)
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

        public string GetUserInfoText()
        {
            return Resources.InfoBe;
        }
    }
}
