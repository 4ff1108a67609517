/*
 * Stores the taxable, rate-defining and privileged amounts for one domicile, linked by
 * IncomeDomicileId, with canton, federation and assets variants. Every decimal except the two
 * difference amounts is nullable, so an absent value stays null instead of 0. Besides the primary
 * key, those two difference amounts are the only exported values.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeTaxableValue : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int IncomeDomicileId { get; set; }
        public Nullable<decimal> TaxableIncomeCanton { get; set; }
        public Nullable<decimal> TaxableIncomeFederation { get; set; }
        public Nullable<decimal> TaxableAssets { get; set; }
        public Nullable<decimal> RatedefAssets { get; set; }
        public Nullable<decimal> RatedefIncomeCanton { get; set; }
        public Nullable<decimal> RatedefIncomeFederation { get; set; }
        public Nullable<decimal> PrivilegedIncomeCanton { get; set; }
        public Nullable<decimal> PrivilegedIncomeFederation { get; set; }
        public Nullable<decimal> PrivilegedAssets { get; set; }
        /// <summary>
        /// The difference amounts start at 0 on a new object, while the nullable fields around them
        /// start as null. A 0 here can therefore mean either an entered zero or nothing entered.
        /// </summary>
        [ExportableValue("diffAmountIncome")]
        public decimal DiffAmountIncome { get; set; }
        [ExportableValue("diffAmountAssets")]
        public decimal DiffAmountAssets { get; set; }
        public Nullable<decimal> InvestmentIncome { get; set; }
        public Nullable<decimal> TotalSocialDeductions { get; set; }
        public Nullable<decimal> NetIncome { get; set; }
        public Nullable<decimal> NetIncomeDeducted { get; set; }
        public Nullable<decimal> RebateGe { get; set; }
        public Nullable<decimal> MovablePropertyIncome { get; set; }
        public Nullable<decimal> SecondIncome { get; set; }
        public Nullable<decimal> PrivilegedDividend { get; set; }
    }
}
