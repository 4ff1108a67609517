using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataAccess;
using Xunit;

namespace SelneRel.DataAccess.DataBase.Tests
{
    /// <summary>
    /// Stores business objects through UnitOfWorkFactory and reads them back, so each value goes
    /// through the DAO's mapper in both directions.
    /// </summary>
    public class ThirdPillarAccountMapperTests
    {
        public ThirdPillarAccountMapperTests()
        {
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
            {
                unitOfWork.GetDbTaskManager().Clear();
                unitOfWork.GetDbTaskManager().Initialize();
            }
        }

        [Fact]
        public void ThirdPillarAccountKeepsItsProductDescriptionAfterSaveAndReload()
        {
            int detailsId;
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                var dossier = new Dossier { Name = "Dossier" };
                unitOfWork.GetDossierDao().SaveItem(dossier);
                var variant = new ProvisionVariant { DossierId = dossier.Id, Description = "Base", DateOfAnalysis = new DateTime(2024, 1, 1) };
                unitOfWork.GetProvsionVariantDao().SaveItem(variant);
                var provision = new Provision { ProvisionVariantId = variant.Id, IsLeading = true };
                unitOfWork.GetProvisionDao().SaveItem(provision);
                var details = new ThirdPillarDetails { ProvisionId = provision.Id };
                unitOfWork.GetThirdPillarDetailsDao().SaveItem(details);
                detailsId = details.Id;
                unitOfWork.GetThirdPillarAccountDao().SaveItem(new ThirdPillarAccount
                {
                    ThirdPillarDetailsId = detailsId,
                    Description = "Account",
                    ProductDescription = "Savings 3a",
                    IsPillar3a = true
                });
                unitOfWork.Commit();
            }

            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
            {
                ThirdPillarAccount account = unitOfWork.GetThirdPillarAccountDao().GetItemsByThirdPillarId(detailsId).Single();
                Assert.Equal("Savings 3a", account.ProductDescription);
            }
        }
    }
}
