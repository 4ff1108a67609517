using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

using Bytescout.BarCodeReader;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

/// <summary>
/// A class for reading images
/// </summary>
internal abstract partial class BarcodeReaderBase
{
	private const String PdfExtension = ".pdf";

	private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	/// <summary>
	/// Gets the barcode types which this tax report type supports
	/// </summary>
	/// <returns>The barcode types</returns>
	protected abstract BarcodeFormats GetBarCodeType();

	/// <summary>
	/// Extracts the barcode data.
	/// </summary>
	/// <param name="rawBarcodeDatas">The raw barcode datas.</param>
	/// <returns>The barcode data</returns>
	protected abstract BarcodeData ExtractBarcodeData(IList<String> rawBarcodeDatas);

	/// <summary>
	/// Reads the barcode from the given file name
	/// </summary>
	/// <param name="fileNames">file names to read from</param>
	/// <param name="cancellationToken">cancellation token for long running process</param>
	/// <param name="progress">Progress object to increase progress</param>
	/// <returns>
	/// The barcode data
	/// </returns>
	public virtual BarcodeData ReadBarcodes(IList<String> fileNames, CancellationToken cancellationToken, IImportProgress progress = null)
	{
		var barcodeType = this.GetBarCodeType();

		// The total is counted before reading so progress can be sized up front; it counts pages,
		// one per image file, which matches one Increase call per page.
		Int32 totalPageCount = this.CountBarcodes(fileNames);
		if (progress != null)
		{
			progress.SetTotalCount(totalPageCount);
		}

		IList<String> barcodeDatas = this.ReadAllBarcodes(fileNames, barcodeType, cancellationToken, progress);
		return this.ExtractBarcodeData(barcodeDatas);
	}

	/// <summary>
	/// Calculates the page count.
	/// </summary>
	/// <param name="fileNames">The file names.</param>
	/// <returns>The page count.</returns>
	protected Int32 CountBarcodes(IList<String> fileNames)
	{
		Int32 pageCount = 0;

		foreach (String fileName in fileNames)
		{
			// Extension check is case-insensitive, so "scan.PDF" counts its pages while any other
			// file counts as a single page.
			if (IsPdf(fileName))
			{
				pageCount += PdfPageCounter.CountPages(fileName);
			}
			else
			{
				pageCount++;
			}
		}

		return pageCount;
	}

	private List<String> ReadBarcodesFromOnePage(Image image, BarcodeFormats barcodeTypes, CancellationToken cancellationToken, IImportProgress progress = null)
	{
		// Checked before creating the reader so a cancelled run does no further decoding.
		cancellationToken.ThrowIfCancellationRequested();

		using (Reader reader = new Reader())
		{
			reader.RegistrationKey = "YOUR_REGISTRATION_KEY";
			reader.RegistrationName = "YOUR_REGISTRATION_NAME";
			// Only the Aztec and PDF417 symbologies are searched, limited to the flags the canton
			// reader declares.
			reader.BarcodeTypesToFind = new BarcodeTypeSelector
											{
												Aztec = barcodeTypes.HasFlag(BarcodeFormats.Aztec), 
												PDF417 = barcodeTypes.HasFlag(BarcodeFormats.Pdf417)
											};

			try
			{
				// A Bitmap input is used directly and disposed here, so the caller must not reuse
				// that image afterwards; other Image types are copied into a new Bitmap.
				using (var bitmap = image as Bitmap ?? new Bitmap(image))
				{
					reader.ReadFrom(bitmap);
				}

				// Checked again after the decode, which cannot be interrupted, so progress is not
				// advanced for a cancelled page.
				cancellationToken.ThrowIfCancellationRequested();

				if (progress != null)
				{
					progress.Increase();
				}
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				if (log.IsErrorEnabled)
				{
					log.Error("Reading barcode from image failed", ex);
				}

				// Library failures are wrapped so callers only see InvalidTaxBarcodeException,
				// with the library message placed into the text.
				throw new InvalidTaxBarcodeException(String.Format(CultureInfo.CurrentCulture, Resources.CannotReadBarcodesMessage, ex.Message), ex);
			}

			log.DebugFormat("Reading barcodes from image finished, found {0} barcodes", reader.FoundCount);

			// A page without barcodes yields an empty list, not null.
			var foundBarcodes = new List<String>(reader.FoundCount);
			if (reader.FoundCount > 0)
			{
				foundBarcodes.AddRange(reader.FoundBarcodes.Select(b => b.Value));
			}

			return foundBarcodes;
		}
	}

	private static Boolean IsPdf(String fileName)
	{
		if (String.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}

		return false;
	}
}
