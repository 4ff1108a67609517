using System;
using System.IO;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping;
using LorroTia.SelneRel.Modules.DataImport.Logic.Migration;
using Xunit;
using BO = LorroTia.SelneRel.BusinessObjects;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;

/// <summary>
/// xUnit makes a new instance for each test, so every test gets its own file and Dispose removes it
/// afterwards. File.Delete does not throw when the file was never written.
/// </summary>
public class TxweRoundTripTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" form keeps runs that happen at the same time from sharing one file.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), "dossier-" + Guid.NewGuid().ToString("N") + ".txwe");

    public void Dispose() => File.Delete(file);

    [Fact]
    public void ExportsAFamilyAndDomicileToATxweFileAndImportsThemBack()
    {
        // export: business objects -> data model -> file
        var family = new BO.Family { Name = "Muster", Partnership = BO.PartnershipType.Registered, ResidenceType = BO.ResidenceType.Owner };
        family.PersonLeading.FirstName = "Eva";
        family.PersonLeading.Gender = BO.GenderType.Female;
        family.PersonLeading.CivilState = BO.CivilStateType.Regpartnership;
        family.PersonLeading.Denomination = BO.DenominationType.RomanCatholic;
        family.PersonLeading.Zip = 8400;
        var domicileData = new BO.DomicileData { Canton = BO.CantonType.ZH, Municipality = "Winterthur", ZipCode = 8400, City = "Winterthur" };

        var dossier = new DM.Dossier { Version = 104, IncomeVariant = new DM.IncomeVariant { Year = 2023, Family = new DM.Family(), TaxPayerLeading = new DM.IncomeTaxPayer() } };
        // The mappers write into the object they are given, so Family, TaxPayerLeading and
        // DomicileData have to be created before mapping.
        FamilyMapper.Instance.Map(family, dossier.IncomeVariant.Family);
        PersonMapper.Instance.Map(family.PersonLeading, dossier.IncomeVariant.Family.PersonLeading);
        var domicile = new DM.IncomeDomicile { DomicileType = DM.IncomeDomicileType.Main, IsMainTaxDomicile = true, DomicileData = new DM.DomicileData() };
        IncomeDomicileDataMapper.Instance.Map(domicileData, domicile.DomicileData);
        dossier.IncomeVariant.TaxPayerLeading.Domiciles.Add(domicile);
        DataModelSerializer<DM.Dossier>.Instance.SerializeToFile(dossier, file);

        // import: file -> data model -> migration -> business objects
        Assert.True(DataModelSerializer<DM.Dossier>.Instance.CanReadFromFile(file));
        var errors = new ErrorLogger();
        // The serializer reports what it could not read to the ErrorLogger and does not throw, so
        // an empty error list is the proof that nothing was dropped.
        DM.Dossier read = DataModelSerializer<DM.Dossier>.Instance.DeserializeFromFile(file, errors);
        Assert.Empty(errors.Errors);
        // Migrate runs on the read dossier before mapping back, in the same order an import uses.
        new MigrationLogic().Migrate(read);

        var importedFamily = new BO.Family();
        FamilyMapper.Instance.Map(read.IncomeVariant.Family, importedFamily);
        PersonMapper.Instance.Map(read.IncomeVariant.Family.PersonLeading, importedFamily.PersonLeading);
        var importedDomicile = new BO.DomicileData();
        IncomeDomicileDataMapper.Instance.Map(read.IncomeVariant.TaxPayerLeading.Domiciles[0].DomicileData, importedDomicile);

        Assert.Equal(2023, read.IncomeVariant.Year);
        Assert.Equal("Muster", importedFamily.Name);
        Assert.Equal(BO.PartnershipType.Registered, importedFamily.Partnership);
        Assert.Equal(BO.ResidenceType.Owner, importedFamily.ResidenceType);
        Assert.Equal("Eva", importedFamily.PersonLeading.FirstName);
        Assert.Equal(BO.GenderType.Female, importedFamily.PersonLeading.Gender);
        Assert.Equal(BO.CivilStateType.Regpartnership, importedFamily.PersonLeading.CivilState);
        Assert.Equal(BO.DenominationType.RomanCatholic, importedFamily.PersonLeading.Denomination);
        // The business object's Zip is a nullable short. The cast gives both arguments the same
        // type, so the values are compared and not an int against a short.
        Assert.Equal((short?)8400, importedFamily.PersonLeading.Zip);
        Assert.Equal(BO.CantonType.ZH, importedDomicile.Canton);
        Assert.Equal("Winterthur", importedDomicile.Municipality);
        // Country was never set on the source, so it has to come back as null and not as a
        // default.
        Assert.Null(importedDomicile.Country);
    }

    [Fact]
    public void AnOlderDossierGetsItsTrainingCostsMovedToTheLeadingPerson()
    {
        var various = new DM.IncomeDetailVarious { TrainingCosts = 500m };
        var domicile = new DM.IncomeDomicile { IncomeDetails = new DM.IncomeDetail { Various = various } };
        var dossier = new DM.Dossier { Version = 102, IncomeVariant = new DM.IncomeVariant { Year = 2017, TaxPayerLeading = new DM.IncomeTaxPayer() } };
        dossier.IncomeVariant.TaxPayerLeading.Domiciles.Add(domicile);

        // Version 102 makes Migrate move the amount. The first test writes 104.
        new MigrationLogic().Migrate(dossier);

        Assert.Equal(500m, various.TrainingCostsLeading);
        // The old field is zeroed, so the 500 is held only once.
        Assert.Equal(0m, various.TrainingCosts);
    }

    [Fact]
    public void ImportedExpenseCorrectionsAreSetLessTrainingCostsEachTime()
    {
        var source = new DM.IncomeDetailPurchase
        {
            OccupationalExpensesCorrectionCantonSecond = 200m,
            OccupationalExpensesCorrectionFederalSecond = 200m,
            OccupationalExpenses = new DM.IncomeDetailOccupationalExpenses { TrainingCostsSecond = 500m }
        };
        var target = new BO.IncomeDetailPurchase();

        IncomeDetailPurchaseMapper.Instance.Map(source, target);
        // Mapping a second time has to give the same result, because the corrections are set and
        // not added to. For example, 200 less training costs of 500 gives -300.
        IncomeDetailPurchaseMapper.Instance.Map(source, target);

        Assert.Equal(-300m, target.OccupationalExpensesCorrectionCantonSecond);
        Assert.Equal(-300m, target.OccupationalExpensesCorrectionFederalSecond);
    }

    [Fact]
    public void AFileThatIsNoDossierCannotBeRead()
    {
        // The file is well-formed XML with another root, so the refusal has to come from the
        // content and not from a parse error.
        File.WriteAllText(file, "<Invoice><Total>12</Total></Invoice>");

        Assert.False(DataModelSerializer<DM.Dossier>.Instance.CanReadFromFile(file));
    }
}
