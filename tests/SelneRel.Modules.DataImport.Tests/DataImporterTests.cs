using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.DataImport.Logic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;
using Xunit;
using BO = LorroTia.SelneRel.BusinessObjects;
using DM = LorroTia.SelneRel.Modules.DataImport.DataModel;

/// <summary>
/// The .txwe filter's import into the program's repository and export from it (one database per
/// process, so these run one after another).
/// </summary>
public class DataImporterTests : IDisposable
{
    /// <summary>
    /// A unique temp name per test instance keeps runs apart, and Dispose removes the file.
    /// </summary>
    private readonly string file = Path.Combine(Path.GetTempPath(), "dossier-" + Guid.NewGuid().ToString("N") + ".txwe");

    public void Dispose() => File.Delete(file);

    /// <summary>
    /// Validate's answer alone decides whether Import goes on. The warnings and info text are
    /// ignored.
    /// </summary>
    private sealed class Answer(bool doImport) : IDossierValidator
    {
        public bool Validate(DM.Dossier importDossier, Collection<TechnicalWarning> technicalWarnings, string additionalUserInfoHtml) => doImport;
    }

    private void WriteDossier()
    {
        var domicile = new DM.IncomeDomicile { DomicileType = DM.IncomeDomicileType.Main, DomicileData = new DM.DomicileData { Canton = DM.CantonType.ZH, Municipality = "Winterthur" } };
        var dossier = new DM.Dossier { Version = 104, IncomeVariant = new DM.IncomeVariant { Year = 2023, Family = new DM.Family { Name = "Muster" }, TaxPayerLeading = new DM.IncomeTaxPayer() } };
        // The domicile is added after construction through the collection's Add.
        dossier.IncomeVariant.TaxPayerLeading.Domiciles.Add(domicile);
        DataModelSerializer<DM.Dossier>.Instance.SerializeToFile(dossier, file);
    }

    [Fact]
    public void ATxweFileIsImportedIntoTheRepositoryAndExportedAgain()
    {
        Repository.Instance.SaveDossier(); // opens the database on first use
        WriteDossier();
        var importer = new DataImporter();

        Assert.True(importer.CanImportFile(file));
        Assert.True(importer.Import(file, new Answer(true)));

        BO.IncomeVariant variant = Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants());
        Assert.Equal("Muster", variant.Family.Name);
        BO.IncomeDomicile domicile = Assert.Single(variant.TaxPayerLeading.Domiciles);
        Assert.True(domicile.IsMainTaxDomicile);
        // The only imported domicile becomes the main tax domicile, with Sequence 1.
        Assert.Equal(1, domicile.Sequence);
        Assert.Equal("Winterthur", domicile.DomicileData.Municipality);
        // The perspective canton comes out as the main domicile's canton, ZH.
        Assert.Equal(BO.CantonType.ZH, variant.TaxPayerLeading.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton);

        // Export overwrites the file the import read, so what is deserialized below is the export.
        importer.Export(file);
        DM.Dossier exported = DataModelSerializer<DM.Dossier>.Instance.DeserializeFromFile(file, new ErrorLogger());
        Assert.Equal(2023, exported.IncomeVariant.Year);
        Assert.Equal("Muster", exported.IncomeVariant.Family.Name);
        Assert.Equal(DM.CantonType.ZH, exported.IncomeVariant.TaxPayerLeading.Domiciles.Single().DomicileData.Canton);
    }

    [Fact]
    public void AnImportTheValidatorRefusesLeavesTheRepositoryAsItWas()
    {
        Repository.Instance.SaveDossier(); // opens the database on first use
        // Clearing first matters because the repository is shared by the process. Another test may
        // have left imported variants, and the Single below depends on there being only one.
        Repository.Instance.Clear();
        BO.IncomeVariant kept = Repository.Instance.IncomeVariants.CreateIncomeVariant();
        kept.Description = "Kept";
        Repository.Instance.IncomeVariants.AddIncomeVariant(kept);
        WriteDossier();

        Assert.False(new DataImporter().Import(file, new Answer(false)));

        // A refused import must leave only the variant that was there and add nothing.
        Assert.Equal("Kept", Assert.Single(Repository.Instance.IncomeVariants.GetIncomeVariants()).Description);
    }
}
