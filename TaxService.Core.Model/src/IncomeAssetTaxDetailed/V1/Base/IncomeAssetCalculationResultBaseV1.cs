/*
 * Holds the outcome of a detailed income and asset calculation: per-person deductions, household
 * deductions, taxable bases and the nested income and asset tax results, with a status code from
 * its base type.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base
{
    /// <summary>
    /// IncomeAssetTaxCalculationResult
    /// </summary>
    public class IncomeAssetCalculationResultBaseV1 : ResultBase<IncomeAssetTaxDetailedStatusCode>
    {
        /// <summary>
        /// PersonDetail
        /// </summary>
        public IncomeAssetPersonDetailsResultV1 PersonLeading { get; set; }

        /// <summary>
        /// PersonDetail
        /// </summary>
        public IncomeAssetPersonDetailsResultV1 PersonSecond { get; set; }

        /// <summary>
        /// Most deductions come as Canton and Federal pairs, so the two tax bases can differ;
        /// DeductionAssets and TaxableAssets have no federal counterpart.
        /// </summary>
        public decimal DeductionsSecondEarnerCanton { get; set; }

        public decimal DeductionsSecondEarnerFederal { get; set; }

        public decimal DeductionsInsurancePrimesCanton { get; set; }

        public decimal DeductionsInsurancePrimesFederal { get; set; }

        public decimal DeductionsChildrenCanton { get; set; }

        public decimal DeductionsChildrenFederal { get; set; }

        public decimal DeductionAssets { get; set; }

        public decimal DeductionPersonalCanton { get; set; }

        public decimal DeductionPersonalFederal { get; set; }

        public decimal DeductionModestIncomePensionersCanton { get; set; }

        public decimal DeductionModestIncomePensionersFederal { get; set; }

        public decimal TaxableIncomeCanton { get; set; }

        public decimal TaxableIncomeFederal { get; set; }

        public decimal TaxableAssets { get; set; }
        
        /// <summary>
        /// Null unless filled. TaxTotal is stored alongside these two and is not computed from them
        /// here.
        /// </summary>
        public IncomeTaxResultV1 TaxesIncome { get; set; }

        public AssetTaxResultV1 TaxesAssets { get; set; }

        public decimal TaxTotal { get; set; }
    }
}
