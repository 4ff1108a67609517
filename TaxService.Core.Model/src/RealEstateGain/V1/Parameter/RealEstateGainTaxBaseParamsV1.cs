/*
 * Shared V1 real estate gain tax inputs: denomination, parish and legal body flag, purchase and
 * sale dates and amounts, and sale costs. They also hold a flag for taxes paid by the buyer, a
 * replacement purchase amount, optional net, deferred, taxable and rate-defining gain amounts, and
 * further investments. Subclasses add the location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxBaseParamsV1
    {
        public Denomination? Denomination { get; set; }
        public string Parish { get; set; }
        public bool? IsLegalBody { get; set; }
        /// <summary>
        /// PurchaseDate is non-nullable and marked Required, while SaleDate below is nullable and
        /// may be omitted.
        /// </summary>
        [Required]
        [JsonConverter(typeof(DateOnlyConverter))]
        [DataType(DataType.Date)]
        public DateTime PurchaseDate { get; set; }
        [Required]
        public decimal PurchaseAmount { get; set; }
        [JsonConverter(typeof(DateOnlyConverter))]
        [DataType(DataType.Date)]
        public DateTime? SaleDate { get; set; }
        [Required]
        public decimal SaleAmount { get; set; }
        public decimal? SaleCosts { get; set; }
        public bool? IsTaxesPayedByBuyer { get; set; }
        public decimal? ReplacementPurchaseAmount { get; set; }
        public decimal? NetGain { get; set; }
        public decimal? DeferredAmount { get; set; }
        public decimal? TaxableGain { get; set; }
        public decimal? RateDefiningGain { get; set; }
        /// <summary>
        /// Each entry carries its own investment date and amount.
        /// </summary>
        public List<RealEstateGainTaxInvestmentV1> FurtherInvestments { get; set; }

    }
}
