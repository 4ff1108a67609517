/*
 * Collects the file extensions and MIME types of every GDI+ image decoder, leaving out WMF, and
 * adds .eps and .ps to the extensions. Process turns one image stream into a single-page document.
 * It loads the image or reuses it through the source's shared loader, and sizes the page to the
 * image. It then draws the image once into the output's destination, discards the element and
 * releases the image. Any exception while loading, or an image with no format, returns null
 * instead of a document.
 */
namespace Dalronia.Publisher.Input
{
	using System;
	using System.Drawing.Imaging;
	using System.Collections.Generic;

	using Dalronia.Publisher.Output;
	using Dalronia.IO;
	using Dalronia.Drawing.Graphics;

	internal class GdiImageFormat : IStreamSource, IInputNode
	{
		readonly string[] mimeTypes;
		readonly string[] fileExtensions;

		public GdiImageFormat()
		{
			ImageCodecInfo[] decoders = ImageCodecInfo.GetImageDecoders();

			List<string> extensionList = new List<string>();
			List<string> mimeTypeList = new List<string>();

			foreach (ImageCodecInfo codec in decoders)
			{
				if (codec.MimeType != "image/x-wmf")
				{
					mimeTypeList.Add(codec.MimeType);
				}

				// FilenameExtension holds patterns such as "*.BMP;*.DIB"; each one is split out
				// and its leading asterisk trimmed, so "*.BMP" becomes ".BMP".
				string[] patterns = codec.FilenameExtension.Split(';');

				foreach (string pattern in patterns)
				{
					if (pattern != "*.WMF")
					{
						extensionList.Add(pattern.TrimStart('*'));
					}
				}
			}

			// These extensions are added on top of whatever the decoder list reports.
			extensionList.Add(".eps");
			extensionList.Add(".ps");

			this.mimeTypes = mimeTypeList.ToArray();
			this.fileExtensions = extensionList.ToArray();
		}

		public string Name
		{
			get { return "GDIFormat"; }
		}

		public bool IsVisible
		{
			get { return true; }
		}

		public string[] SupportedTypes
		{
			get { return fileExtensions; }
		}

		public string[] Children
		{
			get { return mimeTypes; }
		}

		public InputDocument Process(InputSource source, IOutputContext output, Log log, BoundingRect bounds)
		{
			InputDocument document = new InputDocument(source);

			source.EnsureSeekable();

			ImageResource image;

			ImageLoader loader = source.SharedState;
			System.IO.Stream stream;

			try
			{
				stream = source.GetStream();

				// A stream the loader already holds reuses its cached resource; otherwise a new
				// resource is created and stored, with the source's Tag passed as the load
				// callback when it is of that delegate type.
				if (loader.Contains(stream))
				{
					image = loader.GetOrAdd<ImageResource>(stream);
				}
				else
				{
					image = loader.Replace<ImageResource>(stream, new ImageResource(stream, source.Location, source.Tag as ImageResource.ImageLoadedHandler));
				}

				if (image.Format == null)
				{
					return null;
				}
			}
			catch
			{
				return null;
			}

			// The incoming bounds are replaced: the page takes the image's Width and Height, while
			// OutputBounds keeps its pixel size.
			bounds = new BoundingRect(0, 0, image.Width, image.Height);

			DrawingContext context = new DrawingContext(document, bounds);
			context.OutputBounds = new BoundingRect(0, 0, image.PixelWidth, image.PixelHeight);

			// BeginElement binds context.Dest, and Discard with the same index closes the element;
			// EndElement is not called on this path.
			int index = output.BeginElement(bounds, context);

			if (output.Dest != null)
			{
				output.Dest.DrawImage(image, bounds);
			}

			output.Discard(index);

			document.Pages.Add(context);

			image.ReleaseImage();

			return document;
		}
	}
}
