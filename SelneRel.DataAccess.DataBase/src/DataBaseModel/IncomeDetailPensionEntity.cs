/*
 * Holds the pension amounts of one IncomeDetailEntity in the IncomeDetailPensions table, with each
 * kind of pension stored twice, as a Leading and a Second column. All amounts are non-nullable
 * decimals, so an unset amount is stored as zero, and IncomeDetailId links the row to its
 * IncomeDetail navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDetailPensions")]
    public class IncomeDetailPensionEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public decimal LifeAnnuitiesLeading { get; set; }

        public decimal LifeAnnuitiesSecond { get; set; }

        public decimal LobPension80Leading { get; set; }

        public decimal LobPension80Second { get; set; }

        public decimal LobPensionLeading { get; set; }

        public decimal LobPensionSecond { get; set; }

        public decimal OasiPensionLeading { get; set; }

        public decimal OasiPensionSecond { get; set; }

        public decimal OtherPensionLeading { get; set; }

        public decimal OtherPensionSecond { get; set; }

        public int IncomeDetailId { get; set; }

        public virtual IncomeDetailEntity IncomeDetail { get; set; }
    }
}
