using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using Xunit;
using ZXing;
using ZXing.PDF417;

public class TaxImportBarCodeReaderTests : IDisposable
{
    /// <summary>
    /// Latin-1 maps every byte 0-255 to one char and back, so the zip bytes survive a string and
    /// the ISO-8859-1 barcode unchanged.
    /// </summary>
    private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own folder, which Dispose removes
    /// with its files.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "bcr-" + Guid.NewGuid().ToString("N"));

    public TaxImportBarCodeReaderTests() => Directory.CreateDirectory(dir);

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Zips the text as one entry and returns the bytes as a Latin-1 string.</summary>
    internal static string Zip(string text)
    {
        using (var ms = new MemoryStream())
        {
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry("data.xml").Open(), new UTF8Encoding(false)))
            {
                w.Write(text);
            }
            // The inner using must close first, because the archive writes its directory on
            // disposal; leaveOpen keeps the stream readable afterwards.
            return Latin1.GetString(ms.ToArray());
        }
    }

    /// <summary>Writes one PDF417 PNG per part, each part followed by its \928 metadata block with the index at 7-8.</summary>
    internal static List<string> WriteZurichBarcodes(string dir, int taxYear, string xml, int parts)
    {
        string payload = "01" + taxYear + Zip(xml);
        // This is a ceiling division: a 250-char payload in 3 parts gives size 84, so the parts
        // hold 84, 84 and 82 chars.
        int size = (payload.Length + parts - 1) / parts;
        var files = new List<string>();
        var writer = new BarcodeWriter
                     {
                         Format = BarcodeFormat.PDF_417,
                         Options = new PDF417EncodingOptions { Width = 900, Height = 600, Margin = 10, CharacterSet = "ISO-8859-1" }
                     };
        for (int i = 0; i < parts; i++)
        {
            // "\\928" is a literal backslash here, and the two-digit index lands at characters 7-8
            // of the block.
            string part = payload.Substring(i * size, Math.Min(size, payload.Length - i * size)) + "\\928ZH-" + i.ToString("00");
            string file = Path.Combine(dir, "page" + i + ".png");
            using (var bitmap = writer.Write(part))
            {
                bitmap.Save(file, ImageFormat.Png);
            }
            files.Add(file);
        }
        files.Reverse(); // scanned out of order
        return files;
    }

    [Fact]
    public void ReadsTheTaxYearAndXmlOfAZurichBarcodeSet()
    {
        const string Xml = "<message><taxPeriod>2023</taxPeriod><name>Müller</name></message>";
        List<string> files = WriteZurichBarcodes(dir, 2023, Xml, 2);

        BarcodeData data = new TaxImportBarCodeReader().ReadBarcode(files, CantonType.ZH);

        Assert.Equal(2023, data.TaxYear);
        Assert.Equal(BarcodeDataType.Xml, data.RawDataType);
        Assert.Equal(Xml, data.Data);
    }

    /// <summary>Writes a one-page PDF that shows the PNG (uncompressed grey image over the whole page).</summary>
    internal static string WritePdf(string png, string pdf)
    {
        int w, h;
        byte[] grey;
        using (var image = new System.Drawing.Bitmap(png))
        {
            w = image.Width;
            h = image.Height;
            grey = new byte[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    grey[y * w + x] = image.GetPixel(x, y).R;
        }

        var objects = new List<byte[]>();
        objects.Add(Latin1.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
        objects.Add(Latin1.GetBytes("<< /Type /Pages /Kids [3 0 R] /Count 1 >>"));
        // The page is half the pixel size in points, which is 144 dpi: 900x600 pixels give a
        // 450x300 page.
        objects.Add(Latin1.GetBytes($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {w / 2} {h / 2}] /Resources << /XObject << /Im1 4 0 R >> >> /Contents 5 0 R >>"));
        objects.Add(Latin1.GetBytes($"<< /Type /XObject /Subtype /Image /Width {w} /Height {h} /ColorSpace /DeviceGray /BitsPerComponent 8 /Length {grey.Length} >>\nstream\n").Concat(grey).Concat(Latin1.GetBytes("\nendstream")).ToArray());
        string content = $"q {w / 2} 0 0 {h / 2} 0 0 cm /Im1 Do Q";
        objects.Add(Latin1.GetBytes($"<< /Length {content.Length} >>\nstream\n{content}\nendstream"));

        using (var file = new FileStream(pdf, FileMode.Create))
        {
            var offsets = new List<long>();
            void Write(byte[] bytes) => file.Write(bytes, 0, bytes.Length);
            Write(Latin1.GetBytes("%PDF-1.4\n"));
            for (int i = 0; i < objects.Count; i++)
            {
                // Xref offsets must point at each "obj" line, and object i+1 is the number the
                // references above use.
                offsets.Add(file.Position);
                Write(Latin1.GetBytes($"{i + 1} 0 obj\n"));
                Write(objects[i]);
                Write(Latin1.GetBytes("\nendobj\n"));
            }
            long xref = file.Position;
            // Entry 0 heads the free list, and every xref entry must be exactly 20 bytes, hence
            // the space before the newline.
            Write(Latin1.GetBytes($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n"));
            foreach (long offset in offsets)
                Write(Latin1.GetBytes(offset.ToString("0000000000") + " 00000 n \n"));
            Write(Latin1.GetBytes($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n"));
        }
        return pdf;
    }

    [Fact]
    public void ReadsTheBarcodesOfAScannedPdf()
    {
        const string Xml = "<message><taxPeriod>2022</taxPeriod></message>";
        List<string> pngs = WriteZurichBarcodes(dir, 2022, Xml, 1);
        // The reader must recognise a PDF by an upper-case extension too.
        string pdf = WritePdf(pngs[0], Path.Combine(dir, "scan.PDF"));

        BarcodeData data = new TaxImportBarCodeReader().ReadBarcode(new List<string> { pdf }, CantonType.ZH);

        Assert.Equal(2022, data.TaxYear);
        Assert.Equal(Xml, data.Data);
    }

    [Fact]
    public void AMissingPartIsReported()
    {
        List<string> files = WriteZurichBarcodes(dir, 2023, "<message />", 3);
        // After the reversal index 1 is part 01, so parts 00 and 02 remain with a gap.
        files.RemoveAt(1);

        Assert.Throws<InvalidTaxBarcodeException>(() => new TaxImportBarCodeReader().ReadBarcode(files, CantonType.ZH));
    }

    [Fact]
    public void AFileThatIsNoImageIsReported()
    {
        string file = Path.Combine(dir, "scan.png");
        // The extension is .png, so the failure must come from decoding the content.
        File.WriteAllText(file, "no image");

        Assert.Throws<InvalidTaxBarcodeException>(() => new TaxImportBarCodeReader().ReadBarcode(new List<string> { file }, CantonType.ZH));
    }

    [Fact]
    public void ACantonWithoutReaderIsRefused()
    {
        // The file does not exist, so the canton must be refused before any file is read.
        Assert.Throws<TaxBarcodeCantonNotImplementedException>(() => new TaxImportBarCodeReader().ReadBarcode(new List<string> { "x.png" }, CantonType.UR));
    }
}
