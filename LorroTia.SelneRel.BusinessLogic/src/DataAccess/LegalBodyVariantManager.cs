/*
 * Loads and saves a dossier's profit and capital variants together with the tree under each one:
 * an optional enterprise, tax payers, their domiciles, and per domicile the domicile data, taxable
 * values, details with losses carried forward, and the tax reform OASI financing record. Loading
 * walks this tree top-down through the DAOs of the shared unit of work and fills properties on the
 * objects it reads. Saving also goes top-down, and each child gets its parent's Id just before it
 * is saved. The variant, tax payer, domicile and loss levels are synchronised the same way: stored
 * rows are read by parent id into a dictionary keyed by Id, each id still held in memory is
 * removed from it and saved, and whatever is left is deleted.
 */
namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.DataAccess;

    /// <summary>
    /// Creates a new EnterpriseManager on the same unit of work each time an enterprise must be
    /// read, written or removed.
    /// </summary>
    internal class LegalBodyVariantManager : ManagerBase
    {
        public LegalBodyVariantManager(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Returns every variant stored for the dossier with its enterprise and tax payer tree
        /// loaded; the list is empty when none are stored.
        /// </summary>
        public IList<ProfitCapitalVariant> GetProfitCapitalVariantsByDossier(int dossierId)
        {
            // ToList materialises the DAO result, so the instances filled in the loop are the same
            // ones returned.
            var profitCapitalVariants =
                UnitOfWork.GetProfitCapitalVariantDao().GetItemsByDossierId(dossierId).ToList();

            foreach (var profitCapitalVariant in profitCapitalVariants)
            {
                LoadProfitCapitalVariant(profitCapitalVariant);
            }

            return profitCapitalVariants;
        }

        /// <summary>
        /// Example: stored ids 1, 2 and 3 with in-memory ids 2 and 3 save 2 and 3 and delete 1. A
        /// null collection saves nothing and deletes every stored variant of the dossier.
        /// </summary>
        public void SaveProfitCapitalVariants(Dossier dossier)
        {
            // ToDictionary throws an ArgumentException if the DAO returns two rows with the same
            // Id.
            var profitCapitalVariant =
                UnitOfWork.GetProfitCapitalVariantDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);
            if (dossier.ProfitCapitalVariants != null)
            {
                foreach (var profitCaptialTaxPayer in dossier.ProfitCapitalVariants)
                {
                    // Removing the id marks that stored row as kept; an id that matches no stored
                    // key leaves the dictionary unchanged.
                    profitCapitalVariant.Remove(profitCaptialTaxPayer.Id);
                    profitCaptialTaxPayer.DossierId = dossier.Id;
                    SaveProfitCapitalVariant(profitCaptialTaxPayer);
                }
            }

            foreach (var itemToDelete in profitCapitalVariant.Values)
            {
                // Rows read straight from the DAO carry only EnterpriseId, and
                // DeleteProfitCapitalVariant removes an enterprise only when it is set on the
                // object, so it is fetched here first.
                if (itemToDelete.Enterprise == null && itemToDelete.EnterpriseId != null)
                {
                    itemToDelete.Enterprise =
                        new EnterpriseManager(UnitOfWork).GetEnterprise(itemToDelete.EnterpriseId.Value);
                }

                DeleteProfitCapitalVariant(itemToDelete);
            }
        }

        /// <summary>
        /// Deletes the variant row first and then its attached enterprise, if any; this method
        /// issues no deletes for tax payers or domiciles itself.
        /// </summary>
        public void DeleteProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            if (profitCapitalVariant == null)
            {
                throw new ArgumentNullException(nameof(profitCapitalVariant));
            }

            UnitOfWork.GetProfitCapitalVariantDao().DeleteItem(profitCapitalVariant);
            if (profitCapitalVariant.Enterprise != null)
            {
                new EnterpriseManager(UnitOfWork).DeleteEnterprise(profitCapitalVariant.Enterprise);
            }
        }

        /// <summary>
        /// Attaches the enterprise only when EnterpriseId has a value, then reads the variant's tax
        /// payers.
        /// </summary>
        private void LoadProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            if (profitCapitalVariant.EnterpriseId != null)
            {
                profitCapitalVariant.Enterprise =
                    new EnterpriseManager(UnitOfWork).GetEnterprise(profitCapitalVariant.EnterpriseId.Value);
            }

            var profitCapitalTaxPayers =
                new List<ProfitCapitalTaxPayer>(
                    UnitOfWork.GetProfitCapitalTaxPayerDao().GetItemsByProfitCapitalVariantId(profitCapitalVariant.Id));
            // Only the first tax payer returned is added to TaxPayers, which matches
            // SaveProfitCapitaleVariantDetails saving only TaxPayers.First().
            if (profitCapitalTaxPayers.Any())
            {
                var profitCapitalTaxPayer = profitCapitalTaxPayers.FirstOrDefault();
                profitCapitalVariant.TaxPayers.Add(profitCapitalTaxPayer);
            }

            foreach (var profitCapitalTaxPayer in profitCapitalTaxPayers)
            {
                LoadProfitCapitalTaxPayer(profitCapitalTaxPayer);
            }
        }

        /// <summary>
        /// Clears Domiciles before adding the stored rows, so loading the same tax payer twice does
        /// not duplicate them.
        /// </summary>
        private void LoadProfitCapitalTaxPayer(ProfitCapitalTaxPayer profitCapitalTaxPayer)
        {
            var profitCapitalDomicileDao = UnitOfWork.GetProfitCapitalDomicileDao();
            profitCapitalTaxPayer.Domiciles.Clear();
            profitCapitalTaxPayer.Domiciles.AddRange(
                profitCapitalDomicileDao.GetItemsByProfitCapitalTaxPayerId(profitCapitalTaxPayer.Id));
            foreach (var profitCapitalDomicile in profitCapitalTaxPayer.Domiciles)
            {
                LoadProfitCapitalDomicile(profitCapitalDomicile);
            }
        }

        /// <summary>
        /// The four loads read separate tables and each sets its own property, so their order has
        /// no effect on the result.
        /// </summary>
        private void LoadProfitCapitalDomicile(ProfitCapitalDomicile profitCapitalDomicile)
        {
            LoadDomicileData(profitCapitalDomicile);
            LoadprofitCapitalTaxableValues(profitCapitalDomicile);
            LoadProfitCapitalDetails(profitCapitalDomicile);
            LaodProfitCapitalTaxReformOasiFinancing(profitCapitalDomicile);
        }

        private void LoadDomicileData(ProfitCapitalDomicile profitCapitalDomicile)
        {
            var profitCapitalDomicileDataDao = UnitOfWork.GetProfitCapitalDomicileDataDao();
            // SingleOrDefault gives null when no row is stored and throws
            // InvalidOperationException when more than one row exists for the domicile; the
            // taxable values, details and financing loads behave the same.
            profitCapitalDomicile.DomicileData =
                profitCapitalDomicileDataDao.GetItemsByProfitCapitalDomicile(profitCapitalDomicile.Id)
                    .SingleOrDefault();
        }

        private void LoadprofitCapitalTaxableValues(ProfitCapitalDomicile profitCapitalDomicile)
        {
            var profitCapitalTaxableValuesDao = UnitOfWork.GetProfitCapitalTaxableValuesDao();
            profitCapitalDomicile.ProfitCapitalTaxableValues =
                profitCapitalTaxableValuesDao.GetItemsByProfitCapitalDomicileId(profitCapitalDomicile.Id)
                    .SingleOrDefault();
        }

        private void LoadProfitCapitalDetails(ProfitCapitalDomicile profitCapitalDomicile)
        {
            var profitCapitalDetailsDao = UnitOfWork.GetProfitCapitalDetailsDao();
            profitCapitalDomicile.ProfitCapitalDetails =
                profitCapitalDetailsDao.GetItemsByProfitCapitalDomicileId(profitCapitalDomicile.Id)
                    .SingleOrDefault();
            // Losses carried forward belong to the details record, so they are read only when a
            // details row exists.
            if (profitCapitalDomicile.ProfitCapitalDetails != null)
            {
                LoadLossesCarriedForward(profitCapitalDomicile.ProfitCapitalDetails);
            }
        }

        private void LoadLossesCarriedForward(ProfitCapitalDetail profitCapitalDetails)
        {
            var profitCapitalDetailsDao = UnitOfWork.GetLossesCarriedForwardDao();
            profitCapitalDetails.LossesCarriedForward.AddRange(
                profitCapitalDetailsDao.GetItemsByProfitCapitalDetailsId(profitCapitalDetails.Id));
        }

        private void LaodProfitCapitalTaxReformOasiFinancing(ProfitCapitalDomicile profitCapitalDomicile)
        {
            var profitCapitalTaxReformOasiFinancingDao = UnitOfWork.GetProfitCapitalTaxReformOasiFinancingDao();
            profitCapitalDomicile.ProfitCapitalTaxReformOasiFinancing =
                profitCapitalTaxReformOasiFinancingDao.GetItemsByProfitCapitalDomicile(profitCapitalDomicile.Id).SingleOrDefault();
        }

        /// <summary>
        /// Writes the enterprise first so the variant row stores the EnterpriseId that results,
        /// then the variant, then its tax payer tree. Returns the instance it received.
        /// </summary>
        public ProfitCapitalVariant SaveProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            if (profitCapitalVariant == null)
            {
                throw new ArgumentNullException(nameof(profitCapitalVariant));
            }

            // Both the enterprise object and the current id are passed in, and the returned id
            // replaces EnterpriseId.
            profitCapitalVariant.EnterpriseId = new EnterpriseManager(UnitOfWork)
                .UpdateEnterprise(profitCapitalVariant.Enterprise, profitCapitalVariant.EnterpriseId);

            UnitOfWork.GetProfitCapitalVariantDao().SaveItem(profitCapitalVariant);
            SaveProfitCapitaleVariantDetails(profitCapitalVariant);
            return profitCapitalVariant;
        }

        /// <summary>
        /// Keeps at most one tax payer per variant. Example: stored ids 4 and 5 with
        /// TaxPayers.First() at id 5 save 5 and delete 4, and an empty TaxPayers deletes both.
        /// </summary>
        private void SaveProfitCapitaleVariantDetails(ProfitCapitalVariant profitCapitalVariant)
        {
            var profitCapitalTaxPayerDao = UnitOfWork.GetProfitCapitalTaxPayerDao();
            var itempairToBeDeleted = profitCapitalTaxPayerDao
                .GetItemsByProfitCapitalVariantId(profitCapitalVariant.Id).ToDictionary(p => p.Id);
            if (profitCapitalVariant.TaxPayers.Any())
            {
                var taxPayer = profitCapitalVariant.TaxPayers.First();
                itempairToBeDeleted.Remove(taxPayer.Id);
                SaveTaxPayer(profitCapitalVariant, taxPayer, profitCapitalTaxPayerDao);
            }

            foreach (var invalidProfitCapitalTaxPayer in itempairToBeDeleted.Values)
            {
                profitCapitalTaxPayerDao.DeleteItem(invalidProfitCapitalTaxPayer);
            }
        }

        private void SaveTaxPayer(ProfitCapitalVariant profitCapitalVariant,
            ProfitCapitalTaxPayer taxPayer, IProfitCapitalTaxPayerDao profitCapitalTaxPayerDao)
        {
            // The variant has just been saved, so its Id is stamped onto the tax payer before the
            // tax payer is written.
            taxPayer.ProfitCapitalVariantId = profitCapitalVariant.Id;
            profitCapitalTaxPayerDao.SaveItem(taxPayer);
            SaveTaxPayerDetails(taxPayer);
        }

        private void SaveTaxPayerDetails(ProfitCapitalTaxPayer profitCapitalTaxPayer)
        {
            // A null Domiciles returns before anything is read, so all stored domiciles are kept;
            // an empty list instead deletes them all.
            if (profitCapitalTaxPayer.Domiciles == null)
            {
                return;
            }

            var profitCapitalDomicileDao = UnitOfWork.GetProfitCapitalDomicileDao();
            var itempairToBeDeleted = profitCapitalDomicileDao
               .GetItemsByProfitCapitalTaxPayerId(profitCapitalTaxPayer.Id).ToDictionary(taxPayer => taxPayer.Id);
            foreach (var domicile in profitCapitalTaxPayer.Domiciles)
            {
                itempairToBeDeleted.Remove(domicile.Id);
                domicile.ProfitCapitalTaxPayerId = profitCapitalTaxPayer.Id;
                profitCapitalDomicileDao.SaveItem(domicile);
                // Runs after the domicile is saved, so its dependent records receive the
                // domicile's Id.
                SaveProfitCapitalDomicileDetails(domicile);
            }

            foreach (var invalidDomicile in itempairToBeDeleted.Values)
            {
                profitCapitalDomicileDao.DeleteItem(invalidDomicile);
            }
        }

        /// <summary>
        /// Each of these saves returns early when its record is null and none issues a delete, so a
        /// record set to null in memory is skipped rather than removed.
        /// </summary>
        private void SaveProfitCapitalDomicileDetails(ProfitCapitalDomicile profitCapitalDomicile)
        {
            SaveDomicileData(profitCapitalDomicile);
            SaveProfitCapitalTaxableValues(profitCapitalDomicile);
            SaveProiftCapitalDetails(profitCapitalDomicile);
            SaveProfitCapitalTaxReformOasiFinancing(profitCapitalDomicile);
        }

        private void SaveProiftCapitalDetails(ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile.ProfitCapitalDetails == null)
            {
                return;
            }

            var profitCapitalDetailsDao = UnitOfWork.GetProfitCapitalDetailsDao();
            // The details row gets the domicile's Id before it is saved, and its losses are
            // written afterwards so they can take the details' Id.
            profitCapitalDomicile.ProfitCapitalDetails.ProfitCapitalDomicileId = profitCapitalDomicile.Id;
            profitCapitalDetailsDao.SaveItem(profitCapitalDomicile.ProfitCapitalDetails);
            SaveProfitCapitalDetailsData(profitCapitalDomicile.ProfitCapitalDetails);
        }

        private void SaveProfitCapitalDetailsData(ProfitCapitalDetail profitCapitalDetails)
        {
            // As with domiciles, a null list keeps every stored loss, while an empty list deletes
            // them all.
            if (profitCapitalDetails.LossesCarriedForward == null)
            {
                return;
            }

            var lossesCarriedForwardDao = UnitOfWork.GetLossesCarriedForwardDao();
            var itempairToBeDeleted = lossesCarriedForwardDao
                .GetItemsByProfitCapitalDetailsId(profitCapitalDetails.Id).ToDictionary(lossesCarriedForward => lossesCarriedForward.Id);
            foreach (var lossesCarriedForward in profitCapitalDetails.LossesCarriedForward)
            {
                itempairToBeDeleted.Remove(lossesCarriedForward.Id);
                lossesCarriedForward.ProfitCapitalDetailsId = profitCapitalDetails.Id;
                lossesCarriedForwardDao.SaveItem(lossesCarriedForward);
            }

            foreach (var invalidLossesCarriedForward in itempairToBeDeleted.Values)
            {
                lossesCarriedForwardDao.DeleteItem(invalidLossesCarriedForward);
            }
        }

        private void SaveProfitCapitalTaxableValues(ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile.ProfitCapitalTaxableValues == null)
            {
                return;
            }

            var profitCapitalTaxableValuesDao = UnitOfWork.GetProfitCapitalTaxableValuesDao();
            profitCapitalDomicile.ProfitCapitalTaxableValues.ProfitCapitalDomicileId = profitCapitalDomicile.Id;
            profitCapitalTaxableValuesDao.SaveItem(profitCapitalDomicile.ProfitCapitalTaxableValues);
        }

        private void SaveDomicileData(ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile.DomicileData == null)
            {
                return;
            }

            var profitCapitalDomicileDataDao = UnitOfWork.GetProfitCapitalDomicileDataDao();
            // The domicile data refers to its domicile through DomicileId, while the other
            // per-domicile records use ProfitCapitalDomicileId.
            profitCapitalDomicile.DomicileData.DomicileId = profitCapitalDomicile.Id;
            profitCapitalDomicileDataDao.SaveItem(profitCapitalDomicile.DomicileData);
        }

        private void SaveProfitCapitalTaxReformOasiFinancing(ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile.DomicileData == null)
            {
                return;
            }

            if (profitCapitalDomicile.ProfitCapitalTaxReformOasiFinancing == null)
            {
                return;
            }

            var profitCapitalTaxReformOasiFinancingDao = UnitOfWork.GetProfitCapitalTaxReformOasiFinancingDao();
            profitCapitalDomicile.ProfitCapitalTaxReformOasiFinancing.ProfitCapitalDomicileId =
                profitCapitalDomicile.Id;
            profitCapitalTaxReformOasiFinancingDao.SaveItem(profitCapitalDomicile
                .ProfitCapitalTaxReformOasiFinancing);
        }
    }
}
