/*
 * Result of one V1 real estate tax calculation. It gives the municipality and canton it applies
 * to, then canton and municipality tax, each split into a base and an additional amount with its
 * rate. Totals and a reference date follow, and status and error fields come from ResultBase with
 * RealEstateTaxStatusCode.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using TaxService.Core.Model.Converter.JsonConverters;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstate.V1
{
    public class RealEstateTaxCalculationResultV1 : ResultBase<RealEstateTaxStatusCode>
    {
        public string Municipality { get; set; }
        public string ShortnameCanton { get; set; }
        public int Fso { get; set; }

        public decimal CantonTax { get; set; }
        public decimal CantonAdditionalTax { get; set; }
        public decimal CantonTaxRate { get; set; }
        public decimal CantonAdditionalTaxRate { get; set; }

        public decimal MunicipalityTax { get; set; }
        public decimal MunicipalityAdditionalTax { get; set; }
        public decimal MunicipalityTaxRate { get; set; }
        public decimal MunicipalityAdditionalTaxRate { get; set; }

        /// <summary>
        /// TotalTax is a separate stored field; this class does not derive it from the four tax
        /// parts above.
        /// </summary>
        public decimal TotalTax { get; set; }
        public decimal TotalTaxRate { get; set; }

        [JsonConverter(typeof(DateOnlyConverter))]
        [DataType(DataType.Date)]
        public DateTime ReferenceDate { get; set; }
    }
}
