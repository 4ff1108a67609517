/*
 * Records one investment in a sold property as an optional date and an amount, linked to its
 * taxable value by RealestateSaleTaxableValueId.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
     ///<summary>
     /// Business object class for RealestateInvestment.
     ///</summary>
     [Serializable]
     public class RealestateInvestment : IBusinessObject 
     {
          [ExportableValuePrimaryKey]
          public int Id { get; set; }

          /// <summary>
          /// Date is nullable but Amount is not, so every investment has an amount, which is 0 when
          /// unset.
          /// </summary>
          [ExportableValue("date")]
          public DateTime? Date { get; set; }
          
          [ExportableValue("amount")]
          public Decimal Amount { get; set; }

          public int RealestateSaleTaxableValueId { get; set; }
     }
}
