/*
 * Personal settings as resolved for the result. Retirement age and date are non-nullable, and the
 * date goes through DateOnlyConverter. The effective needs for retirement, disability and death
 * may be null.
 */
using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Result.Settings
{
    public class ProvisionPersonalSettingsResult
    {
        public int RetirementAge { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime RetirementDate { get; set; }
        public decimal? RetirementNeedsEffective { get; set; }
        public decimal? DisabilityNeedsEffective { get; set; }
        public decimal? DeathNeedsEffective { get; set; }

    }
}
