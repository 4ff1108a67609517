/*
 * Sums up one 3a return variant: taxable incomes, total taxes, marginal rates and yield figures,
 * each given once as is and once including investments. The per-person results are held in a list
 * the constructor creates empty, and the class is marked as a business result object through its
 * interface.
 */
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi
{
    public class Providence3ARoiVariantResult : IBusinessResultObject
    {
        public Providence3ARoiVariantResult()
        {
            TaxPayerResults = new Collection<Providence3ARoiPersonResult>();
        }

        public int Id { get; set; }

        public string IncomeDomicileDescription { get; set; }

        /// <summary>
        /// Each figure in the block below comes in a pair, the plain value and the same value
        /// including investments, so both cases can be shown side by side.
        /// </summary>
        public decimal? TaxableIncomeCanton { get; set; }

        public decimal? TaxableIncomeCantonIncludingInvestments { get; set; }

        public decimal? TaxableIncomeFederation { get; set; }

        public decimal? TaxableIncomeFederationIncludingInvestments { get; set; }

        public decimal? TaxesTotal { get; set; }

        public decimal? TaxesTotalIncludingInvestments { get; set; }

        public decimal? MarginalTaxRate { get; set; }

        public decimal? MarginalTaxRateIncludingInvestments { get; set; }

        public decimal? TotalCapitalExpected { get; set; }

        public decimal? NetYieldRateAfterTaxes { get; set; }

        public decimal? NetYieldRateAfterReinvestment { get; set; }

        public decimal? NetCapitalAfterTaxes { get; set; }

        public decimal? GrossYieldRateConventional { get; set; }

        public decimal? GrossYieldRateConventionalIncludingInvestments { get; set; }

        public Collection<Providence3ARoiPersonResult> TaxPayerResults { get; set; }

        /// <summary>
        /// Unlike the nullable figures above, this total is a plain decimal and defaults to zero.
        /// </summary>
        public decimal VariantTotal { get; set; }
    }
}
