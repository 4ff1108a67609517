/*
 * Holds eight nullable decimals: Ratedef and Taxable amounts, each split by canton and federal
 * level and by leading and second person, linked to its domicile by ProvidencecapitalDomicileId.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for ProvidenceCapitalTaxableValue.
     ///</summary>
     [Serializable]
     public class ProvidenceCapitalTaxableValue : IBusinessObject 
     {
          /// <summary>
          /// No member here carries an export attribute, not even Id, unlike the other providence
          /// capital classes.
          /// </summary>
          public int Id { get; set; }

          public decimal? RatedefCantonLeading { get; set; }

          public decimal? RatedefCantonSecond { get; set; }

          public decimal? RatedefFederalLeading { get; set; }

          public decimal? RatedefFederalSecond { get; set; }

          public decimal? TaxableCantonLeading { get; set; }

          public decimal? TaxableCantonSecond { get; set; }

          public decimal? TaxableFederalLeading { get; set; }

          public decimal? TaxableFederalSecond { get; set; }

          public int ProvidencecapitalDomicileId { get; set; }
     }
}
