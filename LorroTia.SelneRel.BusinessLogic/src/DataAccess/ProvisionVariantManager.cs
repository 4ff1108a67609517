/*
 * Reads and writes the whole tree of provision variants that belongs to a dossier, using the data
 * access objects handed out by the unit of work. Loading starts from the variants of one dossier
 * and fills in each variant's family, domicile data, general settings and up to two provisions,
 * then each provision's detail sections and their child collections. Saving walks the same tree
 * from the top down. At most levels it fetches the rows stored under the parent, saves the
 * in-memory items after copying the parent's Id into their foreign key, and deletes stored rows
 * whose Id no in-memory item carried. Parents are saved before their children, and employments are
 * handled before the accident insurances and plans that point at them, on both the save path and
 * the load path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// Every DAO used here comes from the UnitOfWork that ManagerBase holds. Each FamilyManager
    /// created below is given that same instance, so family reads and writes go through the same
    /// unit of work as the variant rows.
    /// </summary>
    internal class ProvisionVariantManager : ManagerBase
    {
        public ProvisionVariantManager(IUnitOfWork unitOfWork) : base(unitOfWork)
        { }

        /// <summary>
        /// The variants are filled in place and returned as the list that was loaded. When the DAO
        /// yields no rows for the dossier, the list is empty and no further queries run.
        /// </summary>
        public IList<ProvisionVariant> GetProvisionVariantsByDossier(int dossierId)
        {
            // ToList fixes the set of instances, so the objects filled by LoadProvisionVariant are
            // the same ones the caller gets back.
            var provisionVariantItems = UnitOfWork.GetProvsionVariantDao().GetItemsByDossierId(dossierId).ToList();

            foreach(var provisionVariant in provisionVariantItems)
            {
                // Loads the family, domicile data, settings and provisions directly into this
                // instance; no copy is made.
                LoadProvisionVariant(provisionVariant);
            }

            return provisionVariantItems;
        }

        /// <summary>
        /// Example: stored Ids 10, 11 and 12, with in-memory variants 11 and a new one whose Id
        /// matches no stored row. Variant 11 and the new one are saved, and 10 and 12 are deleted
        /// after the save loop. ToDictionary throws ArgumentException if the DAO returns two rows
        /// with the same Id.
        /// </summary>
        public void SaveProvisionVariants(Dossier dossier)
        {
            #region Logic
            /*
             * Logic of saving provision variants
             * 
             * All provision variants already stored in the database are added to a dictionary.
             * 
             * There are two possibilites how saving may take effect:
             * 
             * 1) A new dossier and therefore wizard is initiated:
             *    In this case the provision vairants collection is empty. Since these variants dosnt exist they will be added to the database.
             * 
             * 2) An existing dossier and therefore wizard is modified or revised:
             *    In this case either all or some variant may exists. If the variant exists it will be tried to be updated. Variants
             *    which no longer exists in the provision variants collection after saving variant, but exist in the database collection will be
             *    flagged for delete.
            */
            #endregion

            var provisionVariantInDatabase = UnitOfWork.GetProvsionVariantDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

            // When the collection is null, nothing is removed from the dictionary, so every stored
            // variant of the dossier reaches the delete loop.
            if (dossier.ProvisionVariants != null)
            {
                foreach (var provisionVariant in dossier.ProvisionVariants)
                {
                    // The Id is removed before saving, so the Id the variant carries now is the
                    // one that counts. An Id with no stored row, such as a new variant's, makes
                    // this Remove do nothing.
                    provisionVariantInDatabase.Remove(provisionVariant.Id);

                    // The foreign key is overwritten from the dossier on every save, replacing
                    // whatever DossierId the variant held before.
                    provisionVariant.DossierId = dossier.Id;
                    SaveProvisionVariant(provisionVariant);
                }
            }

            // Only variants that no in-memory item claimed are left here, and they are deleted
            // after all saves have run.
            foreach (var provisionVariant in provisionVariantInDatabase.Values)
            {
                DeleteProvisionVariant(provisionVariant);
            }
        }

        /// <summary>
        /// Returns the instance it was given, with FamilyId replaced by the value from
        /// UpdateFamily. The variant row can be written twice: first with FamilyId cleared when the
        /// loaded family does not match the stored link, then again after the family is written.
        /// </summary>
        public ProvisionVariant SaveProvisionVariant(ProvisionVariant provisionVariant)
        {
            // A null variant throws. SaveProvisionVariantDetails, by contrast, returns silently on
            // null.
            if (provisionVariant == null)
            {
                throw new ArgumentNullException("provisionVariant");
            }

            var provisionVariantDao = UnitOfWork.GetProvsionVariantDao();

            /*Deletes family from context so next save keeps code first working for all family members */
            if(provisionVariant.FamilyId > 0 && provisionVariant.Family?.Id != provisionVariant.FamilyId)
            {
                // Example: FamilyId 4 with Family.Id 9, or FamilyId 4 with no Family attached,
                // enters this block. The row is saved with a null FamilyId before UpdateFamily
                // runs. A null FamilyId compares false against 0, so this block is skipped.
                provisionVariant.FamilyId = null;
                provisionVariantDao.SaveItem(provisionVariant);
            }

            // UpdateFamily receives the family object and the current FamilyId, which is null if
            // the block above ran. The first item of the returned tuple becomes the new FamilyId,
            // and the other items are not used.
            provisionVariant.FamilyId = new FamilyManager(UnitOfWork).UpdateFamily(provisionVariant.Family, provisionVariant.FamilyId).Item1;
            // This second save writes the FamilyId obtained from UpdateFamily.
            provisionVariantDao.SaveItem(provisionVariant);
            
            // Runs after the variant row is saved, so domicile data, provisions and general
            // settings copy provisionVariant.Id as it stands after that save.
            SaveProvisionVariantDetails(provisionVariant);

            return provisionVariant;
        }

        /// <summary>
        /// Deletes the variant row, then its family. DeleteFamily is called only when a Family
        /// object is attached; a set FamilyId on its own does not trigger it.
        /// </summary>
        public void DeleteProvisionVariant(ProvisionVariant provisionVariant)
        {
            if (provisionVariant == null)
            {
                throw new ArgumentNullException("provisionVariant");
            }

            UnitOfWork.GetProvsionVariantDao().DeleteItem(provisionVariant);

            if (provisionVariant.Family != null)
            {
                new FamilyManager(UnitOfWork).DeleteFamily(provisionVariant.Family);
            }
        }

        /// <summary>
        /// Writes the single domicile record for the variant. Null domicile data returns at once
        /// without querying, so stored domicile rows are neither read nor deleted on this path.
        /// </summary>
        private void SaveDomicileData(ProvisionVariant provisionVariant)
        {
            if (provisionVariant.DomicileData == null)
            {
                return;
            }

            var provisionDomicileDataDao = UnitOfWork.GetProvisionDomicileDataDao();

            // The variant's Id goes into DomicileId. LoadDomicileData reads the record back
            // through GetItemsByProvisionVariant with the same variant Id.
            provisionVariant.DomicileData.DomicileId = provisionVariant.Id;

            provisionDomicileDataDao.SaveItem(provisionVariant.DomicileData);
        }

        /// <summary>
        /// Syncs the variant's direct children: domicile data, a leading and a second provision,
        /// and one general settings record. Stored provisions and settings whose Id matches neither
        /// in-memory slot are deleted after the kept ones are saved.
        /// </summary>
        private void SaveProvisionVariantDetails(ProvisionVariant provisionVariant)
        {
            // A null variant is ignored here, whereas SaveProvisionVariant throws on null.
            if (provisionVariant == null)
            {
                return;
            }

            SaveDomicileData(provisionVariant);

            var provisionDao = UnitOfWork.GetProvisionDao();
            var generalSettingsDao = UnitOfWork.GetProvisionGeneralSettingsDao();

            // Both dictionaries are built before any save, so they hold only the rows that were
            // stored when the method was entered.
            var provisionGeneralSettingsFromDatabase = generalSettingsDao.GetItemsByProvisionVariantId(provisionVariant.Id).ToDictionary(p => p.Id);
            var provisionFromDatabase = provisionDao.GetItemsByProvisionVariantId(provisionVariant.Id).ToDictionary(p => p.Id);

            if (provisionVariant.ProvisionLeading != null)
            {
                provisionFromDatabase.Remove(provisionVariant.ProvisionLeading.Id);

                // IsLeading is taken from the slot the provision sits in. LoadProvisionVariant
                // needs exactly one true flag and one false flag to place two stored provisions
                // back into ProvisionLeading and ProvisionSecond.
                provisionVariant.ProvisionLeading.IsLeading = true;
                SaveProvision(provisionVariant, provisionVariant.ProvisionLeading, provisionDao);
            }

            if (provisionVariant.ProvisionSecond != null)
            {
                provisionFromDatabase.Remove(provisionVariant.ProvisionSecond.Id);

                // With both slots filled, the two rows end up flagged true and false. If the same
                // object sat in both slots, it would be saved twice and end up flagged false.
                provisionVariant.ProvisionSecond.IsLeading = false;
                SaveProvision(provisionVariant, provisionVariant.ProvisionSecond, provisionDao);
            }

            // A null GeneralSettings leaves every stored settings row in the dictionary, so all of
            // them are deleted below.
            if (provisionVariant.GeneralSettings != null)
            {
                provisionGeneralSettingsFromDatabase.Remove(provisionVariant.GeneralSettings.Id);

                SaveGeneralSettings(provisionVariant, provisionVariant.GeneralSettings, generalSettingsDao);
            }


            // At most one settings object is kept per variant, so any other stored settings rows
            // for the variant are deleted here.
            foreach (var payRevenue in provisionGeneralSettingsFromDatabase.Values)
            {
                generalSettingsDao.DeleteItem(payRevenue);
            }

            // Example: stored provisions 1 and 2, with only ProvisionLeading holding Id 2 in
            // memory; provision 1 is deleted here. This happens after the kept provisions and all
            // their details are saved.
            foreach (var item in provisionFromDatabase.Values)
            {
                provisionDao.DeleteItem(item);
            }
        }

        /// <summary>
        /// Links the settings to the variant by Id and saves them. The caller has already taken
        /// this Id out of its delete set.
        /// </summary>
        private void SaveGeneralSettings(ProvisionVariant provisionVariant, ProvisionGeneralSettings provisionVariantGeneralSettings, IProvisionGeneralSettingsDao generalSettingsDao)
        {
            provisionVariantGeneralSettings.ProvisionVariantId = provisionVariant.Id;

            generalSettingsDao.SaveItem(provisionVariantGeneralSettings);
        }

        /// <summary>
        /// Copies the variant's Id into the provision, saves it, and then saves its detail
        /// sections. Those sections read provision.Id only after this save.
        /// </summary>
        private void SaveProvision(ProvisionVariant provisionVariant, Provision provision, IProvisionDao provisionDao)
        {
            provision.ProvisionVariantId = provisionVariant.Id;

            provisionDao.SaveItem(provision);

            SaveProvisionDetails(provision);
        }

        /// <summary>
        /// Keep this order. Earned income, including its employments, is saved before accident
        /// insurance and Lob details, because AccidentInsurance.EmploymentId and
        /// LobPlan.EmploymentId are copied from Employment.Id on the in-memory employments after
        /// those employments have been saved.
        /// </summary>
        private void SaveProvisionDetails(Provision provision)
        {
            SaveProvisionPersonalSettingsForProvision(provision);
            SaveEarnedIncomeDetailsForProvision(provision);
            SaveAccidentInsuranceDetailsForProvision(provision);
            SaveFirstPillarDetailsForProvision(provision);
            SaveLobDetailsForProvision(provision);
            SaveThirdPillarDetailsForProvision(provision);
            SaveAssetsDetailForProvision(provision);
        }

        /// <summary>
        /// Keeps at most one accident insurance details row per provision. When an in-memory object
        /// exists, it is saved and every other stored row for the provision is deleted. When it is
        /// null, every stored row is deleted.
        /// </summary>
        private void SaveAccidentInsuranceDetailsForProvision(Provision provision)
        {
            IAccidentInsuranceDetailsDao accidentInsuranceDetailsDao = UnitOfWork.GetAccidentInsuranceDetailsDao();

            if (provision.AccidentInsuranceDetails != null)
            {
                // Read before the save, so a new details object never appears among the rows
                // queued for deletion.
                var provisionAccidentInsuranceDetailsFromDatabase = accidentInsuranceDetailsDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                provisionAccidentInsuranceDetailsFromDatabase.Remove(provision.AccidentInsuranceDetails.Id);

                provision.AccidentInsuranceDetails.ProvisionId = provision.Id;
                accidentInsuranceDetailsDao.SaveItem(provision.AccidentInsuranceDetails);
                // The insurances are synced after the details row is saved, so they take its Id.
                SaveAccidentInsurancesForAccidentInsuranceDetails(provision.AccidentInsuranceDetails, provision.AccidentInsuranceDetails.AccidentInsurances);

                foreach (var item in provisionAccidentInsuranceDetailsFromDatabase.Values)
                {
                    accidentInsuranceDetailsDao.DeleteItem(item);
                }
            }
            else
            {
                // Only the details rows are deleted here; their accident insurances are not
                // visited on this path.
                foreach (var item in accidentInsuranceDetailsDao.GetItemsByProvisionId(provision.Id))
                {
                    accidentInsuranceDetailsDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the insurances under one details row by Id. A null collection deletes every stored
        /// insurance; an empty collection also deletes them all, through the leftover loop.
        /// </summary>
        private void SaveAccidentInsurancesForAccidentInsuranceDetails(AccidentInsuranceDetails provisionAccidentInsuranceDetails, Collection<AccidentInsurance> accidentInsurances)
        {
            IAccidentInsuranceDao accidentInsuranceDao = UnitOfWork.GetAccidentInsuranceDao();

            if (accidentInsurances != null)
            {
                // Example: stored Ids 3, 5 and 7, with in-memory Ids 5 and one new Id. Insurance 5
                // and the new one are saved, and 3 and 7 are deleted.
                var accidentInsuranceFromDatabase = accidentInsuranceDao.GetItemsByAccidentInsuranceDetailsId(provisionAccidentInsuranceDetails.Id).ToDictionary(p => p.Id);

                foreach (var accidentInsurance in accidentInsurances)
                {
                    accidentInsuranceFromDatabase.Remove(accidentInsurance.Id);

                    accidentInsurance.AccidentInsuranceDetailsId = provisionAccidentInsuranceDetails.Id;
                    // Every insurance must have Employment set, or this line throws
                    // NullReferenceException. The Id read here is the one the employment has after
                    // SaveEmploymentForEarnedIncomeDetails ran earlier in SaveProvisionDetails.
                    accidentInsurance.EmploymentId = accidentInsurance.Employment.Id;
                    accidentInsuranceDao.SaveItem(accidentInsurance);
                }

                foreach (var item in accidentInsuranceFromDatabase.Values)
                {
                    accidentInsuranceDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in accidentInsuranceDao.GetItemsByAccidentInsuranceDetailsId(provisionAccidentInsuranceDetails.Id))
                {
                    accidentInsuranceDao.DeleteItem(item);
                }
            }
        }


        /// <summary>
        /// One personal settings row per provision, with no children. The in-memory object is
        /// saved, or every stored row is deleted when it is null.
        /// </summary>
        private void SaveProvisionPersonalSettingsForProvision(Provision provision)
        {
            IProvisionPersonalSettingsDao provisionPersonalSeetingsDao = UnitOfWork.GetProvisionPersonalSettingsDao();

            // With a non-null object, stored rows carrying any other Id are removed, so only one
            // row stays linked to the provision.
            if (provision.PersonalSettings != null)
            {
                var provisionPersonalSettingsFromDatabase = provisionPersonalSeetingsDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                provisionPersonalSettingsFromDatabase.Remove(provision.PersonalSettings.Id);

                provision.PersonalSettings.ProvisionId = provision.Id;
                provisionPersonalSeetingsDao.SaveItem(provision.PersonalSettings);

                foreach (var item in provisionPersonalSettingsFromDatabase.Values)
                {
                    provisionPersonalSeetingsDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in provisionPersonalSeetingsDao.GetItemsByProvisionId(provision.Id))
                {
                    provisionPersonalSeetingsDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// One earned income details row per provision. Its employments, and their own child
        /// collections, are synced beneath it.
        /// </summary>
        private void SaveEarnedIncomeDetailsForProvision(Provision provision)
        {
            var earnedIncomeDao = UnitOfWork.GetEarnedIncomeDetailsDao();


            if (provision.EarnedIncomeDetails != null)
            {
                var provisionEarnedIncomeDetailsFromDatabase = earnedIncomeDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                provisionEarnedIncomeDetailsFromDatabase.Remove(provision.EarnedIncomeDetails.Id);

                provision.EarnedIncomeDetails.ProvisionId = provision.Id;
                earnedIncomeDao.SaveItem(provision.EarnedIncomeDetails);
                // Employments are saved here, before accident insurances and Lob plans read
                // Employment.Id from the same objects.
                SaveEmploymentForEarnedIncomeDetails(provision.EarnedIncomeDetails, provision.EarnedIncomeDetails.Employments);

                foreach (var item in provisionEarnedIncomeDetailsFromDatabase.Values)
                {
                    earnedIncomeDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in earnedIncomeDao.GetItemsByProvisionId(provision.Id))
                {
                    earnedIncomeDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the employments under one earned income details row by Id. A null collection
        /// deletes every stored employment.
        /// </summary>
        private void SaveEmploymentForEarnedIncomeDetails(EarnedIncomeDetails provisionEarnedIncomeDetails, Collection<Employment> employments)
        {
            IEmploymentDao employmentDao = UnitOfWork.GetEmploymentDao();

            if (employments != null)
            {
                var employmentFromDatabase = employmentDao.GetItemsByEarnedIncomeDetailsId(provisionEarnedIncomeDetails.Id).ToDictionary(p => p.Id);

                foreach (var employment in employments)
                {
                    employmentFromDatabase.Remove(employment.Id);

                    // The foreign key is taken from the details object, which
                    // SaveEarnedIncomeDetailsForProvision saved just before calling this method.
                    employment.EarnedIncomeDetailsId = provisionEarnedIncomeDetails.Id;
                    employmentDao.SaveItem(employment);
                    // Each employment's daily allowance insurances and partial retirements are
                    // synced right after that employment's own save, so they take its Id.
                    SaveDailyAllowanceInsurance(employment, employment.DailyAllowanceInsurances);
                    SavePartialRetirement(employment, employment.PartialRetirements);
                }

                // Stored employments not in the collection are deleted once every kept employment
                // and its children have been saved.
                foreach (var item in employmentFromDatabase.Values)
                {
                    employmentDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in employmentDao.GetItemsByEarnedIncomeDetailsId(provisionEarnedIncomeDetails.Id))
                {
                    employmentDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the partial retirements of one employment by Id. A null collection deletes all
        /// stored ones; for an empty collection the leftover loop deletes them all.
        /// </summary>
        private void SavePartialRetirement(Employment employment, Collection<PartialRetirement> employmentPartialRetirements)
        {
            IPartialRetirementDao partialRetirementDao = UnitOfWork.GetPartialRetirementDao();

            if (employmentPartialRetirements != null)
            {
                var partialRetirementFromDatabase = partialRetirementDao.GetItemsByEmploymentId(employment.Id).ToDictionary(p => p.Id);

                foreach (var partialRetirement in employmentPartialRetirements)
                {
                    // An Id with no stored row, such as a new retirement's, leaves the dictionary
                    // unchanged.
                    partialRetirementFromDatabase.Remove(partialRetirement.Id);

                    partialRetirement.EmploymentId = employment.Id;
                    partialRetirementDao.SaveItem(partialRetirement);
                }

                foreach (var item in partialRetirementFromDatabase.Values)
                {
                    partialRetirementDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in partialRetirementDao.GetItemsByEmploymentId(employment.Id))
                {
                    partialRetirementDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the daily allowance insurances of one employment by Id, following the same rules
        /// as partial retirements: null or empty input leaves no stored rows for the employment.
        /// </summary>
        private void SaveDailyAllowanceInsurance(Employment employment, Collection<DailyAllowanceInsurance> employmentDailyAllowanceInsurances)
        {
            IDailyAllowanceInsuranceDao dailyAllowanceInsuranceDao = UnitOfWork.GetAllowanceInsuranceDao();

            if (employmentDailyAllowanceInsurances != null)
            {
                var dailyAllowanceInsuranceFromDatabase = dailyAllowanceInsuranceDao.GetItemsByEmploymentId(employment.Id).ToDictionary(p => p.Id);

                foreach (var dailyAllowanceInsurance in employmentDailyAllowanceInsurances)
                {
                    // The Id is removed from the dictionary before SaveItem, so the Id the
                    // insurance carries before saving decides whether a stored row is kept.
                    dailyAllowanceInsuranceFromDatabase.Remove(dailyAllowanceInsurance.Id);

                    dailyAllowanceInsurance.EmploymentId = employment.Id;
                    dailyAllowanceInsuranceDao.SaveItem(dailyAllowanceInsurance);
                }

                foreach (var item in dailyAllowanceInsuranceFromDatabase.Values)
                {
                    dailyAllowanceInsuranceDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in dailyAllowanceInsuranceDao.GetItemsByEmploymentId(employment.Id))
                {
                    dailyAllowanceInsuranceDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// One first pillar details row per provision, with simplified data and individual account
        /// data synced beneath it once the row is saved.
        /// </summary>
        private void SaveFirstPillarDetailsForProvision(Provision provision)
        {
            IFirstPillarDetailsDao firstPillarDetailsDao = UnitOfWork.GetFirstPillarDetailsDao();

            if (provision.FirstPillarDetails != null)
            {
                var firstPillarDetailsFromDatabase = firstPillarDetailsDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                firstPillarDetailsFromDatabase.Remove(provision.FirstPillarDetails.Id);

                provision.FirstPillarDetails.ProvisionId = provision.Id;
                firstPillarDetailsDao.SaveItem(provision.FirstPillarDetails);
                // Both child sections read provisionFirstPillarDetails.Id, so they must run after
                // the save above.
                SaveOasiSimplifiedForFirstPillarDetails(provision.FirstPillarDetails);
                SaveOasiIndividualAccountForFirstPillarDetails(provision.FirstPillarDetails);

                foreach (var item in firstPillarDetailsFromDatabase.Values)
                {
                    firstPillarDetailsDao.DeleteItem(item);
                }
            }
            else
            {
                // Null details delete the stored details rows only. Their simplified data,
                // accounts and entries are not visited.
                foreach (var item in firstPillarDetailsDao.GetItemsByProvisionId(provision.Id))
                {
                    firstPillarDetailsDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Keeps at most one individual account per first pillar details row and syncs its entries.
        /// A null account deletes every stored account row for the details, but not their entries.
        /// </summary>
        private void SaveOasiIndividualAccountForFirstPillarDetails(FirstPillarDetails provisionFirstPillarDetails)
        {
            IOasiIndividualAccountDao oasiIndividualAccountDao = UnitOfWork.GetIndividualAccountDao();

            if (provisionFirstPillarDetails.IndividualAccountData != null)
            {
                var oasiIndividualAccountFromDatabase = oasiIndividualAccountDao.GetItemsByFirstPillarId(provisionFirstPillarDetails.Id).ToDictionary(p => p.Id);

                oasiIndividualAccountFromDatabase.Remove(provisionFirstPillarDetails.IndividualAccountData.Id);

                provisionFirstPillarDetails.IndividualAccountData.FirstPillarId = provisionFirstPillarDetails.Id;
                oasiIndividualAccountDao.SaveItem(provisionFirstPillarDetails.IndividualAccountData);
                // Entries are synced after the account save, so OasiIndividualAccountId takes the
                // account's Id as it stands then.
                SaveOasiIndividualAccountEntriesForAccount(provisionFirstPillarDetails.IndividualAccountData.IndividualAccountEntries, provisionFirstPillarDetails.IndividualAccountData);

                foreach (var item in oasiIndividualAccountFromDatabase.Values)
                {
                    oasiIndividualAccountDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in oasiIndividualAccountDao.GetItemsByFirstPillarId(provisionFirstPillarDetails.Id))
                {
                    oasiIndividualAccountDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// A null entry collection returns before any query, so stored entries are left as they
        /// are. An empty collection builds the dictionary, saves nothing and deletes every stored
        /// entry.
        /// </summary>
        private void SaveOasiIndividualAccountEntriesForAccount(Collection<OasiIndividualAccountEntry> individualAccountEntries, OasiIndividualAccount individualAccount)
        {
            if (individualAccountEntries == null)
            {
                return;
            }

            IOasiIndividualAccountEntryDao individualAccountEntryDao = UnitOfWork.GetOasiIndividualAccountEntryDao();

            var oasiIndividualAccountEntryFromDatabase = individualAccountEntryDao.GetItemsByOasiIndividualAccountId(individualAccount.Id).ToDictionary(p => p.Id);

            foreach (var entry in individualAccountEntries)
            {
                oasiIndividualAccountEntryFromDatabase.Remove(entry.Id);

                // The foreign key is always overwritten from the account passed in, replacing any
                // value the entry carried.
                entry.OasiIndividualAccountId = individualAccount.Id;
                individualAccountEntryDao.SaveItem(entry);
            }

            foreach (var item in oasiIndividualAccountEntryFromDatabase.Values)
            {
                individualAccountEntryDao.DeleteItem(item);
            }
        }
        /// <summary>
        /// One simplified data row per first pillar details row, with no children. It is saved when
        /// present; when it is null, every stored row is deleted.
        /// </summary>
        private void SaveOasiSimplifiedForFirstPillarDetails(FirstPillarDetails provisionFirstPillarDetails)
        {
            IOasiSimplifiedDao oasiSimplifiedDao = UnitOfWork.GetOasiSimplifiedDao();

            if (provisionFirstPillarDetails.SimplifiedData != null)
            {
                var oasiSimplifiedFromDatabase = oasiSimplifiedDao.GetItemsByFirstPillarId(provisionFirstPillarDetails.Id).ToDictionary(p => p.Id);

                oasiSimplifiedFromDatabase.Remove(provisionFirstPillarDetails.SimplifiedData.Id);

                provisionFirstPillarDetails.SimplifiedData.FirstPillarId = provisionFirstPillarDetails.Id;
                oasiSimplifiedDao.SaveItem(provisionFirstPillarDetails.SimplifiedData);

                foreach (var item in oasiSimplifiedFromDatabase.Values)
                {
                    oasiSimplifiedDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in oasiSimplifiedDao.GetItemsByFirstPillarId(provisionFirstPillarDetails.Id))
                {
                    oasiSimplifiedDao.DeleteItem(item);
                }
            }
        }


        /// <summary>
        /// One Lob details row per provision. Plans, vested benefits accounts, vested benefits
        /// policies and bridging pensions are synced beneath it after it is saved.
        /// </summary>
        private void SaveLobDetailsForProvision(Provision provision)
        {
            ILobDetailsDao lobDetailsDao = UnitOfWork.GetLobDetailsDao();

            if (provision.LobDetails != null)
            {
                var lobDetailsFromDatabase = lobDetailsDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                lobDetailsFromDatabase.Remove(provision.LobDetails.Id);

                provision.LobDetails.ProvisionId = provision.Id;
                lobDetailsDao.SaveItem(provision.LobDetails);
                // All four child syncs read provision.LobDetails.Id and need it as it stands after
                // the save above.
                SaveLobPlans(provision.LobDetails);
                SaveVestedBenefitsAccount(provision.LobDetails, provision.LobDetails.VestedBenefitsAccounts);
                SaveVestedBenefitsPolicies(provision.LobDetails, provision.LobDetails.VestedBenefitsPolicies);
                SaveBridgingPensions(provision.LobDetails, provision.LobDetails.BridgingPensions);


                foreach (var item in lobDetailsFromDatabase.Values)
                {
                    lobDetailsDao.DeleteItem(item);
                }
            }
            else
            {
                // Null details delete only the details rows here; their plans, accounts, policies
                // and pensions are not visited.
                foreach (var item in lobDetailsDao.GetItemsByProvisionId(provision.Id))
                {
                    lobDetailsDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the plans under one Lob details row by Id. Each kept plan then has its retirement
        /// benefits, definition, withdrawals and purchases synced.
        /// </summary>
        private void SaveLobPlans(LobDetails provisionLobDetails)
        {
            ILobPlanDao lobPlanDao = UnitOfWork.GetLobPlanDao();

            if (provisionLobDetails.LobPlans != null)
            {
                var lobPlanFromDatabase = lobPlanDao.GetItemsByLobDetailsId(provisionLobDetails.Id).ToDictionary(p => p.Id);

                foreach (var lobPlan in provisionLobDetails.LobPlans)
                {
                    lobPlanFromDatabase.Remove(lobPlan.Id);

                    lobPlan.LobDetailsId = provisionLobDetails.Id;
                    // Every plan must have Employment set, or this line throws
                    // NullReferenceException. The Id read here is the one after the employment was
                    // saved in SaveEmploymentForEarnedIncomeDetails.
                    lobPlan.EmploymentId = lobPlan.Employment.Id;
                    lobPlanDao.SaveItem(lobPlan);

                    // Runs after the plan's own save, so each child sync copies lobPlan.Id as it
                    // stands then.
                    SaveLobPlanRetirementBenefits(lobPlan);
                    SaveLobPlanDefinition(lobPlan);
                    SaveLobWithdrawalEntries(lobPlan, lobPlan.Withdrawals);
                    SaveLobPruchaseEntries(lobPlan, lobPlan.Purchases);
                }

                // Stored plans missing from the collection are deleted after every kept plan and
                // its children are saved.
                foreach (var item in lobPlanFromDatabase.Values)
                {
                    lobPlanDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in lobPlanDao.GetItemsByLobDetailsId(provisionLobDetails.Id))
                {
                    lobPlanDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// One plan definition per plan, with its saving contributions synced beneath it. A null
        /// definition deletes every stored definition row for the plan.
        /// </summary>
        private void SaveLobPlanDefinition(LobPlan lobDetailsLobPlan)
        {
            ILobPlanDefinitionDao planDefinitionDao = UnitOfWork.GetLobPlanDefinitionDao();

            if (lobDetailsLobPlan.PlanDefinition != null)
            {
                var lobPlanDefinitionFromDatabase = planDefinitionDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id).ToDictionary(p => p.Id);

                lobPlanDefinitionFromDatabase.Remove(lobDetailsLobPlan.PlanDefinition.Id);

                lobDetailsLobPlan.PlanDefinition.LobPlanId = lobDetailsLobPlan.Id;
                planDefinitionDao.SaveItem(lobDetailsLobPlan.PlanDefinition);
                // Saving contributions read planDefinition.Id, so this call must follow the
                // definition's save.
                SaveSavingContribution(lobDetailsLobPlan.PlanDefinition);

                foreach (var item in lobPlanDefinitionFromDatabase.Values)
                {
                    planDefinitionDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in planDefinitionDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id))
                {
                    planDefinitionDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// A plan holds up to three retirement benefit rows, one per LobPlanRetirementBenefitsType.
        /// Stored rows are read before the null checks, so an empty slot leaves its stored row to
        /// be deleted. Example: stored rows 20 (regular) and 21 (first desired), with only the
        /// regular slot filled and Id 20; row 21 is deleted.
        /// </summary>
        private void SaveLobPlanRetirementBenefits(LobPlan lobPlan)
        {
            ILobPlanRetirementBenefitsDao benefitsDao = UnitOfWork.GetLobPlanRetirementBenefitsDao();
            var lobPlanRetirementBenefits =
                benefitsDao.GetItemsByLobPlanId(lobPlan.Id).ToDictionary(p => p.Id);

            if (lobPlan.RetirementBenefitsAtRegularRetirement != null)
            {
                lobPlanRetirementBenefits.Remove(lobPlan.RetirementBenefitsAtRegularRetirement.Id);
                lobPlan.RetirementBenefitsAtRegularRetirement.LobPlanId = lobPlan.Id;
                // The type is taken from the slot, not from the object.
                // LoadLobPlanRetirementBenefits uses it to put each row back into the right
                // property.
                lobPlan.RetirementBenefitsAtRegularRetirement.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.RegularRetirement;
                benefitsDao.SaveItem(lobPlan.RetirementBenefitsAtRegularRetirement);
            }

            if (lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge != null)
            {
                lobPlanRetirementBenefits.Remove(lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge.Id);
                lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge.LobPlanId = lobPlan.Id;
                // This slot is stamped FirstDesiredRetirement. If the same object sat in two
                // slots, the last stamp written would win.
                lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.FirstDesiredRetirement;
                benefitsDao.SaveItem(lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge);
            }

            if (lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge != null)
            {
                lobPlanRetirementBenefits.Remove(lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge.Id);
                lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge.LobPlanId = lobPlan.Id;
                lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge.LobPlanRetirementBenefitsType = LobPlanRetirementBenefitsType.FinalDesiredRetirement;
                benefitsDao.SaveItem(lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge);
            }

            // Any row whose Id matched none of the three filled slots is deleted, including extra
            // rows of a type already filled.
            foreach (var item in lobPlanRetirementBenefits.Values)
            {
                benefitsDao.DeleteItem(item);
            }
        }

        /// <summary>
        /// Syncs the saving contributions of one plan definition by Id. A null collection deletes
        /// every stored contribution; an empty one deletes them all through the leftover loop.
        /// </summary>
        private void SaveSavingContribution(LobPlanDefinition planDefinition)
        {
            ISavingContributionDao contributionDao = UnitOfWork.GetSavingContributionDao();

            if (planDefinition.SavingContributions != null)
            {
                var savingContributionFromDatabase = contributionDao.GetItemsByLobPlanDefinitionId(planDefinition.Id).ToDictionary(p => p.Id);

                foreach (var savingContribution in planDefinition.SavingContributions)
                {
                    // An Id with no stored row, such as a new contribution's, leaves the
                    // dictionary as it was.
                    savingContributionFromDatabase.Remove(savingContribution.Id);

                    savingContribution.LobPlanDefinitionId = planDefinition.Id;
                    contributionDao.SaveItem(savingContribution);
                }

                foreach (var item in savingContributionFromDatabase.Values)
                {
                    contributionDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in contributionDao.GetItemsByLobPlanDefinitionId(planDefinition.Id))
                {
                    contributionDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the withdrawal entries of one plan by Id. A null collection deletes every stored
        /// withdrawal for the plan.
        /// </summary>
        private void SaveLobWithdrawalEntries(LobPlan lobDetailsLobPlan, Collection<LobWithdrawalEntry> withdrawals)
        {
            ILobWithdrawalEntryDao entryDao = UnitOfWork.GetLobWithdrawalEntryDao();

            if (withdrawals != null)
            {
                var withdrawalsFromDatabase = entryDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id).ToDictionary(p => p.Id);

                foreach (var withdrawalEntry in withdrawals)
                {
                    withdrawalsFromDatabase.Remove(withdrawalEntry.Id);

                    // The foreign key is always overwritten from the plan passed in.
                    withdrawalEntry.LobPlanId = lobDetailsLobPlan.Id;
                    entryDao.SaveItem(withdrawalEntry);
                }

                foreach (var item in withdrawalsFromDatabase.Values)
                {
                    entryDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in entryDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id))
                {
                    entryDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the purchase entries of one plan by Id, with the same null and empty handling as
        /// withdrawals.
        /// </summary>
        private void SaveLobPruchaseEntries(LobPlan lobDetailsLobPlan, Collection<LobPurchaseEntry> purchases)
        {
            ILobPurchaseEntryDao entryDao = UnitOfWork.GetLobPurchaseEntryDao();

            if (purchases != null)
            {
                var purchasesFromDatabase = entryDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id).ToDictionary(p => p.Id);

                foreach (var purchaseEntry in purchases)
                {
                    purchasesFromDatabase.Remove(purchaseEntry.Id);

                    purchaseEntry.LobPlanId = lobDetailsLobPlan.Id;
                    entryDao.SaveItem(purchaseEntry);
                }
                foreach (var item in purchasesFromDatabase.Values)
                {
                    entryDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in entryDao.GetItemsByLobPlanId(lobDetailsLobPlan.Id))
                {
                    entryDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the vested benefits accounts under one Lob details row by Id. A null collection
        /// deletes every stored account.
        /// </summary>
        private void SaveVestedBenefitsAccount(LobDetails provisionLobDetails, Collection<VestedBenefitsAccount> lobDetailsVestedBenefitsAccounts)
        {
            IVestedBenefitsAccountDao accountDao = UnitOfWork.GetVestedBenefitsAccountDao();

            if (lobDetailsVestedBenefitsAccounts != null)
            {
                var vestedBenefitsAccountFromDatabase = accountDao.GetItemsByLobDetailsId(provisionLobDetails.Id).ToDictionary(p => p.Id);

                foreach (var vestedBenefitsAccount in lobDetailsVestedBenefitsAccounts)
                {
                    // An Id that is not stored leaves the dictionary unchanged, so only stored
                    // rows that no in-memory account claims reach the delete loop.
                    vestedBenefitsAccountFromDatabase.Remove(vestedBenefitsAccount.Id);

                    vestedBenefitsAccount.LobDetailsId = provisionLobDetails.Id;
                    accountDao.SaveItem(vestedBenefitsAccount);
                }

                foreach (var item in vestedBenefitsAccountFromDatabase.Values)
                {
                    accountDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in accountDao.GetItemsByLobDetailsId(provisionLobDetails.Id))
                {
                    accountDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the vested benefits policies under one Lob details row by Id. A null collection
        /// deletes every stored policy.
        /// </summary>
        private void SaveVestedBenefitsPolicies(LobDetails provisionLobDetails, Collection<VestedBenefitsPolicy> lobDetailsVestedBenefitsPolicies)
        {
            IVestedBenefitsPolicyDao policyDao = UnitOfWork.GetVestedBenefitsPolicyDao();

            if (lobDetailsVestedBenefitsPolicies != null)
            {
                var vestedBenefitsPoliciesFromDatabase = policyDao.GetItemsByLobDetailsId(provisionLobDetails.Id).ToDictionary(p => p.Id);

                foreach (var vestedBenefitsPolicy in lobDetailsVestedBenefitsPolicies)
                {
                    vestedBenefitsPoliciesFromDatabase.Remove(vestedBenefitsPolicy.Id);

                    vestedBenefitsPolicy.LobDetailsId = provisionLobDetails.Id;
                    policyDao.SaveItem(vestedBenefitsPolicy);
                }

                foreach (var item in vestedBenefitsPoliciesFromDatabase.Values)
                {
                    policyDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in policyDao.GetItemsByLobDetailsId(provisionLobDetails.Id))
                {
                    policyDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs the bridging pensions under one Lob details row by Id. A null collection deletes
        /// every stored pension.
        /// </summary>
        private void SaveBridgingPensions(LobDetails provisionLobDetails, Collection<BridgingPension> bridgingPensions)
        {
            IBridgingPensionDao bridgingPensionDao = UnitOfWork.GetBridgingPensionDao();

            if (bridgingPensions != null)
            {
                var bridgingPensionFromDatabase = bridgingPensionDao.GetItemsByLobDetailsId(provisionLobDetails.Id).ToDictionary(p => p.Id);

                foreach (var bridgingPension in bridgingPensions)
                {
                    bridgingPensionFromDatabase.Remove(bridgingPension.Id);

                    bridgingPension.LobDetailsId = provisionLobDetails.Id;
                    bridgingPensionDao.SaveItem(bridgingPension);
                }

                foreach (var item in bridgingPensionFromDatabase.Values)
                {
                    bridgingPensionDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in bridgingPensionDao.GetItemsByLobDetailsId(provisionLobDetails.Id))
                {
                    bridgingPensionDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// One third pillar details row per provision. Unlike most sections, a null accounts or
        /// policies collection skips its helper entirely, so the stored rows of that collection are
        /// left as they are. An empty collection still reaches the helper, which deletes them all.
        /// </summary>
        private void SaveThirdPillarDetailsForProvision(Provision provision)
        {
            IThirdPillarDetailsDao thirdPillarDetailsDao = UnitOfWork.GetThirdPillarDetailsDao();

            if (provision.ThirdPillarDetails != null)
            {
                var thirdPillarDetailsFromDatabase = thirdPillarDetailsDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                thirdPillarDetailsFromDatabase.Remove(provision.ThirdPillarDetails.Id);

                provision.ThirdPillarDetails.ProvisionId = provision.Id;
                // Saved before the helpers run, because they read provision.ThirdPillarDetails.Id.
                thirdPillarDetailsDao.SaveItem(provision.ThirdPillarDetails);

                var thirdPillarAccounts = provision.ThirdPillarDetails.ThirdPillarAccounts;

                if (thirdPillarAccounts != null)
                {
                    SaveThirdPillarAccountForThirdPillarDetails(provision, thirdPillarAccounts);
                }

                var thirdPillarpolicies = provision.ThirdPillarDetails.ThirdPillarPolicies;

                if (thirdPillarpolicies != null)
                {
                    SaveThirdPillarPoliciesForThirdPillarDetails(provision, thirdPillarpolicies);
                }

                // Other stored details rows are deleted only after the kept row's accounts and
                // policies are synced.
                foreach (var item in thirdPillarDetailsFromDatabase.Values)
                {
                    thirdPillarDetailsDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in thirdPillarDetailsDao.GetItemsByProvisionId(provision.Id))
                {
                    thirdPillarDetailsDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Reads the details through provision.ThirdPillarDetails, so the caller must have set it;
        /// the only caller here checks it for null first.
        /// </summary>
        private void SaveThirdPillarPoliciesForThirdPillarDetails(Provision provision, Collection<ThirdPillarPolicy> thirdPillarpolicies)
        {
            IThirdPillarPolicyDao thirdPillarDao = UnitOfWork.GetThirdPillarPolicyDao();

            // Example: stored policies 2 and 4, with in-memory policies 4 and one new policy.
            // Policy 4 and the new one are saved, and 2 is deleted.
            var thirdPillarPolicyFromDatabase = thirdPillarDao.GetItemsByThirdPillarId(provision.ThirdPillarDetails.Id).ToDictionary(p => p.Id);

            foreach (var thirdPillarpolicy in thirdPillarpolicies)
            {
                thirdPillarPolicyFromDatabase.Remove(thirdPillarpolicy.Id);

                thirdPillarpolicy.ThirdPillarDetailsId = provision.ThirdPillarDetails.Id;
                thirdPillarDao.SaveItem(thirdPillarpolicy);
            }

            foreach (var item in thirdPillarPolicyFromDatabase.Values)
            {
                thirdPillarDao.DeleteItem(item);
            }
        }

        /// <summary>
        /// Syncs the accounts under the provision's third pillar details by Id. It is never called
        /// with a null collection, so an empty collection is the only way to remove every stored
        /// account.
        /// </summary>
        private void SaveThirdPillarAccountForThirdPillarDetails(Provision provision, Collection<ThirdPillarAccount> thirdPillarAccounts)
        {
            IThirdPillarAccountDao thirdPillarDao = UnitOfWork.GetThirdPillarAccountDao();

            var thirdPillarAccountFromDatabase = thirdPillarDao.GetItemsByThirdPillarId(provision.ThirdPillarDetails.Id).ToDictionary(p => p.Id);

            foreach (var thirdPillarAccount in thirdPillarAccounts)
            {
                thirdPillarAccountFromDatabase.Remove(thirdPillarAccount.Id);

                thirdPillarAccount.ThirdPillarDetailsId = provision.ThirdPillarDetails.Id;
                thirdPillarDao.SaveItem(thirdPillarAccount);
            }

            foreach (var item in thirdPillarAccountFromDatabase.Values)
            {
                thirdPillarDao.DeleteItem(item);
            }
        }

        /// <summary>
        /// One assets detail row per provision. Real estates, securities and miscellaneous assets
        /// are synced beneath it, but a null collection skips its helper and leaves that
        /// collection's stored rows untouched.
        /// </summary>
        private void SaveAssetsDetailForProvision(Provision provision)
        {
            IAssetDetailDao assetDetailDao = UnitOfWork.GetAssetDetailDao();

            if (provision.AssetsDetail != null)
            {
                var assetDetailFromDatabase = assetDetailDao.GetItemsByProvisionId(provision.Id).ToDictionary(p => p.Id);

                assetDetailFromDatabase.Remove(provision.AssetsDetail.Id);

                provision.AssetsDetail.ProvisionId = provision.Id;
                // Saved before the three helpers because each reads provision.AssetsDetail.Id.
                assetDetailDao.SaveItem(provision.AssetsDetail);


                var realEstates = provision.AssetsDetail.RealEstates;

                if (realEstates != null)
                {
                    SaveAssetRealestatesForAssetDetails(provision, realEstates);
                }

                var assetSercurities = provision.AssetsDetail.Securities;

                if (assetSercurities != null)
                {
                    SaveAssetSecuritiesForAssetDetails(provision, assetSercurities);
                }

                var assetMisc = provision.AssetsDetail.AssetsMiscellaneous;

                if (assetMisc != null)
                {
                    SaveAssetMiscellaneousForAssetDetails(provision, assetMisc);
                }


                // Other stored asset detail rows are deleted after the kept row's children are
                // synced.
                foreach (var item in assetDetailFromDatabase.Values)
                {
                    assetDetailDao.DeleteItem(item);
                }
            }
            else
            {
                foreach (var item in assetDetailDao.GetItemsByProvisionId(provision.Id))
                {
                    assetDetailDao.DeleteItem(item);
                }
            }
        }

        /// <summary>
        /// Syncs miscellaneous assets under the provision's assets detail by Id. Each kept item's
        /// foreign key is set from the detail, and unclaimed stored rows are deleted.
        /// </summary>
        private void SaveAssetMiscellaneousForAssetDetails(Provision provision, Collection<AssetMiscellaneous> assetMisc)
        {
            IAssetMiscellaneousDao assetMiscellaneousDao = UnitOfWork.GetAssetMiscellaneousDao();

            var assetMiscellaneousFromDatabase = assetMiscellaneousDao.GetItemsByAssetDetailId(provision.AssetsDetail.Id).ToDictionary(p => p.Id);

            foreach (var assetMiscellaneous in assetMisc)
            {
                assetMiscellaneousFromDatabase.Remove(assetMiscellaneous.Id);

                assetMiscellaneous.AssetsDetailId = provision.AssetsDetail.Id;
                assetMiscellaneousDao.SaveItem(assetMiscellaneous);
            }

            foreach (var assetMiscellaneous in assetMiscellaneousFromDatabase.Values)
            {
                assetMiscellaneousDao.DeleteItem(assetMiscellaneous);
            }
        }

        /// <summary>
        /// Syncs securities under the provision's assets detail by Id. An empty collection deletes
        /// every stored security.
        /// </summary>
        private void SaveAssetSecuritiesForAssetDetails(Provision provision, Collection<AssetSecurity> assetSercurities)
        {
            IAssetSecurityDao assetSecurityDao = UnitOfWork.GetAssetSecurityDao();

            var assetSecuritiesFromDatabase = assetSecurityDao.GetItemsByAssetDetailId(provision.AssetsDetail.Id).ToDictionary(p => p.Id);

            foreach (var security in assetSercurities)
            {
                assetSecuritiesFromDatabase.Remove(security.Id);

                security.AssetsDetailId = provision.AssetsDetail.Id;
                assetSecurityDao.SaveItem(security);
            }

            foreach (var asset in assetSecuritiesFromDatabase.Values)
            {
                assetSecurityDao.DeleteItem(asset);
            }
        }

        /// <summary>
        /// Syncs real estates under the provision's assets detail by Id. An empty collection
        /// deletes every stored real estate.
        /// </summary>
        private void SaveAssetRealestatesForAssetDetails(Provision provision, Collection<AssetRealEstate> realEstates)
        {
            IAssetRealEstateDao assetRealEstateDao = UnitOfWork.GetAssetRealEstateDao();

            var assetRealEstatesFromDatabase = assetRealEstateDao.GetItemsByAssetDetailId(
                provision.AssetsDetail.Id).ToDictionary(p => p.Id);

            foreach (var realEstate in realEstates)
            {
                assetRealEstatesFromDatabase.Remove(realEstate.Id);

                realEstate.AssetsDetailId = provision.AssetsDetail.Id;
                assetRealEstateDao.SaveItem(realEstate);
            }

            foreach (var realestate in assetRealEstatesFromDatabase.Values)
            {
                assetRealEstateDao.DeleteItem(realestate);
            }
        }

        /// <summary>
        /// SingleOrDefault gives null when no domicile row exists and throws
        /// InvalidOperationException when more than one row exists for the variant.
        /// </summary>
        private void LoadDomicileData(ProvisionVariant provisionVariant)
        {
            var provisionDomicileDataDao = UnitOfWork.GetProvisionDomicileDataDao();

            provisionVariant.DomicileData = provisionDomicileDataDao.GetItemsByProvisionVariant(provisionVariant.Id).SingleOrDefault();
        }

        /// <summary>
        /// Fills a variant read from the DAO. The family is loaded only when FamilyId has a value,
        /// and the general settings use SingleOrDefault, so two settings rows throw. The stored
        /// provisions are then placed into the two slots by their IsLeading flags, and each one's
        /// detail sections are loaded.
        /// </summary>
        private void LoadProvisionVariant(ProvisionVariant provisionVariant)
        {
            if (provisionVariant.FamilyId.HasValue)
            {
                provisionVariant.Family = new FamilyManager(UnitOfWork).GetFamily(provisionVariant.FamilyId.Value);
            }

            LoadDomicileData(provisionVariant);

            // The rows are copied into a List so Count and indexing can be used, and so the same
            // instances are assigned to the slots and then loaded.
            IList<Provision> provisions = new List<Provision>(UnitOfWork.GetProvisionDao().GetItemsByProvisionVariantId(provisionVariant.Id));
            var provisionGeneralSettingsDao = UnitOfWork.GetProvisionGeneralSettingsDao();

            provisionVariant.GeneralSettings = provisionGeneralSettingsDao.GetItemsByProvisionVariantId(provisionVariant.Id).SingleOrDefault();

            // Cases: no rows leaves both slots unset. One row becomes ProvisionLeading, whatever
            // its flag says. Two rows flagged true and false fill both slots. With three or more
            // rows, one of the two Single calls always throws, since exactly one leading and
            // exactly one non-leading row cannot add up to three.
            if (provisions.Count > 0)
            {
                if (provisions.Count == 1)
                {
                    provisionVariant.ProvisionLeading = provisions[0];
                }

                if (provisions.Count > 1)
                {
                    // Two rows both flagged true, or both false, make one of these Single calls
                    // throw InvalidOperationException. SaveProvisionVariantDetails writes the
                    // flags that keep this from happening.
                    provisionVariant.ProvisionLeading = provisions.Single(item => item.IsLeading);
                    provisionVariant.ProvisionSecond = provisions.Single(item => !item.IsLeading);
                }
            }

            // Every stored provision is loaded, including with zero slots assigned when the list
            // is empty.
            foreach (var provision in provisions)
            {
                LoadProvision(provision);
            }
        }

        /// <summary>
        /// Earned income must be loaded before accident insurance and Lob details. Both resolve
        /// Employment objects from provision.EarnedIncomeDetails.Employments.
        /// </summary>
        private void LoadProvision(Provision provision)
        {
            LoadPersonalSettings(provision);
            LoadEarnedIncomeDetails(provision);
            LoadAccidentInsuranceDetails(provision);
            LoadFirstPillarDetails(provision);
            LoadLobDetails(provision);
            LoadThirdPillarDetails(provision);
            LoadAssetDetails(provision);
        }

        /// <summary>
        /// SingleOrDefault gives null when no assets detail exists, which ends the load early, and
        /// throws when there are several.
        /// </summary>
        private void LoadAssetDetails(Provision provision)
        {
            IAssetDetailDao assetDetailDao = UnitOfWork.GetAssetDetailDao();

            provision.AssetsDetail = assetDetailDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.AssetsDetail == null)
            {
                return;
            }

            LoadAssetRealEstates(provision.AssetsDetail);
            LoadAssetSecurites(provision.AssetsDetail);
            LoadAssetMiscellaneous(provision.AssetsDetail);
        }

        private void LoadAssetMiscellaneous(AssetsDetail provisionAssetsDetail)
        {
            IAssetMiscellaneousDao assetMiscellaneousDao = UnitOfWork.GetAssetMiscellaneousDao();

            // Clear drops whatever the instance held before it is refilled from the DAO. The
            // collection must already exist on the loaded object, or Clear throws
            // NullReferenceException.
            provisionAssetsDetail.AssetsMiscellaneous.Clear();
            provisionAssetsDetail.AssetsMiscellaneous.AddRange(
                assetMiscellaneousDao.GetItemsByAssetDetailId(provisionAssetsDetail.Id));
        }

        private void LoadAssetSecurites(AssetsDetail provisionAssetsDetail)
        {
            IAssetSecurityDao assetSecurityDao = UnitOfWork.GetAssetSecurityDao();

            // This refill follows the same pattern; only rows stored under this assets detail's Id
            // are added.
            provisionAssetsDetail.Securities.Clear();
            provisionAssetsDetail.Securities.AddRange(
                assetSecurityDao.GetItemsByAssetDetailId(provisionAssetsDetail.Id));
        }

        private void LoadAssetRealEstates(AssetsDetail provisionAssetsDetail)
        {
            IAssetRealEstateDao assetRealEstateDao = UnitOfWork.GetAssetRealEstateDao();

            provisionAssetsDetail.RealEstates.Clear();
            provisionAssetsDetail.RealEstates.AddRange(assetRealEstateDao.GetItemsByAssetDetailId(provisionAssetsDetail.Id));
        }

        /// <summary>
        /// Loads the single third pillar details row, if any, then refills its accounts and
        /// policies. Several details rows make SingleOrDefault throw.
        /// </summary>
        private void LoadThirdPillarDetails(Provision provision)
        {
            IThirdPillarDetailsDao thirdPillarDetailsDao = UnitOfWork.GetThirdPillarDetailsDao();

            provision.ThirdPillarDetails = thirdPillarDetailsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.ThirdPillarDetails == null)
            {
                return;
            }

            LoadThirdPillarAccounts(provision.ThirdPillarDetails);
            LoadThirdPillarPolicies(provision.ThirdPillarDetails);
        }

        private void LoadThirdPillarPolicies(ThirdPillarDetails provisionThirdPillarDetails)
        {
            IThirdPillarPolicyDao thirdPillarPolicyDao = UnitOfWork.GetThirdPillarPolicyDao();

            // Cleared first so that loading twice into the same instance does not duplicate
            // policies.
            provisionThirdPillarDetails.ThirdPillarPolicies.Clear();
            provisionThirdPillarDetails.ThirdPillarPolicies.AddRange(thirdPillarPolicyDao.GetItemsByThirdPillarId(provisionThirdPillarDetails.Id));
        }

        private void LoadThirdPillarAccounts(ThirdPillarDetails provisionThirdPillarDetails)
        {
            IThirdPillarAccountDao thirdPillarAccountDao = UnitOfWork.GetThirdPillarAccountDao();

            provisionThirdPillarDetails.ThirdPillarAccounts.Clear();
            provisionThirdPillarDetails.ThirdPillarAccounts.AddRange(thirdPillarAccountDao.GetItemsByThirdPillarId(provisionThirdPillarDetails.Id));
        }

        /// <summary>
        /// Loads the single Lob details row, if any, and then its four child collections.
        /// LoadLobPlans receives the whole provision because it needs the earned income employments
        /// as well.
        /// </summary>
        private void LoadLobDetails(Provision provision)
        {
            ILobDetailsDao lobDetailsDao = UnitOfWork.GetLobDetailsDao();

            provision.LobDetails = lobDetailsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.LobDetails == null)
            {
                return;
            }

            LoadLobPlans(provision);
            LoadVestedBenefitsAccounts(provision.LobDetails);
            LoadVestedBenefitsPolicies(provision.LobDetails);
            LoadBridgingPensions(provision.LobDetails);
        }

        private void LoadVestedBenefitsPolicies(LobDetails provisionLobDetails)
        {
            IVestedBenefitsPolicyDao vestedBenefitsPolicyDao = UnitOfWork.GetVestedBenefitsPolicyDao();

            // Refilled from the DAO by this details row's Id after Clear removes anything already
            // present.
            provisionLobDetails.VestedBenefitsPolicies.Clear();
            provisionLobDetails.VestedBenefitsPolicies.AddRange(vestedBenefitsPolicyDao.GetItemsByLobDetailsId(provisionLobDetails.Id));
        }

        private void LoadVestedBenefitsAccounts(LobDetails provisionLobDetails)
        {
            IVestedBenefitsAccountDao vestedBenefitsAccountDao = UnitOfWork.GetVestedBenefitsAccountDao();

            provisionLobDetails.VestedBenefitsAccounts.Clear();
            provisionLobDetails.VestedBenefitsAccounts.AddRange(vestedBenefitsAccountDao.GetItemsByLobDetailsId(provisionLobDetails.Id));
        }

        private void LoadBridgingPensions(LobDetails provisionLobDetails)
        {
            IBridgingPensionDao bridgingPensionDao = UnitOfWork.GetBridgingPensionDao();

            provisionLobDetails.BridgingPensions.Clear();
            provisionLobDetails.BridgingPensions.AddRange(bridgingPensionDao.GetItemsByLobDetailsId(provisionLobDetails.Id));
        }

        /// <summary>
        /// Refills the plans of the provision's Lob details and links each plan to its employment
        /// before loading the plan's own children.
        /// </summary>
        private void LoadLobPlans(Provision provisions)
        {
            ILobPlanDao lobPlanDao = UnitOfWork.GetLobPlanDao();

            provisions.LobDetails.LobPlans.Clear();
            provisions.LobDetails.LobPlans.AddRange(lobPlanDao.GetItemsByLobDetailsId(provisions.LobDetails.Id));

            if (provisions.LobDetails.LobPlans == null)
            {
                return;
            }

            foreach (var lobPlan in provisions.LobDetails.LobPlans)
            {

                // Single ties each plan to the employment whose Id equals the stored EmploymentId.
                // It throws when EarnedIncomeDetails is null, or when no employment or several
                // employments match; for example, EmploymentId 7 with employments 5 and 6 throws.
                lobPlan.Employment = provisions.EarnedIncomeDetails.Employments.Single(
                    employment => employment.Id == lobPlan.EmploymentId);

                // The plan's children are loaded only after the employment link succeeds.
                LoadLobPlanRetirementBenefits(lobPlan);
                LoadLobPlanDefinition(lobPlan);
                LoadLobWithdrawalEntries(lobPlan);
                LoadLobPurchaseEntries(lobPlan);
            }
        }

        private void LoadLobPurchaseEntries(LobPlan lobPlan)
        {
            ILobPurchaseEntryDao lobPurchaseEntryDao = UnitOfWork.GetLobPurchaseEntryDao();

            // Clear then refill, so the purchases reflect only the rows stored for this plan.
            lobPlan.Purchases.Clear();
            lobPlan.Purchases.AddRange(lobPurchaseEntryDao.GetItemsByLobPlanId(lobPlan.Id));
        }

        private void LoadLobWithdrawalEntries(LobPlan lobPlan)
        {
            ILobWithdrawalEntryDao lobWithdrawalEntryDao = UnitOfWork.GetLobWithdrawalEntryDao();

            // Clear then refill, so the withdrawals reflect only the rows stored for this plan.
            lobPlan.Withdrawals.Clear();
            lobPlan.Withdrawals.AddRange(lobWithdrawalEntryDao.GetItemsByLobPlanId(lobPlan.Id));
        }

        private void LoadLobPlanDefinition(LobPlan lobPlan)
        {
            ILobPlanDefinitionDao lobPlanDefinitionDao = UnitOfWork.GetLobPlanDefinitionDao();

            // A plan without a stored definition keeps a null PlanDefinition and skips the
            // contributions; several definitions make SingleOrDefault throw.
            lobPlan.PlanDefinition = lobPlanDefinitionDao.GetItemsByLobPlanId(lobPlan.Id).SingleOrDefault();

            if (lobPlan.PlanDefinition == null)
            {
                return;
            }

            ISavingContributionDao savingContributionDao = UnitOfWork.GetSavingContributionDao();

            lobPlan.PlanDefinition.SavingContributions.Clear();
            lobPlan.PlanDefinition.SavingContributions.AddRange(savingContributionDao.GetItemsByLobPlanDefinitionId(lobPlan.PlanDefinition.Id));
        }

        private void LoadLobPlanRetirementBenefits(LobPlan lobPlan)
        {
            // ToList runs the DAO query once, and the three lookups below scan the list in memory.
            // Each type may appear at most once, or its SingleOrDefault throws; a missing type
            // leaves that property null.
            var lobPlanRetirementBenefits = UnitOfWork.GetLobPlanRetirementBenefitsDao().GetItemsByLobPlanId(lobPlan.Id).ToList();

            lobPlan.RetirementBenefitsAtRegularRetirement = lobPlanRetirementBenefits.SingleOrDefault(item => item.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.RegularRetirement);
            lobPlan.RetirementBenefitsAtFirstDesiredRetirementAge = lobPlanRetirementBenefits.SingleOrDefault(item => item.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.FirstDesiredRetirement);
            lobPlan.RetirementBenefitsAtFinalDesiredRetirementAge = lobPlanRetirementBenefits.SingleOrDefault(item => item.LobPlanRetirementBenefitsType == LobPlanRetirementBenefitsType.FinalDesiredRetirement);
        }

        private void LoadFirstPillarDetails(Provision provision)
        {
            IFirstPillarDetailsDao firstPillarDetailsDao = UnitOfWork.GetFirstPillarDetailsDao();

            // A missing first pillar row ends the load with FirstPillarDetails null; several rows
            // throw.
            provision.FirstPillarDetails = firstPillarDetailsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.FirstPillarDetails == null)
            {
                return;
            }

            LoadSimplifiedData(provision.FirstPillarDetails);
            LoadIndividualAccountData(provision.FirstPillarDetails);
        }

        private void LoadIndividualAccountData(FirstPillarDetails firstPillar)
        {
            IOasiIndividualAccountDao oasiIndividualAccountDao =
                UnitOfWork.GetIndividualAccountDao();

            // At most one individual account per first pillar row. When none is stored,
            // IndividualAccountData is null and no entries are read.
            firstPillar.IndividualAccountData = oasiIndividualAccountDao.GetItemsByFirstPillarId(
                firstPillar.Id).SingleOrDefault();

            if (firstPillar.IndividualAccountData == null)
            {
                return;
            }

            IOasiIndividualAccountEntryDao oasiIndividualAccountEntryDao =
                UnitOfWork.GetOasiIndividualAccountEntryDao();

            // The entries are cleared and refilled from the rows stored under the account's Id.
            firstPillar.IndividualAccountData.IndividualAccountEntries.Clear();
            firstPillar.IndividualAccountData.IndividualAccountEntries.AddRange(
                oasiIndividualAccountEntryDao.GetItemsByOasiIndividualAccountId(firstPillar.IndividualAccountData.Id));


        }

        private void LoadSimplifiedData(FirstPillarDetails firstPillar)
        {
            IOasiSimplifiedDao oasiSimplifiedDao = UnitOfWork.GetOasiSimplifiedDao();

            // Null when no simplified row is stored; several rows throw.
            firstPillar.SimplifiedData = oasiSimplifiedDao.GetItemsByFirstPillarId(firstPillar.Id).SingleOrDefault();
        }

        private void LoadEarnedIncomeDetails(Provision provision)
        {
            IEarnedIncomeDetailsDao earnedIncomeDetailsDao = UnitOfWork.GetEarnedIncomeDetailsDao();

            // A missing earned income row leaves EarnedIncomeDetails null, which makes later
            // employment lookups for accident insurances or plans throw if any exist.
            provision.EarnedIncomeDetails = earnedIncomeDetailsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.EarnedIncomeDetails == null)
            {
                return;
            }

            IEmploymentDao employmentDao = UnitOfWork.GetEmploymentDao();

            provision.EarnedIncomeDetails.Employments.Clear();
            provision.EarnedIncomeDetails.Employments.AddRange(employmentDao.GetItemsByEarnedIncomeDetailsId(provision.EarnedIncomeDetails.Id));
            // Each employment gets its daily allowance insurances and partial retirements filled
            // right after the employments are added.
            provision.EarnedIncomeDetails.Employments.ForEach(LoadEmployment);
        }

        /// <summary>
        /// Clears and refills both child collections of one employment from the rows stored under
        /// its Id.
        /// </summary>
        private void LoadEmployment(Employment employment)
        {
            IDailyAllowanceInsuranceDao dailyAllowanceInsuranceDao = UnitOfWork.GetAllowanceInsuranceDao();

            employment.DailyAllowanceInsurances.Clear();
            employment.DailyAllowanceInsurances.AddRange(dailyAllowanceInsuranceDao.GetItemsByEmploymentId(employment.Id));

            IPartialRetirementDao partialRetirementDao = UnitOfWork.GetPartialRetirementDao();

            employment.PartialRetirements.Clear();
            employment.PartialRetirements.AddRange(partialRetirementDao.GetItemsByEmploymentId(employment.Id));
        }

        /// <summary>
        /// Loads the single accident insurance details row and rebuilds its insurances one by one,
        /// so each can be linked to its employment before it is added.
        /// </summary>
        private void LoadAccidentInsuranceDetails(Provision provision)
        {
            IAccidentInsuranceDetailsDao accidentInsuranceDetailsDao = UnitOfWork.GetAccidentInsuranceDetailsDao();

            provision.AccidentInsuranceDetails = accidentInsuranceDetailsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();

            if (provision.AccidentInsuranceDetails == null)
            {
                return;
            }

            IAccidentInsuranceDao accidentInsuranceDao = UnitOfWork.GetAccidentInsuranceDao();

            // Cleared before the loop so only the stored insurances remain after loading.
            provision.AccidentInsuranceDetails.AccidentInsurances.Clear();

            foreach (var accidentInsurance in accidentInsuranceDao.GetItemsByAccidentInsuranceDetailsId(provision.AccidentInsuranceDetails.Id))
            {

                // The same Single lookup as for plans: it throws when EarnedIncomeDetails is null
                // or when the EmploymentId matches zero or several employments. When no insurances
                // are stored, the loop body never runs and EarnedIncomeDetails is not read.
                accidentInsurance.Employment = provision.EarnedIncomeDetails.Employments.Single(employment => employment.Id == accidentInsurance.EmploymentId);

                provision.AccidentInsuranceDetails.AccidentInsurances.Add(accidentInsurance);
            }

        }

        private void LoadPersonalSettings(Provision provision)
        {
            IProvisionPersonalSettingsDao provisionPersonalSettingsDao = UnitOfWork.GetProvisionPersonalSettingsDao();

            // Null when no personal settings row is stored; several rows throw.
            provision.PersonalSettings = provisionPersonalSettingsDao.GetItemsByProvisionId(provision.Id).SingleOrDefault();
        }
    }
}
