/*
 * Exposes one profit-and-capital ranking step result as a ranking row, with read-only profit and
 * capital tax figures for display. The constructor passes the result to the base RankingRow and
 * also keeps it under its derived type. Each property then reads its value from that object at the
 * moment it is accessed. Nothing is cached or calculated in this class.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking
{
    public class PCRankingRow : RankingRow
    {
        /// <summary>
        /// Kept as the derived result type so the getters below can read its profit and capital
        /// fields without casting.
        /// </summary>
        private readonly PCRankingRowResult stepResult;

        public PCRankingRow(PCRankingRowResult rankingStep)
            : base(rankingStep)
        {
            // This constructor does not check for null. With a null rankingStep, every getter
            // below throws NullReferenceException, unless the base constructor rejects the value
            // first.
            this.stepResult = rankingStep;
        }

        /// <summary>
        /// The profit-tax getters start here. Each returns the matching field of the step result
        /// unchanged, with no rounding or summing in this class.
        /// </summary>
        public decimal ProfitFederalTax
        {
            get
            {
                return stepResult.ProfitFederalTax;
            }
        }

        public decimal ProfitCantonMunicipalityTotalTax
        {
            get
            {
                return stepResult.ProfitCantonMunicipalityTotalTax;
            }
        }

        public decimal ProfitCantonTax
        {
            get
            {
                return this.stepResult.ProfitCantonTax;
            }
        }

        public decimal ProfitMunicipalityTax
        {
            get
            {
                return this.stepResult.ProfitMunicipalityTax;
            }
        }

        public decimal ProfitParishTax
        {
            get
            {
                return this.stepResult.ProfitParishTax;
            }
        }

        public decimal ProfitUnitaryTax
        {
            get
            {
                return this.stepResult.ProfitUnitaryTax;
            }
        }


        /// <summary>
        /// The capital-tax getters work the same way, but this row has no federal capital figure.
        /// </summary>
        public decimal CapitalTotalTaxes
        {
            get
            {
                return this.stepResult.CapitalTotalTaxes;
            }
        }

        public decimal CapitalCantonTax
        {
            get
            {
                return this.stepResult.CapitalCantonTax;
            }
        }

        public decimal CapitalMunicipalityTax
        {
            get
            {
                return this.stepResult.CapitalMunicipalityTax;
            }
        }

        public decimal CapitalParishTax
        {
            get
            {
                return this.stepResult.CapitalParishTax;
            }
        }

        public decimal CapitalUnitaryTax
        {
            get
            {
                return this.stepResult.CapitalUnitaryTax;
            }
        }
    }
}
