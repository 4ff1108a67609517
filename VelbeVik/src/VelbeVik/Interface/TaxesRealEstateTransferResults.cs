/*
 * Holds real-estate transfer tax output as total, canton and municipality amounts, each paired
 * with a rate. All six are plain decimals that default to zero.
 */
using System;

namespace VelbeVik.Interface
{
    /// <summary>
    /// DTO class of result transferring
    /// </summary>
    [Serializable]
    public class TaxesRealEstateTransferResults
    {
        public Decimal TotalTax { get; set; }

        public Decimal TotalTaxRate { get; set; }

        public Decimal CantonTax { get; set; }

        public Decimal CantonRate { get; set; }

        public Decimal MunicipalityTax { get; set; }

        public Decimal MunicipalityRate { get; set; }
    }
}
