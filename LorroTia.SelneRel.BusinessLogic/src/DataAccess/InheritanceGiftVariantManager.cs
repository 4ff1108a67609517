/*
 * Reads and writes the object tree under a dossier's inheritance/gift variants through the DAOs of
 * one unit of work, which the caller supplies and commits. Loading walks down the tree: variants,
 * then each variant's tax payers, each tax payer's domiciles, and each domicile's single taxable
 * value. Saving walks the same levels in the same order, saving a parent before its children and
 * stamping the parent's Id onto each child. Collection saves are syncs: stored rows whose Id no
 * longer appears in memory are deleted after the others are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    internal class InheritanceGiftVariantManager : ManagerBase
    {
        public InheritanceGiftVariantManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        { }

        /// <summary>
        /// Each variant is filled in place with its tax payers and their nested records before the
        /// list is returned.
        /// </summary>
        public IList<InheritanceGiftVariant> GetInheritanceGiftVariantsByDossier(int dossierId)
        {
            var items = UnitOfWork.GetInheritanceGiftVariantDao().GetItemsByDossierId(dossierId)
                                .ToList();

            foreach (InheritanceGiftVariant variant in items)
            {
                LoadInheritanceGiftVariant(variant);
            }

            return items;
        }

        /// <summary>
        /// Writes the variant row first and its children second, so the child loop reads variant.Id
        /// only after SaveItem has run; null input throws before anything is written.
        /// </summary>
        public InheritanceGiftVariant SaveInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            UnitOfWork.GetInheritanceGiftVariantDao().SaveItem(variant);

            SaveInheritanceGiftVariantDetails(variant);

            return variant;
        }

        /// <summary>
        /// Syncs a dossier's stored variants with dossier.InheritanceGiftVariants; dossier must not
        /// be null, and a null collection counts as empty, so every stored variant is then deleted.
        /// </summary>
        public void SaveInheritanceGiftVariants(Dossier dossier)
        {
            // ToDictionary throws if two stored rows share an Id.
            IDictionary<int, InheritanceGiftVariant> mapsToDelete = UnitOfWork.GetInheritanceGiftVariantDao()
                                                                                .GetItemsByDossierId(dossier.Id)
                                                                                .ToDictionary(p => p.Id);

            if (dossier.InheritanceGiftVariants != null)
            {
                foreach (InheritanceGiftVariant variant in dossier.InheritanceGiftVariants)
                {
                    // Example: stored ids 1, 2 and 3, and in-memory variants 2, 3 and a new one
                    // with id 0. Ids 2 and 3 leave the map, removing 0 does nothing, all three are
                    // saved, and only variant 1 is deleted below.
                    mapsToDelete.Remove(variant.Id);
                    variant.DossierId = dossier.Id;
                    SaveInheritanceGiftVariant(variant);
                }
            }

            // Deletes run only after all saves, and only the variant row itself is passed to
            // DeleteItem; its children are not visited here.
            foreach (InheritanceGiftVariant mapToDelete in mapsToDelete.Values)
            {
                DeleteInheritanceGiftVariant(mapToDelete);
            }
        }

        public void DeleteInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            UnitOfWork.GetInheritanceGiftVariantDao().DeleteItem(variant);
        }

        private void LoadInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            IInheritanceGiftTaxPayerDao inheritanceGiftTaxPayerDao = UnitOfWork.GetInheritanceGiftTaxPayerDao();
            // TaxPayers is cleared before it is refilled, so loading the same variant again does
            // not leave duplicate entries.
            variant.TaxPayers.Clear();
            variant.TaxPayers.AddRange(new List<InheritanceGiftTaxPayer>(inheritanceGiftTaxPayerDao.GetItemsByInheritanceGiftVariant(variant.Id)
                                                                                                    .ToList()));

            foreach (InheritanceGiftTaxPayer taxPayer in variant.TaxPayers)
            {
                LoadInheritanceGiftTaxPayer(taxPayer);
            }
        }

        private void SaveInheritanceGiftVariantDetails(InheritanceGiftVariant variant)
        {
            IInheritanceGiftTaxPayerDao inheritanceGiftTaxPayerDao = UnitOfWork.GetInheritanceGiftTaxPayerDao();

            // Same sync as for variants, one level down: stored tax payers missing from
            // variant.TaxPayers are deleted after the rest are saved.
            IDictionary<int, InheritanceGiftTaxPayer> mapsToDelete = inheritanceGiftTaxPayerDao.GetItemsByInheritanceGiftVariant(variant.Id)
                                                                                                .ToDictionary(p => p.Id);

            foreach (InheritanceGiftTaxPayer taxPayer in variant.TaxPayers)
            {
                mapsToDelete.Remove(taxPayer.Id);
                taxPayer.InheritanceGiftVariantId = variant.Id;
                inheritanceGiftTaxPayerDao.SaveItem(taxPayer);
                SaveInheritanceGiftTaxPayerDetails(taxPayer);
            }

            foreach (InheritanceGiftTaxPayer mapToDelete in mapsToDelete.Values)
            {
                inheritanceGiftTaxPayerDao.DeleteItem(mapToDelete);
            }
        }

        private void LoadInheritanceGiftTaxPayer(InheritanceGiftTaxPayer taxPayer)
        {
            IInheritanceGiftDomicileDao inheritanceGiftDomicileDao = UnitOfWork.GetInheritanceGiftDomicileDao();

            taxPayer.Domiciles.AddRange(inheritanceGiftDomicileDao.GetItemsByInheritanceGiftTaxPayer(taxPayer.Id));

            foreach (InheritanceGiftDomicile domicile in taxPayer.Domiciles)
            {
                LoadInheritanceGiftDomicile(domicile);
            }
        }

        private void SaveInheritanceGiftTaxPayerDetails(InheritanceGiftTaxPayer taxPayer)
        {
            IInheritanceGiftDomicileDao inheritanceGiftDomicileDao = UnitOfWork.GetInheritanceGiftDomicileDao();

            // Keyed by Id like the other levels; a domicile left out of taxPayer.Domiciles is
            // deleted after its siblings are saved.
            IDictionary<int, InheritanceGiftDomicile> mapsToDelete = inheritanceGiftDomicileDao.GetItemsByInheritanceGiftTaxPayer(taxPayer.Id)
                                                                                                .ToDictionary(p => p.Id);

            foreach (InheritanceGiftDomicile domicile in taxPayer.Domiciles)
            {
                mapsToDelete.Remove(domicile.Id);
                domicile.InheritanceGiftTaxPayerId = taxPayer.Id;
                inheritanceGiftDomicileDao.SaveItem(domicile);
                SaveInheritanceGiftDomicileDetails(domicile);
            }

            foreach (InheritanceGiftDomicile mapToDelete in mapsToDelete.Values)
            {
                inheritanceGiftDomicileDao.DeleteItem(mapToDelete);
            }
        }

        private void LoadInheritanceGiftDomicile(InheritanceGiftDomicile domicile)
        {
            IInheritanceGiftTaxableValueDao inheritanceGiftTaxableValueDao = UnitOfWork.GetInheritanceGiftTaxableValueDao();

            // SingleOrDefault gives null when no taxable value is stored and throws when more than
            // one is.
            domicile.TaxableValue = inheritanceGiftTaxableValueDao.GetItemsByInheritanceGiftDomicile(domicile.Id).SingleOrDefault();
        }

        private void SaveInheritanceGiftDomicileDetails(InheritanceGiftDomicile domicile)
        {
            IInheritanceGiftTaxableValueDao inheritanceGiftTaxableValueDao = UnitOfWork.GetInheritanceGiftTaxableValueDao();

            // A null TaxableValue writes nothing; unlike the levels above, no stored row is looked
            // up or deleted here.
            if (domicile.TaxableValue != null)
            {
                domicile.TaxableValue.InheritanceGiftDomicileId = domicile.Id;
                inheritanceGiftTaxableValueDao.SaveItem(domicile.TaxableValue);
            }
        }
    }
}
