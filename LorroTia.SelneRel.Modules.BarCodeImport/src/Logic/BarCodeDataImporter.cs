using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.DataImport;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Logic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Properties;

using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using CantonType = LorroTia.SelneRel.BusinessObjects.CantonType;
using ImportDossier = LorroTia.SelneRel.Modules.DataImport.DataModel.Dossier;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Provides methods to import tax declaration data from barcodes. The raw barcode data is read using the <see cref="TaxImportBarCodeReader"/> class.
    /// </summary>
    public static class BarCodeDataImporter
    {
        /// <summary>
        /// Gets a task to import tax declaration data from barcode strings.
        /// </summary>
        /// <exception cref="TaxBarcodeImportException">Thrown when no barcode file names are given.</exception>
        /// <param name="fileNames">List of barcode backup file names to read.</param>
        /// <param name="canton">Canton of taxation.</param>
        /// <param name="cancellationToken">Cancellation token as supplied by TPL.</param>
        /// <param name="progress">Optional object which implements <see cref="IImportProgress"/> and receives progress updates during the barcode scanning process. This can be used e.g. to show a progress bar when reading the barcodes.</param>
        /// <returns>Task to import tax declaration data from barcode data.</returns>
        public static Task<TaxReturnMapperResult> ReadDossierAsync(
            List<string> fileNames,
            CantonType canton,
            CancellationToken cancellationToken,
            IImportProgress progress = null)
        {
            // The UI culture is captured into currentCulture and the formatting culture into
            // currentUICulture. The names are crossed, but lines 140 and 141 write each value back
            // to the property it was read from, so both cultures reach the worker thread
            // unchanged.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var currentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The thread-pool thread does not inherit the caller's cultures, so they are reapplied
            // inside the task. Otherwise localized messages and number or date parsing would
            // follow the pool thread's defaults. The token only stops the task before it starts;
            // ReadDossier must observe it after that.
            Task<TaxReturnMapperResult> importTask = Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = currentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = currentUICulture;
                return ReadDossier(fileNames, canton, cancellationToken, progress);
            }, cancellationToken);
            return importTask;
        }

        /// <summary>
        /// This is the synchronous core of ReadDossierAsync and runs on the worker thread. Any
        /// exception it throws surfaces through the returned task, not at the call to
        /// ReadDossierAsync.
        /// </summary>
        internal static TaxReturnMapperResult ReadDossier(List<string> fileNames,
            CantonType canton,
            CancellationToken cancellationToken,
            IImportProgress progress = null)
        {
            // A null list and an empty list are both rejected before any reader or mapper is
            // created.
            if (fileNames == null || fileNames.Count == 0) {
                throw new TaxBarcodeImportException(Resources.MsgNoBarcodesToRead);
            }

            // The barcodes are read first because the mapper choice depends on their tax year and
            // raw data type, not only on the canton.
            BarcodeData barcodeData = new TaxImportBarCodeReader().ReadBarcode(fileNames, canton, cancellationToken, progress);

            return ReaderAndMapperFactory.Instance.GetMapper(canton, barcodeData).Read();
        }

        /// <summary>
        /// Imports the specified Dossier using the specified Validation Service and passing the additional user info html from the scanning process.
        /// </summary>
        /// <param name="dossier">Dossier to import.</param>
        /// <param name="validator">Validation service to use.</param>
        /// <param name="additionalUserInfoHtml">Additional user information gotten from the scanning process.</param>
        /// <param name="addToExistingDossier">If set to <c>true</c> add to existing dossier.</param>
        public static bool Import(ImportDossier dossier, IDossierValidator validator, string additionalUserInfoHtml, bool addToExistingDossier)
        {
            // A new DataImporter is created per call, so no state carries over between imports.
            return new DataImporter().Import(dossier, validator, additionalUserInfoHtml, addToExistingDossier);
        }
    }
}
