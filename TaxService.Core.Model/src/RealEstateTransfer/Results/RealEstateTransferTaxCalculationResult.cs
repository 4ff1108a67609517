/*
 * Transfer tax result for one place, adding canton short name, municipality and Fso to the tax
 * amounts.
 */
namespace TaxService.Core.Model.RealEstateTransfer.Results
{
    public class RealEstateTransferTaxCalculationResult : RealEstateTransferTaxResultBase
    {
        public string ShortnameCanton { get; set; }
        public string Municipality { get; set; }
        public int Fso { get; set; }
    }
}
