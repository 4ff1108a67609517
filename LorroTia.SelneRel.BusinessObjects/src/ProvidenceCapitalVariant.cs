/*
 * Sits at the top of the providence capital tree. A variant belongs to a dossier, has an optional
 * family, and has up to two tax payers; each tax payer holds domiciles, and each domicile holds
 * payments and a taxable value. The two tax payers share the Excel name 'taxpayer' and are told
 * apart by the export suffixes _1 and _2.
 */
using System;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     [Serializable]
     public class ProvidenceCapitalVariant : IBusinessObject
     {
          public PartnershipType? Partnership { get; set; }

          /// <summary>
          /// Marked ObjectDumpIgnore from the logging namespace, so object dumps skip the family;
          /// FamilyId keeps the link.
          /// </summary>
          [ObjectDumpIgnore]
          [ExportableChildObject("family")]
          public Family Family { get; set; }

          public int? FamilyId { get; set; }

          [ExportableValue("description")]
          public string Description { get; set; }

          public int DossierId { get; set; }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }

          /// <summary>
          /// There is no constructor, so both tax payers start null, unlike RealestateSaleVariant,
          /// which creates its leading tax payer.
          /// </summary>
          [ExportableChildObject("taxpayerLeading",ExportSuffix = "_1", ExcelExportName = "taxpayer")]
          public ProvidenceCapitalTaxPayer TaxPayerLeading { get; set; }

          [ExportableChildObject("taxpayerSecond",ExportSuffix = "_2", ExcelExportName = "taxpayer")]
          public ProvidenceCapitalTaxPayer TaxPayerSecond { get; set; }
          
          public int Sequence { get; set; }

     
     }
}
