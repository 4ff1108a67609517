using System;
using System.Collections.Generic;
using System.IO;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.Modules.Tax1Migration;
using LorroTia.SelneRel.Modules.TaxMigration;

namespace LorroTia.SelneRel.Modules.DataImport
{
    /// <summary>
    /// Import filter for files of the older Tax1 program: the program's Open reads a .tax file
    /// through the migration source into a cleared repository (family, income variants,
    /// real-estate-gain variants). The source fills objects in place, so the filter first makes
    /// the detail slots that the source's counts ask for. The repository is cleared only once the
    /// whole file has been read, so a file the source refuses leaves the open dossier as it was.
    /// </summary>
    internal class Tax1ImportFilter : IImportFilter
    {
        /// <summary>
        /// The source is the only thing this filter reads from; the public constructor uses the
        /// Tax1 migration manager.
        /// </summary>
        private readonly IMigrationSource source;

        public Tax1ImportFilter() : this(new Tax1MigrationDataManager())
        {
        }

        internal Tax1ImportFilter(IMigrationSource source)
        {
            this.source = source;
        }

        public string FileFilter
        {
            get { return this.source.FileFilter; }
        }

        public string FilterName
        {
            get { return this.source.FilterName; }
        }

        public bool CanHandleFile(string fileName)
        {
            // The filter's leading asterisk is trimmed, so a filter of "*.tax" is compared as
            // ".tax" with the file's extension, ignoring case.
            return string.Equals(Path.GetExtension(fileName), this.source.FileFilter.TrimStart('*'), StringComparison.OrdinalIgnoreCase);
        }

        public void LoadData(string fileName)
        {
            // A file the source refuses is reported as not found, before anything in the
            // repository is touched.
            if (!this.source.LoadFile(fileName))
            {
                throw new FileNotFoundException(null, fileName);
            }

            var repository = Repository.Instance;
            var incomeVariants = new List<IncomeVariant>();
            var saleVariants = new List<RealestateSaleVariant>();

            Family family = null;
            if (this.source.HasFamily)
            {
                // The family is built first because the income and sale variants below are linked
                // to it; without one, variants get a null family and no partnership.
                family = repository.FamilyHelper.CreateFamily();
                this.source.GetFamilyData(family);
                for (int i = 0; i < this.source.ChildrenCount; i++)
                {
                    Child child = repository.FamilyHelper.CreateChild();
                    this.source.GetChildData(i, child);
                    repository.FamilyHelper.AddChildToFamily(family, child);
                }
            }

            // HasIncomeAssets is checked on every pass; when it is false no variant is made,
            // whatever the count says.
            for (int i = 0; this.source.HasIncomeAssets && i < this.source.IncomeAssetsCount; i++)
            {
                IncomeVariant variant = repository.IncomeVariants.CreateIncomeVariant();
                variant.Family = family;
                if (family != null)
                {
                    variant.Partnership = family.Partnership;
                }

                // The detail slots must exist before GetIncomeVariantData, which fills them in
                // place; only the leading taxpayer's first domicile gets them.
                if (this.source.HasIADetails(i))
                {
                    variant.TaxPayerLeading.Domiciles[0].IncomeDetails = this.CreateIncomeDetails(i);
                }

                this.source.GetIncomeVariantData(i, variant);
                incomeVariants.Add(variant);
            }

            for (int i = 0; this.source.HasRealestateGain && i < this.source.RealestateGainCount; i++)
            {
                RealestateSaleVariant variant = repository.RealestateSaleVariants.CreateRealestatSaleVariant(family);
                if (this.source.HasRGInvestmentsData(i))
                {
                    // The investment slot is added before the source fills the variant, for the
                    // same reason.
                    repository.RealestateSaleVariants.AddRealestateInvestmentToTaxableValue(variant.TaxPayerLeading.Domiciles[0].TaxableValue);
                }

                this.source.GetRealestateGainVariantData(i, variant);
                saleVariants.Add(variant);
            }

            // Cleared only after every source call has returned; the variants then go in in source
            // order.
            repository.Clear();
            incomeVariants.ForEach(repository.IncomeVariants.AddIncomeVariant);
            saleVariants.ForEach(repository.RealestateSaleVariants.AddRealestateSaleVariant);
        }

        private IncomeDetail CreateIncomeDetails(int index)
        {
            var variants = Repository.Instance.IncomeVariants;
            IncomeDetail details = variants.CreateDomicileDetails();
            // Slot 0 of the assets holds the common asset data, the qualified participations follow.
            int assets = (this.source.HasIAAssetData(index) ? 1 : 0) + this.source.ParticipationsCount(index);
            // For example, asset data plus two participations gives three asset slots; without
            // asset data the participations start at slot 0.
            for (int i = 0; i < assets; i++)
            {
                details.Assets.Add(variants.CreateAsset());
            }

            // At most one debt and one real estate slot; businesses and corrections get one slot
            // per counted entry.
            if (this.source.HasIADebtData(index))
            {
                details.Debts.Add(variants.CreateDebt());
            }

            if (this.source.HasIARealEstateData(index))
            {
                details.RealEstates.Add(variants.CreateRealEstate());
            }

            for (int i = 0; i < this.source.IABusinessDataCount(index); i++)
            {
                details.Business.Add(variants.CreateBusiness());
            }

            for (int i = 0; i < this.source.CorrectionsCount(index); i++)
            {
                details.Corrections.Add(variants.CreateCorrection());
            }

            return details;
        }
    }
}
