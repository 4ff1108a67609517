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
    private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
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
            return Latin1.GetString(ms.ToArray());
        }
    }

    /// <summary>Writes one PDF417 PNG per part, each part followed by its \928 metadata block with the index at 7-8.</summary>
    internal static List<string> WriteZurichBarcodes(string dir, int taxYear, string xml, int parts)
    {
        string payload = "01" + taxYear + Zip(xml);
        int size = (payload.Length + parts - 1) / parts;
        var files = new List<string>();
        var writer = new BarcodeWriter
                     {
                         Format = BarcodeFormat.PDF_417,
                         Options = new PDF417EncodingOptions { Width = 900, Height = 600, Margin = 10, CharacterSet = "ISO-8859-1" }
                     };
        for (int i = 0; i < parts; i++)
        {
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

    [Fact]
    public void AMissingPartIsReported()
    {
        List<string> files = WriteZurichBarcodes(dir, 2023, "<message />", 3);
        files.RemoveAt(1);

        Assert.Throws<InvalidTaxBarcodeException>(() => new TaxImportBarCodeReader().ReadBarcode(files, CantonType.ZH));
    }

    [Fact]
    public void AFileThatIsNoImageIsReported()
    {
        string file = Path.Combine(dir, "scan.png");
        File.WriteAllText(file, "no image");

        Assert.Throws<InvalidTaxBarcodeException>(() => new TaxImportBarCodeReader().ReadBarcode(new List<string> { file }, CantonType.ZH));
    }

    [Fact]
    public void ACantonWithoutReaderIsRefused()
    {
        Assert.Throws<TaxBarcodeCantonNotImplementedException>(() => new TaxImportBarCodeReader().ReadBarcode(new List<string> { "x.png" }, CantonType.UR));
    }
}
