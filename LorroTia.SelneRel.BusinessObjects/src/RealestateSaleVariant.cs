/*
 * Sits at the top of the real estate sale tree. A variant belongs to a dossier and has an optional
 * family, a partnership type, a legal body flag, a transfer tax payer type and up to two tax
 * payers. Each tax payer holds sale domiciles, and each domicile holds a taxable value with
 * investments. The constructor creates only TaxPayerLeading, so TaxPayerSecond stays null until
 * assigned.
 */
using System;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     [Serializable]
     public class RealestateSaleVariant : IBusinessObject
     {
          public RealestateSaleVariant()
          {
               TaxPayerLeading = new RealestateSaleTaxPayer();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }
          
          /// <summary>
          /// ObjectDumpIgnore keeps the family out of object dumps; FamilyId still holds the link.
          /// </summary>
          [ObjectDumpIgnore]
          [ExportableChildObject("family")]
          public Family Family { get; set; }

          [ExportableValue("description")]
          public string Description { get; set; }
          
          public int DossierId { get; set; }
          
          public RealEstatePartnershipType? RealEstatePartnership { get; set; }

          /// <summary>
          /// Both tax payers share the Excel name 'taxpayer' and are distinguished by the suffixes
          /// _1 and _2.
          /// </summary>
          [ExportableChildObject("taxpayerLeading",ExportSuffix = "_1", ExcelExportName = "taxpayer")]
          public RealestateSaleTaxPayer TaxPayerLeading { get; set; }
          
          [ExportableChildObject("taxpayerSecond",ExportSuffix = "_2", ExcelExportName = "taxpayer")]
          public RealestateSaleTaxPayer TaxPayerSecond { get; set; }

          [ExportableValue("isLegalBody")]
          public bool IsLegalBody { get; set; }
          
          public int Sequence { get; set; }

          public int? FamilyId { get; set; }
          
          /// <summary>
          /// Not nullable, so it holds the enum's zero value until set.
          /// </summary>
          [ExportableValue("transferTaxpayerType", ExportableEnumKey = "tranferType")]
          public RealestateTransferTaxPayerType RealestateTransferTaxPayerType { get; set; }
     
     }
}
