using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Exceptions;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.BarCodeReader;
using LorroTia.SelneRel.Modules.BarCodeReader.Exceptions;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataImport.Logic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using Xunit;
using E13 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
using E15 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
using V3 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;
using VaudTax = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using ZXing;
using ZXing.PDF417;

/// <summary>
/// Prints tax returns as PDF417 images and reads them back through the import chain. Each test
/// writes into a folder of its own.
/// </summary>
public class EchBarcodeReadTests : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "bci-" + Guid.NewGuid().ToString("N"));

    public EchBarcodeReadTests() => Directory.CreateDirectory(dir);

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>Prints the text as a Zurich barcode: tax year, then the zipped text, in one PDF417 symbol with its \928 block.</summary>
    private string PrintZurichBarcode(int taxYear, string text) => PrintBarcode(taxYear.ToString(), text, "ZH");

    /// <summary>Prints the text zipped in one PDF417 symbol: a header, the zipped text, and its \928 block.</summary>
    private string PrintBarcode(string header, string text, string canton)
    {
        // ISO-8859-1 maps each byte from 0 to 255 to one character, so the zip bytes survive as
        // text. The barcode writes them back unchanged with the same character set.
        var latin1 = Encoding.GetEncoding("ISO-8859-1");
        string zipped;
        using (var ms = new MemoryStream())
        {
            // leaveOpen keeps the stream alive after the archive writes its central directory on
            // dispose, so ToArray must come after this block. The writer adds no byte order mark.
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
        // Each call overwrites the same file, and a test reads it before printing the next.
        string file = Path.Combine(dir, "page.png");
        // "01", the header, the zipped bytes, then the literal "\928" block with the canton and
        // "-00". For Zurich 2023 the text starts with "012023".
        using (var bitmap = writer.Write("01" + header + zipped + "\\928" + canton + "-00"))
        {
            bitmap.Save(file, ImageFormat.Png);
        }
        return file;
    }

    [Fact]
    public void ReadsTheTaxReturnOfAZurichBarcode()
    {
        // Without sexSpecified set, XmlSerializer leaves sex out of the XML.
        var identification = new partnerPersonIdentificationType { officialName = "Keller", firstName = "Urs", vn = 7561234567897, sex = E15.sexType.Item1, sexSpecified = true };
        var tax = new message { content = new contentType { mainForm = new mainFormType { personDataPartner1 = new personDataPartner1Type { partnerPersonIdentification = identification, employer = "Stadt Zürich" } } } };
        var xml = new StringWriter();
        new XmlSerializer(typeof(message)).Serialize(xml, tax);

        // The reader gives the tax year from the header separately from the unzipped XML in Data.
        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2023, xml.ToString()) }, CantonType.ZH);
        message read = new XmlFileReader<message>().Read(barcode.Data);

        Assert.Equal(2023, barcode.TaxYear);
        // The partner is read through IPartnerBase, which exposes officialName as LastName.
        IPartnerBase partner = read.content.mainForm.personDataPartner1;
        Assert.Equal("Urs", partner.Identification.FirstName);
        Assert.Equal("Keller", partner.Identification.LastName);
        Assert.Equal(7561234567897UL, partner.Identification.Vn);
        Assert.Equal(E15.sexType.Item1, partner.Identification.Sex);
        Assert.Equal("Stadt Zürich", partner.Employer);
    }

    [Fact]
    public void AZurichBarcodeOf2019BecomesADossierAndIsImported()
    {
        // The 2019 return is built from the eCH 0119 version 3 classes and mapped with Zuerich18.
        var partner1 = new V3.personDataPartner1Type
        {
            partnerPersonIdentification = new V3.partnerPersonIdentificationType { officialName = "Keller", firstName = "Urs", vn = 7561234567897, sex = E15.sexType.Item1 },
            addressInformation = new E15.addressType { postalAddress = new E15.postalAddressType { addressInformation = new E15.addressInformationType { street = "Marktgasse" } } },
            maritalStatusTax = new V3.maritalDataType { maritalStatus = E13.maritalStatusType.Item2, maritalStatusSpecified = true },
            taxMunicipality = new V3.swissMunicipalityType { municipalityName = "Winterthur", cantonAbbreviation = E13.cantonAbbreviationType.ZH, cantonAbbreviationSpecified = true },
            religion = "121"
        };
        // The 3a deduction arrives as text and ends up as 6826 in Payment3ALeading.
        var deduction = new V3.deductionType { provision3aPartner1Deduction = new V3.taxAmountType { cantonalTax = "6826", federalTax = "6826" } };
        var tax = new V3.message
        {
            header = new E15.headerType { periodFrom = new DateTime(2019, 1, 1), periodFromSpecified = true },
            content = new V3.contentType { mainForm = new V3.mainFormType { personDataPartner1 = partner1, deduction = deduction } }
        };
        var xml = new StringWriter();
        new XmlSerializer(typeof(V3.message)).Serialize(xml, tax);

        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2019, xml.ToString()) }, CantonType.ZH);
        V3.message read = new XmlFileReader<V3.message>().Read(barcode.Data);
        // The mapper produces the import data model (DM), whose types are separate from the
        // program's business objects.
        DM.Dossier dossier = new TaxReturnMapper<V3.message>(new Zuerich18(), read).Read().Dossier;

        DM.IncomeVariant variant = dossier.IncomeVariant;
        Assert.Equal(2019, variant.Year);
        Assert.Equal(DM.PartnershipType.Marriage, variant.Family.Partnership);
        Assert.Equal("Urs", variant.Family.PersonLeading.FirstName);
        Assert.Equal("Marktgasse", variant.Family.PersonLeading.Street);
        Assert.Equal(DM.DenominationType.RomanCatholic, variant.Family.PersonLeading.Denomination);
        DM.IncomeDomicile main = Assert.Single(variant.TaxPayerLeading.Domiciles);
        Assert.Equal(DM.CantonType.ZH, main.DomicileData.Canton);
        Assert.Equal("Winterthur", main.DomicileData.Municipality);
        Assert.Equal(6826m, main.IncomeDetails.Various.Payment3ALeading);
        // The imported dossier asks for the Dossier module to open on start.
        Assert.Equal(DM.ModuleType.Dossier, dossier.AdditionalDossierData.ModuleToLoadOnStart);

        // into the program's business objects, as the import wizard does once the user agrees
        Repository.Instance.SaveDossier(); // opens the database on first use
        // Agree answers the validation the user would see, so Import goes on and returns true.
        Assert.True(new DataImporter().Import(dossier, new Agree(), null, false));
        // The import lands in the repository's income variants as business objects.
        IncomeVariant imported = Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants());
        Assert.Equal("Keller", imported.Family.PersonLeading.LastName);
        Assert.Equal(CantonType.ZH, Assert.Single(imported.TaxPayerLeading.Domiciles).DomicileData.Canton);
    }

    /// <summary>
    /// Accepts every dossier, technical warnings included, so imports run without a dialog.
    /// </summary>
    private sealed class Agree : IDossierValidator
    {
        public bool Validate(DM.Dossier importDossier, System.Collections.ObjectModel.Collection<LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.TechnicalWarning> technicalWarnings, string additionalUserInfoHtml) => true;
    }

    [Fact]
    public void AZurichBarcodeOf2022BecomesADossier()
    {
        var partner1 = new personDataPartner1Type
        {
            partnerPersonIdentification = new partnerPersonIdentificationType { officialName = "Meier", firstName = "Anna", vn = 7569876543210, sex = E15.sexType.Item2, sexSpecified = true },
            addressInformation = new E15.addressType { postalAddress = new E15.postalAddressType { addressInformation = new E15.addressInformationType { street = "Seestrasse" } } },
            maritalStatusTax = new maritalDataType { maritalStatus = E13.maritalStatusType.Item1, maritalStatusSpecified = true },
            taxMunicipality = new swissMunicipalityType { municipalityName = "Uster", cantonAbbreviation = E13.cantonAbbreviationType.ZH, cantonAbbreviationSpecified = true }
        };
        var tax = new message
        {
            header = new headerType { periodFrom = new DateTime(2022, 1, 1), periodFromSpecified = true },
            content = new contentType { mainForm = new mainFormType { personDataPartner1 = partner1, deduction = new deductionType { provision3aPartner1Deduction = new taxAmountType { cantonalTax = "7056", federalTax = "7056" } } } }
        };
        var xml = new StringWriter();
        new XmlSerializer(typeof(message)).Serialize(xml, tax);

        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2022, xml.ToString()) }, CantonType.ZH);
        // A 2022 return uses the current message types, mapped with Zuerich22.
        DM.Dossier dossier = new TaxReturnMapper<message>(new Zuerich22(), new XmlFileReader<message>().Read(barcode.Data)).Read().Dossier;

        DM.IncomeVariant variant = dossier.IncomeVariant;
        Assert.Equal(2022, variant.Year);
        Assert.Equal(DM.PartnershipType.Single, variant.Family.Partnership);
        Assert.Equal("Anna", variant.Family.PersonLeading.FirstName);
        Assert.Equal(DM.GenderType.Female, variant.Family.PersonLeading.Gender);
        DM.IncomeDomicile main = Assert.Single(variant.TaxPayerLeading.Domiciles);
        Assert.Equal(DM.CantonType.ZH, main.DomicileData.Canton);
        Assert.Equal("Uster", main.DomicileData.Municipality);
        Assert.Equal(7056m, main.IncomeDetails.Various.Payment3ALeading);
    }

    [Fact]
    public void AZurichReturnOf2023KeepsAChildWhoLivesAwayFromHome()
    {
        // Tim lives away from home (homeOrExternal true), and both children must keep their order.
        var children = new[]
        {
            new childDataType { personIdentification = new personIdentificationType { officialName = "Huber", firstName = "Nina" }, homeOrExternal = false, homeOrExternalSpecified = true },
            new childDataType { personIdentification = new personIdentificationType { officialName = "Huber", firstName = "Tim" }, homeOrExternal = true, homeOrExternalSpecified = true }
        };
        // Built directly as a message, without a barcode, so only the mapping is tested.
        message tax = AZurichReturnOf2023(new mainFormType { childData = children }, null);

        DM.Family family = new TaxReturnMapper<message>(new Zuerich23(), tax).Read().Dossier.IncomeVariant.Family;

        Assert.Equal(new[] { "Nina", "Tim" }, family.Children.Select(c => c.Firstname));
        Assert.Equal(DM.ChildrenHabitationType.External, family.Children[1].ChildrenHabitationType);
    }

    [Fact]
    public void AZurichReturnOf2023KeepsTheLiabilitiesAfterAnInterestFreeLoan()
    {
        // The first private liability has no interest, and the entries after it must still be
        // mapped.
        var liabilities = new listOfLiabilitiesType
        {
            privateLiabilities = new[]
            {
                new liabilitiesListingType { identification = "Loan from a parent", liability = "20000" },
                new liabilitiesListingType { identification = "Mortgage", liability = "400000", liabilityInterest = "6000" }
            },
            businessLiabilities = new[] { new liabilitiesListingType { identification = "Bank credit", liability = "50000", liabilityInterest = "900" } }
        };
        message tax = AZurichReturnOf2023(new mainFormType(), liabilities);

        DM.IncomeDetail details = Assert.Single(new TaxReturnMapper<message>(new Zuerich23(), tax).Read().Dossier.IncomeVariant.TaxPayerLeading.Domiciles).IncomeDetails;

        // Private liabilities become debts, while business liabilities become outside capital with
        // its interests.
        Assert.Contains(details.Debts, d => d.Amount == 400000m && d.Interests == 6000m);
        Assert.Contains(details.Business, b => b.OutsideCapital == 50000m && b.InterestsOnDebts == 900m);
    }

    /// <summary>
    /// Adds a fixed partner in Uster to the given main form for 2023. liabilities may be null.
    /// </summary>
    private static message AZurichReturnOf2023(mainFormType mainForm, listOfLiabilitiesType liabilities)
    {
        mainForm.personDataPartner1 = new personDataPartner1Type
        {
            partnerPersonIdentification = new partnerPersonIdentificationType { officialName = "Huber", firstName = "Eva", vn = 7562223334445, sex = E15.sexType.Item2, sexSpecified = true },
            addressInformation = new E15.addressType { postalAddress = new E15.postalAddressType { addressInformation = new E15.addressInformationType { street = "Seestrasse" } } },
            maritalStatusTax = new maritalDataType { maritalStatus = E13.maritalStatusType.Item1, maritalStatusSpecified = true },
            taxMunicipality = new swissMunicipalityType { municipalityName = "Uster", cantonAbbreviation = E13.cantonAbbreviationType.ZH, cantonAbbreviationSpecified = true }
        };
        return new message
        {
            header = new headerType { periodFrom = new DateTime(2023, 1, 1), periodFromSpecified = true },
            content = new contentType { mainForm = mainForm, listOfLiabilities = liabilities }
        };
    }

    [Fact]
    public void ABarcodeThatHoldsNoTaxReturnIsRefused()
    {
        // The barcode itself reads fine. The refusal comes from parsing the unzipped XML as a tax
        // return.
        BarcodeData barcode = new TaxImportBarCodeReader().ReadBarcode(new List<string> { PrintZurichBarcode(2023, "<invoice><total>12</total></invoice>") }, CantonType.ZH);

        Assert.Throws<TaxBarcodeImportException>(() => new XmlFileReader<message>().Read(barcode.Data));
    }

    [Fact]
    public void AZurichBarcodeOf2023IsImportedFromTheScanFilter()
    {
        var partner1 = new personDataPartner1Type
        {
            partnerPersonIdentification = new partnerPersonIdentificationType { officialName = "Brunner", firstName = "Lea", vn = 7561112223334, sex = E15.sexType.Item2, sexSpecified = true },
            addressInformation = new E15.addressType { postalAddress = new E15.postalAddressType { addressInformation = new E15.addressInformationType { street = "Bahnhofstrasse" } } },
            maritalStatusTax = new maritalDataType { maritalStatus = E13.maritalStatusType.Item1, maritalStatusSpecified = true },
            taxMunicipality = new swissMunicipalityType { municipalityName = "Dietikon", cantonAbbreviation = E13.cantonAbbreviationType.ZH, cantonAbbreviationSpecified = true },
            religion = "111"
        };
        var tax = new message
        {
            header = new headerType { periodFrom = new DateTime(2023, 1, 1), periodFromSpecified = true },
            content = new contentType { mainForm = new mainFormType { personDataPartner1 = partner1, deduction = new deductionType { provision3aPartner1Deduction = new taxAmountType { cantonalTax = "7056", federalTax = "7056" } } } }
        };
        var xml = new StringWriter();
        new XmlSerializer(typeof(message)).Serialize(xml, tax);
        string page = PrintZurichBarcode(2023, xml.ToString());

        Repository.Instance.SaveDossier(); // opens the database on first use
        // The filter asks for the canton and for a validator per file, here always ZH and Agree.
        var filter = new ScanFileImportFilter(() => CantonType.ZH, fileName => new Agree());
        // CanHandleFile must accept the image before LoadData reads, maps and imports it.
        Assert.True(filter.CanHandleFile(page));
        filter.LoadData(page);

        IncomeVariant imported = Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants());
        Assert.Equal(2023, imported.Year);
        Assert.Equal("Brunner", imported.Family.PersonLeading.LastName);
        Assert.Equal(DenominationType.Evangelical, imported.Family.PersonLeading.Denomination);
        IncomeDomicile main = Assert.Single(imported.TaxPayerLeading.Domiciles);
        Assert.Equal(CantonType.ZH, main.DomicileData.Canton);
        Assert.Equal(7056m, main.IncomeDetails.Various.Payment3ALeading);
    }

    [Fact]
    public void AVaudTaxBarcodeIsImportedFromTheScanFilter()
    {
        // Vaud fields carry their value under a numeric id.
        var fields = new System.Collections.ObjectModel.Collection<VaudTax.field>
        {
            new VaudTax.field { id = "3222", Value = "Claire" }, new VaudTax.field { id = "3211", Value = "Favre" }, new VaudTax.field { id = "3212", Value = "1980-04-02" }
        };
        var file = new VaudTax.File
        {
            period = "2023",
            tax = new[] { new VaudTax.fileTax { firstname = "Claire", name = "Favre", zip = "1003", city = "Lausanne", commune = "Lausanne" } },
            form = new[] { new VaudTax.fileForm { code = "1", field = fields } }
        };
        var xml = new StringWriter();
        new XmlSerializer(typeof(VaudTax.File)).Serialize(xml, file);
        // With an empty header the zip follows "01" directly, and the trailing block names VD.
        string page = PrintBarcode(string.Empty, xml.ToString(), "VD");

        Repository.Instance.SaveDossier();
        new ScanFileImportFilter(() => CantonType.VD, fileName => new Agree()).LoadData(page);

        IncomeVariant imported = Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants());
        Assert.Equal(2023, imported.Year);
        Assert.Equal("Claire", imported.Family.PersonLeading.FirstName);
        // The text "1003" becomes the number 1003.
        Assert.Equal(1003, (int)imported.Family.PersonLeading.Zip);
        IncomeDomicile main = Assert.Single(imported.TaxPayerLeading.Domiciles);
        Assert.Equal(CantonType.VD, main.DomicileData.Canton);
        Assert.Equal("Lausanne", main.DomicileData.Municipality);
    }

    [Fact]
    public void APageWithoutABarcodeGivesTheReadersError()
    {
        string page = Path.Combine(dir, "blank.png");
        // A new bitmap starts transparent. Clearing it to white gives a plain empty page.
        using (var bitmap = new System.Drawing.Bitmap(400, 300))
        {
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(System.Drawing.Color.White);
            }

            bitmap.Save(page, ImageFormat.Png);
        }

        // The reader's own exception type comes through the filter.
        Assert.Throws<InvalidTaxBarcodeException>(() => new ScanFileImportFilter(() => CantonType.ZH, fileName => new Agree()).LoadData(page));
    }

    /// <summary>Prints the barcode file of BE, LU or SO: deflated Latin-1 text in one PDF417 symbol behind its 34-character header.</summary>
    private string PrintBarcodeFile(string text)
    {
        var latin1 = Encoding.GetEncoding("ISO-8859-1");
        string deflated;
        using (var ms = new MemoryStream())
        {
            // leaveOpen, and the deflate stream is closed before ToArray, so its last block is
            // written.
            using (var deflate = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                byte[] bytes = latin1.GetBytes(text);
                deflate.Write(bytes, 0, bytes.Length);
            }
            // "00" goes in front of the deflated bytes and counts toward the length written below.
            deflated = "00" + latin1.GetString(ms.ToArray());
        }

        var writer = new BarcodeWriter
                     {
                         Format = BarcodeFormat.PDF_417,
                         Options = new PDF417EncodingOptions { Width = 1000, Height = 700, Margin = 10, CharacterSet = "ISO-8859-1" }
                     };
        string file = Path.Combine(dir, "file.png");
        // "01", 29 zeros and the length as three digits make 2 + 29 + 3 = 34 characters. For
        // example, 150 characters give "150". The text must stay at most 999 characters, "00"
        // included.
        using (var bitmap = writer.Write("01" + new string('0', 29) + deflated.Length.ToString("000") + deflated))
        {
            bitmap.Save(file, ImageFormat.Png);
        }
        return file;
    }

    [Fact]
    public void ASolothurnBarcodeFileIsImportedFromTheScanFilter()
    {
        // Key=value lines, one per field, encoded as Latin-1.
        string page = PrintBarcodeFile("Year=2023\nName=Meier\nMunicipality=Olten\nZip=4600\n10.1.0.13.1=Meier\n10.1.0.13.2=Hans\n10.1.0.20.2=verheiratet\n10.1.0.13.3=Meier\n10.1.0.13.4=Eva\n");

        Repository.Instance.SaveDossier();
        new ScanFileImportFilter(() => CantonType.SO, fileName => new Agree()).LoadData(page);

        IncomeVariant imported = Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants());
        Assert.Equal(2023, imported.Year);
        Assert.Equal(PartnershipType.Marriage, imported.Family.Partnership);
        Assert.Equal("Hans", imported.Family.PersonLeading.FirstName);
        Assert.Equal("Eva", imported.Family.PersonSecond.FirstName);
        Assert.Equal(4600, (int)imported.Family.PersonLeading.Zip);
        Assert.Single(imported.TaxPayerLeading.Domiciles);
    }
}
