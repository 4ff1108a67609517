using System;

namespace VelbeVik
{
    /// <summary>
    ///     All results for calculation of taxes on liquidation benefit.
    /// </summary>
    [Serializable]
    public class TaxesLiquidationBenefitResults
    {
        // results to be filled 
        // from TaxInfo - don't change it - gives UI and sum of TaxX
        public decimal FederalTax { get; internal set; }
        /// <summary>
        /// The setters are internal, so only this assembly fills these results and callers can only
        /// read them.
        /// </summary>
        public decimal FederalRate { get; internal set; }

        public decimal CantonUnitaryTax { get; internal set; }
        public decimal CantonTax { get; internal set; }
        public decimal CantonRate { get; internal set; }
        public decimal CantonCoefficient { get; internal set; }
        public decimal CantonIndex { get; internal set; }
        public decimal MunicipalityTax { get; internal set; }
        public decimal MunicipalityCoefficient { get; internal set; }
        public decimal MunicipalityRate { get; internal set; }

        //ParishTax = ParishTaxTotal/2
        public decimal ParishTaxTotal { get; internal set; }
        /// <summary>
        /// ParishTax is half of ParishTaxTotal, as the comment above states; a total of 900 gives
        /// 450 here.
        /// </summary>
        public decimal ParishTax { get; internal set; }
        public decimal ParishTaxSpouse { get; internal set; }
        public decimal ParishCoefficient { get; internal set; }
        public decimal ParishCoefficientSpouse { get; internal set; }
        public decimal ParishRate { get; internal set; }
        public decimal AverageTaxRate { get; internal set; }
    }
}
