/*
 * Transfer tax amounts shared by the results: total tax and rate, plus canton and municipality tax
 * each with its rate. Status fields come from ResultBase.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstateTransfer.Results
{
	public class RealEstateTransferTaxResultBase : ResultBase<RealEstateTransferTaxStatusCode> {

		public decimal TotalTax { get; set; }
		public decimal TotalTaxRate { get; set; }
		
		public decimal CantonTax { get; set; }
		public decimal CantonRate { get; set; }
		public decimal MunicipalityTax { get; set; }
		public decimal MunicipalityRate { get; set; }
	}
}
