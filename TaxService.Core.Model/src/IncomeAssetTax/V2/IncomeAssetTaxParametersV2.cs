using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// Common inputs for V2 income and asset tax requests. Either part may be left null; the result
    /// documents a null detail where none was calculated.
    /// </summary>
    public class IncomeAssetTaxParametersV2
    {
        /// <summary>
        /// Year for tax calculation, starting from 2016
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public int Year { get; set; }

        /// <summary>
        /// Simple or double taxation
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public Partnership Partnership { get; set; }

        /// <summary>
        /// Religious denomination of leading taxation party
        /// </summary>
        public Denomination? Denomination { get; set; }

        /// <summary>
        /// Religious denomination of second redemption party (spouse)
        /// </summary>
        public Denomination? DenominationSpouse { get; set; }

        /// <summary>
        /// Name of the parish for head of family (if <see cref="Denomination"/> is different <see cref="Core.Model.Enums.Denomination.None"/>)
        /// </summary>
        public string NameParish { get; set; }

        /// <summary>
        /// Name of the parish for the second head of family (if <see cref="DenominationSpouse"/> is different to <see cref="Core.Model.Enums.Denomination.None"/>)
        /// </summary>
        public string NameParishSpouse { get; set; }

        /// <summary>
        /// Number of children (not used yet)
        /// </summary>
        public int? NumChildren { get; set; }

        /// <summary>
        /// Asset Tax parameters
        /// </summary>
        public AssetTaxParametersV2 AssetTaxParameters { get; set; }

        /// <summary>
        /// Income Tax parameters
        /// </summary>
        public IncomeTaxParametersV2 IncomeTaxParameters { get; set; }
    }
}
