/*
 * Stores one business line of an IncomeDetailEntity in the IncomeDetailBusinesses table.
 * Non-nullable decimals such as Profit and Assets read back as zero when never set, while the
 * nullable dates and balances keep null apart from zero.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailBusinesses")]
    public class IncomeDetailBusinessEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal Assets { get; set; }

        public string Description { get; set; }

        public DateTime? EndDate { get; set; }

        public bool IsLeading { get; set; }

        public bool IsMain { get; set; }

        public decimal OutsideCapital { get; set; }

        public decimal Profit { get; set; }

        public DateTime? StartDate { get; set; }

        public bool HasLob { get; set; }

        /// <summary>
        /// BusinessType is an enum, which Entity Framework stores as its integer value by default,
        /// so renumbering or reordering the enum members changes how existing rows read back.
        /// </summary>
        public LorroTia.SelneRel.BusinessObjects.BusinessType BusinessType { get; set; }

        public decimal? RateOfReturnOnEquity { get; set; }

        public decimal InterestsOnDebts { get; set; }

        public decimal? OpeningBalance { get; set; }

        public decimal? LiquidationBalance { get; set; }

        public decimal? OutsideCapitalLiquidation { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
