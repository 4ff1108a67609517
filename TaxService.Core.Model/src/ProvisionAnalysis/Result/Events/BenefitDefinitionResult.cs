using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Result.Events
{
    /// <summary>
    /// One benefit within an event, dated and classified for display.
    /// </summary>
    public class BenefitDefinitionResult
    {

        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// EndDate uses the nullable converter so an open-ended benefit has no end date.
        /// </summary>
        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? EndDate { get; set; }
        public string Description { get; set; }

        // The value of the benefit
        public decimal Amount { get; set; }

        // True if the benefit is capital, false if it is an annuity
        public bool IsCapital { get; set; }

        // Information to determine the type of the benefit in the UI 
        public PillarType PillarType { get; set; }
        public BenefitType BenefitType { get; set; }

        public ProviderType ProviderType { get; set; }

        // This is a benefit known already
        public bool IsExisting { get; set; }

        /// <summary>
        /// Identifies which person holds the benefit.
        /// </summary>
        public int OwnerId { get; set; }
    }
}
