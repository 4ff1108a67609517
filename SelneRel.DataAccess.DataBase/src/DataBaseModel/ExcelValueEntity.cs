using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// One value of an Excel scenario, kept as text with its data type.
    /// </summary>
    [Table("ExcelValues")]
    public class ExcelValueEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Scope { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string ValueDataType { get; set; }
        public int? RowIndex { get; set; }
        public int? ColumnIndex { get; set; }
        public int ExcelScenarioId { get; set; }
        public virtual ExcelScenarioEntity ExcelScenario { get; set; }
    }
}
