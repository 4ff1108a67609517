/*
 * Holds one real estate entry of an income detail as plain settable properties, some of which
 * carry an export key through ExportableValue. The constructor turns on both lump-sum expense
 * flags, so a new entry starts in lump-sum mode for canton and federal until a caller clears them.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDetailRealEstate : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Both flags are set here because a bool defaults to false. Without these two lines, every
        /// new entry would start with both flags off.
        /// </summary>
        public IncomeDetailRealEstate()
        {
            ExpensesCantonLumpsum = true;
            ExpensesFederalLumpsum = true;
        }
        [ExportableValue("realEstateType", ExportableEnumKey = "realEstateTypeCode")]
        public RealEstateType RealEstateType { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        [ExportableValue("constructionYear")]
        public int ConstructionYear { get; set; }
        /// <summary>
        /// TaxablePropertyValue, the two notional rental values, the value gain, ground rent,
        /// mortgage, both expense amounts and both share values have no export attribute. The
        /// properties exported around them do.
        /// </summary>
        public decimal TaxablePropertyValue { get; set; }
        [ExportableValue("commercialPropertyValue")]
        public decimal CommercialPropertyValue { get; set; }
        public decimal NotionalRentalValueCanton { get; set; }
        public decimal NotionalRentalValueFederal { get; set; }
        public Nullable<decimal> IncreaseInPropertyValueGain { get; set; }
        [ExportableValue("rentalIncome")]
        public decimal RentalIncome { get; set; }
        public decimal GroundRent { get; set; }
        public decimal Mortgage { get; set; }
        [ExportableValue("mortgageInterests")]
        public decimal MortgageInterests { get; set; }
        public decimal ExpensesCanton { get; set; }
        [ExportableValue("isBusiness")]
        public bool IsBusiness { get; set; }
        [ExportableValue("buyDate")]
        public Nullable<System.DateTime> BuyDate { get; set; }
        [ExportableValue("sellDate")]
        public Nullable<System.DateTime> SellDate { get; set; }
        public decimal ExpensesFederal { get; set; }
        [ExportableValue("expensesCantonLumpsum")]
        public bool ExpensesCantonLumpsum { get; set; }
        [ExportableValue("expensesFederalLumpsum")]
        public bool ExpensesFederalLumpsum { get; set; }
        public Nullable<decimal> ShareOfPropertyOccupiedByOwner { get; set; }
        public Nullable<decimal> ShareOfPropertyPerson1 { get; set; }
    }
}
