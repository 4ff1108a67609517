/*
 * Top-level request for a provision analysis. It has a required family, an optional analysis date
 * and a required first pillar calculation method. It also holds up to two Provision blocks,
 * leading and second, which share one set of general settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;
using TaxService.Core.Model.ProvisionAnalysis.Request.FamilyStructure;
using TaxService.Core.Model.ProvisionAnalysis.Request.FirstPillar;
using TaxService.Core.Model.ProvisionAnalysis.Request.Settings;

namespace TaxService.Core.Model.ProvisionAnalysis.Request
{
    public class ProvisionVariant
    {

        [Required]
        public Family Family { get; set; }

        /// <summary>
        /// Goes through NullableDateOnlyConverter and is tagged as a date type; being nullable, it
        /// may be omitted.
        /// </summary>
        [JsonConverter(typeof(NullableDateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime? DateOfAnalysis { get; set; }

        [Required]
        public ProvisionOasiCalculationMethodType OasiCalculationMethodType { get; set; }

        public Provision ProvisionLeading { get; set; }
        public Provision ProvisionSecond { get; set; }

        public ProvisionGeneralSettings GeneralSettings { get; set; }
    }
}
