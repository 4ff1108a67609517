/*
 * Describes one third pillar account, existing or not, by capital, yearly contribution, interest
 * rate and liquidation date, all nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.ThirdPillar
{
    public class ThirdPillarAccount
    {

        public bool? IsExisting { get; set; }

        // only for existing accounts
        public decimal? ExistingCapital { get; set; }

        public decimal? AnnualContribution { get; set; }

        public decimal? InterestRate { get; set; }

        /// <summary>
        /// LiquidationDate is serialized through NullableDateOnlyConverter and marked as a date
        /// type, so it may be null.
        /// </summary>
        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? LiquidationDate { get; set; }
    }
}
