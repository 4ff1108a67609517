/*
 * Family setup for an ordinary-tax case: partnership status, number of children, domicile country,
 * residence places and two persons.
 */
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using System;
using System.Collections.Generic;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class FamilyDataDto
    {                       // client sends:
        public EnmPartnership Partnership { get; set; } // "Single" => Single; "Unmarried Couple" => Partnership; "Married Couple" => Married
        public int NumChildren { get; set; }
        public SubsequentOrdinaryTaxationDomicileCountryType DomicileCountry { get; set; }
        /// <summary>
        /// Each TaxPlaceDto carries its own ValidFrom date, so this list can hold several places
        /// over time.
        /// </summary>
        public List<TaxPlaceDto> ResidencePlaces { get; set; }
        public PersonDto PersonLeading { get; set; }
        public PersonDto PersonSecond { get; set; }
    }
}
