/*
 * Maps one row of calculator input data to the LobCalculatorDatas table and ties it to its parent
 * calculator row through LobCalculatorId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("LobCalculatorDatas")]
    public class LobCalculatorDataEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public bool IsLeading { get; set; }
        public decimal GrossSalary { get; set; }
        public int RetirementAge { get; set; }
        /// <summary>
        /// The only nullable field, so a row can be saved without a reference date.
        /// </summary>
        public DateTime? CapitalReferenceDate { get; set; }
        public decimal CapitalAmountLob { get; set; }
        public decimal CapitalAmountAbove { get; set; }
        public int LobCalculatorId { get; set; }
        public virtual LobCalculatorEntity LobCalculator { get; set; }
    }
}
