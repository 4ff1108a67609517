using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    /// <summary>
    /// Asset repartition settings of an income tax payer.
    /// </summary>
    [Table("IncomeTaxPayerRepartitionAssets")]
    public class IncomeTaxPayerRepartitionAssetsEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        /// <summary>
        /// This uses the CantonType enum directly rather than an int column; Entity Framework
        /// stores its number, so renumbering CantonType changes saved rows.
        /// </summary>
        public CantonType PerspectiveOfCanton { get; set; }
        public int IncomeTaxPayerId { get; set; }
        public virtual IncomeTaxPayerEntity IncomeTaxPayer { get; set; }
    }
}
