/*
 * Wraps one picture that is decoded lazily, either from a file path or from a stream. LoadImage
 * checks the stream's leading bytes with GetFormat. Known signatures go straight to GDI+. An EPS
 * signature routes to EmbeddedImageReader, which extracts a TIFF or WMF preview. Anything else is
 * decoded with LibTiff in LoadBitmap. Every size, format and image accessor calls LoadImage first,
 * so the decoded Image and the detected format are shared state filled on demand, and a plain use
 * count records how many holders reference the resource.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace Dalronia.Drawing.Graphics
{
	class ImageResource : IRasterImage, IReferenceCounted, IDisposable
	{
        /// <summary>
        /// Null until a decode succeeds; ReleaseImage sets it back to null, so the next accessor
        /// decodes the source again.
        /// </summary>
        internal System.Drawing.Image Image;
        /// <summary>
        /// Changed only by AddReference and ReleaseReference and read through Depth.
        /// </summary>
        int useCount;
        string baseURI;
        /// <summary>
        /// Null when built from a path only; LoadImage then reads the file named by baseURI
        /// instead.
        /// </summary>
        Stream stream;
        ImageLoadedHandler loader;
        /// <summary>
        /// Overwritten by the first LoadImage on either path; after a stream whose header matched
        /// nothing and that yielded no image, it is null.
        /// </summary>
        System.Drawing.Imaging.ImageFormat format = ImageFormat.Wmf;
        public ImageResource(string baseURI, ImageLoadedHandler loader)
        {
            this.baseURI = baseURI;
            this.loader = loader;
        }

        /// <summary>
        /// LoadImage seeks back to offset 0 several times, for the signature check and again for
        /// decoding; a stream that cannot seek is therefore wrapped in BufferedSeekStream before
        /// being kept.
        /// </summary>
        public ImageResource(Stream stream, string baseURI, ImageLoadedHandler loader)
        {
            if (stream.CanSeek)
            {
                this.stream = stream;
            }
            else
            {
                this.stream = new Dalronia.IO.BufferedSeekStream(stream);
            }
            this.baseURI = baseURI;
            this.loader = loader;
        }

        /// <summary>
        /// A non-null Image returns at once, so a decode runs only while Image is null. If no
        /// branch yields an image, Image stays null and the next accessor runs the whole sequence
        /// again.
        /// </summary>
        void LoadImage()
        {
            if (Image != null)
            {
                return;
            }
            if (stream != null)
            {
                // GetFormat leaves the stream at position 0, so FromStream below reads from the
                // start.
                format = GetFormat(stream);
                if (format != null)
                {
                    // A GDI+ image created from a stream needs that stream open for the image's
                    // lifetime, and the stream stays referenced by the field.
                    Image = System.Drawing.Image.FromStream(stream);
                }
                else
                {
                    // Reached only when no GDI+ signature matched: an EPS header gets the preview
                    // reader, and any other content is tried as TIFF through LibTiff.
                    EmbeddedImageReader reader = GetLoader(stream);
                    if (reader != null)
                    {
                        EmbeddedImageReader.Load(reader, stream, ref Image, ref format);
                    }
                    else if ((Image = LoadBitmap()) != null)
                    {
                        // LoadBitmap always produces a GDI+ Bitmap, so the recorded format is Bmp
                        // whichever TIFF layout was decoded, and Save writes BMP.
                        format = ImageFormat.Bmp;
                    }
                }
            }
            else
            {
                Image = System.Drawing.Image.FromFile(baseURI);
                format = Image.RawFormat;
            }

            if (loader != null)
            {
                // Runs after every decode attempt, even one that left Image null; the callback may
                // replace the image through the ref.
                loader(ref Image);
            }
        }

        /// <summary>
        /// Decodes the whole stream as TIFF and builds a GDI+ Bitmap, or returns null for layouts
        /// it does not handle. One-sample 1-bit images become 1bpp indexed, the 16-sample case
        /// becomes 8bpp indexed, and every other layout goes through ReadRGBAImage into 32bpp RGB.
        /// </summary>
        Bitmap LoadBitmap()
        {
            MemoryStream memStream = new MemoryStream();
            int bufferSize = 1024; // 1KB
            int readBytes;
            byte[] buffer = new byte[bufferSize];
            // Copies from offset 0 whatever the current position, so earlier header reads do not
            // matter.
            stream.Seek(0, SeekOrigin.Begin);
            while((readBytes = stream.Read(buffer, 0, bufferSize)) > 0)
                memStream.Write(buffer, 0, readBytes);

            memStream.Seek(0, SeekOrigin.Begin);
            using(Tiff tiff = Tiff.ClientOpen("in-memory", "r", memStream, new TiffStream()))
            {
                FieldValue[] value;
                Bitmap bmp = null;
                value = tiff.GetField(TiffTag.IMAGEWIDTH);
                int width = value[0].ToInt();

                value = tiff.GetField(TiffTag.IMAGELENGTH);
                int height = value[0].ToInt();

                // 96 dpi is used on each axis whose resolution tag is missing.
                int hRes = 96;
                int vRes = 96;

                value = tiff.GetField(TiffTag.XRESOLUTION);
                if(value!=null)
                    hRes = value[0].ToInt();

                value = tiff.GetField(TiffTag.YRESOLUTION);
                if(value!=null)
                    vRes = value[0].ToInt();

                if (tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToShort() == 1)
                {
                    // 1bit per pixel
                    value = tiff.GetField(TiffTag.BITSPERSAMPLE);
                    short depthBit = value[0].ToShort();
                    if (depthBit != 1)
                        return null;

                    value = tiff.GetField(TiffTag.PHOTOMETRIC);
                    Photometric photometric = (Photometric)value[0].ToInt();
                    // Photometric 0 is MINISWHITE, so this accepts MINISWHITE and MINISBLACK and
                    // rejects every other interpretation.
                    if (photometric != Photometric.MINISBLACK && (int)photometric != 0)
                        return null;

                    // For 1-bit rows ScanlineSize is ceil(width/8): width 100 gives 13 bytes,
                    // which fits in a locked 1bpp row whose stride is padded to a multiple of 4
                    // (16 here).
                    int lineSize = tiff.ScanlineSize();

                    bmp = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
                    // Index 0 takes the colour of a 0 bit (white for MINISWHITE, black otherwise),
                    // so the packed bits can be copied over unchanged.
                    bool isReversed = photometric == Photometric.MINISWHITE;

                    ColorPalette palette = bmp.Palette;
                    palette.Entries[0] = isReversed ? Color.White : Color.Black;
                    palette.Entries[1] = isReversed ? Color.Black : Color.White;
                    bmp.Palette = palette;
                    for (int i = 0; i < height; i++)
                    {
                        // Each row is locked on its own, so Scan0 points at row i and one copy
                        // fills exactly that row.
                        Rectangle rect = new Rectangle(0, i, width, 1);
                        BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
                        byte[] line = new byte[lineSize];
                        tiff.ReadScanline(line, i);
                        Marshal.Copy(line, 0, bmpData.Scan0, line.Length);
                        bmp.UnlockBits(bmpData);
                    }
            }
                else if (tiff.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToShort() == 16)
                {
                    value = tiff.GetField(TiffTag.BITSPERSAMPLE);
                    short depth = value[0].ToShort();
                    if (depth != 1)
                        return null;

                    value = tiff.GetField(TiffTag.PHOTOMETRIC);
                    Photometric photometric = (Photometric)value[0].ToInt();
                    if (photometric != Photometric.MINISBLACK && (int)photometric != 0)
                        return null;

                    int lineSize = tiff.ScanlineSize();
                    byte[] scanline = new byte[lineSize];
                    bmp = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

                    byte[] newLine = null;

                    for (int i = 0; i < height; i++)
                    {
                        Rectangle rect = new Rectangle(0, i, width, 1);
                        BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
                        if (newLine == null)
                        {
                            // Sized to the locked row's stride so the whole padded row is copied;
                            // cleared before each later row so the padding stays zero.
                            newLine = new byte[bmpData.Stride];
                        }
                        else
                        {
                            Array.Clear(newLine, 0, newLine.Length);
                        }
                        tiff.ReadScanline(scanline, i);

                            // Each byte pair is read as a low-then-high 16-bit value and scaled to
                            // 0..255 with rounding: 0xFFFF gives 65535/257 + 0.5 = 255.5, stored
                            // as 255; 0x8080 gives 32896/257 = 128, stored as 128.
                            for (int j = 0, k = 0; j < scanline.Length; )
                            {
                                int value1 = scanline[j++];
                                value1 += scanline[j++]<<8;
                                newLine[k++] = (byte)((value1 / 257.0) + 0.5);
                            }

                        Marshal.Copy(newLine, 0, bmpData.Scan0, newLine.Length);
                        bmp.UnlockBits(bmpData);
                    }
                }
                else // TIFFReadRGBAImage version
                {
                    // ReadRGBAImage fills width*height packed pixels with the bottom row first, so
                    // the rows are flipped while copying.
                    int[] raster = new int[height * width];
                    if (tiff.ReadRGBAImage(width, height, raster))
                    {
                        bmp = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                        // Write bytes into bitmap
                        Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                        BitmapData bmpData = bmp.LockBits(rect,
                                                          ImageLockMode.ReadWrite,
                                                          PixelFormat.Format32bppRgb);

                        byte[] rgbValues = new byte[bmpData.Stride * bmpData.Height];

                        for (int y = 0; y < bmp.Height; y++)
                        {
                            int rasterOffset = y * bmp.Width;
                            // Raster row y lands in bitmap row H-1-y: in a 10-pixel-high image,
                            // raster row 0 becomes bitmap row 9.
                            int bitsOffset = (bmp.Height - y - 1) * bmpData.Stride;
                            for (int xx = 0; xx < bmp.Width; xx++)
                            {
                                int rgba = raster[rasterOffset++];
                                // LibTiff packs R in the low byte, then G, B and A; writing B, G,
                                // R, A gives the byte order of a 32bpp GDI+ pixel.
                                rgbValues[bitsOffset++] = (byte)((rgba >> 16) & 0xff);
                                rgbValues[bitsOffset++] = (byte)((rgba >> 8) & 0xff);
                                rgbValues[bitsOffset++] = (byte)(rgba & 0xff);
                                rgbValues[bitsOffset++] = (byte)((rgba >> 24) & 0xff);
                            }
                        }

                        Marshal.Copy(rgbValues, 0, bmpData.Scan0, rgbValues.Length);
                        bmp.UnlockBits(bmpData);
                    }
                }

                // bmp is still null when ReadRGBAImage failed, which makes LoadBitmap return null.
                if (bmp != null)
                    bmp.SetResolution(hRes, vRes);
                return bmp;
            }
        }

        /// <summary>
        /// Compares only the first format.Length bytes, so data must be at least that long; each
        /// signature therefore has to fit within SignatureLength. Header bytes the stream did not
        /// supply stay zero.
        /// </summary>
        bool CheckFormat(byte[] data, byte[] format)
        {
            for (int i = 0; i < format.Length; i++)
            {
                if (data[i] != format[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads SignatureLength bytes from the start, rewinds to 0 and returns the first match in
        /// the order tested, or null when none matches. The placeable WMF signature is tested
        /// before the plain one.
        /// </summary>
        ImageFormat GetFormat(Stream stream)
        {
            int length = ImageSignatures.SignatureLength;
            byte[] header = new byte[length];
            if (stream == null)
            {
                return ImageFormat.Png;
            }
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(header, 0, length);
            stream.Seek(0, SeekOrigin.Begin);
            Dalronia.IO.BufferedSeekStream fstream = stream as Dalronia.IO.BufferedSeekStream;
            if (fstream != null)
            {
                fstream.Flush();
            }
            if (CheckFormat(header, ImageSignatures.JpegSignature))
            {
                return ImageFormat.Jpeg;
            }
            if (CheckFormat(header, ImageSignatures.PngSignature))
            {
                return ImageFormat.Png;
            }
            if (CheckFormat(header, ImageSignatures.BmpSignature))
            {
                return ImageFormat.Bmp;
            }
            if (CheckFormat(header, ImageSignatures.Gif87aSignature))
            {
                return ImageFormat.Gif;
            }
            if (CheckFormat(header, ImageSignatures.Gif89aSignature))
            {
                return ImageFormat.Gif;
            }
            if (CheckFormat(header, ImageSignatures.TiffLittleEndianSignature))
            {
                return ImageFormat.Tiff;
            }
            if (CheckFormat(header, ImageSignatures.TiffBigEndianSignature))
            {
                return ImageFormat.Tiff;
            }
            if (CheckFormat(header, ImageSignatures.EmfSignature))
            {
                return ImageFormat.Emf;
            }
            if (CheckFormat(header, ImageSignatures.WmfPlaceableSignature))
            {
                return ImageFormat.Wmf;
            }
            if (CheckFormat(header, ImageSignatures.WmfSignature))
            {
                return ImageFormat.Wmf;
            }
            return null;
        }

        /// <summary>
        /// Same header read and rewind as GetFormat, but only the EPS signature is recognised, and
        /// it maps to the single shared reader.
        /// </summary>
        EmbeddedImageReader GetLoader(Stream stream)
        {
            int length = ImageSignatures.SignatureLength;
            byte[] header = new byte[length];
            if (stream == null)
            {
                return null;
            }
            stream.Seek(0, SeekOrigin.Begin);
            stream.Read(header, 0, length);
            stream.Seek(0, SeekOrigin.Begin);
            Dalronia.IO.BufferedSeekStream fstream = stream as Dalronia.IO.BufferedSeekStream;
            if (fstream != null)
            {
                fstream.Flush();
            }
            if (CheckFormat(header, ImageSignatures.EpsSignature))
            {
                return EmbeddedImageReader.Instance;
            }
            return null;
        }
        /// <summary>
        /// Frees the decoded image but keeps the source, so a later accessor decodes it again.
        /// </summary>
        public void ReleaseImage()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }

        public Stream Stream
        {
            get
            {
                return this.stream;
            }
        }
        /// <summary>
        /// Width in points at 72 per inch, with a zero resolution treated as 96 dpi: 960 pixels at
        /// 96 dpi give 960/(96/72) = 720. When the product of both point sizes exceeds 100000000,
        /// the longer side is scaled instead: 20000x10000 pixels at 72 dpi give 4000*20000/20000/1
        /// = 4000.
        /// </summary>
        public double Width
        {
            get
            {
                LoadImage();
                double u = Image.HorizontalResolution;
                u = u == 0 ? 96 : u;

                if (Image.Width * Image.HorizontalResolution / 72f * (Image.Height * Image.VerticalResolution / 72f) > 100000000f )
                    return 4000.0 * Image.Width / Math.Max(Image.Width, Image.Height) / (Image.HorizontalResolution / 72f);
                else
                    return Image.Width / (u / 72.0);
            }
        }
        /// <summary>
        /// Mirrors Width on the vertical axis; the 20000x10000 example at 72 dpi gives
        /// 4000*10000/20000 = 2000, which keeps the aspect ratio.
        /// </summary>
        public double Height
        {
            get
            {
                LoadImage();
                double u = Image.VerticalResolution;
                u = u == 0 ? 96 : u;
                if (Image.Width * Image.HorizontalResolution / 72f * (Image.Height * Image.VerticalResolution / 72f) > 100000000f)
                    return 4000.0 * Image.Height / Math.Max(Image.Width, Image.Height) / (Image.VerticalResolution / 72f);
                else
                    return Image.Height / (u / 72.0);
            }
        }
        public double PixelWidth
        {
            get
            {
                LoadImage();
                return Image.Width;
            }
        }
        public double PixelHeight
        {
            get
            {
                LoadImage();
                return Image.Height;
            }
        }
        /// <summary>
        /// Unlike the other accessors it does not call LoadImage, so the image must already be
        /// loaded.
        /// </summary>
        public void Resize(int width, int height)
        {
            Image = new Bitmap(Image, width, height);
        }
        /// <summary>The display size after Resize, in points, as Width and Height give it.</summary>
        public double ScaledWidth
        {
            get { return Width; }
        }
        public double ScaledHeight
        {
            get { return Height; }
        }
        /// <summary>Drops a resized image, so the next use loads the original again.</summary>
        public void Reset()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }
        /// <summary>
        /// Returns the shared Image object itself, so disposing the result affects this resource.
        /// </summary>
        public System.Drawing.Image ToBitmap()
        {
            return GetImage();
        }
        public System.Drawing.Image GetImage()
        {
            LoadImage();
            return Image;
        }
        /// <summary>
        /// Forces a load first, because the format is only known after detection or decoding.
        /// </summary>
        public System.Drawing.Imaging.ImageFormat Format
        {
            get
            {
                LoadImage();
                return format;
            }
        }
        public string BaseURI
        {
            get
            {
                return baseURI;
            }
        }
        /// <summary>
        /// Only counts; Depth reports the current value.
        /// </summary>
        public void AddReference()
        {
            useCount++;
        }
        public void ReleaseReference()
        {
            useCount--;
        }
        public int Depth
        {
            get
            {
                return useCount;
            }
        }
        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
            }
        }
        /// <summary>
        /// Writes in the recorded format, for example Bmp for images decoded by LoadBitmap, or Tiff
        /// or Wmf for EPS previews.
        /// </summary>
        public void Save(Stream stream)
        {
            GetImage().Save(stream, this.Format);
        }

        /// <summary>
        /// Extracts a preview picture from an EPS stream; GetLoader hands out the single shared
        /// instance.
        /// </summary>
        private class EmbeddedImageReader
        {
            private static EmbeddedImageReader instance = new EmbeddedImageReader();

            public static EmbeddedImageReader Instance
            {
                get
                {
                    return instance;
                }
            }

            /// <summary>
            /// Ignores any reader but the shared instance. On success, image and format are set; if
            /// both previews fail, both are left as they were.
            /// </summary>
            internal static void Load(EmbeddedImageReader reader, Stream source, ref System.Drawing.Image image, ref ImageFormat format)
            {
                if (reader != Instance)
                {
                    return;
                }
                // The header holds offset and length of a TIFF preview at 20 and of a WMF preview at 12.
                if (!LoadPreview(source, 20, ImageFormat.Tiff, ref image, ref format))
                {
                    LoadPreview(source, 12, ImageFormat.Wmf, ref image, ref format);
                }
            }

            /// <summary>
            /// Reads a little-endian offset at headerOffset and the length stored right after it,
            /// copies that many bytes starting at the offset into a memory stream and decodes them
            /// with GDI+. A short header read or a zero offset means there is no preview, and any
            /// exception while copying or decoding also returns false without touching image or
            /// format.
            /// </summary>
            static bool LoadPreview(Stream source, long headerOffset, ImageFormat previewFormat, ref System.Drawing.Image image, ref ImageFormat format)
            {
                byte[] header = new byte[4];
                source.Seek(headerOffset, SeekOrigin.Begin);
                if (source.Read(header, 0, 4) != 4)
                {
                    return false;
                }
                ulong offset = ReadUInt32(header);
                if (offset == 0)
                {
                    return false;
                }
                source.Read(header, 0, 4);
                ulong length = ReadUInt32(header);
                try
                {
                    source.Seek((long)offset, SeekOrigin.Begin);
                    Stream preview = new MemoryStream();
                    byte[] buffer = new byte[1024];
                    ulong total = 0;
                    int readBytes;
                    // Each read asks for at most the bytes still missing, so total never passes
                    // length. A zero length makes the first read return 0, and FromStream then
                    // fails on the empty stream.
                    while ((readBytes = source.Read(buffer, 0, (int)Math.Min(1024ul, length - total))) > 0)
                    {
                        preview.Write(buffer, 0, readBytes);
                        total += (ulong)readBytes;
                        if (total == length)
                        {
                            break;
                        }
                    }
                    preview.Position = 0;
                    // The memory stream stays open, since the GDI+ image reads from it while it
                    // lives.
                    image = System.Drawing.Image.FromStream(preview);
                    format = previewFormat;
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Little-endian: the bytes 1E 00 00 00 give 30.
            /// </summary>
            static ulong ReadUInt32(byte[] data)
            {
                return data[0] + 256ul * data[1] + 65536ul * data[2] + 16777216ul * data[3];
            }
        }

        /// <summary>
        /// Invoked by LoadImage after each decode attempt; assigning to src replaces the stored
        /// image.
        /// </summary>
        public delegate void ImageLoadedHandler(ref System.Drawing.Image src);
    }
}
