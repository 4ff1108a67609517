/*
 * Stores one providence capital payment, with its amount and flags, linked to its domicile by
 * ProvidencecapitalDomicileId.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for ProvidenceCapitalPayment.
     ///</summary>
     [Serializable]
     public class ProvidenceCapitalPayment : IBusinessObject 
     {
          [ExportableValuePrimaryKey]
          public int Id { get; set; }

          /// <summary>
          /// The only payment field without an export attribute, so it gets no export name.
          /// </summary>
          public ProvidenceCapitalType ProvidencecapitalType { get; set; }
          
          [ExportableValue("amount")]
          public decimal Amount { get; set; }

          [ExportableValue("onlyRatedefining")]
          public bool OnlyRatedefining { get; set; }

          [ExportableValue("forLeading")]
          public bool ForLeading { get; set; }

          /// <summary>
          /// Unlike the domicile's key to its tax payer, this foreign key is exported.
          /// </summary>
          [ExportableValue("providencecapitalDomicileId")]
          public int ProvidencecapitalDomicileId { get; set; }
     }
}
