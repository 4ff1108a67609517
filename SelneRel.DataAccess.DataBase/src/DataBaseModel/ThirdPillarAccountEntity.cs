/*
 * Row shape for the ThirdPillarAccount table: one account under a ThirdPillarDetails record, the
 * same parent that ThirdPillarPolicyEntity points to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("ThirdPillarAccount")]
    public class ThirdPillarAccountEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public bool IsExisting { get; set; }

        /// <summary>
        /// This is a nullable Guid, so an account need not reference a product template.
        /// </summary>
        public Guid? ProductTemplateId { get; set; }

        /// <summary>
        /// Capital, contribution and interest rate are required and default to 0; only the two
        /// dates may be null.
        /// </summary>
        public decimal ExistingCapital { get; set; }

        public decimal AnnualContribution { get; set; }

        public DateTime? ReportingDate { get; set; }

        public decimal InterestRate { get; set; }

        public DateTime? LiquidationDate { get; set; }

        public bool IsPillar3a { get; set; }

        public string ProductDescription { get; set; }


        public int ThirdPillarDetailsId { get; set; }

        public virtual ThirdPillarDetailsEntity ThirdPillarDetails { get; set; }
    }
}
