/*
 * Maps the AssetRealEstate table: one property held as an asset, with its commercial value, annual
 * rental income and expenses, an int Liquidation value and an optional sell date, linked to its
 * owning assets detail through the required AssetsDetailId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("AssetRealEstate")]
    public class AssetRealEstateEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }
        public decimal CommercialPropertyValue { get; set; }
        /// <summary>
        /// These numeric columns are non-nullable and default to 0 when unset; SellDate is the only
        /// optional value.
        /// </summary>
        public int Liquidation { get; set; }
        public decimal AnnualRentalIncome { get; set; }
        public decimal AnnualExpenses { get; set; }
        public DateTime? SellDate { get; set; }

        #endregion

        #region References The Class Is Referenced From

        public int AssetsDetailId { get; set; }

        public virtual AssetsDetailEntity AssetsDetail { get; set; }

        #endregion
    }
}
