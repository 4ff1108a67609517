/*
 * Row shape for the SavingContribution table: one contribution entry attached to a
 * LobPlanDefinition.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("SavingContribution")]
    public class SavingContributionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// From is nullable, so an entry may have no starting value. The two part amounts below are
        /// required decimals.
        /// </summary>
        public int? From { get; set; }

        public bool IsSpecialRateAfterRegularRetirement { get; set; }

        public decimal MandatoryPart { get; set; }

        public decimal SupplementaryPart { get; set; }


        public int LobPlanDefinitionId { get; set; }

        public virtual LobPlanDefinitionEntity LobPlanDefinition { get; set; }
    }
}
