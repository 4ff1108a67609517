// Stand-in for Bytescout.BarCodeReader.Reader, BarcodeTypeSelector and FoundBarcode: only the members
// 062's BarcodeReaderBase calls. The symbols are decoded by ZXing.Net; the registration values are
// kept and not checked.
namespace Bytescout.BarCodeReader
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using ZXing;
    using ZXing.Common;

    /// <summary>The symbologies a reader searches for.</summary>
    public class BarcodeTypeSelector
    {
        public bool Aztec { get; set; }

        public bool PDF417 { get; set; }
    }

    /// <summary>One decoded symbol.</summary>
    public class FoundBarcode
    {
        public FoundBarcode(string value)
        {
            this.Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>Finds every selected symbol on an image.</summary>
    public class Reader : IDisposable
    {
        public Reader()
        {
            this.BarcodeTypesToFind = new BarcodeTypeSelector();
            this.FoundBarcodes = new FoundBarcode[0];
        }

        public string RegistrationKey { get; set; }

        public string RegistrationName { get; set; }

        public BarcodeTypeSelector BarcodeTypesToFind { get; set; }

        public FoundBarcode[] FoundBarcodes { get; private set; }

        public int FoundCount
        {
            get { return this.FoundBarcodes.Length; }
        }

        /// <summary>Decodes the image; the results replace those of an earlier call.</summary>
        public FoundBarcode[] ReadFrom(Bitmap bitmap)
        {
            var formats = new List<BarcodeFormat>();
            if (this.BarcodeTypesToFind.Aztec)
            {
                formats.Add(BarcodeFormat.AZTEC);
            }
            if (this.BarcodeTypesToFind.PDF417)
            {
                formats.Add(BarcodeFormat.PDF_417);
            }
            if (formats.Count == 0)
            {
                this.FoundBarcodes = new FoundBarcode[0];
                return this.FoundBarcodes;
            }

            var reader = new BarcodeReader
                         {
                             AutoRotate = true,
                             Options = new DecodingOptions { TryHarder = true, PossibleFormats = formats, CharacterSet = "ISO-8859-1" }
                         };
            Result[] results = reader.DecodeMultiple(bitmap) ?? new Result[0];
            this.FoundBarcodes = results.Select(r => new FoundBarcode(r.Text)).ToArray();
            return this.FoundBarcodes;
        }

        public void Dispose()
        {
        }
    }
}
