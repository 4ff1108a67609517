/*
 * Describes one property sale of a real estate tax payer: its sale date, a self-habitation flag,
 * domicile data and a taxable value. The constructor creates DomicileData and TaxableValue, so
 * both exist on a new object. TaxableValue in turn starts with an empty Investments list.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects {
     ///<summary>
     /// Business object class for RealestateSaleDomicile.
     ///</summary>
     [Serializable]
     public class RealestateSaleDomicile : IBusinessObject {
          public RealestateSaleDomicile()
          {
               DomicileData = new DomicileData();
               TaxableValue = new RealestateSaleTaxableValue();
          }

          [ExportableValuePrimaryKey]
          public int Id { get; set; }
          
          /// <summary>
          /// Foreign key to the owning tax payer; it is not exported.
          /// </summary>
          public int RealestateSaleTaxPayerId { get; set; }
          
          public int Sequence { get; set; }
          
          /// <summary>
          /// Not nullable, so a new object holds DateTime.MinValue until a value is set.
          /// </summary>
          [ExportableValue("saleDate")]
          public DateTime SaleDate { get; set; }
          
          [ExportableValue("isSelfHabitated")]
          public bool IsSelfHabitated { get; set; }

          [ExportableChildObject("domicileData", ExcelExportName = "domicile")]
          public DomicileData DomicileData { get; set; }

          [ExportableChildObject("taxableValue", ExcelExportName = "taxableValues")]
          public RealestateSaleTaxableValue TaxableValue { get; set; }
     }
}
