using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml.Serialization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.BarCodeReader;
using Xunit;
using ZXing;
using ZXing.PDF417;

public class EchBarcodeReadTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "bci-" + Guid.NewGuid().ToString("N"));

    public EchBarcodeReadTests() => Directory.CreateDirectory(dir);

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Prints the text as a Zurich barcode: tax year, then the zipped text, in one PDF417 symbol with its \928 block.</summary>
    private string PrintZurichBarcode(int taxYear, string text)
    {
        var latin1 = Encoding.GetEncoding("ISO-8859-1");
        string zipped;
        using (var ms = new MemoryStream())
        {
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry("taxdeclaration.xml").Open(), new UTF8Encoding(false)))
            {
                w.Write(text);
            }
            zipped = latin1.GetString(ms.ToArray());
        }

        var writer = new BarcodeWriter
                     {
                         Format = BarcodeFormat.PDF_417,
                         Options = new PDF417EncodingOptions { Width = 1000, Height = 700, Margin = 10, CharacterSet = "ISO-8859-1" }
                     };
        string file = Path.Combine(dir, "page.png");
        using (var bitmap = writer.Write("01" + taxYear + zipped + "\\928ZH-00"))
        {
            bitmap.Save(file, ImageFormat.Png);
        }
        return file;
    }

    [Fact]
    public void ReadsTheTaxReturnOfAZurichBarcode()
    {
        var identification = new partnerPersonIdentificationType { officialName = "Keller", firstName = "Urs", vn = 7561234567897, sex = sexType.Item1, sexSpecified = true };
        var tax = new message { content = new contentType { mainForm = new mainFormType { personDataPartner1 = new personDataPartner1Type { partnerPersonIdentification = identification, employer = "Stadt Zürich" } } } };
        var xml = new StringWriter();
        new XmlSerializer(typeof(message)).Serialize(xml, tax);

        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2023, xml.ToString()) }, CantonType.ZH);
        message read = new XmlFileReader<message>().Read(barcode.Data);

        Assert.Equal(2023, barcode.TaxYear);
        IPartnerBase partner = read.content.mainForm.personDataPartner1;
        Assert.Equal("Urs", partner.Identification.FirstName);
        Assert.Equal("Keller", partner.Identification.LastName);
        Assert.Equal(7561234567897UL, partner.Identification.Vn);
        Assert.Equal(sexType.Item1, partner.Identification.Sex);
        Assert.Equal("Stadt Zürich", partner.Employer);
    }

    [Fact]
    public void ABarcodeThatHoldsNoTaxReturnIsRefused()
    {
        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2023, "<invoice><total>12</total></invoice>") }, CantonType.ZH);

        Assert.Throws<TaxBarcodeImportException>(() => new XmlFileReader<message>().Read(barcode.Data));
    }
}
