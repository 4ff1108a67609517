/*
 * Result of a provision analysis: status and error fields from ResultBase with
 * ProvisionStatusCode, one ProvisionResult each for the leading and second provision, and the end
 * date of the analysis.
 */
using System;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProvisionAnalysis.Result
{
    public class ProvisionVariantResult : ResultBase<ProvisionStatusCode>
    {
 
        public ProvisionResult ProvisionLeadingResult { get; set; }
        public ProvisionResult ProvisionSecondResult { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Date)]
        public DateTime EndDateOfAnalysis { get; set; }
    }
}
