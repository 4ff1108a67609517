using System;
using System.IO;
using System.Text;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.Tax1Migration;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using Xunit;

public class Tax1MigrationDataManagerTests : IDisposable
{
    private readonly string file = Path.Combine(Path.GetTempPath(), "tax1-" + Guid.NewGuid().ToString("N") + ".tax");

    public void Dispose() => File.Delete(file);

    /// <summary>Writes a Tax1 file (Latin-1) of a married couple with one child and one declaration of 2012.</summary>
    private void WriteTax1File(string canton, string tools = "", string declarationId = "1")
    {
        string xml = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>
<SelneRelData>
  <Personalien>
    <Person><AHVNr>756.1234.5678.97</AHVNr><Name>Bürgi</Name><Vorname>Jürg</Vorname><Geschlecht>m</Geschlecht>
      <Geburtsdatum>1970-03-15</Geburtsdatum><Adresse>Seestrasse 1</Adresse><PLZ>8001</PLZ><Ort>Zürich</Ort><Heiratsjahr>1998</Heiratsjahr><Mieter>1</Mieter></Person>
    <Person><AHVNr>756.9876.5432.10</AHVNr><Name>Bürgi</Name><Vorname>Anna</Vorname><Geschlecht>f</Geschlecht><Geburtsdatum>1972-07-01</Geburtsdatum></Person>
    <Kinder><Kind><Vorname>Lea</Vorname><Geschlecht>f</Geschlecht><GebDate>2005-09-30</GebDate><EndalterKinderabzug>25</EndalterKinderabzug></Kind></Kinder>
  </Personalien>
  <Steuerdaten id=""1""><Steuerjahr>2012</Steuerjahr><Zivilstand>v</Zivilstand><Konfession>rk</Konfession><Kanton>" + canton + @"</Kanton><Gemeinde>Zürich</Gemeinde>
    <SteuerwerteErmitteln>0</SteuerwerteErmitteln><EinkommenKantonGemeinde>95000</EinkommenKantonGemeinde><EinkommenBund>98000</EinkommenBund><Vermoegen>250000</Vermoegen><AnzahlKinder>1</AnzahlKinder></Steuerdaten>
  <Steuererklaerung id=""" + declarationId + @""" />" + tools + @"
</SelneRelData>";
        File.WriteAllText(file, xml, Encoding.GetEncoding("ISO-8859-1"));
    }

    private static IncomeVariant NewIncomeVariant(Family family)
    {
        var variant = new IncomeVariant { Family = family, TaxPayerLeading = new IncomeTaxPayer() };
        variant.TaxPayerLeading.Domiciles.Add(new IncomeDomicile());
        return variant;
    }

    [Fact]
    public void ImportsTheFamilyTheChildAndTheTaxableIncomeOfATax1File()
    {
        WriteTax1File("ZH");
        var manager = new Tax1MigrationDataManager();

        Assert.True(manager.LoadFile(file));
        Assert.Equal(1, manager.ChildrenCount);

        var family = new Family();
        manager.GetFamilyData(family);
        Assert.Equal(PartnershipType.Marriage, family.Partnership);
        Assert.Equal(new DateTime(1998, 1, 1), family.PartnershipSince);
        Assert.Equal(ResidenceType.Tenant, family.ResidenceType);
        Assert.Equal("Jürg", family.PersonLeading.FirstName);
        Assert.Equal(GenderType.Male, family.PersonLeading.Gender);
        Assert.Equal(CivilStateType.Married, family.PersonLeading.CivilState);
        Assert.Equal(DenominationType.RomanCatholic, family.PersonLeading.Denomination);
        Assert.Equal("Anna", family.PersonSecond.FirstName);

        var child = new Child();
        manager.GetChildData(0, child);
        Assert.Equal("Lea", child.Firstname);
        Assert.Equal("Bürgi", child.Lastname);
        Assert.Equal(new DateTime(2005, 9, 30), child.DateOfBirth);
        Assert.Equal(25, child.EducationUntilAge);

        IncomeVariant variant = NewIncomeVariant(family);
        manager.GetIncomeVariantData(0, variant);
        IncomeDomicile domicile = variant.TaxPayerLeading.Domiciles[0];
        Assert.Equal(2012, variant.Year);
        Assert.Equal(CantonType.ZH, domicile.DomicileData.Canton);
        Assert.Equal(8001, domicile.DomicileData.ZipCode);
        Assert.Equal(95000m, domicile.TaxableValues.TaxableIncomeCanton);
        Assert.Equal(98000m, domicile.TaxableValues.TaxableIncomeFederation);
        Assert.Equal(250000m, domicile.TaxableValues.TaxableAssets);
    }

    [Fact]
    public void ADeclarationWithoutTaxDataOfTheSameIdCountsAsIncome()
    {
        WriteTax1File("ZH", declarationId: "2");
        var manager = new Tax1MigrationDataManager();
        Assert.True(manager.LoadFile(file));

        Assert.True(manager.HasIncomeAssets);
        Assert.Equal(1, manager.IncomeAssetsCount);
    }

    [Fact]
    public void EmptyOasiCalculatorFieldsAreImportedAsZero()
    {
        WriteTax1File("ZH", @"
  <AHVRechner id=""1""><BisHeuteAusserEhe>120000</BisHeuteAusserEhe><BisHeuteInEhe></BisHeuteInEhe><BisPens></BisPens><zusGutschrift></zusGutschrift>
    <EintJahr>1990</EintJahr><FehlJahreVor></FehlJahreVor><FehlJahreNach></FehlJahreNach><RenteAbAlter>65</RenteAbAlter><AHVEinkErf>eink</AHVEinkErf><KindRenteBis></KindRenteBis></AHVRechner>
  <IKErfassung id=""1""><IKEintrag Jahr=""1990"" Betrag="""" ZusGutschrift="""" /></IKErfassung>");
        var manager = new Tax1MigrationDataManager();
        Assert.True(manager.LoadFile(file));

        OasiBenefitCalculatorDefinition leading = manager.ReadOasiBenefitCalculatorData().OasiBenefitCalculatorDefinitionLeading;
        Assert.Equal(120000m, leading.IncomeBeforeMarriage);
        Assert.Equal(0m, leading.IncomeDuringMarriage);
        Assert.Equal(0, leading.MissingBefore1979);
        Assert.Equal(65, leading.AgeOfRetirement);
        Assert.Equal(1990, Assert.Single(leading.IndividualAccounts).Year);
        Assert.Equal(0m, leading.IndividualAccounts[0].Amount);
    }

    [Fact]
    public void AnUnknownCantonIsRefused()
    {
        WriteTax1File("XX");
        var manager = new Tax1MigrationDataManager();
        manager.LoadFile(file);

        Assert.Throws<Tax1MigrationException>(() => manager.GetIncomeVariantData(0, NewIncomeVariant(new Family())));
    }

    [Fact]
    public void AFileThatIsNoXmlIsRefused()
    {
        File.WriteAllText(file, "Tax1 export, not XML");

        var exception = Assert.Throws<Tax1MigrationException>(() => new Tax1MigrationDataManager().LoadFile(file));
        Assert.IsType<InvalidTaxDataException>(exception.InnerException);
    }
}
