/*
 * Groups the sale domiciles of one tax payer in a real estate sale variant, with a description, a
 * leading flag and assigned persons. The constructor creates Domiciles empty.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for RealestateSaleTaxPayer.
     ///</summary>
     [Serializable]
     public class RealestateSaleTaxPayer : IBusinessObject 
     {
          public RealestateSaleTaxPayer()
          {
               Domiciles = new Collection<RealestateSaleDomicile>();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }
          
          /// <summary>
          /// AssignedPersons, DenominationLeading and RealestateSaleVariantId carry no export
          /// attribute. Only a leading denomination is stored here.
          /// </summary>
          public AssignedPersonsType AssignedPersons { get; set; }
          
          public DenominationType? DenominationLeading { get; set; }

          [ExportableValue("description")]
          public string Description { get; set; }

          /// <summary>
          /// Exported as a flag, alongside the variant's own TaxPayerLeading and TaxPayerSecond
          /// properties.
          /// </summary>
          [ExportableValue("isLeading")]
          public bool IsLeading { get; set; }

          public int RealestateSaleVariantId { get; set; }

          [ExportableChildList("domiciles", "domicile")]
          public Collection<RealestateSaleDomicile> Domiciles { get; set; }
     
     }
}
