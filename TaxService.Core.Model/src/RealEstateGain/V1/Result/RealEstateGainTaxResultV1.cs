/*
 * Result of one V1 real estate gain tax calculation. It gives the location and whether the canton
 * is monistic, the ownership length, the purchase index and total investments, and the chain of
 * gain figures. The tax is split into canton, municipality and parish parts, each with a rate and
 * coefficient, plus totals. Status and error fields come from ResultBase.
 */
namespace TaxService.Core.Model.RealEstateGain.V1.Result
{
    public class RealEstateGainTaxResultV1 : ResultBase<RealEstateGainTaxV1StatusCode>
    {
        public string Municipality { get; set; }
        public string ShortnameCanton { get; set; }
        public int Fso { get; set; }
        public bool CantonIsMonistic { get; set; }

        /// <summary>
        /// Years and months of ownership are both nullable, so either may be left unset.
        /// </summary>
        public int? OwnershipNumberOfYears { get; set; }
        public int? OwnershipNumberOfMonths { get; set; }
        /// <summary>
        /// PurchaseAmountIndex here and PurchaseAmountIndexed at the end are two distinct fields.
        /// </summary>
        public decimal PurchaseAmountIndex { get; set; }
        public decimal TotalInvestmentAmount { get; set; }

        public decimal NetGain { get; set; }
        public decimal DeferredAmount { get; set; }
        public decimal NetGainRemaining { get; set; }
        public decimal TaxableGain { get; set; }
        public decimal RatedefiningGain { get; set; }


        public decimal TotalTax { get; set; }
        public decimal TotalTaxRate { get; set; }

        // Canton
        public decimal CantonUnitaryTax { get; set; }
        public decimal CantonTax { get; set; }
        public decimal CantonRate { get; set; }
        public decimal CantonCoefficient { get; set; }

        public decimal MunicipalityTax { get; set; }
        public decimal MunicipalityCoefficient { get; set; }
        public decimal MunicipalityRate { get; set; }

        public decimal ParishTax { get; set; }
        public decimal ParishCoefficient { get; set; }
        public decimal ParishRate { get; set; }

        public decimal PurchaseAmountIndexed { get; set; }
    }
}
