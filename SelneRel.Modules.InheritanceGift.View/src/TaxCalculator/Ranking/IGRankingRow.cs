using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking
{
    /// <summary>
    /// Ranking row exposing the inheritance and gift taxes of a municipality, read straight from the step result it wraps.
    /// </summary>
    public class IGRankingRow : RankingRow
    {
        /// <summary>
        /// The typed step result is kept in addition to what the base holds, so the inheritance and
        /// gift figures can be read without a cast.
        /// </summary>
        private readonly IGRankingRowResult stepResult;

        /// <summary>
        /// The same instance goes to the base and to this row, so both parts describe the same
        /// municipality.
        /// </summary>
        public IGRankingRow(IGRankingRowResult rankingStep)
            : base(rankingStep)
        {
            stepResult = rankingStep;
        }

        /// <summary>
        /// This exposes the step's NetTaxableAmount under the name the row uses. Bindings must use
        /// NetInheritance.
        /// </summary>
        public decimal NetInheritance => stepResult.NetTaxableAmount;

        public decimal InheritanceTaxCanton => stepResult.InheritanceTaxCanton;

        public decimal InheritanceRateCanton => stepResult.InheritanceRateCanton;

        public decimal InheritanceTaxMunicipality => stepResult.InheritanceTaxMunicipality;

        public decimal InheritanceRateMunicipality => stepResult.InheritanceRateMunicipality;

        public decimal Exemption => stepResult.Exemption;

        /// <summary>
        /// The flag comes straight from the step result. The row does not work it out from the
        /// rates.
        /// </summary>
        public bool MunicipalityTaxImplemented => stepResult.MunicipalityTaxImplemented;

        public decimal SuccessionRate => stepResult.SuccessionRate;

        public decimal SuccessionTax => stepResult.SuccessionTax;

        public decimal TotalInheritanceRates => stepResult.TotalInheritanceRates;

        public decimal AverageTaxRate => stepResult.AverageTaxRate;

        public decimal TotalTransferTax => stepResult.TotalTransferTax;

        public decimal TotalTransferTaxRate => stepResult.TotalTransferTaxRate;
    }
}
