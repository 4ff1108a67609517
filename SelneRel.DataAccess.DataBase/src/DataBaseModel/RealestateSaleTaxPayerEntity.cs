/*
 * Row shape for the RealestateSaleTaxPayers table: a taxpayer entry that belongs to one
 * real-estate sale variant.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("RealestateSaleTaxPayers")]
    public class RealestateSaleTaxPayerEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public int AssignedPersons { get; set; }

        /// <summary>
        /// Both denomination codes are nullable ints, so either one can be left null independently
        /// of the other.
        /// </summary>
        public int? DenominationLeading { get; set; }

        public int? DenominationSecond { get; set; }

        public bool IsLeading { get; set; }


        public int RealestateSaleVariantId { get; set; }

        public virtual RealestateSaleVariantEntity RealestateSaleVariant { get; set; }
    }
}
