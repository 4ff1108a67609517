using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents income detail.
    /// </summary>
    [System.Serializable]
    public class IncomeDetail : IBusinessObject
    {
        /// <summary>
        /// Constructor setting initial attributes and child collections.
        /// </summary>
        public IncomeDetail()
        {
            // Every list of detail rows starts empty, so an IncomeDetail with no assets, debts,
            // real estates, corrections, businesses or child-care rows still has enumerable,
            // exportable collections.
            this.Assets = new Collection<IncomeDetailAsset>();
            this.ThirdPartyChildCares = new Collection<IncomeDetailThirdPartyChildCare>();
            this.RealEstates = new Collection<IncomeDetailRealEstate>();
            this.Corrections = new Collection<IncomeDetailCorrection>();
            this.Business = new Collection<IncomeDetailBusiness>();
            this.Debts = new Collection<IncomeDetailDebt>();
            // The single-object parts are created here as well, so the child-object exports
            // (pensions, purchase, various and both repartitions) always find an instance on a new
            // detail. Their Id and IncomeDetailId stay 0 until the caller links them; this
            // constructor does not set them from this object's Id.
            this.Pensions = new IncomeDetailPension();
            // Creating IncomeDetailPurchase runs its constructor, so a new IncomeDetail starts
            // with the occupational-expense lump sum switched on for both persons. All amounts in
            // these parts start at 0.
            this.Purchase = new IncomeDetailPurchase();
            this.Various = new IncomeDetailVarious();
            this.RepartitionAssets = new IncomeDetailRepartitionAssets();
            this.RepartitionIncome = new IncomeDetailRepartitionIncome();
        }

        /// <summary>
        /// Unique identification number of the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the domicile.
        /// </summary>
        public int IncomeDomicileId { get; set; }

        /// <summary>
        /// List of assets that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("assets", "asset")]
        public Collection<IncomeDetailAsset> Assets { get; set; }

        /// <summary>
        /// List of debts that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("debts", "debt")]
        public Collection<IncomeDetailDebt> Debts { get; set; }

        /// <summary>
        /// Purchase information that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildObject("purchase", ExcelExportName = "employment")]
        public IncomeDetailPurchase Purchase { get; set; }
        
        /// <summary>
        /// Pensions that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildObject("pensions")]
        public IncomeDetailPension Pensions { get; set; }

        /// <summary>
        /// ThirdPartyChildCares that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("thirdPartyChildCares", "thirdPartyChildCares")]
        public Collection<IncomeDetailThirdPartyChildCare> ThirdPartyChildCares { get; set; }

        /// <summary>
        /// Real estate list that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("realEstates", "realEstate")]
        public Collection<IncomeDetailRealEstate> RealEstates { get; set; }

        /// <summary>
        /// Corrections list that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("corrections", "correction")]
        public Collection<IncomeDetailCorrection> Corrections { get; set; }

        /// <summary>
        /// Various that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildObject("various")]
        public IncomeDetailVarious Various { get; set; }

        /// <summary>
        /// Business list that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildList("businesses", "business")]
        public Collection<IncomeDetailBusiness> Business { get; set; }

        /// <summary>
        /// Repartition that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildObject("incomeDetailRepartitionAssets")]
        public IncomeDetailRepartitionAssets RepartitionAssets { get; set; }

        /// <summary>
        /// Repartition that belong to the <see cref="IncomeDetail"/>.
        /// </summary>
        [ExportableChildObject("incomeDetailRepartitionIncome")]
        public IncomeDetailRepartitionIncome RepartitionIncome { get; set; }
    }
}
