using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// An age group with its rate in a Lob calculator plan definition.
    /// </summary>
    [Table("LobCalculatorAgeGroups")]
    public class LobCalculatorAgeGroupEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public decimal Rate { get; set; }
        public int? StartAge { get; set; }
        public int LobCalculatorPlanDefinitionId { get; set; }
        public virtual LobCalculatorPlanDefinitionEntity LobCalculatorPlanDefinition { get; set; }
    }
}
