/*
 * Exposes one ranking step's tax amounts as read-only properties that the ranking grid binds to.
 * The constructor hands the step to the base row and also keeps it, typed as the capital step
 * result, so that each property can pass the matching amount straight through. The property names
 * must match the names that GetColumns resolves, or a column loses its binding.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
	public class ProvidenceCapitalRankingRow : RankingRow
	{
        /// <summary>
        /// Kept typed as ProvidenceCapitalRankingRowResult because the base row receives the step
        /// only as its base type.
        /// </summary>
        private readonly ProvidenceCapitalRankingRowResult stepResult;

		public ProvidenceCapitalRankingRow(ProvidenceCapitalRankingRowResult rankingStep) : base(rankingStep)
        {
            stepResult = rankingStep;
        }

        /// <summary>
        /// None of these getters cache anything, so every read returns the value currently held by
        /// the wrapped step.
        /// </summary>
        public decimal TaxFederation
        {
            get { return stepResult.TaxFederation; }
        }

        public decimal TaxTotalCantonMunicipalityParish
        {
            get { return stepResult.TaxTotalCantonMunicipalityParish; }
        }

        public decimal TaxCanton
        {
            get { return stepResult.TaxCanton; }
        }

        public decimal TaxCantonMunicipality
        {
            get { return stepResult.TaxCantonMunicipality; }
        }

        public decimal TaxCantonParish
        {
            get { return stepResult.TaxCantonParish; }
        }

        public decimal TaxCantonParishLeading
        {
            get { return stepResult.TaxCantonParishLeading; }
        }

        public decimal TaxCantonParishSecond
        {
            get { return stepResult.TaxCantonParishSecond; }
        }

    }
}
