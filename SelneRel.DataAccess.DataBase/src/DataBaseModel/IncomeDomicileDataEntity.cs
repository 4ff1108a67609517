/*
 * Stores the location of one IncomeDomicileEntity in the IncomeDomicileDatas table: country and
 * canton codes, municipality, zip code, city and two parish names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("IncomeDomicileDatas")]
    public class IncomeDomicileDataEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// CountryTypeValue is nullable while CantonTypeValue is not, so an unset canton is stored
        /// as 0 rather than null.
        /// </summary>
        public int? CountryTypeValue { get; set; }

        public int CantonTypeValue { get; set; }

        public string Municipality { get; set; }

        public int ZipCode { get; set; }

        public string City { get; set; }

        public string ParishLeading { get; set; }

        public string ParisSecond { get; set; }

        public int IncomeDomicileId { get; set; }

        public virtual IncomeDomicileEntity IncomeDomicile { get; set; }
    }
}
