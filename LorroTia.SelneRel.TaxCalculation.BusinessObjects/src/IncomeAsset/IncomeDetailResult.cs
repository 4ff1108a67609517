/*
 * Gathers the parts of an income and asset calculation result: three child result objects, six
 * Collection<> groups of detail results each followed by its totals, cantonal and federal
 * deduction amounts, and two repartition results. Export metadata sits on the properties as
 * ExportableValue, ExportableChildObject and ExportableChildList attributes, while
 * RepartitionAssets, RepartitionIncome and the three WithoutRepartition totals carry none. Nothing
 * is computed or initialised here, so every reference property, lists and collections included,
 * starts as null until the building code assigns it. All Federal amounts are nullable, and all but
 * two Canton amounts are not.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Runtime serialization walks the whole object graph. The child results, DeductionChild, every
    /// Detail*Result held in the collections and both repartition types must therefore be
    /// serializable too; IncomeDomicileRepartitionAssetsResult is.
    /// </summary>
    [Serializable]
    public class IncomeDetailResult
    {
        /// <summary>
        /// ExportableChildObject attaches a whole child result under one key rather than a single
        /// value. Like the other reference properties, it stays null unless assigned.
        /// </summary>
        [ExportableChildObject("purchase")]
        public DetailPurchaseResult PurchaseResult { get; set; }

        [ExportableChildObject("pensions")]
        public DetailPensionResult PensionResult { get; set; }

        [ExportableChildObject("various")]
        public DetailVariousResult VariousResult { get; set; }

        [ExportableValue("surchargeDebtInterestsCanton")]
        public decimal SurchargeDebtInterestsCanton { get; set; }

        [ExportableValue("surchargeDebtInterestsFederal")]
        public decimal? SurchargeDebtInterestsFederal { get; set; }

        [ExportableValue("savingInterests")]
        public decimal SavingInterests { get; set; }

        [ExportableValue("deductionInsurancePrimesCanton")]
        public decimal DeductionInsurancePrimesCanton { get; set; }

        [ExportableValue("deductionInsurancePrimesFederal")]
        public decimal? DeductionInsurancePrimesFederal { get; set; }

        [ExportableValue("pureIncomeCanton")]
        public decimal PureIncomeCanton { get; set; }

        [ExportableValue("pureIncomeFederal")]
        public decimal? PureIncomeFederal { get; set; }

        [ExportableValue("netAssets")]
        public decimal NetAssets { get; set; }

        [ExportableValue("deductionAssets")]
        public decimal DeductionAssets { get; set; }

        [ExportableValue("deductionChildrenCanton")]
        public decimal DeductionChildrenCanton { get; set; }

        /// <summary>
        /// A List&lt;DeductionChild&gt;, whereas the grouped details below use Collection&lt;&gt;.
        /// Its attribute pairs the key deductionChildrenDetailsCanton with the singular
        /// deductionChildrenDetailCanton.
        /// </summary>
        [ExportableChildList("deductionChildrenDetailsCanton", "deductionChildrenDetailCanton")]
        public List<DeductionChild> DeductionChildrenDetailsCanton { get; set; }

        [ExportableValue("deductionChildrenFederal")]
        public decimal? DeductionChildrenFederal { get; set; }

        [ExportableChildList("deductionChildrenDetailsFederal", "deductionChildrenDetailFederal")]
        public List<DeductionChild> DeductionChildrenDetailsFederal { get; set; }

        [ExportableValue("deductionIndividualCanton")]
        public decimal DeductionIndividualCanton { get; set; }

        [ExportableValue("deductionIndividualFederal")]
        public decimal? DeductionIndividualFederal { get; set; }

        [ExportableValue("deductionLowIncomesCanton")]
        public decimal DeductionLowIncomesCanton { get; set; }

        [ExportableValue("deductionLowIncomesFederal")]
        public decimal? DeductionLowIncomesFederal { get; set; }

        [ExportableValue("socialDeductionCanton")]
        public decimal SocialDeductionCanton { get; set; }

        [ExportableValue("socialDeductionFederal")]
        public decimal? SocialDeductionFederal { get; set; }

        /// <summary>
        /// A single asset-side deduction with no Canton/Federal split.
        /// </summary>
        [ExportableValue("socialDeductionAsset")]
        public decimal SocialDeductionAsset { get; set; }

        /// <summary>
        /// Carries no export attribute, unlike its neighbours. As a property of a [Serializable]
        /// class, it still takes part in runtime serialization.
        /// </summary>
        public IncomeDomicileRepartitionAssetsResult RepartitionAssets { get; set; }

        public IncomeDomicileRepartitionIncomeResult RepartitionIncome { get; set; }

        /// <summary>
        /// The property says DualIncome but the export key says deductionsSecondIncome, so the two
        /// names must be matched by hand when tracing a value.
        /// </summary>
        [ExportableValue("deductionsSecondIncomeCanton")]
        public decimal DeductionsDualIncomeCanton { get; set; }

        [ExportableValue("deductionsSecondIncomeFederal")]
        public decimal? DeductionsDualIncomeFederal { get; set; }

        /// <summary>
        /// Nullable and unattributed, including the cantonal total, so null rather than 0 means the
        /// value was never set.
        /// </summary>
        public decimal? TotalIncomeCantonWithoutRepartition { get; set; }

        public decimal? TotalIncomeFederalWithoutRepartition { get; set; }

        public decimal? TotalAssetWithoutRepartition { get; set; }

        #region Business

        /// <summary>
        /// Starts as null. Code that adds detail results must first assign a Collection, or the Add
        /// call throws NullReferenceException; the same holds for every collection below.
        /// </summary>
        [ExportableChildList("businesses", "business")]
        public Collection<DetailBusinessResult> BusinessResults { get; set; }

        [ExportableValue("totalBusinessIncomeFederal")]
        public decimal? TotalBusinessIncomeFederal { get; set; }

        [ExportableValue("totalBusinessIncomeCanton")]
        public decimal TotalBusinessIncomeCanton { get; set; }

        [ExportableValue("totalBusinessAssets")]
        public decimal TotalBusinessAssets { get; set; }

        #endregion Business

        #region Assets

        [ExportableChildList("assets", "asset")]
        public Collection<DetailAssetsResult> AssetsResults { get; set; }

        [ExportableValue("totalAssetsIncomeFederal")]
        public decimal? TotalAssetsIncomeFederal { get; set; }

        [ExportableValue("totalAssetsIncomeCanton")]
        public decimal TotalAssetsIncomeCanton { get; set; }

        [ExportableValue("totalAssetsAssets")]
        public decimal TotalAssetsAssets { get; set; }

        /// <summary>
        /// A single asset figure with no Canton/Federal split, unlike the reduced income totals
        /// after it.
        /// </summary>
        [ExportableValue("totalAssetsReduced")]
        public decimal TotalAssetsReduced { get; set; }

        /// <summary>
        /// The property name and key are spelled TotalAssest, so a search for TotalAssets does not
        /// find them.
        /// </summary>
        [ExportableValue("totalAssestIncomeReducedCanton")]
        public decimal TotalAssestIncomeReducedCanton { get; set; }

        [ExportableValue("totalAssestIncomeReducedFederal")]
        public decimal? TotalAssestIncomeReducedFederal { get; set; }

        #endregion Assets

        #region Debt

        [ExportableChildList("debts", "debt")]
        public Collection<DetailDebtResult> DebtResults { get; set; }

        [ExportableValue("totalDebtIncomeFederal")]
        public decimal? TotalDebtIncomeFederal { get; set; }

        [ExportableValue("totalDebtIncomeCanton")]
        public decimal TotalDebtIncomeCanton { get; set; }

        [ExportableValue("totalDebtAssets")]
        public decimal TotalDebtAssets { get; set; }

        #endregion Debt

        #region ThirdPartyChildCare

        [ExportableChildList("thirdPartyChildCares", "thirdPartyChildCare")]
        public Collection<DetailThirdPartyChildCareResult> ThirdPartyChildCareResults { get; set; }

        [ExportableValue("totalThirdPartyChildCareExpensesCanton")]
        public decimal TotalThirdPartyChildCareExpensesCanton { get; set; }

        [ExportableValue("totalThirdPartyChildCareExpensesFederal")]
        public decimal? TotalThirdPartyChildCareExpensesFederal { get; set; }

        #endregion ThirdPartyChildCare

        #region RealEstate

        [ExportableChildList("realEstates", "realEstate")]
        public Collection<DetailRealEstateResult> RealEstateResults { get; set; }

        [ExportableValue("totalRealEstateIncomeFederal")]
        public decimal? TotalRealEstateIncomeFederal { get; set; }

        [ExportableValue("totalRealEstateIncomeCanton")]
        public decimal TotalRealEstateIncomeCanton { get; set; }

        [ExportableValue("totalRealEstateAssets")]
        public decimal TotalRealEstateAssets { get; set; }

        [ExportableValue("totalRealEstateTaxablePropertyValue")]
        public decimal TotalRealEstateTaxablePropertyValue { get; set; }

        [ExportableValue("totalRealEstateMortgages")]
        public decimal TotalRealEstateMortgages { get; set; }

        /// <summary>
        /// The key uses RealEstate while the property uses Realestate. A case-sensitive search by
        /// one does not find the other.
        /// </summary>
        [ExportableValue("totalRealEstateMortgagesInterestsCanton")]
        public decimal TotalRealestateMortgagesInterestsCanton { get; set; }

        [ExportableValue("totalRealEstateMortgagesInterestsFederal")]
        public decimal? TotalRealestateMortgagesInterestsFederal { get; set; }

        [ExportableValue("totalRealEstateRentalIncomeFederal")]
        public decimal? TotalRealEstateRentalIncomeFederal { get; set; }

        [ExportableValue("totalRealEstateRentalIncomeCanton")]
        public decimal TotalRealEstateRentalIncomeCanton { get; set; }

        [ExportableValue("totalRealEstateNotionalRentalIncomeFederal")]
        public decimal? TotalRealEstateNotionalRentalIncomeFederal { get; set; }

        [ExportableValue("totalRealEstateNotionalRentalIncomeCanton")]
        public decimal TotalRealEstateNotionalRentalIncomeCanton { get; set; }

        [ExportableValue("totalRealEstateExpensesCanton")]
        public decimal TotalRealEstateExpensesCanton { get; set; }

        [ExportableValue("totalRealEstateExpensesFederal")]
        public decimal? TotalRealEstateExpensesFederal { get; set; }

        /// <summary>
        /// Nullable on the canton side, unlike the other cantonal real-estate totals, which start
        /// at 0.
        /// </summary>
        [ExportableValue("totalRealEstateGroundRentCanton")]
        public decimal? TotalRealEstateGroundRentCanton { get; set; }

        [ExportableValue("totalRealEstateGroundRentFederal")]
        public decimal? TotalRealEstateGroundRentFederal { get; set; }

        #endregion RealEstate

        #region Correction

        /// <summary>
        /// Corrections carry only income totals, one cantonal and one federal, with no asset total
        /// alongside.
        /// </summary>
        [ExportableChildList("corrections", "correction")]
        public Collection<DetailCorrectionResult> CorrectionResults { get; set; }

        [ExportableValue("totalCorrectionsIncomeFederal")]
        public decimal? TotalCorrectionsIncomeFederal { get; set; }

        [ExportableValue("totalCorrectionsIncomeCanton")]
        public decimal TotalCorrectionsIncomeCanton { get; set; }

        #endregion Correction
    }
}
