/*
 * Maps the AssetMiscellaneous table. A row holds a free-text description plus optional capital and
 * pension amounts for disability and for death, each split into accident and illness, and for
 * retirement. Each pension amount has its own from/until date pair. Every row belongs to one
 * assets detail through the required AssetsDetailId, which is exposed as a virtual navigation
 * property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("AssetMiscellaneous")]
    public class AssetMiscellaneousEntity : IEntity
    {
        #region Properties

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }
        /// <summary>
        /// Property names are used as column names by EF convention, so renaming a property changes
        /// the column it expects.
        /// </summary>
        public decimal? DisablilityCapitalAccident { get; set; }
        public decimal? DisablilityPensionAccident { get; set; }
        /// <summary>
        /// The from/until dates are nullable and kept per benefit, so each pension carries its own
        /// period and either end may be NULL.
        /// </summary>
        public DateTime? DisablilityPensionFromDateAccident { get; set; }
        public DateTime? DisablilityPensionUntilDateAccident { get; set; }
        public decimal? DisablilityCapitaIllness { get; set; }
        public decimal? DisablilityPensionIllness { get; set; }
        public DateTime? DisablilityPensionFromDateIllness { get; set; }
        public DateTime? DisablilityPensionUntilDateIllness { get; set; }
        public decimal? DeathCapitalAccident { get; set; }
        public decimal? DeathPensionAccident { get; set; }
        public DateTime? DeathPensionFromDateAccident { get; set; }
        public DateTime? DeathPensionUntilDateAccident { get; set; }
        public decimal? DeathCapitalIllness { get; set; }
        public decimal? DeathPensionIllness { get; set; }
        public DateTime? DeathPensionFromDateIllness { get; set; }
        public DateTime? DeathPensionUntilDateIllness { get; set; }
        public decimal? RetirementCapital { get; set; }
        public decimal? RetirementPension { get; set; }
        public DateTime? RetirementPensionFromDate { get; set; }
        public DateTime? RetirementPensionUntilDate { get; set; }
        /// <summary>
        /// Unlike the nullable amounts above, this is a plain bool: it is always stored as true or
        /// false and defaults to false.
        /// </summary>
        public bool RetirementBenefitsAvailableInCaseOfDisability { get; set; }

        #endregion

        #region References The Class Is Referenced From

        public int AssetsDetailId { get; set; }

        public virtual AssetsDetailEntity AssetsDetail { get; set; }

        #endregion
    }
}
