using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;

using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeReader.Properties;

internal abstract partial class BarcodeReaderBase
{
	/// <summary>
	/// PdfPageRenderer reads its second argument as the render resolution in dpi.
	/// </summary>
	private const Int32 PdfRenderResolution = 300;

	/// <summary>
	/// Reads the barcodes of every page of every file, in file and page order.
	/// </summary>
	/// <param name="fileNames">The image or PDF files.</param>
	/// <param name="barcodeTypes">The symbologies to search.</param>
	/// <param name="cancellationToken">cancellation token for long running process</param>
	/// <param name="progress">Progress object, increased once per page</param>
	/// <returns>The raw text of every barcode found</returns>
	protected IList<String> ReadAllBarcodes(IList<String> fileNames, BarcodeFormats barcodeTypes, CancellationToken cancellationToken, IImportProgress progress)
	{
		var barcodes = new List<String>();
		foreach (String fileName in fileNames)
		{
			if (!File.Exists(fileName))
			{
				throw new InvalidTaxBarcodeException(Resources.TaxFileMissingMessage);
			}

			if (IsPdf(fileName))
			{
				using (var pages = new BlockingCollection<Image>())
				{
					new PdfPageRenderer(pages, PdfRenderResolution, cancellationToken).RenderAllPages(fileName);
					pages.CompleteAdding();
					foreach (Image page in pages.GetConsumingEnumerable())
					{
						barcodes.AddRange(this.ReadBarcodesFromOnePage(page, barcodeTypes, cancellationToken, progress));
					}
				}
			}
			else
			{
				barcodes.AddRange(this.ReadBarcodesFromOnePage(LoadImage(fileName), barcodeTypes, cancellationToken, progress));
			}
		}

		if (barcodes.Count == 0)
		{
			throw new InvalidTaxBarcodeException(Resources.NoBarcodeFoundMessage);
		}

		return barcodes;
	}

	private static Image LoadImage(String fileName)
	{
		try
		{
			return Image.FromFile(fileName);
		}
		catch (Exception ex)
		{
			throw new InvalidTaxBarcodeException(String.Format(CultureInfo.CurrentCulture, Resources.CannotReadBarcodesMessage, ex.Message), ex);
		}
	}
}
