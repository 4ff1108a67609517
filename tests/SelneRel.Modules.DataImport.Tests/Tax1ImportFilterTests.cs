using System;
using System.IO;
using System.Linq;
using System.Text;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataImport;
using LorroTia.SelneRel.Modules.Tax1Migration.Exceptions;
using Xunit;
using BO = LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// The Tax1 filter that the data-import module registers: the program's Open hands it a .tax
/// file, and the migration fills the repository.
/// </summary>
public class Tax1ImportFilterTests : IDisposable
{
    /// <summary>
    /// The .tax extension is what the filter accepts, and the name is unique per test instance.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), "tax1-" + Guid.NewGuid().ToString("N") + ".tax");

    public void Dispose() => File.Delete(file);

    /// <summary>A married couple with two children, tax data and declarations for 2023 and 2024, two property sales.</summary>
    private void WriteTax1File(string canton)
    {
        // Income is 80,000 + id, so the 2024 block (id 2) carries 80,002. The test reads that back
        // to tell the years apart.
        string steuerdaten(int id, int year) => @"<Steuerdaten id=""" + id + @"""><Steuerjahr>" + year + @"</Steuerjahr><Zivilstand>v</Zivilstand><Konfession>rk</Konfession><Kanton>" + canton + @"</Kanton><Gemeinde>Stans</Gemeinde>
    <SteuerwerteErmitteln>0</SteuerwerteErmitteln><EinkommenKantonGemeinde>" + (80000 + id) + @"</EinkommenKantonGemeinde><EinkommenBund>82000</EinkommenBund><Vermoegen>150000</Vermoegen><AnzahlKinder>2</AnzahlKinder></Steuerdaten>";
        // Purchase dates are ISO, but sale dates are month/day/year, so the migration must read
        // both formats. The header's encoding must match the one the file is written with.
        string xml = @"<?xml version=""1.0"" encoding=""ISO-8859-1""?>
<SelneRelData>
  <Personalien>
    <Person><Name>Zürcher</Name><Vorname>Urs</Vorname><Geschlecht>m</Geschlecht><Geburtsdatum>1975-02-01</Geburtsdatum><PLZ>6370</PLZ><Ort>Stans</Ort><Heiratsjahr>2001</Heiratsjahr><Mieter>0</Mieter></Person>
    <Person><Name>Zürcher</Name><Vorname>Käthi</Vorname><Geschlecht>f</Geschlecht><Geburtsdatum>1977-05-10</Geburtsdatum></Person>
    <Kinder><Kind><Vorname>Mia</Vorname><Geschlecht>f</Geschlecht><GebDate>2008-04-02</GebDate></Kind><Kind><Vorname>Tim</Vorname><Geschlecht>m</Geschlecht><GebDate>2011-11-20</GebDate></Kind></Kinder>
  </Personalien>
  " + steuerdaten(1, 2023) + steuerdaten(2, 2024) + @"
  <Steuererklaerung id=""1"" /><Steuererklaerung id=""2"" />
  <Immobilien id=""1""><Kaufdatum>2005-06-30</Kaufdatum><Verkaufsdatum>06/30/2024</Verkaufsdatum><Kaufpreis>400000</Kaufpreis><Verkaufspreis>650000</Verkaufspreis><Wertverm>30000</Wertverm><Anlagekosten>5000</Anlagekosten></Immobilien>
  <Immobilien id=""2""><Kaufdatum>2010-01-15</Kaufdatum><Verkaufsdatum>03/31/2024</Verkaufsdatum><Kaufpreis>300000</Kaufpreis><Verkaufspreis>320000</Verkaufspreis></Immobilien>
</SelneRelData>";
        // ISO-8859-1 keeps the umlauts in the names as single bytes, matching the XML header.
        File.WriteAllText(file, xml, Encoding.GetEncoding("ISO-8859-1"));
    }

    [Fact]
    public void OpeningATax1FileGivesTheFamilyTheIncomeVariantsAndThePropertySales()
    {
        Repository.Instance.SaveDossier(); // opens the database on first use
        WriteTax1File("NW");
        var filter = new Tax1ImportFilter();
        Assert.True(filter.CanHandleFile(file));
        // A .txwe path with the same name is refused.
        Assert.False(filter.CanHandleFile(Path.ChangeExtension(file, ".txwe")));

        filter.LoadData(file);

        var incomeVariants = Repository.Instance.IncomeVariants.GetIncomeVariants();
        Assert.Equal(new[] { 2023, 2024 }, incomeVariants.Select(v => v.Year));
        BO.Family family = incomeVariants[0].Family;
        Assert.Equal("Urs", family.PersonLeading.FirstName);
        Assert.Equal("Käthi", family.PersonSecond.FirstName);
        Assert.Equal(new[] { "Mia", "Tim" }, family.Children.Select(c => c.Firstname));
        // Both income variants hold the same Family instance, not copies.
        Assert.Same(family, incomeVariants[1].Family);
        BO.IncomeDomicile domicile = incomeVariants[1].TaxPayerLeading.Domiciles[0];
        Assert.Equal(BO.CantonType.NW, domicile.DomicileData.Canton);
        // 80,002 shows the second variant took the 2024 block.
        Assert.Equal(80002m, domicile.TaxableValues.TaxableIncomeCanton);

        var sales = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants();
        Assert.Equal(2, sales.Count);
        // Sales come back in file order. The first sale's Wertverm of 30,000 becomes one
        // investment dated at the purchase date. The second sale has no Wertverm and so no
        // investment.
        BO.RealestateSaleTaxableValue sold = sales[0].TaxPayerLeading.Domiciles[0].TaxableValue;
        Assert.Equal(400000m, sold.AcquisitionPrice);
        Assert.Equal(650000m, sold.SalePrice);
        BO.RealestateInvestment investment = Assert.Single(sold.Investments);
        Assert.Equal(30000m, investment.Amount);
        Assert.Equal(new DateTime(2005, 6, 30), investment.Date);
        Assert.Empty(sales[1].TaxPayerLeading.Domiciles[0].TaxableValue.Investments);
    }

    [Fact]
    public void ACantonTheDataDoesNotKnowGivesTheMigrationsError()
    {
        Repository.Instance.SaveDossier();
        // An unknown canton must end in the migration's own exception, not in a general one.
        WriteTax1File("XX");

        Assert.Throws<Tax1MigrationException>(() => new Tax1ImportFilter().LoadData(file));
    }
}
