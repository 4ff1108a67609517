/*
 * Turns a TIFF stream into image data for a PDF. The constructor opens the source for reading.
 * Transcode runs the converter into a new MemoryStream through a LibTiff writer whose client data
 * and stream handler are the converter itself. FillImageDictionary then copies the converter's
 * size, bit depth, colour space and filter into the dictionary the writer is currently building.
 */
using System;
using System.IO;
namespace Dalronia.PDF
{
	internal partial class TiffFilters
	{
		public TiffFilters ()
		{
		}

		/// <summary>
		/// TIFF to PDF image conversion
		/// </summary>
		public class TiffImageFilter
		{

			private BitMiracle.LibTiff.Classic.Tiff tifFile;
			private Imaging.TiffToPdf.TiffToPdfConverter converter = new Imaging.TiffToPdf.TiffToPdfConverter();


			public TiffImageFilter(System.IO.Stream stream)
			{
				tifFile = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("in-memory", "r", stream, new BitMiracle.LibTiff.Classic.TiffStream());
			}


			public MemoryStream Transcode()
			{
                // Each call gets a new output buffer, so one Transcode result does not share bytes
                // with an earlier one.
                converter.OutputStream = new MemoryStream();
                using (BitMiracle.LibTiff.Classic.Tiff output = BitMiracle.LibTiff.Classic.Tiff.ClientOpen("in-memory", "w", converter, converter.StreamHandler))
                {
                    if (output == null)
                    {
                        converter.OutputStream.Dispose();
                        return null;
                    }
                    converter.Initialize();
                    object clientData = output.Clientdata();
                    BitMiracle.LibTiff.Classic.TiffStream stream = output.GetStream();
                    // Rewinds the writer's client stream to offset 0 before any converted data is
                    // written.
                    stream.Seek(clientData, 0L, SeekOrigin.Begin);
                    if (!converter.Convert(tifFile, output))
                    {
                        return null;
                    }
                    // Convert can return true while the converter still records an error; in both
                    // failure cases the method returns null.
                    if (converter.Error)
                    {
                        converter.OutputStream.Dispose();
                        return null;
                    }
                }
                converter.OutputStream.Flush();
                return converter.OutputStream as MemoryStream;
            }


			public bool FillImageDictionary(Dalronia.PDF.PdfContentWriter writer)
			{
				// Reads the converter that Transcode drives rather than the source file, and
				// returns true in every case; the colour space and filter go in raw while the
				// first three entries are numbers.
				writer.CurrentDictionary.AddNumber("/Width", converter.Width);
				writer.CurrentDictionary.AddNumber("/Height", converter.Height);
				writer.CurrentDictionary.AddNumber("/BitsPerComponent", converter.BitsPerComponent);
				writer.CurrentDictionary.AddRawEntry("/ColorSpace", converter.ColorSpace);
				writer.CurrentDictionary.AddRawEntry("/Filter", converter.Filter);
				return true;
			}
		}
	}
}
