namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// Comparison entry matched to the request by the client-supplied domicile Id.
    /// </summary>
    public class IncomeAssetComparisonDomicileResultV1 : IncomeAssetComparisonDomicileResultBaseV1
    {
        /// <summary>
        /// ID of domicile provided from the request parameters
        /// </summary>
        public int? DomicileId { get; set; }
    }
}
