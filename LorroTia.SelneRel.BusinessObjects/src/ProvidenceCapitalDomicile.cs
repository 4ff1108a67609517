/*
 * Holds one domicile entry of a providence capital tax payer. It carries a year, separate payment
 * lists for the leading and second person, domicile data, tax-at-source settings, a taxable value
 * child, and nullable tariff, children and age figures. The constructor sets Year to the current
 * year and creates both payment lists empty, so callers can add payments without null checks.
 * DomicileData and TaxableValue start null. Tariff, TariffFederation, the children fields, the
 * ages, Sequence and the tax payer key carry no export attribute, so they get no export name.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for ProvidenceCapitalDomicile.
     ///</summary>
     [Serializable]
     public class ProvidenceCapitalDomicile : IBusinessObject 
     {
          public ProvidenceCapitalDomicile()
          {
               // Read from the local clock when the object is built; a later assignment or
               // deserialized value replaces it.
               Year = DateTime.Today.Year;
               PaymentsLeading = new Collection<ProvidenceCapitalPayment>();
               PaymentsSecond = new Collection<ProvidenceCapitalPayment>();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }

          [ExportableValue("year")]
          public int Year { get; set; }

          /// <summary>
          /// Both payment lists use the element name 'payment' and differ only in their list name
          /// and Excel name.
          /// </summary>
          [ExportableChildList("paymentsLeading","payment", ExcelExportName = "paymentLeading")]
          public Collection<ProvidenceCapitalPayment> PaymentsLeading { get; set; }

          [ExportableChildList("paymentsSecond", "payment", ExcelExportName = "paymentSecond")]
          public Collection<ProvidenceCapitalPayment> PaymentsSecond { get; set; }

          [ExportableChildObject("domicileData", ExcelExportName = "domicile")]
          public DomicileData DomicileData { get; set; }
          
          [ExportableValue("isTaxAtSource")]
          public bool TaxAtSource { get; set; }
          
          /// <summary>
          /// Nullable, so null means no canton was given; nothing in this class ties it to the
          /// TaxAtSource flag.
          /// </summary>
          [ExportableValue("taxAtSourceCanton")]
          public CantonType? TaxAtSourceCanton { get; set; }

          /// <summary>
          /// Foreign key back to the owning tax payer, which lists this object in its Domiciles
          /// collection.
          /// </summary>
          public int ProvidencecapitalTaxPayerId { get; set; }

          [ExportableChildObject("taxableValue",ExcelExportName="taxableValues")]
          public ProvidenceCapitalTaxableValue TaxableValue { get; set; }

          public TariffType? Tariff { get; set; }

          public TariffType? TariffFederation { get; set; }

          public int? ChildrenCount { get; set; }

          public ChildrenResponsibilityType? ChildrenResponsibility { get; set; }

          public int? AgeLeading { get; set; }

          public int? AgeSecond { get; set; }

          public int Sequence { get; set; }
     }
}
