/*
 * Capital tax result with a status from ResultBase. It holds the net capital, then a tax, rate and
 * marginal rate per level (federal, canton, municipality, parish), coefficients with text forms,
 * indexes, and overall totals.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProvidenceCapital
{
    public class ProvidenceCapitalResult : ResultBase<ProvidenceCapitalTaxStatusCode>
    {
        public decimal NetCapital { get; set; }
        public decimal FederalTax { get; set; }
        public decimal FederalRate { get; set; }
        public decimal FederalMarginalRate { get; set; }
        public decimal CantonPensionRate { get; set; }
        /// <summary>
        /// Beside its ordinary tax and rate, the canton level carries a pension rate and a unitary
        /// tax and rate.
        /// </summary>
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
        /// The spouse's parish coefficient and its text are held apart from the main parish
        /// coefficient, while only one parish total is held.
        /// </summary>
        public decimal ParishCoefficientSpouse { get; set; }
        public string ParishCoefficientSpouseText { get; set; }
        public decimal ParishRate { get; set; }
        public decimal ParishMarginalRate { get; set; }
        /// <summary>
        /// The overall marginal rate, tax total and total rate follow the per-level values.
        /// </summary>
        public decimal MarginalTaxRate { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal TotalTaxRate { get; set; }
    }
}
