/*
 * Maps the AssetSecurity table: a security holding with its existing capital, annual contribution,
 * interest rate, an int Liquidation value and optional reporting and liquidation dates, linked to
 * its owning assets detail through the required AssetsDetailId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("AssetSecurity")]
    public class AssetSecurityEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }
        public DateTime? ReportingDate { get; set; }
        /// <summary>
        /// The amounts and the rate are non-nullable decimals, so an unset value is stored as 0
        /// rather than NULL.
        /// </summary>
        public decimal ExistingCapital { get; set; }
        public int Liquidation { get; set; }
        public decimal AnnualContributionWithoutRisk { get; set; }
        public decimal InterestRate { get; set; }
        public DateTime? LiquidationDate { get; set; }

        #endregion

        #region References The Class Is Referenced From

        public int AssetsDetailId { get; set; }

        public virtual AssetsDetailEntity AssetsDetail { get; set; }

        #endregion
    }
}
