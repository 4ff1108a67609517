using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeTaxAtSource.V1
{
    /// <summary>
    /// The object to represent with the results of the calculation of the source tax from tariff
    /// </summary>
    public class IncomeTaxAtSourceFromTariffResultV1 : ResultBase<IncomeTaxAtSourceStatusCode>
    {
        /// <summary>
        /// Amount of taxes that should be paid at source, depends on the tariff and the gross wage of the employee
        /// </summary>
        public decimal Taxes { get; set; }

        /// <summary>
        /// The tax year used for the tax calculation. This will not always be the same has the requested year
        /// </summary>
        public int UsedTaxYear { get; set; }
    }
}
