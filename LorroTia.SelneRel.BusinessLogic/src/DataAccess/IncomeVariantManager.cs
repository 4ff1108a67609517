/*
 * Loads and saves the whole tree of income records for a dossier. Every DAO comes from the unit of
 * work held by the base class. Loading descends from each variant to its family and tax payers,
 * and then to each payer's repartition rows and domiciles. Each domicile in turn loads its data,
 * taxable values, detail (with its child collections) and credit payments. Saving walks the same
 * tree top-down: each child gets its parent's id before it is saved. Most collections are then
 * reconciled against the rows the database currently holds, and rows whose ids are no longer
 * present are deleted. The family is saved first, because the old-to-new child id pairs it returns
 * are passed down to remap child references in third-party child care rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  /// <summary>
  /// Holds no state of its own; each method reads DAOs from the shared unit of work. Callers that
  /// save and load in one unit of work therefore see each other's changes, as far as the DAOs
  /// allow.
  /// </summary>
  internal class IncomeVariantManager : ManagerBase
  {
    public IncomeVariantManager(IUnitOfWork unitOfWork)
      : base(unitOfWork)
    {
    }

    /// <summary>
    /// Holt die Einkommensvarianten für einen Veranlagung aus der Datenbank.
    /// </summary>
    /// <param name="dossierId">
    /// die ID der Veranlagung, deren Einkommensvariante geholt werden soll
    /// </param>
    /// <returns>
    /// die Einkommensvarianten der Veranlagung
    /// als eine Liste von <see cref="IncomeVariant" />.
    /// </returns>
    public IList<IncomeVariant> GetIncomeVariantsByDossier(int dossierId)
    {
      // The list is materialized so that each variant can be filled in place before being
      // returned. The whole subtree is loaded eagerly, one DAO query per level and per item.
      List<IncomeVariant> incomeVariants = UnitOfWork.GetIncomeVariantDao()
        .GetItemsByDossierId(dossierId)
        .ToList();

      // Each variant pulls its family, tax payers, domiciles and detail rows here, so the cost
      // grows with the size of the tree.
      foreach (IncomeVariant incomeVariant in incomeVariants)
        LoadIncomeVariant(incomeVariant);

      return incomeVariants;
    }

    /// <summary>
    /// Speichert die Einkommensvarianten des Dossiers.
    /// </summary>
    /// <param name="dossier">
    /// das Dossier, dessen Einkommensvarianten gespeichert werden sollen
    /// </param>
    /// <remarks>
    /// Beim Speichern wird die Einkommensvariante, die sich nicht mehr
    /// in der Liste befindet, aus der Datenbank gelöscht.
    /// </remarks>
    /// <seealso cref="IncomeVariant" />
    public void SaveIncomeVariants(Dossier dossier)
    {
      // Current database rows keyed by id. Anything still in this dictionary after the loop is
      // treated as removed by the user. ToDictionary throws if the DAO returns two rows with the
      // same id.
      var oldIncomeVariants = UnitOfWork.GetIncomeVariantDao().GetItemsByDossierId(dossier.Id)
        .ToDictionary(p => p.Id);

      // A null list is not an error; it skips the loop, so every existing variant for the dossier
      // is deleted below. An empty list has the same effect.
      if (dossier.IncomeVariants != null)
      {
        foreach (var incomeVariant in dossier.IncomeVariants)
        {
          // Removing an id that isn't in the dictionary (for example an item not yet stored) does
          // nothing. Example: the database holds ids 1, 2 and 3, and the list holds 2 and 3, so
          // only 1 is left for deletion.
          oldIncomeVariants.Remove(incomeVariant.Id);
          // The dossier id is forced onto each variant, so a variant moved from another dossier is
          // re-linked here.
          incomeVariant.DossierId = dossier.Id;

          SaveIncomeVariant(incomeVariant);
        }
      }

      // Deletion runs only after all saves, so a variant that is both in the list and in the
      // database is never deleted.
      foreach (var incomeVariant in oldIncomeVariants.Values)
        DeleteIncomeVariant(incomeVariant);
    }

    /// <summary>
    /// Speichert die Einkommensvariante in der Datenbank hinter.
    /// </summary>
    /// <param name="incomeVariant">
    /// die Einkommensvariante, die gespeichert werden sollen
    /// </param>
    /// <returns>
    /// die in der Datenbank gesicherte Einkommensvariante.
    /// </returns>
    /// <seealso cref="IncomeVariant" />
    public IncomeVariant SaveIncomeVariant(IncomeVariant incomeVariant)
    {
      // UpdateFamily is called on a new FamilyManager that shares this unit of work. It returns
      // the family id to store on the variant and the pairs that map each old child id to its new
      // one.
      if (incomeVariant == null)
        throw new ArgumentNullException(nameof(incomeVariant));

      (int? familyId, List<(int oldChildId, int newChildId)>
          oldNewChildIds) =
        new FamilyManager(UnitOfWork).UpdateFamily(incomeVariant.Family,
          incomeVariant.FamilyId);
      // The returned id replaces the previous FamilyId. If it comes back null, the variant is
      // saved without a family link.
      incomeVariant.FamilyId = familyId;

      // The variant row is written before its details, because SaveIncomeVariantDetails reads
      // incomeVariant.Id to find, link and reconcile the tax payers.
      UnitOfWork.GetIncomeVariantDao().SaveItem(incomeVariant);
      // The child id pairs are only consumed deep down, by the third-party child care rows. Every
      // level in between just passes them along.
      SaveIncomeVariantDetails(incomeVariant, oldNewChildIds);

      return incomeVariant;
    }

    /// <summary>
    /// Löscht die Einkommensvariante aus der Datenbank.
    /// </summary>
    /// <param name="incomeVariant">
    /// die Einkommensvariante, die aus der Datenbank gelöscht werden soll
    /// </param>
    /// <seealso cref="IncomeVariant" />
    public void DeleteIncomeVariant(IncomeVariant incomeVariant)
    {
      // Only the variant row and its loaded family are removed here; nothing below the variant is
      // touched by this method.
      if (incomeVariant == null)
        throw new ArgumentNullException(nameof(incomeVariant));

      UnitOfWork.GetIncomeVariantDao().DeleteItem(incomeVariant);

      // The family is deleted only when it is loaded onto the object. A variant that carries just
      // a FamilyId, without a Family instance, leaves the family in place.
      if (incomeVariant.Family != null)
      {
        new FamilyManager(UnitOfWork).DeleteFamily(incomeVariant.Family);
      }
    }

    private void LoadIncomeVariant(IncomeVariant incomeVariant)
    {
      // The family is fetched only when FamilyId has a value. Otherwise Family keeps whatever it
      // already held.
      if (incomeVariant.FamilyId.HasValue)
      {
        incomeVariant.Family = new FamilyManager(UnitOfWork).GetFamily(
          incomeVariant.FamilyId.Value);
      }
      // Copied into a List so that the payers can be indexed by position below.
      IList<IncomeTaxPayer> incomeTaxPayers = new List<IncomeTaxPayer>(
        UnitOfWork.GetIncomeTaxPayerDao().GetItemsByIncomeVariant(incomeVariant.Id));

      // With no payers, TaxPayerLeading and TaxPayerSecond are left unchanged and the load loop
      // below does nothing.
      if (incomeTaxPayers.Count > 0)
      {
        IncomeTaxPayer first = incomeTaxPayers.Count > 0 ? incomeTaxPayers[0] : null;
        IncomeTaxPayer second = incomeTaxPayers.Count > 1 ? incomeTaxPayers[1] : null;

        // A single payer always becomes the leading one, whatever its AssignedPersons value.
        if (incomeTaxPayers.Count == 1)
        {
          incomeVariant.TaxPayerLeading = first;
        }

        // With two payers, the roles come from AssignedPersons, not from order. With three or
        // more, neither role is assigned here, although every payer is still loaded below.
        if (incomeTaxPayers.Count == 2)
        {
          if (first != null && second != null)
          {
            // The first payer marked Leading or Both wins, checking the first before the second.
            // Example: first is Second and second is Leading, so Leading = second. If neither is
            // Leading or Both, the result is null.
            incomeVariant.TaxPayerLeading =
              first.AssignedPersons == AssignedPersonsType.Leading ||
              first.AssignedPersons == AssignedPersonsType.Both
                ? first
                : second.AssignedPersons == AssignedPersonsType.Leading ||
                  second.AssignedPersons == AssignedPersonsType.Both
                  ? second
                  : null;
            // Only a payer marked exactly Second fills this slot. Example: first is Both and
            // second is Leading; neither is Second, so TaxPayerSecond is null and Leading = first.
            incomeVariant.TaxPayerSecond =
              first.AssignedPersons == AssignedPersonsType.Second
                ? first
                : second.AssignedPersons == AssignedPersonsType.Second
                  ? second
                  : null;
          }
          else if (first != null)
          {
            incomeVariant.TaxPayerLeading = first;
          }
          else if (second != null)
          {
            incomeVariant.TaxPayerLeading = second;
          }
        }
      }

      // Every fetched payer is loaded, including any not assigned to either role.
      foreach (IncomeTaxPayer incomeTaxPayer in incomeTaxPayers)
        LoadIncomeTaxPayer(incomeTaxPayer);
    }

    private void SaveIncomeVariantDetails(IncomeVariant incomeVariant, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      IIncomeTaxPayerDao incomeTaxPayerDao = UnitOfWork.GetIncomeTaxPayerDao();
      // Payers currently stored for this variant, keyed by id. Those not matched by the leading or
      // second payer are deleted at the end.
      Dictionary<int, IncomeTaxPayer> oldIncomeTaxPayers = incomeTaxPayerDao
        .GetItemsByIncomeVariant(incomeVariant.Id)
        .ToDictionary(p => p.Id);

      // Only the two role slots are persisted. Any payer in the database that is not held in one
      // of them is removed below.
      if (incomeVariant.TaxPayerLeading != null)
      {
        oldIncomeTaxPayers.Remove(incomeVariant.TaxPayerLeading.Id);
        SaveTaxPayer(incomeVariant, incomeVariant.TaxPayerLeading, incomeTaxPayerDao, oldNewChildIds);
      }

      if (incomeVariant.TaxPayerSecond != null)
      {
        oldIncomeTaxPayers.Remove(incomeVariant.TaxPayerSecond.Id);
        SaveTaxPayer(incomeVariant, incomeVariant.TaxPayerSecond, incomeTaxPayerDao, oldNewChildIds);
      }

      // Example: the database holds payers 7 and 8, the leading payer is 7 and there is no second
      // payer, so payer 8 is deleted.
      foreach (var incomeTaxPayer in oldIncomeTaxPayers.Values)
        incomeTaxPayerDao.DeleteItem(incomeTaxPayer);
    }

    private void SaveTaxPayer(IncomeVariant incomeVariant,
      IncomeTaxPayer taxPayer,
      IIncomeTaxPayerDao incomeTaxPayerDao,
      List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      // The variant id is written onto the payer before saving, so a payer is always stored under
      // the variant being saved.
      taxPayer.IncomeVariantId = incomeVariant.Id;
      incomeTaxPayerDao.SaveItem(taxPayer);
      // The details need the payer's id, so they run after SaveItem.
      SaveTaxPayerDetails(taxPayer, oldNewChildIds);
    }

    private void LoadIncomeTaxPayer(IncomeTaxPayer incomeTaxPayer)
    {
      // The single repartition rows are loaded before the domiciles; the two do not depend on each
      // other.
      LoadTaxPayerRepartition(incomeTaxPayer);

      IIncomeDomicileDao domicileDao = UnitOfWork.GetIncomeDomicileDao();
      // Clearing first means that loading the same payer object twice replaces its domiciles
      // instead of duplicating them.
      incomeTaxPayer.Domiciles.Clear();
      incomeTaxPayer.Domiciles.AddRange(domicileDao
        .GetItemsByIncomeTaxPayer(incomeTaxPayer.Id));

      foreach (IncomeDomicile incomeDomicile in incomeTaxPayer.Domiciles)
        LoadIncomeDomicile(incomeDomicile);
    }

    private void LoadTaxPayerRepartition(IncomeTaxPayer incomeTaxPayer)
    {
      // Assets
      IIncomeTaxPayerRepartitionAssetsDao incomeTaxPayerRepartitionAssetsDao =
        UnitOfWork.GetIncomeTaxPayerRepartitionAssetsDao();
      // SingleOrDefault yields null when there is no row and throws when the DAO returns more than
      // one, so at most one row per payer is expected.
      incomeTaxPayer.IncomeTaxPayerRepartitionAssets = incomeTaxPayerRepartitionAssetsDao
        .GetItemsByTaxPayer(incomeTaxPayer.Id).SingleOrDefault();

      // Income
      IIncomeTaxPayerRepartitionIncomeDao incomeTaxPayerRepartitionIncomeDao =
        UnitOfWork.GetIncomeTaxPayerRepartitionIncomeDao();
      incomeTaxPayer.IncomeTaxPayerRepartitionIncome = incomeTaxPayerRepartitionIncomeDao
        .GetItemsByTaxPayer(incomeTaxPayer.Id).SingleOrDefault();
    }

    private void SaveTaxPayerDetails(IncomeTaxPayer taxPayer, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      // A null Domiciles list returns before anything else. The repartition rows are not saved,
      // and no domicile rows are deleted. An empty list, by contrast, deletes all stored
      // domiciles.
      if (taxPayer.Domiciles == null)
        return;

      // The repartition rows are saved before the domiciles and are independent of them.
      SaveRepartitionAssetsForTaxPayer(taxPayer);
      SaveRepartitionIncomeForTaxPayer(taxPayer);

      IIncomeDomicileDao incomeDomicileDao = UnitOfWork.GetIncomeDomicileDao();
      var oldDomiciles = incomeDomicileDao.GetItemsByIncomeTaxPayer(taxPayer.Id)
        .ToDictionary(p => p.Id);

      // Each domicile is linked and saved first, then its sub-rows are saved, since they use
      // incomeDomicile.Id as their parent key.
      foreach (var incomeDomicile in taxPayer.Domiciles)
      {
        oldDomiciles.Remove(incomeDomicile.Id);
        incomeDomicile.IncomeTaxPayerId = taxPayer.Id;
        incomeDomicileDao.SaveItem(incomeDomicile);
        SaveIncomeDomicileDetails(incomeDomicile, oldNewChildIds);
      }

      // Stored domiciles that are no longer in the payer's list are deleted once all current ones
      // are saved.
      foreach (var incomeDomicile in oldDomiciles.Values)
        incomeDomicileDao.DeleteItem(incomeDomicile);
    }

    private void SaveRepartitionAssetsForTaxPayer(IncomeTaxPayer taxPayer)
    {
      // Null leaves any stored repartition row untouched, so clearing the property does not delete
      // it from the database.
      if (taxPayer.IncomeTaxPayerRepartitionAssets == null)
        return;

      IIncomeTaxPayerRepartitionAssetsDao incomeTaxPayerRepartitionAssetsDao =
        UnitOfWork.GetIncomeTaxPayerRepartitionAssetsDao();
      var incomeTaxPayerRepartitionAssets = incomeTaxPayerRepartitionAssetsDao
        .GetItemsByTaxPayer(taxPayer.Id)
        .ToDictionary(p => p.Id);

      // Treats the relation as one row per payer. The current row is saved, and any other stored
      // row, such as one with a different id, is deleted afterwards.
      incomeTaxPayerRepartitionAssets.Remove(taxPayer.IncomeTaxPayerRepartitionAssets.Id);
      taxPayer.IncomeTaxPayerRepartitionAssets.IncomeTaxPayerId = taxPayer.Id;
      incomeTaxPayerRepartitionAssetsDao.SaveItem(taxPayer.IncomeTaxPayerRepartitionAssets);

      foreach (var incomeTaxPayerRepartitionAsset in incomeTaxPayerRepartitionAssets.Values)
        incomeTaxPayerRepartitionAssetsDao.DeleteItem(incomeTaxPayerRepartitionAsset);
    }

    private void SaveRepartitionIncomeForTaxPayer(IncomeTaxPayer taxPayer)
    {
      // Same rule as for the assets row: null means keep what is stored, not delete it.
      if (taxPayer.IncomeTaxPayerRepartitionIncome == null)
        return;

      IIncomeTaxPayerRepartitionIncomeDao incomeTaxPayerRepartitionIncomeDao =
        UnitOfWork.GetIncomeTaxPayerRepartitionIncomeDao();
      var incomeTaxPayerRepartitionIncome = incomeTaxPayerRepartitionIncomeDao
        .GetItemsByTaxPayer(taxPayer.Id)
        .ToDictionary(p => p.Id);

      // Example: the database holds rows 4 and 5 for this payer, and the current row has id 5. Row
      // 5 is saved and row 4 is deleted.
      incomeTaxPayerRepartitionIncome.Remove(taxPayer.IncomeTaxPayerRepartitionIncome.Id);
      taxPayer.IncomeTaxPayerRepartitionIncome.IncomeTaxPayerId = taxPayer.Id;
      incomeTaxPayerRepartitionIncomeDao.SaveItem(taxPayer.IncomeTaxPayerRepartitionIncome);

      foreach (var repartitionIncome in incomeTaxPayerRepartitionIncome.Values)
        incomeTaxPayerRepartitionIncomeDao.DeleteItem(repartitionIncome);
    }

    /// <summary>
    /// Four independent loads; each queries by the domicile id and fills one part of the object.
    /// </summary>
    private void LoadIncomeDomicile(IncomeDomicile incomeDomicile)
    {
      LoadDomicileData(incomeDomicile);
      LoadIncomeTaxableValues(incomeDomicile);
      LoadIncomeDomicileDetails(incomeDomicile);
      LoadCreditPayments(incomeDomicile);
    }

    private void LoadDomicileData(IncomeDomicile incomeDomicile)
    {
      IIncomeDomicileDataDao incomeDomicileDataDao =
        UnitOfWork.GetIncomeDomicileDataDao();

      // Null when there is no row, so a domicile without data ends up with DomicileData set to
      // null, replacing any earlier value.
      incomeDomicile.DomicileData = incomeDomicileDataDao
        .GetItemsByIncomeDomicile(incomeDomicile.Id)
        .SingleOrDefault();
    }

    private void LoadIncomeTaxableValues(IncomeDomicile incomeDomicile)
    {
      IIncomeTaxableValueDao incomeTaxableValueDao =
        UnitOfWork.GetIncomeTaxableValuesDao();
      incomeDomicile.TaxableValues = incomeTaxableValueDao
        .GetItemsByIncomeDomicile(incomeDomicile.Id)
        .SingleOrDefault();
    }

    private void LoadIncomeDomicileDetails(IncomeDomicile incomeDomicile)
    {
      IIncomeDetailDao incomeDetailDao = UnitOfWork.GetIncomeDetailDao();
      // Throws if more than one detail row exists for the domicile.
      IncomeDetail incomeDetail = incomeDetailDao.GetItemsByIncomeDomicile(incomeDomicile.Id).SingleOrDefault();

      // Without a detail row, IncomeDetails keeps its previous value instead of being set to null,
      // and none of the detail collections are loaded.
      if (incomeDetail != null)
      {
        incomeDomicile.IncomeDetails = incomeDetail;
        // All sub-rows hang off the detail id, so they can only be loaded once the detail is
        // known.
        LoadIncomeDomicileDetailsData(incomeDomicile.IncomeDetails);
      }
    }

    /// <summary>
    /// Collections are appended to, and the single-row parts (Pensions, Purchase, Various and both
    /// repartitions) are assigned from SingleOrDefault.
    /// </summary>
    private void LoadIncomeDomicileDetailsData(IncomeDetail incomeDetail)
    {
      LoadIncomeDetailAssets(incomeDetail);
      LoadIncomeDetailBusiness(incomeDetail);
      LoadIncomeDetailCorrections(incomeDetail);
      LoadIncomeDetailDebts(incomeDetail);
      LoadIncomeDetailPension(incomeDetail);
      LoadIncomeDetailPurchase(incomeDetail);
      LoadIncomeDetailThirdPartyChildCare(incomeDetail);
      LoadIncomeDetailRealEstate(incomeDetail);
      LoadIncomeDetailVarious(incomeDetail);
      LoadIncomeDetailReparitionAssets(incomeDetail);
      LoadIncomeDetailReparitionIncome(incomeDetail);
    }

    private void LoadIncomeDetailReparitionAssets(IncomeDetail incomeDetail)
    {
      IIncomeDetailRepartitionAssetsDao assetsDao =
        UnitOfWork.GetIncomeDetailRepartitionAssetsDao();
      // Null when there is no row; throws if the DAO returns more than one.
      incomeDetail.RepartitionAssets = assetsDao.GetItemsByIncomeDetail(incomeDetail.Id).SingleOrDefault();
    }

    private void LoadIncomeDetailReparitionIncome(IncomeDetail incomeDetail)
    {
      IIncomeDetailRepartitionIncomeDao incomeDao =
        UnitOfWork.GetIncomeDetailRepartitionIncomeDao();
      incomeDetail.RepartitionIncome = incomeDao.GetItemsByIncomeDetail(incomeDetail.Id).SingleOrDefault();
    }

    private void LoadCreditPayments(IncomeDomicile domicile)
    {
      IIncomeCreditsPaymentsDao incomeCreditsPaymentsDao =
        UnitOfWork.GetIncomeCreditsPaymentsDao();

      // AddRange appends to whatever CreditsPayments already holds, with no Clear beforehand.
      domicile.CreditsPayments.AddRange(incomeCreditsPaymentsDao
        .GetItemsByDomicile(domicile.Id));
    }

    private void LoadIncomeDetailAssets(IncomeDetail incomeDetail)
    {
      IIncomeDetailAssetDao incomeDetailAssetDao =
        UnitOfWork.GetIncomeDetailAssetDao();

      // Appends to Assets; the same pattern is used for Business, Corrections, Debts,
      // ThirdPartyChildCares and RealEstates below.
      incomeDetail.Assets.AddRange(incomeDetailAssetDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailBusiness(IncomeDetail incomeDetail)
    {
      IIncomeDetailBusinessDao incomeDetailBusinessDao =
        UnitOfWork.GetIncomeDetailBusinessDao();

      incomeDetail.Business.AddRange(incomeDetailBusinessDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailCorrections(IncomeDetail incomeDetail)
    {
      IIncomeDetailCorrectionDao incomeDetailCorrectionDao =
        UnitOfWork.GetIncomeDetailCorrectionDao();

      incomeDetail.Corrections.AddRange(incomeDetailCorrectionDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailDebts(IncomeDetail incomeDetail)
    {
      IIncomeDetailDebtDao incomeDetailDebtDao =
        UnitOfWork.GetIncomeDetailDebtDao();

      incomeDetail.Debts.AddRange(incomeDetailDebtDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailPension(IncomeDetail incomeDetail)
    {
      IIncomeDetailPensionDao incomeDetailPensionDao =
        UnitOfWork.GetIncomeDetailPensionDao();

      // Pensions holds a single row despite its plural name, matching the one-row handling in
      // SaveIncomeDetailPension.
      incomeDetail.Pensions = incomeDetailPensionDao.GetItemsByIncomeDetail(incomeDetail.Id).SingleOrDefault();
    }

    private void LoadIncomeDetailPurchase(IncomeDetail incomeDetail)
    {
      IIncomeDetailPurchaseDao incomeDetailPurchaseDao =
        UnitOfWork.GetIncomeDetailPurchaseDao();

      // One purchase row at most per detail; null when absent.
      incomeDetail.Purchase = incomeDetailPurchaseDao.GetItemsByIncomeDetail(incomeDetail.Id).SingleOrDefault();
    }

    private void LoadIncomeDetailThirdPartyChildCare(
      IncomeDetail incomeDetail)
    {
      IIncomeDetailThirdPartyChildCareDao incomeDetailThirdPartyChildCareDao =
        UnitOfWork.GetIncomeDetailThirdPartyChildCareDao();

      // The ChildId values loaded here are the stored ones; on save they are passed through the
      // old-to-new child id map.
      incomeDetail.ThirdPartyChildCares.AddRange(incomeDetailThirdPartyChildCareDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailRealEstate(IncomeDetail incomeDetail)
    {
      IIncomeDetailRealEstateDao incomeDetailRealEstateDao =
        UnitOfWork.GetIncomeDetailRealEstateDao();

      incomeDetail.RealEstates.AddRange(incomeDetailRealEstateDao
        .GetItemsByIncomeDetail(incomeDetail.Id));
    }

    private void LoadIncomeDetailVarious(IncomeDetail incomeDetail)
    {
      IIncomeDetailVariousDao incomeDetailVariousDao =
        UnitOfWork.GetIncomeDetailVariousDao();
      // One row at most; null when absent.
      incomeDetail.Various = incomeDetailVariousDao.GetItemsByIncomeDetail(incomeDetail.Id).SingleOrDefault();
    }

    private void SaveIncomeDomicileDetails(IncomeDomicile incomeDomicile, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      // Each part is saved in turn, and every part reads incomeDomicile.Id, which must already be
      // set by the domicile save.
      SaveDomicileData(incomeDomicile);
      SaveIncomeTaxableValues(incomeDomicile);
      SaveIncomeDetail(incomeDomicile, oldNewChildIds);
      SaveIncomeCreditsPayments(incomeDomicile);
    }

    /// <summary>
    /// Saved without reconciliation: no stored rows are deleted, and null leaves the database
    /// untouched.
    /// </summary>
    private void SaveDomicileData(IncomeDomicile incomeDomicile)
    {
      if (incomeDomicile.DomicileData == null)
        return;

      IIncomeDomicileDataDao incomeDomicileDataDao =
        UnitOfWork.GetIncomeDomicileDataDao();
      // The domicile id is written onto the data row before saving, linking it to this domicile.
      incomeDomicile.DomicileData.DomicileId = incomeDomicile.Id;
      incomeDomicileDataDao.SaveItem(
        incomeDomicile.DomicileData);
    }

    /// <summary>
    /// Like DomicileData, this is a plain save with no deletion of other stored rows.
    /// </summary>
    private void SaveIncomeTaxableValues(IncomeDomicile incomeDomicile)
    {
      if (incomeDomicile.TaxableValues == null)
        return;

      IIncomeTaxableValueDao incomeTaxableValueDao =
        UnitOfWork.GetIncomeTaxableValuesDao();

      incomeDomicile.TaxableValues.IncomeDomicileId = incomeDomicile.Id;
      incomeTaxableValueDao.SaveItem(
        incomeDomicile.TaxableValues);
    }

    private void SaveIncomeDetail(IncomeDomicile incomeDomicile, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      IIncomeDetailDao incomeDetailDao = UnitOfWork.GetIncomeDetailDao();

      // A present detail is saved and all other stored details for the domicile are deleted, so at
      // most the current one remains.
      if (incomeDomicile.IncomeDetails != null)
      {
        var oldIncomeDetails = incomeDetailDao
          .GetItemsByIncomeDomicile(incomeDomicile.Id)
          .ToDictionary(p => p.Id);

        // Removing the current id keeps it from being deleted below. If the detail is new and its
        // id matches nothing, every stored detail is deleted.
        oldIncomeDetails.Remove(incomeDomicile.IncomeDetails.Id);

        incomeDomicile.IncomeDetails.IncomeDomicileId = incomeDomicile.Id;
        incomeDetailDao.SaveItem(incomeDomicile.IncomeDetails);
        // The sub-rows are saved before the old details are deleted, and only the current detail's
        // sub-rows are reconciled.
        SaveIncomeDetailsData(incomeDomicile.IncomeDetails, oldNewChildIds);

        foreach (var incomeDetail in oldIncomeDetails.Values)
          incomeDetailDao.DeleteItem(incomeDetail);
      }
      else
      {
        // A null IncomeDetails deletes every stored detail for the domicile. This differs from the
        // single-row savers, which keep stored rows when the property is null.
        var oldIncomeDetails = incomeDetailDao.GetItemsByIncomeDomicile(incomeDomicile.Id);

        foreach (var incomeDetail in oldIncomeDetails)
          incomeDetailDao.DeleteItem(incomeDetail);
      }
    }

    /// <summary>
    /// Only the third-party child care rows need the child id pairs; every other part saves with
    /// just the detail id.
    /// </summary>
    private void SaveIncomeDetailsData(IncomeDetail incomeDetail, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      SaveIncomeDetailAssets(incomeDetail);
      SaveIncomeDetailBusinesses(incomeDetail);
      SaveIncomeDetailCorrections(incomeDetail);
      SaveIncomeDetailDebts(incomeDetail);
      SaveIncomeDetailPension(incomeDetail);
      SaveIncomeDetailPurchase(incomeDetail);
      SaveIncomeDetailThirdPartyChildCares(incomeDetail, oldNewChildIds);
      SaveIncomeDetailRealEstates(incomeDetail);
      SaveIncomeDetailVarious(incomeDetail);
      SaveIncomeDetailRepartitionAssets(incomeDetail);
      SaveIncomeDetailRepartitionIncome(incomeDetail);
    }

    private void SaveIncomeDetailRepartitionIncome(IncomeDetail incomeDetail)
    {
      // Null leaves stored rows untouched; otherwise the single current row is saved and the rest
      // are deleted.
      if (incomeDetail.RepartitionIncome == null)
        return;

      IIncomeDetailRepartitionIncomeDao incomeDetailRepartitionIncomeDao =
        UnitOfWork.GetIncomeDetailRepartitionIncomeDao();

      var oldIncomeDetailRepartitionIncome = incomeDetailRepartitionIncomeDao
        .GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      // Excludes the current row from the set that is deleted below.
      oldIncomeDetailRepartitionIncome.Remove(incomeDetail.RepartitionIncome.Id);
      incomeDetail.RepartitionIncome.IncomeDetailId = incomeDetail.Id;
      incomeDetailRepartitionIncomeDao.SaveItem(incomeDetail.RepartitionIncome);

      foreach (var incomeDetailRepartitionIncome in oldIncomeDetailRepartitionIncome.Values)
        incomeDetailRepartitionIncomeDao.DeleteItem(incomeDetailRepartitionIncome);
    }

    private void SaveIncomeDetailRepartitionAssets(IncomeDetail incomeDetail)
    {
      // Same single-row reconciliation as the repartition income row above.
      if (incomeDetail.RepartitionAssets == null)
        return;

      IIncomeDetailRepartitionAssetsDao incomeDetailRepartitionAssetsDao =
        UnitOfWork.GetIncomeDetailRepartitionAssetsDao();

      var oldIncomeDetailRepartitionAssets = incomeDetailRepartitionAssetsDao
        .GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      oldIncomeDetailRepartitionAssets.Remove(incomeDetail.RepartitionAssets.Id);
      incomeDetail.RepartitionAssets.IncomeDetailId = incomeDetail.Id;
      incomeDetailRepartitionAssetsDao.SaveItem(incomeDetail.RepartitionAssets);

      foreach (var incomeDetailRepartitionAsset in oldIncomeDetailRepartitionAssets.Values)
        incomeDetailRepartitionAssetsDao.DeleteItem(incomeDetailRepartitionAsset);
    }

    private void SaveIncomeCreditsPayments(IncomeDomicile domicile)
    {
      // Null skips everything and deletes nothing, whereas an empty list deletes all stored credit
      // payments for the domicile.
      if (domicile.CreditsPayments == null)
        return;

      IIncomeCreditsPaymentsDao incomeCreditsPaymentsDao =
        UnitOfWork.GetIncomeCreditsPaymentsDao();

      // Stored rows keyed by id; throws on duplicate ids.
      var oldIncomeCreditsPaymentss = incomeCreditsPaymentsDao.GetItemsByDomicile(domicile.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeCreditsPayments in domicile.CreditsPayments)
      {
        // Matched ids are kept; unmatched stored rows fall through to the delete loop.
        oldIncomeCreditsPaymentss.Remove(incomeCreditsPayments.Id);
        incomeCreditsPayments.DomicileId = domicile.Id;
        incomeCreditsPaymentsDao.SaveItem(incomeCreditsPayments);
      }

      foreach (var incomeCreditsPayments in oldIncomeCreditsPaymentss.Values)
        incomeCreditsPaymentsDao.DeleteItem(incomeCreditsPayments);
    }

    private void SaveIncomeDetailAssets(IncomeDetail incomeDetail)
    {
      // This and the following collection savers share one pattern. A null collection is skipped;
      // otherwise the stored rows are fetched, each current item is linked and saved, and the
      // leftover rows are deleted.
      if (incomeDetail.Assets == null)
        return;

      IIncomeDetailAssetDao incomeDetailAssetDao =
        UnitOfWork.GetIncomeDetailAssetDao();

      var oldIncomeDetailAssets = incomeDetailAssetDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailAsset in incomeDetail.Assets)
      {
        // Example: the database holds assets 10 and 11, and the list holds 11. Asset 11 is saved
        // and asset 10 is deleted.
        oldIncomeDetailAssets.Remove(incomeDetailAsset.Id);
        incomeDetailAsset.IncomeDetailId = incomeDetail.Id;
        incomeDetailAssetDao.SaveItem(incomeDetailAsset);
      }

      foreach (var incomeDetailAsset in oldIncomeDetailAssets.Values)
        incomeDetailAssetDao.DeleteItem(incomeDetailAsset);
    }

    private void SaveIncomeDetailBusinesses(IncomeDetail incomeDetail)
    {
      // Null skips the save; an empty list deletes every stored business row.
      if (incomeDetail.Business == null)
        return;

      IIncomeDetailBusinessDao incomeDetailBusinessDao =
        UnitOfWork.GetIncomeDetailBusinessDao();

      var oldIncomeDetailBusinesses = incomeDetailBusinessDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailBusiness in incomeDetail.Business)
      {
        oldIncomeDetailBusinesses.Remove(incomeDetailBusiness.Id);
        incomeDetailBusiness.IncomeDetailId = incomeDetail.Id;
        incomeDetailBusinessDao.SaveItem(incomeDetailBusiness);
      }

      foreach (var incomeDetailBusiness in oldIncomeDetailBusinesses.Values)
        incomeDetailBusinessDao.DeleteItem(incomeDetailBusiness);
    }

    private void SaveIncomeDetailCorrections(IncomeDetail incomeDetail)
    {
      // Null skips the save; an empty list deletes every stored correction row.
      if (incomeDetail.Corrections == null)
        return;

      IIncomeDetailCorrectionDao incomeDetailCorrectionDao =
        UnitOfWork.GetIncomeDetailCorrectionDao();

      var oldIncomeDetailCorrections = incomeDetailCorrectionDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailCorrection in incomeDetail.Corrections)
      {
        oldIncomeDetailCorrections.Remove(incomeDetailCorrection.Id);
        incomeDetailCorrection.IncomeDetailId = incomeDetail.Id;
        incomeDetailCorrectionDao.SaveItem(incomeDetailCorrection);
      }

      foreach (var incomeDetailCorrection in oldIncomeDetailCorrections.Values)
        incomeDetailCorrectionDao.DeleteItem(incomeDetailCorrection);
    }

    private void SaveIncomeDetailDebts(IncomeDetail incomeDetail)
    {
      // Null skips the save; an empty list deletes every stored debt row.
      if (incomeDetail.Debts == null)
        return;

      IIncomeDetailDebtDao incomeDetailDebtDao =
        UnitOfWork.GetIncomeDetailDebtDao();

      var oldIncomeDetailDebts = incomeDetailDebtDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailDebt in incomeDetail.Debts)
      {
        oldIncomeDetailDebts.Remove(incomeDetailDebt.Id);
        incomeDetailDebt.IncomeDetailId = incomeDetail.Id;
        incomeDetailDebtDao.SaveItem(incomeDetailDebt);
      }

      foreach (var incomeDetailDebt in oldIncomeDetailDebts.Values)
        incomeDetailDebtDao.DeleteItem(incomeDetailDebt);
    }

    private void SaveIncomeDetailPension(IncomeDetail incomeDetail)
    {
      // Single row: the stored rows other than the current one are deleted, and null keeps all
      // stored rows.
      if (incomeDetail.Pensions == null)
        return;

      IIncomeDetailPensionDao incomeDetailPensionDao =
        UnitOfWork.GetIncomeDetailPensionDao();

      var oldIncomeDetailPensions = incomeDetailPensionDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      oldIncomeDetailPensions.Remove(incomeDetail.Pensions.Id);
      incomeDetail.Pensions.IncomeDetailId = incomeDetail.Id;
      incomeDetailPensionDao.SaveItem(incomeDetail.Pensions);

      foreach (var incomeDetailPension in oldIncomeDetailPensions.Values)
        incomeDetailPensionDao.DeleteItem(incomeDetailPension);
    }

    private void SaveIncomeDetailPurchase(IncomeDetail incomeDetail)
    {
      // Single row with the same rules as the pension row.
      if (incomeDetail.Purchase == null)
        return;

      IIncomeDetailPurchaseDao incomeDetailPurchaseDao =
        UnitOfWork.GetIncomeDetailPurchaseDao();

      var oldIncomeDetailPurchases = incomeDetailPurchaseDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      oldIncomeDetailPurchases.Remove(incomeDetail.Purchase.Id);
      incomeDetail.Purchase.IncomeDetailId = incomeDetail.Id;
      incomeDetailPurchaseDao.SaveItem(incomeDetail.Purchase);

      foreach (var incomeDetailPurchase in oldIncomeDetailPurchases.Values)
        incomeDetailPurchaseDao.DeleteItem(incomeDetailPurchase);
    }

    private void SaveIncomeDetailThirdPartyChildCares(IncomeDetail incomeDetail, List<(int oldChildId, int newChildId)> oldNewChildIds)
    {
      // Null skips the id remapping and the save entirely.
      if (incomeDetail.ThirdPartyChildCares == null)
        return;

      IIncomeDetailThirdPartyChildCareDao incomeDetailValueRecordDao =
        UnitOfWork.GetIncomeDetailThirdPartyChildCareDao();

      var oldIncomeDetailThirdPartyChildCares = incomeDetailValueRecordDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailThirdPartyChildCare in incomeDetail.ThirdPartyChildCares)
      {
        oldIncomeDetailThirdPartyChildCares.Remove(incomeDetailThirdPartyChildCare.Id);
        // Rewrites the child reference in place to the id the family save produced. Example: the
        // pairs hold (5, 12) and ChildId is 5, so ChildId becomes 12. Single throws
        // InvalidOperationException if no pair, or more than one pair, has the row's ChildId as
        // its old id.
        incomeDetailThirdPartyChildCare.ChildId = oldNewChildIds.Single(i => i.oldChildId == incomeDetailThirdPartyChildCare.ChildId)
          .newChildId;
        // The detail link is set after the remap, and the row is saved with both the new child id
        // and the detail id.
        incomeDetailThirdPartyChildCare.IncomeDetailId = incomeDetail.Id;
        incomeDetailValueRecordDao.SaveItem(incomeDetailThirdPartyChildCare);
      }

      // Stored child care rows not in the current list are deleted after all current rows are
      // saved.
      foreach (var incomeDetailThirdPartyChildCare in oldIncomeDetailThirdPartyChildCares.Values)
        incomeDetailValueRecordDao.DeleteItem(incomeDetailThirdPartyChildCare);
    }

    private void SaveIncomeDetailRealEstates(IncomeDetail incomeDetail)
    {
      // Null skips the save; an empty list deletes every stored real estate row.
      if (incomeDetail.RealEstates == null)
        return;

      IIncomeDetailRealEstateDao incomeDetailRealEstateDao =
        UnitOfWork.GetIncomeDetailRealEstateDao();

      var oldIncomeDetailRealEstates = incomeDetailRealEstateDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      foreach (var incomeDetailRealEstate in incomeDetail.RealEstates)
      {
        oldIncomeDetailRealEstates.Remove(incomeDetailRealEstate.Id);
        incomeDetailRealEstate.IncomeDetailId = incomeDetail.Id;
        incomeDetailRealEstateDao.SaveItem(incomeDetailRealEstate);
      }

      foreach (var incomeDetailRealEstate in oldIncomeDetailRealEstates.Values)
        incomeDetailRealEstateDao.DeleteItem(incomeDetailRealEstate);
    }

    private void SaveIncomeDetailVarious(IncomeDetail incomeDetail)
    {
      // Single row: null keeps the stored rows; otherwise the current row is saved and the others
      // are deleted.
      if (incomeDetail.Various == null)
        return;

      IIncomeDetailVariousDao incomeDetailVariousDao =
        UnitOfWork.GetIncomeDetailVariousDao();

      var oldIncomeDetailVariouss = incomeDetailVariousDao.GetItemsByIncomeDetail(incomeDetail.Id)
        .ToDictionary(p => p.Id);

      oldIncomeDetailVariouss.Remove(incomeDetail.Various.Id);
      incomeDetail.Various.IncomeDetailId = incomeDetail.Id;
      incomeDetailVariousDao.SaveItem(incomeDetail.Various);

      foreach (var incomeDetailVarious in oldIncomeDetailVariouss.Values)
        incomeDetailVariousDao.DeleteItem(incomeDetailVarious);
    }
  }
}
