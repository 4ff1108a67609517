using System;
using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for real estate.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailRealEstate
    {
        /// <summary>
        /// Instantiates real estate detail.
        /// </summary>
        public IncomeDetailRealEstate()
        {
            // Both lump-sum flags start true, so a real estate created without these values uses
            // lump-sum expenses for canton and federal tax; the expense amounts then start at
            // zero.
            ExpensesCantonLumpsum = true;
            ExpensesFederalLumpsum = true;
        }

        /// <summary>
        /// Gets or sets the type of the real estate.
        /// </summary>
        public RealEstateType RealEstateType { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the construction year.
        /// </summary>
        public int ConstructionYear { get; set; }
        /// <summary>
        /// Gets or sets the value of the real estate.
        /// </summary>
        public decimal TaxablePropertyValue { get; set; }
        /// <summary>
        /// Gets or sets the value of the commercial property.
        /// </summary>
        public decimal CommercialPropertyValue { get; set; }
        /// <summary>
        /// Gets or sets the notional rental value canton.
        /// </summary>
        public decimal NotionalRentalValueCanton { get; set; }
        /// <summary>
        /// Gets or sets the notional rental value federal.
        /// </summary>
        public decimal NotionalRentalValueFederal { get; set; }
        /// <summary>
        /// Gets or sets the increase in property value.
        /// </summary>
        public decimal? IncreaseInPropertyValueGain { get; set; }
        /// <summary>
        /// Gets or sets the rental income.
        /// </summary>
        public decimal RentalIncome { get; set; }
        /// <summary>
        /// Gets or sets the mortgage.
        /// </summary>
        public decimal Mortgage { get; set; }
        /// <summary>
        /// Gets or sets the mortgage interests.
        /// </summary>
        public decimal MortgageInterests { get; set; }
        /// <summary>
        /// Gets or sets the expenses canton.
        /// </summary>
        public decimal ExpensesCanton { get; set; }
        /// <summary>
        /// Gets or sets true if the real estate is used for business.
        /// </summary>
        public bool IsBusiness { get; set; }
        /// <summary>
        /// Gets or sets the buy date.
        /// </summary>
        public DateTime? BuyDate { get; set; }
        /// <summary>
        /// Gets or sets the sell date.
        /// </summary>
        public DateTime? SellDate { get; set; }
        /// <summary>
        /// Gets or sets the expenses federal.
        /// </summary>
        public decimal ExpensesFederal { get; set; }
        /// <summary>
        /// Gets or sets if there are lumpsum expenses canton.
        /// </summary>
        public bool ExpensesCantonLumpsum { get; set; }
        /// <summary>
        /// Gets or sets if there are lumpsum expenses federal.
        /// </summary>
        public bool ExpensesFederalLumpsum { get; set; }
        /// <summary>
        /// Gets or sets the ground rent.
        /// </summary>
        public decimal GroundRent { get; set; }
        /// <summary>
        /// Gets or sets the share of the property occupied by the owner.
        /// </summary>
        public decimal? ShareOfPropertyOccupiedByOwner { get; set; }
    }
}
