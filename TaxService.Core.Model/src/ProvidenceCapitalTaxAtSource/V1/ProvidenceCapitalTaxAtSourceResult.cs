/*
 * Tax-at-source capital result with its own status code. Its fields match ProvidenceCapitalResult
 * but are declared separately, so a change to one class has to be repeated in the other for them
 * to stay alike.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1
{
    public class ProvidenceCapitalTaxAtSourceResult : ResultBase<ProvidenceCapitalTaxAtSourceStatusCode>
    {
        public decimal NetCapital { get; set; }
        public decimal FederalTax { get; set; }
        public decimal FederalRate { get; set; }
        public decimal FederalMarginalRate { get; set; }
        /// <summary>
        /// Beside the ordinary canton tax and rate, the canton fields include a pension rate and a
        /// unitary tax and rate.
        /// </summary>
        public decimal CantonPensionRate { get; set; }
        public decimal CantonUnitaryTax { get; set; }
        public decimal CantonUnitaryTaxRate { get; set; }
        public decimal CantonTax { get; set; }
        public decimal CantonRate { get; set; }
        public decimal CantonMarginalRate { get; set; }
        public decimal CantonCoefficient { get; set; }
        public string CantonCoefficientText { get; set; }
        public decimal CantonIndex { get; set; }
        public decimal MunicipalityTax { get; set; }
        public decimal MunicipalityCoefficient { get; set; }
        public string MunicipalityCoefficientText { get; set; }
        public decimal MunicipalityIndex { get; set; }
        public decimal MunicipalityRate { get; set; }
        public decimal MunicipalityMarginalRate { get; set; }
        public decimal ParishTaxTotal { get; set; }
        public decimal ParishCoefficient { get; set; }
        public string ParishCoefficientText { get; set; }
        /// <summary>
        /// The spouse's parish coefficient stands beside the main one, each with a text form.
        /// </summary>
        public decimal ParishCoefficientSpouse { get; set; }
        public string ParishCoefficientSpouseText { get; set; }
        public decimal ParishRate { get; set; }
        public decimal ParishMarginalRate { get; set; }
        /// <summary>
        /// The overall marginal rate, tax total and total rate close the list.
        /// </summary>
        public decimal MarginalTaxRate { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal TotalTaxRate { get; set; }
    }
}
