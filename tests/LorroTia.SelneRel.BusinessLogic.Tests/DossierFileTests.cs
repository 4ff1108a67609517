using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using LorroTia.EvriVia.Utilities.Exceptions;
using LorroTia.SelneRel.BusinessLogic.DataAccess;
using LorroTia.SelneRel.BusinessLogic.Exceptions;
using LorroTia.SelneRel.BusinessLogic.Persistence;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using Xunit;

namespace LorroTia.SelneRel.BusinessLogic.Tests
{
    /// <summary>
    /// The program's new/save/open chain over the one in-memory database of the process, so the
    /// tests of this class run one after another.
    /// </summary>
    public class DossierFileTests
    {
        [Fact]
        public void SavedDossierIsBackAfterBackupClearAndRestore()
        {
            // Clear empties the process-wide database, so rows from earlier tests cannot show up
            // in the single-item asserts.
            FileFacade.Initialize();
            FileFacade.Clear();
            Dossier saved = DossierFacade.SaveDossier(NewDossier());
            // An entry stored beside the database, which Restore returns with its bytes unchanged.
            var extra = new DataObject { FileName = "extra.xml", Key = "extra", Version = 3, Data = new byte[] { 1, 2, 3 } };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".tax");
            try
            {
                FileFacade.Backup(file, new[] { extra });
                // Clearing before the restore proves that the dossier below comes from the file,
                // not from rows left in the database.
                FileFacade.Clear();
                Assert.Empty(DossierFacade.GetDossiers());

                var entries = FileFacade.Restore(file);

                DataObject restoredExtra = Assert.Single(entries, e => e.Key == "extra");
                Assert.Equal(new byte[] { 1, 2, 3 }, restoredExtra.Data);
                Dossier listed = Assert.Single(DossierFacade.GetDossiers());
                // Comparing the XmlSerializer output checks the whole object graph, not only the
                // listed dossier.
                Assert.Equal(Xml(saved), Xml(DossierFacade.GetDossier(listed.Id)));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OpeningAFileThatIsNoArchiveFails()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "no dossier archive");
                // Content that is no archive and a path that does not exist fail with different
                // exceptions.
                Assert.Throws<TaxArchivException>(() => FileFacade.Restore(file));
                Assert.Throws<FileManagerNotExistsException>(() => FileFacade.Restore(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SwappedPersonsAreBothBackAfterSaving()
        {
            FileFacade.Initialize();
            FileFacade.Clear();
            Dossier saved = DossierFacade.SaveDossier(NewDossier());
            Dossier dossier = DossierFacade.GetDossier(saved.Id);
            Family family = dossier.RealestateSaleVariants[0].Family;
            Person formerLeading = family.PersonLeading;
            // Hans was leading and Anna second. The swap is saved onto the existing dossier, not
            // as a new one.
            family.PersonLeading = family.PersonSecond;
            family.PersonSecond = formerLeading;

            DossierFacade.SaveDossier(dossier);

            Family loaded = DossierFacade.GetDossier(saved.Id).RealestateSaleVariants[0].Family;
            // Both persons come back in their new roles, so neither row is lost when the two trade
            // places.
            Assert.Equal("Anna", loaded.PersonLeading.FirstName);
            Assert.Equal("Hans", loaded.PersonSecond.FirstName);
        }

        [Fact]
        public void SingleRecordsThatAreNullAreSkippedOnSave()
        {
            FileFacade.Initialize();
            FileFacade.Clear();
            Dossier dossier = NewDossier();
            // Single records set to null must be skipped on save and stay null on load.
            dossier.IncomeVariants[0].TaxPayerLeading.IncomeTaxPayerRepartitionAssets = null;
            dossier.IncomeVariants[0].TaxPayerLeading.IncomeTaxPayerRepartitionIncome = null;
            // A domicile without domicile data is saved too, and it comes back still without any.
            dossier.ProvidencecapitalVariants[0].TaxPayerLeading.Domiciles.Add(new ProvidenceCapitalDomicile());

            Dossier saved = DossierFacade.SaveDossier(dossier);

            Dossier loaded = DossierFacade.GetDossier(saved.Id);
            Assert.Null(loaded.IncomeVariants[0].TaxPayerLeading.IncomeTaxPayerRepartitionAssets);
            Assert.Null(Assert.Single(loaded.ProvidencecapitalVariants[0].TaxPayerLeading.Domiciles).DomicileData);
        }

        [Fact]
        public void RestoringAnOlderDatabaseKeepsTheRowsOfARebuiltTablesChildren()
        {
            FileFacade.Initialize();
            FileFacade.Clear();
            var dossier = new Dossier { Name = "Muster" };
            var calculator = new OasiNonGainful { Description = "Non-gainful", Year = 2024 };
            calculator.Assets.Add(new OasiNonGainfulAsset { SavingsAccounts = 80000m });
            dossier.OasiNonGainfulCalculators.Add(calculator);
            Dossier saved = DossierFacade.SaveDossier(dossier);
            string dump;
            // Backup returns the database as a text dump. Its version row is rewritten below so
            // that the dump looks like an older database.
            using (var unitOfWork = LorroTia.SelneRel.DataAccess.UnitOfWorkFactory.GetUnitOfWork(false, false))
            {
                dump = Encoding.UTF8.GetString(unitOfWork.GetDbTaskManager().Backup());
            }
            // Version 195 makes the restore rebuild OasiNonGainfulCalculators (migration 196),
            // which the asset rows refer to.
            var versionRow = new System.Text.RegularExpressions.Regex(@"INSERT INTO ""Versions"" VALUES\(\d+,");
            // Checks that the row exists first. Otherwise Replace would change nothing and the
            // restore would run no migration, without anyone noticing.
            Assert.Matches(versionRow, dump);
            byte[] oldDump = Encoding.UTF8.GetBytes(versionRow.Replace(dump, @"INSERT INTO ""Versions"" VALUES(195,"));

            using (var unitOfWork = LorroTia.SelneRel.DataAccess.UnitOfWorkFactory.GetUnitOfWork(false, false))
            {
                // Restoring runs the migrations from 195 onward, including the rebuild of the
                // calculator table.
                unitOfWork.GetDbTaskManager().Restore(oldDump);
            }

            OasiNonGainful restored = Assert.Single(DossierFacade.GetDossier(saved.Id).OasiNonGainfulCalculators);
            // The asset row still belongs to the rebuilt calculator with its amount.
            Assert.Equal(80000m, Assert.Single(restored.Assets).SavingsAccounts);
        }

        /// <summary>
        /// Two dossiers compare equal only if every serialized property matches.
        /// </summary>
        private static string Xml(Dossier dossier)
        {
            var text = new StringWriter();
            new XmlSerializer(typeof(Dossier)).Serialize(text, dossier);
            return text.ToString();
        }

        /// <summary>
        /// Fills every kind of variant and calculator, so one save and load touches every table.
        /// Hans is leading and Anna second, which the swap test relies on.
        /// </summary>
        private static Dossier NewDossier()
        {
            var family = new Family { Name = "Muster", Partnership = PartnershipType.Marriage, PartnershipSince = new DateTime(2001, 5, 4) };
            family.PersonLeading = new Person { FirstName = "Hans", LastName = "Muster", DateOfBirth = new DateTime(1970, 3, 2), Gender = GenderType.Male };
            family.PersonSecond = new Person { FirstName = "Anna", LastName = "Muster", City = "Bern", Zip = 3000 };
            family.Children.Add(new Child { Firstname = "Lea", DateOfBirth = new DateTime(2005, 7, 1), EducationUntilAge = 25 });

            var domicile = new RealestateSaleDomicile { SaleDate = new DateTime(2020, 6, 30), IsSelfHabitated = true, Sequence = 1 };
            domicile.DomicileData.Canton = CantonType.BE;
            domicile.DomicileData.Municipality = "Bern";
            domicile.TaxableValue.SalePrice = 950000m;
            domicile.TaxableValue.AcquisitionDate = new DateTime(1999, 1, 15);
            domicile.TaxableValue.TransferTaxTariff = RealestateSaleTransferTaxTariffType.ReducedTax;
            domicile.TaxableValue.Investments.Add(new RealestateInvestment { Date = new DateTime(2010, 3, 1), Amount = 42000m });
            var realestate = new RealestateSaleVariant
            {
                Description = "Sale",
                Family = family,
                RealEstatePartnership = RealEstatePartnershipType.Marriage,
                RealestateTransferTaxPayerType = RealestateTransferTaxPayerType.Seller,
                TaxPayerSecond = new RealestateSaleTaxPayer { Description = "Anna", AssignedPersons = AssignedPersonsType.Second }
            };
            realestate.TaxPayerLeading.Description = "Hans";
            realestate.TaxPayerLeading.Domiciles.Add(domicile);

            var dossier = new Dossier { Name = "Muster" };
            dossier.IncomeVariants.Add(new IncomeVariant { Description = "Income", Year = 2024, TaxPayerLeading = new IncomeTaxPayer { Description = "Hans" } });
            dossier.ProvidencecapitalVariants.Add(new ProvidenceCapitalVariant { Description = "Capital", TaxPayerLeading = new ProvidenceCapitalTaxPayer { Description = "Hans" } });
            dossier.RealestateSaleVariants.Add(realestate);
            dossier.InheritanceGiftVariants.Add(new InheritanceGiftVariant { Description = "Gift", IsGift = true, Canton = CantonType.ZH, TotalSuccession = 120000m });
            dossier.ProfitCapitalVariants.Add(new ProfitCapitalVariant
            {
                Description = "Profit",
                Year = 2023,
                Enterprise = new Enterprise { Name = "Muster AG", Zip = 8000, Town = "Zürich", LegalForm = LegalFormType.Cooperative }
            });
            dossier.Providence3aRoiVariants.Add(new Providence3ARoiVariant { Description = "3a", PersonLeading = new Providence3ARoiPerson { PersonDescription = "Hans" } });
            // The three retirement-benefit snapshots share one table and find their slot again by type.
            var employment = new Employment { Description = "Employer", GrossIncome = 90000m };
            // One Employment instance is referenced twice, by earned income and by the plan. The
            // three capitals differ, so a snapshot in the wrong slot changes the compared XML.
            var lobPlan = new LobPlan
            {
                Employment = employment,
                Insurer = "Fund",
                ReportingDate = new DateTime(2024, 1, 1),
                RetirementBenefitsAtRegularRetirement = new LobPlanRetirementBenefits { RetirementCapitalTotalWithInterests = 500000m },
                RetirementBenefitsAtFirstDesiredRetirementAge = new LobPlanRetirementBenefits { RetirementCapitalTotalWithInterests = 420000m },
                RetirementBenefitsAtFinalDesiredRetirementAge = new LobPlanRetirementBenefits { RetirementCapitalTotalWithInterests = 560000m }
            };
            var provision = new Provision { EarnedIncomeDetails = new EarnedIncomeDetails(), LobDetails = new LobDetails() };
            provision.EarnedIncomeDetails.Employments.Add(employment);
            provision.LobDetails.LobPlans.Add(lobPlan);
            dossier.ProvisionVariants.Add(new ProvisionVariant { Description = "Provision", DateOfAnalysis = new DateTime(2024, 2, 1), ProvisionLeading = provision });
            dossier.ExcelScenarios.Add(new ExcelScenario { Title = "Scenario", CreationDate = new DateTime(2024, 1, 2), ModificationDate = new DateTime(2024, 1, 3) });
            dossier.LifeAnnuityWithdrawalPlanCalculator = new LifeAnnuityWithdrawalPlanCalculator
            {
                LifeAnnuityWithdrawalPlanCalculatorPlanLeading = new LifeAnnuityWithdrawalPlanCalculatorPlan { CapitalStartYear = 2030, CapitalStartValue = 300000m }
            };
            dossier.OasiNonGainfulCalculators.Add(new OasiNonGainful { Description = "Non-gainful", Year = 2024, GrossIncomeLeading = 1000m });
            dossier.OasiBenefitCalculator = new OasiBenefitCalculator
            {
                OasiBenefitCalculatorDefinitionLeading = new OasiBenefitCalculatorDefinition { OasiEntryYear = 1990, AgeOfRetirement = 65 }
            };
            var lobCalculatorPlan = new LobCalculatorPlanDefinition { PlanDescription = "Plan", CoordinationOffset = 25725m };
            lobCalculatorPlan.AgeGroups.Add(new LobCalculatorAgeGroup { StartAge = 25, Rate = 7m });
            dossier.LobCalculators.Add(new LobCalculator { IsLight = true, LobCalculatorDataLeading = new LobCalculatorData { GrossSalary = 90000m, RetirementAge = 65, PlanDefinition = lobCalculatorPlan } });
            dossier.OasiSelfEmployedCalculators.Add(new OasiSelfEmployed { Name = "Hans", Year = 2024, ContributionsRegistered = 5000m });
            return dossier;
        }
    }
}
