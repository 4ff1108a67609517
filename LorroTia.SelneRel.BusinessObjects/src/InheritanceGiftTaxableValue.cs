/*
 * Holds the amounts of one inheritance or gift domicile: inherited amount, allowance, taxable and
 * rate-defining values and net amount after taxes, all nullable so that unset values stay null.
 * Besides the key, only the domicile link and the flag for whether the donator pays the taxes are
 * exported.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class InheritanceGiftTaxableValue : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        [ExportableValue("inheritanceGiftDomicileId")]
        public int InheritanceGiftDomicileId { get; set; }
        public Nullable<decimal> InheritedAmount { get; set; }
        public Nullable<decimal> Allowance { get; set; }
        public Nullable<decimal> TaxableValue { get; set; }
        public Nullable<decimal> RatedefiningValue { get; set; }
        [ExportableValue("donatorPaysTaxes")]
        public bool DonatorPaysTaxes { get; set; }
        public Nullable<decimal> NetAmountAfterTaxes { get; set; }
    }
}
