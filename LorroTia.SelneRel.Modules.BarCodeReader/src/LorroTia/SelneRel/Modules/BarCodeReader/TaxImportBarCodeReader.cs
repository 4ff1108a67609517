namespace LorroTia.SelneRel.Modules.BarCodeReader
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	using LorroTia.EvriVia.Logging;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
	using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

	/// <summary>
	/// A class for reading barcodes from tax forms
	/// </summary>
	public class TaxImportBarCodeReader
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Reads from barcode asynchronous.
		/// </summary>
		/// <param name="fileNames">The file names.</param>
		/// <param name="canton">The canton.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <param name="progress">The progress.</param>
		public System.Threading.Tasks.Task<BarcodeData> ReadBarcodeAsync(List<String> fileNames, CantonType canton, System.Threading.CancellationToken cancellationToken, IImportProgress progress = null)
		{
			// The token is passed both to StartNew and into the work, so cancellation before the
			// task starts skips it and cancellation during it surfaces as
			// OperationCanceledException.
			return System.Threading.Tasks.Task.Factory.StartNew(() => this.ReadBarcode(fileNames, canton, cancellationToken, progress), cancellationToken);
		}

		/// <summary>
		/// Method to read barcode data.
		/// </summary>
		/// <param name="fileNames">Name of the file(s).</param>
		/// <param name="canton">The canton.</param>
		/// <param name="progress">The progress.</param>
		/// <returns>
		/// The barcode data
		/// </returns>
		public BarcodeData ReadBarcode(List<String> fileNames, CantonType canton, IImportProgress progress = null)
		{
			// Synchronous overload that can never be cancelled.
			return this.ReadBarcode(fileNames, canton, System.Threading.CancellationToken.None, progress);
		}

		/// <summary>
		/// Method to read barcode data asynchronous.
		/// </summary>
		/// <param name="fileNames">Name of the file(s).</param>
		/// <param name="canton">The canton.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <param name="progress">The progress.</param>
		/// <returns>
		/// The barcode data
		/// </returns>
		public BarcodeData ReadBarcode(List<String> fileNames, CantonType canton, System.Threading.CancellationToken cancellationToken, IImportProgress progress = null)
		{
			if (fileNames == null)
			{
				throw new ArgumentNullException("fileNames");
			}

			// An empty list is a user-level error with its own message, unlike null, which is a
			// programming error.
			if (fileNames.Count == 0)
			{
				throw new InvalidTaxBarcodeException(Resources.NoBarcodesToReadMessage);
			}

			// Aggregate without a seed needs at least one element, which is why this comes after
			// the empty check.
			log.DebugFormat("Reading barcode from file '{0}' using canton '{1}'", fileNames.Aggregate((a, b) => a + ", " + b), canton);

			try
			{
				// Throw exception if async operation was cancelled.
				cancellationToken.ThrowIfCancellationRequested();
				// The factory returns null for any canton without a dedicated reader, so null is
				// turned into a typed exception rather than a NullReferenceException later.
				BarcodeReaderBase reader = CantonReaderFactory.CreateReader(canton);
				if (reader == null)
				{
					throw new TaxBarcodeCantonNotImplementedException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.CantonNotImplementedMessage, canton));
				}

				return reader.ReadBarcodes(fileNames, cancellationToken, progress);
			}
			catch (OperationCanceledException)
			{
				// Cancellation is rethrown without logging so that a user abort is not recorded as
				// a failure.
				throw;
			}
			catch (Exception ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error(String.Format("Reading barcode from file '{0}' using canton '{1}' failed", fileNames.Aggregate((a, b) => a + ", " + b), canton), ex);
				}

				// Everything else is logged with the file list and rethrown unchanged, keeping its
				// original type and stack.
				throw;
			}
		}
	}
}
