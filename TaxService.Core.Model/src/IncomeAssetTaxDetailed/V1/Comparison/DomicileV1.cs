using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// One candidate place of residence in a comparison. Id is echoed back as DomicileId so the
    /// client can match results to input.
    /// </summary>
    public class DomicileV1
    {
        /// <summary>
        /// ID of domicile to use as reference (provided by the client)
        /// </summary>
        public int? Id { get; set; }
        
        /// <summary>
        /// ZIP-Code
        /// </summary>
        [Required]
        public int Zip { get; set; }

        /// <summary>
        /// City
        /// </summary>
        [Required]
        public string City { get; set; }
    }
}
