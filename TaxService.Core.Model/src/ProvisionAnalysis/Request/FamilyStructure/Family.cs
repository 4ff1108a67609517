/*
 * Family structure of a provision analysis: a required partnership type and leading person, plus
 * an optional partnership start date, second person and children list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.FamilyStructure;

public class Family
{
    [Required]
    public PartnershipTypeProvisionAnalysis Partnership { get; set; }

    [JsonConverter(typeof(NullableDateOnlyConverter))]
    [DataType(DataType.Date)]
    public DateTime? PartnershipSince { get; set; }

    /// <summary>
    /// The null! initialiser only satisfies nullable analysis; the value stays null until set, and
    /// Required rejects that.
    /// </summary>
    [Required] public Person PersonLeading { get; set; } = null!;

    public Person? PersonSecond { get; set; }
    public List<Child>? Children { get; set; }
}
