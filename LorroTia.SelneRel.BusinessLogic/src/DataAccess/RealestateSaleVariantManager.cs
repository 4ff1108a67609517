using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess;

/// <summary>
/// Loads and saves the real-estate sale graph: variant, family, the leading and second taxpayer,
/// their domiciles with domicile data, taxable value and its investments. Saves sync children by
/// id, so stored rows missing from memory are deleted.
/// </summary>
internal class RealestateSaleVariantManager : ManagerBase
{
    public RealestateSaleVariantManager(IUnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    /// <summary>
    /// Each variant comes back with its family, taxpayers, domiciles and investments loaded. This
    /// costs one query per child level for each row. An empty dossier gives an empty list.
    /// </summary>
    public IList<RealestateSaleVariant> GetRealestateSaleVariantsByDossier(int dossierId)
    {
        // The query result is copied into a list first, so the lazy sequence is read only once and
        // the loaded objects are the ones returned.
        IList<RealestateSaleVariant> result = UnitOfWork.GetRealestateSaleVariantDao().GetItemsByDossierId(dossierId).ToList();
        foreach (RealestateSaleVariant variant in result)
        {
            this.LoadRealestateSaleVariant(variant);
        }
        return result;
    }

    public void SaveRealestateSaleVariants(Dossier dossier)
    {
        // Stored variants are keyed by id, and ToDictionary throws on a duplicate id. Whatever is
        // left in this dictionary after the loop is deleted.
        Dictionary<int, RealestateSaleVariant> variants = UnitOfWork.GetRealestateSaleVariantDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

        // A null collection keeps no variant, so every stored variant of the dossier is deleted
        // below.
        if (dossier.RealestateSaleVariants != null)
            foreach (RealestateSaleVariant variant in dossier.RealestateSaleVariants)
            {
                // Removing an id that is not stored, such as a new item's id, does nothing.
                variants.Remove(variant.Id);
                variant.DossierId = dossier.Id;
                this.SaveRealestateSaleVariant(variant);
            }

        foreach (RealestateSaleVariant variant in variants.Values)
        {
            UnitOfWork.GetRealestateSaleVariantDao().DeleteItem(variant);
            if (variant.FamilyId.HasValue)
            {
                // The deleted variant's family is passed to UpdateFamily as null together with its
                // old id.
                new FamilyManager(UnitOfWork).UpdateFamily(null, variant.FamilyId);
            }
        }
    }

    private void SaveRealestateSaleVariant(RealestateSaleVariant variant)
    {
        // The family is saved first because the variant row stores the resulting FamilyId.
        variant.FamilyId = new FamilyManager(UnitOfWork).UpdateFamily(variant.Family, variant.FamilyId).Item1;

        // The variant is saved before its taxpayers, because they take variant.Id as their parent
        // id.
        UnitOfWork.GetRealestateSaleVariantDao().SaveItem(variant);

        IRealestateSaleTaxPayerDao taxPayerDao = UnitOfWork.GetRealestateSaleTaxPayerDao();
        // Stored taxpayers not found in either slot stay in this dictionary and are deleted after
        // the loop.
        Dictionary<int, RealestateSaleTaxPayer> taxPayers = taxPayerDao.GetItemsByRealestateSaleVariant(variant.Id).ToDictionary(p => p.Id);

        // IsLeading is set from the slot, so a reload puts each taxpayer back in the same slot.
        foreach (RealestateSaleTaxPayer taxPayer in new[] { variant.TaxPayerLeading, variant.TaxPayerSecond })
        {
            // An empty slot is skipped, so a stored taxpayer that used to fill it is deleted
            // below.
            if (taxPayer == null)
                continue;

            taxPayers.Remove(taxPayer.Id);
            taxPayer.IsLeading = taxPayer == variant.TaxPayerLeading;
            taxPayer.RealestateSaleVariantId = variant.Id;
            taxPayerDao.SaveItem(taxPayer);
            // Domiciles are saved after the taxpayer, whose Id they take.
            this.SaveDomiciles(taxPayer);
        }

        foreach (RealestateSaleTaxPayer taxPayer in taxPayers.Values)
        {
            taxPayerDao.DeleteItem(taxPayer);
        }
    }

    /// <summary>
    /// Syncs one taxpayer's domiciles by id. Domicile data and taxable value are saved only when
    /// present. Domiciles must not be null.
    /// </summary>
    private void SaveDomiciles(RealestateSaleTaxPayer taxPayer)
    {
        IRealestateSaleDomicileDao domicileDao = UnitOfWork.GetRealestateSaleDomicileDao();
        Dictionary<int, RealestateSaleDomicile> domiciles = domicileDao.GetItemsByRealestateSaleTaxPayer(taxPayer.Id).ToDictionary(p => p.Id);

        foreach (RealestateSaleDomicile domicile in taxPayer.Domiciles)
        {
            domiciles.Remove(domicile.Id);
            domicile.RealestateSaleTaxPayerId = taxPayer.Id;
            domicileDao.SaveItem(domicile);

            if (domicile.DomicileData != null)
            {
                // The child rows take domicile.Id, so the domicile has to be saved first.
                domicile.DomicileData.DomicileId = domicile.Id;
                UnitOfWork.GetRealestateSaleDomicileDataDao().SaveItem(domicile.DomicileData);
            }

            if (domicile.TaxableValue != null)
            {
                domicile.TaxableValue.RealestateSaleDomicileId = domicile.Id;
                UnitOfWork.GetRealestateSaleTaxableValueDao().SaveItem(domicile.TaxableValue);
                this.SaveInvestments(domicile.TaxableValue);
            }
        }

        foreach (RealestateSaleDomicile domicile in domiciles.Values)
        {
            domicileDao.DeleteItem(domicile);
        }
    }

    /// <summary>
    /// Syncs the investments of one taxable value by id. Investments must not be null.
    /// </summary>
    private void SaveInvestments(RealestateSaleTaxableValue taxableValue)
    {
        IRealestateInvestmentDao investmentDao = UnitOfWork.GetRealestateInvestmentDao();
        Dictionary<int, RealestateInvestment> investments = investmentDao.GetItemsByRealestateTaxableValues(taxableValue.Id).ToDictionary(p => p.Id);

        foreach (RealestateInvestment investment in taxableValue.Investments)
        {
            investments.Remove(investment.Id);
            investment.RealestateSaleTaxableValueId = taxableValue.Id;
            investmentDao.SaveItem(investment);
        }

        foreach (RealestateInvestment investment in investments.Values)
        {
            investmentDao.DeleteItem(investment);
        }
    }

    /// <summary>
    /// Child lists are cleared before AddRange, so loading the same objects again does not
    /// duplicate children.
    /// </summary>
    private void LoadRealestateSaleVariant(RealestateSaleVariant variant)
    {
        if (variant.FamilyId.HasValue)
        {
            variant.Family = new FamilyManager(UnitOfWork).GetFamily(variant.FamilyId.Value);
        }

        List<RealestateSaleTaxPayer> taxPayers = UnitOfWork.GetRealestateSaleTaxPayerDao().GetItemsByRealestateSaleVariant(variant.Id).ToList();
        // With two leading rows the first one wins and TaxPayerSecond stays null unless a
        // non-leading row exists.
        variant.TaxPayerLeading = taxPayers.FirstOrDefault(p => p.IsLeading);
        variant.TaxPayerSecond = taxPayers.FirstOrDefault(p => !p.IsLeading);

        // Domiciles are loaded for every taxpayer found, including one that fits neither slot.
        foreach (RealestateSaleTaxPayer taxPayer in taxPayers)
        {
            taxPayer.Domiciles.Clear();
            taxPayer.Domiciles.AddRange(UnitOfWork.GetRealestateSaleDomicileDao().GetItemsByRealestateSaleTaxPayer(taxPayer.Id));

            foreach (RealestateSaleDomicile domicile in taxPayer.Domiciles)
            {
                // At most one data row and one taxable value per domicile; more than one throws.
                domicile.DomicileData = UnitOfWork.GetRealestateSaleDomicileDataDao().GetItemsByRealestateSaleDomicile(domicile.Id).SingleOrDefault();
                domicile.TaxableValue = UnitOfWork.GetRealestateSaleTaxableValueDao().GetItemsByRealestateSaleDomicile(domicile.Id).SingleOrDefault();

                if (domicile.TaxableValue != null)
                {
                    domicile.TaxableValue.Investments.Clear();
                    domicile.TaxableValue.Investments.AddRange(UnitOfWork.GetRealestateInvestmentDao().GetItemsByRealestateTaxableValues(domicile.TaxableValue.Id));
                }
            }
        }
    }
}
