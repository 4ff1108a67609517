using System;
using System.IO;
using System.Threading.Tasks;
using LorroTia.SelneRel.BusinessLogic.DataAccess;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Exceptions;
using Xunit;

namespace SelneRel.Tests
{
    /// <summary>
    /// The program's dossier file chain (new, save, open) over the one database of the process, so
    /// the tests of this class run one after another.
    /// </summary>
    public class RepositoryTests
    {
        [Fact]
        public async Task NewDossierSavedToAFileIsOpenedAgain()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txwx");
            Repository repository = Repository.Instance;
            try
            {
                await repository.InitializeDbAsync();
                repository.Clear();
                IncomeVariant variant = repository.IncomeVariants.CreateIncomeVariant();
                variant.Description = "Income 2024";
                repository.IncomeVariants.AddIncomeVariant(variant);
                repository.SaveDossier();
                repository.Save(file);

                repository.Clear();
                Assert.Empty(repository.IncomeVariants.GetIncomeVariants());

                repository.Load(file);

                IncomeVariant opened = Assert.Single(repository.IncomeVariants.GetIncomeVariants());
                Assert.Equal("Income 2024", opened.Description);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task ACopiedProvisionVariantLeavesTheOriginalItsEmployment()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txwx");
            Repository repository = Repository.Instance;
            try
            {
                await repository.InitializeDbAsync();
                repository.Clear();
                ProvisionVariantRepository variants = repository.ProvisionVariants;
                ProvisionVariant variant = variants.CreateProvisionVariant();
                variant.Description = "Today";
                variant.ProvisionLeading.EarnedIncomeDetails = variants.CreateEarnedIncomeDetails();
                Employment employment = variants.CreateEmployment();
                employment.Description = "Office";
                variant.ProvisionLeading.EarnedIncomeDetails.Employments.Add(employment);
                variants.AddProvisionVaraiant(variant);
                repository.SaveDossier();
                variants.AddProvisionVaraiant(variants.CloneProvisionVariant(variant));
                repository.SaveDossier();
                repository.Save(file);

                repository.Clear();
                repository.Load(file);

                Assert.Equal(2, variants.GetProvisionVariants().Count);
                Assert.All(variants.GetProvisionVariants(), v => Assert.Equal("Office", Assert.Single(v.ProvisionLeading.EarnedIncomeDetails.Employments).Description));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public async Task AFileWithTwoDossiersIsRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txwx");
            Repository repository = Repository.Instance;
            try
            {
                await repository.InitializeDbAsync();
                repository.Clear();
                DossierFacade.SaveDossier(new Dossier { Name = "First" });
                DossierFacade.SaveDossier(new Dossier { Name = "Second" });
                repository.Save(file);

                Assert.Throws<TooManyDossiersException>(() => repository.Load(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
