using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents income details of a dossier.
    /// </summary>
    [DataModelClass]
    public class IncomeDetail
    {
        /// <summary>
        /// Instantiates income details.
        /// </summary>
        public IncomeDetail()
        {
            // Every list and sub-object starts non-null, which the domicile helpers depend on when
            // they read Business, RealEstates and Corrections without checking for null.
            Assets = new Collection<IncomeDetailAsset>();
            RealEstates = new Collection<IncomeDetailRealEstate>();
            Corrections = new Collection<IncomeDetailCorrection>();
            Business = new Collection<IncomeDetailBusiness>();
            Debts = new Collection<IncomeDetailDebt>();
            // Pensions, Purchase and Various start as empty objects, so all their amounts begin at
            // zero rather than being missing.
            Pensions = new IncomeDetailPension();
            Purchase = new IncomeDetailPurchase();
            Various = new IncomeDetailVarious();
            // Because the setters are public, deserialized or assigned data can still replace any
            // of these with null after construction.
            ThirdPartyChildCares = new Collection<ThirdPartyChildCare>();
        }
        /// <summary>
        /// Gets or sets the assets.
        /// </summary>
        public Collection<IncomeDetailAsset> Assets { get; set; }
        /// <summary>
        /// Gets or sets the debts.
        /// </summary>
        public Collection<IncomeDetailDebt> Debts { get; set; }
        /// <summary>
        /// Gets or sets the income from purchase.
        /// </summary>
        public IncomeDetailPurchase Purchase { get; set; }
        /// <summary>
        /// Gets or sets the income from pensions.
        /// </summary>
        public IncomeDetailPension Pensions { get; set; }
        /// <summary>
        /// Gets or sets the real estates.
        /// </summary>
        public Collection<IncomeDetailRealEstate> RealEstates { get; set; }
        /// <summary>
        /// Gets or sets the third party child care contributions.
        /// </summary>
        public Collection<ThirdPartyChildCare> ThirdPartyChildCares { get; set; }
        /// <summary>
        /// Gets or sets the corrections.
        /// </summary>
        public Collection<IncomeDetailCorrection> Corrections { get; set; }
        /// <summary>
        /// Gets or sets the income from various sources.
        /// </summary>
        public IncomeDetailVarious Various { get; set; }
        /// <summary>
        /// Gets or sets the business.
        /// </summary>
        public Collection<IncomeDetailBusiness> Business { get; set; }
    }
}
