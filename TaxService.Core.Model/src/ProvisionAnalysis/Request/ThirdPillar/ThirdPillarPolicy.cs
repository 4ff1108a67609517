/*
 * Describes one third pillar policy, existing or not, by the benefits it lists. These are
 * retirement capital or pension, disability pension, death capital and survivor pension, with
 * separate accident and illness amounts for the risk parts. Three dates, for the policy, the
 * disability pension and the survivor pension, all use NullableDateOnlyConverter. Every field is
 * nullable, so any part can be left out.
 */
using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.ThirdPillar
{
    public class ThirdPillarPolicy
    {

        public bool? IsExisting { get; set; }

        public bool? PremiumWaiver { get; set; }

        // only for existing
        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? ExpirationDate { get; set; }


        /// <summary>
        /// Retirement can be given as a capital, a pension or both, since the two fields are
        /// independent and nullable.
        /// </summary>
        public decimal? RetirementCapital { get; set; }
        public decimal? RetirementPension { get; set; }

        public decimal? DisabilityPensionYearlyAmountAccident { get; set; }
        public decimal? DisabilityPensionYearlyAmountIllness { get; set; }

        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? DisabilityPensionExpirationDate { get; set; }

        public decimal? DeathCapitalAccident { get; set; }

        public decimal? DeathCapitalIllness { get; set; }

        public decimal? SurvivorPensionAccident { get; set; }
        public decimal? SurvivorPensionIllness { get; set; }

        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? SurvivorPensionExpirationDate { get; set; }
    }
}
