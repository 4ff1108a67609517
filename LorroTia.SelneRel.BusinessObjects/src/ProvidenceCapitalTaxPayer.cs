/*
 * Groups the domiciles of one tax payer in a providence capital variant, together with a
 * description and gender and denomination values for the leading and second person. The
 * constructor creates Domiciles empty, so it is not null on a new object unless a caller assigns
 * null. Only Id, Domiciles and Description carry export attributes.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for ProvidenceCapitalTaxPayer.
     ///</summary>
     [Serializable]
     public class ProvidenceCapitalTaxPayer : IBusinessObject 
     {
          public ProvidenceCapitalTaxPayer()
          {
               Domiciles = new Collection<ProvidenceCapitalDomicile>();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }
          
          /// <summary>
          /// Foreign key to the owning variant, which holds this object as TaxPayerLeading or
          /// TaxPayerSecond.
          /// </summary>
          public int ProvidencecapitalVariantId { get; set; }

          [ExportableChildList("domiciles","domicile")]
          public Collection<ProvidenceCapitalDomicile> Domiciles { get;  set; }

          [ExportableValue("description")]
          public string Description { get; set; }
          
          public AssignedPersonsType AssignedPersons { get; set; }
          
          /// <summary>
          /// The gender and denomination fields are nullable, so a value may be absent for either
          /// person.
          /// </summary>
          public GenderType? GenderLeading { get; set; }
          
          public GenderType? GenderSecond { get; set; }
          
          public DenominationType? DenominationLeading { get; set; }
          
          public DenominationType? DenominationSecond { get; set; }
     }
}
