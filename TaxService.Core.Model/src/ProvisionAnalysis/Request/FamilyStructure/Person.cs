/*
 * Person in a provision analysis family, with a required birth date handled by DateOnlyConverter
 * and a required gender.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.ProvisionAnalysis.Request.FamilyStructure;

public class Person
{
    [Required]
    [DataType(DataType.Date)]
    [JsonConverter(typeof(DateOnlyConverter))]
    public DateTime DateOfBirth { get; set; }

    [Required]
    public GenderType Gender { get; set; }
}
