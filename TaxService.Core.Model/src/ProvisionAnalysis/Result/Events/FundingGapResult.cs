/*
 * Describes a funding gap over a period: start and end dates serialized with DateOnlyConverter, a
 * result type, and the gap amounts.
 */
using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Result.Events
{
    public class FundingGapResult
    {

        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime StartDate { get; set; }


        /// <summary>
        /// EndDate is non-nullable, unlike the benefit end dates, so an unset value defaults to
        /// DateTime.MinValue.
        /// </summary>
        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime EndDate { get; set; }
        public ProvisionFundingGapResultType FundingGapResultType { get; set; }
        public FundingGapAmountResult GapCapitals { get; set; }
    }
}
