/*
 * One further investment: a non-nullable date serialized with DateOnlyConverter and an amount,
 * listed in the gain tax FurtherInvestments.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;

namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxInvestmentV1
    {
        [JsonConverter(typeof(DateOnlyConverter))]
        [DataType(DataType.Date)]
        public DateTime InvestmentDate { get; set; }
        public decimal InvestmentAmount { get; set; }

    }
}
