/*
 * One total at a reference date: an amount, a coverage ratio and an optional totalisation type.
 * The date is non-nullable and goes through DateOnlyConverter.
 */
using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Result.Events
{
    public class TotalisationResult
    {
        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime ReferenceDate { get; set; }
        public TotalisationResultType? TotalisationType { get; set; }
        public decimal Amount { get; set; }
        public decimal CoverageRatio { get; set; }
    }
}
