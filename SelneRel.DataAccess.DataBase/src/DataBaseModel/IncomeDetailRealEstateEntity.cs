/*
 * Persists one real-estate item of an IncomeDetailEntity in the IncomeDetailRealEstates table,
 * including property values, rents, mortgage figures and canton and federal expense amounts. The
 * dates and the gain and share columns are nullable. All other columns default to zero or false
 * when unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailRealEstates")]
    public class IncomeDetailRealEstateEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public DateTime? BuyDate { get; set; }

        public decimal CommercialPropertyValue { get; set; }

        /// <summary>
        /// ConstructionYear is a non-nullable int, so an unknown year is stored as 0 rather than
        /// null.
        /// </summary>
        public int ConstructionYear { get; set; }

        public string Description { get; set; }

        public decimal ExpensesCanton { get; set; }

        /// <summary>
        /// Each lump-sum flag sits beside its expense amount, with one pair for the canton level
        /// and one for the federal level. The two pairs are stored independently of each other.
        /// </summary>
        public bool ExpensesCantonLumpsum { get; set; }

        public decimal ExpensesFederal { get; set; }

        public bool ExpensesFederalLumpsum { get; set; }

        public bool IsBusiness { get; set; }

        public decimal GroundRent { get; set; }

        public decimal Mortgage { get; set; }

        public decimal MortgageInterests { get; set; }

        public decimal NotionalRentalValueCanton { get; set; }

        public decimal NotionalRentalValueFederal { get; set; }

        public int RealEstateTypeValue { get; set; }

        public decimal RentalIncome { get; set; }

        public DateTime? SellDate { get; set; }

        public decimal TaxablePropertyValue { get; set; }

        public decimal? IncreaseInPropertyValueGain { get; set; }

        public decimal? ShareOfPropertyOccupiedByOwner { get; set; }

        public decimal? ShareOfPropertyPerson1 { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
