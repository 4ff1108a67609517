using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Import filter for scanned tax returns (a PDF or an image of the barcode page): the program's
    /// Open asks the canton of taxation, reads the barcodes into a dossier through
    /// <see cref="BarCodeDataImporter"/> and imports it through the user-guided validator. 016's
    /// data-import module registers it.
    /// </summary>
    public class ScanFileImportFilter : IImportFilter
    {
        private const string FILE_FILTER = "*.pdf;*.png;*.tif;*.tiff;*.jpg";

        private readonly Func<CantonType?> askCanton;
        private readonly Func<string, IDossierValidator> createValidator;

        /// <param name="askCanton">Asks the user the canton of taxation; null when the user cancels.</param>
        public ScanFileImportFilter(Func<CantonType?> askCanton) : this(askCanton, fileName => new UserGuidedValidator(fileName))
        {
        }

        internal ScanFileImportFilter(Func<CantonType?> askCanton, Func<string, IDossierValidator> createValidator)
        {
            this.askCanton = askCanton;
            this.createValidator = createValidator;
        }

        public string FileFilter
        {
            get { return FILE_FILTER; }
        }

        public string FilterName
        {
            get { return Resources.ScanFilterName; }
        }

        public bool CanHandleFile(string fileName)
        {
            return FILE_FILTER.Split(';').Any(pattern => string.Equals(Path.GetExtension(fileName), pattern.TrimStart('*'), StringComparison.OrdinalIgnoreCase));
        }

        public void LoadData(string fileName)
        {
            CantonType? canton = this.askCanton();
            if (canton == null)
            {
                return;
            }

            TaxReturnMapperResult result = BarCodeDataImporter.ReadDossier(new List<string> { fileName }, canton.Value, CancellationToken.None);
            BarCodeDataImporter.Import(result.Dossier, this.createValidator(fileName), result.UserInfoHtml, false);
        }
    }
}
