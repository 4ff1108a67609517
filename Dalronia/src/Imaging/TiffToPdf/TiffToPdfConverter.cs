// Written from its caller (PDF TiffImageFilter): turns a TIFF image into the data and dictionary
// entries of a PDF image XObject. The TIFF is read with BitMiracle.LibTiff.NET; every image is given as
// 8-bit DeviceRGB samples (DeviceGray for one-channel images), zlib-compressed (/FlateDecode).
using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace Imaging.TiffToPdf
{
    internal class TiffToPdfConverter
    {
        public TiffToPdfConverter()
        {
            StreamHandler = new OutputHandler(this);
        }

        /// <summary>Where the image data is written.</summary>
        public Stream OutputStream { get; set; }

        /// <summary>The stream procedures of the output TIFF handle; LibTiff's own writes to it are dropped.</summary>
        public TiffStream StreamHandler { get; }

        public bool Error { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int BitsPerComponent { get; private set; }
        public string ColorSpace { get; private set; }
        public string Filter { get; private set; }

        public void Initialize()
        {
            Error = false;
            Width = Height = BitsPerComponent = 0;
            ColorSpace = Filter = null;
        }

        /// <summary>Writes the first image of input as PDF image data; false when it cannot be read.</summary>
        public bool Convert(BitMiracle.LibTiff.Classic.Tiff input, BitMiracle.LibTiff.Classic.Tiff output)
        {
            FieldValue[] width = input.GetField(TiffTag.IMAGEWIDTH);
            FieldValue[] height = input.GetField(TiffTag.IMAGELENGTH);
            if (width == null || height == null)
            {
                Error = true;
                return false;
            }
            int w = width[0].ToInt(), h = height[0].ToInt();
            FieldValue[] samples = input.GetField(TiffTag.SAMPLESPERPIXEL);
            bool gray = samples == null || samples[0].ToInt() == 1;
            int[] raster = new int[w * h];
            if (!input.ReadRGBAImageOriented(w, h, raster, Orientation.TOPLEFT))
            {
                Error = true;
                return false;
            }
            int channels = gray ? 1 : 3;
            byte[] data = new byte[w * h * channels];
            for (int i = 0, j = 0; i < raster.Length; i++)
            {
                int pixel = raster[i];
                if (gray)
                    data[j++] = (byte)BitMiracle.LibTiff.Classic.Tiff.GetR(pixel);
                else
                {
                    data[j++] = (byte)BitMiracle.LibTiff.Classic.Tiff.GetR(pixel);
                    data[j++] = (byte)BitMiracle.LibTiff.Classic.Tiff.GetG(pixel);
                    data[j++] = (byte)BitMiracle.LibTiff.Classic.Tiff.GetB(pixel);
                }
            }
            using (Dalronia.Compression2.Zlib.FlateEncodeStream zlib = new Dalronia.Compression2.Zlib.FlateEncodeStream(OutputStream, new Dalronia.Compression2.CompressionSettings(9, false)) { OwnsStream = false })
                zlib.Write(data, 0, data.Length);
            Width = w;
            Height = h;
            BitsPerComponent = 8;
            ColorSpace = gray ? "/DeviceGray" : "/DeviceRGB";
            Filter = "/FlateDecode";
            return true;
        }

        private class OutputHandler : TiffStream
        {
            private readonly TiffToPdfConverter owner;

            public OutputHandler(TiffToPdfConverter owner)
            {
                this.owner = owner;
            }

            public override int Read(object clientData, byte[] buffer, int offset, int count)
            {
                return 0;
            }

            public override void Write(object clientData, byte[] buffer, int offset, int count)
            {
            }

            public override long Seek(object clientData, long offset, SeekOrigin origin)
            {
                return owner.OutputStream == null ? 0 : owner.OutputStream.Seek(offset, origin);
            }

            public override void Close(object clientData)
            {
            }

            public override long Size(object clientData)
            {
                return owner.OutputStream == null ? 0 : owner.OutputStream.Length;
            }
        }
    }
}
