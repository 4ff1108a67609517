/*
 * Row shape for the RealestateSaleDomicileDatas table: location data for one real-estate sale
 * domicile, linked through RealestateSaleDomicileId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SelneRel.DataAccess.DataBase;

namespace SelneRel.DataAccess.DataBase.DataBaseModel
{
    [Table("RealestateSaleDomicileDatas")]
    public class RealestateSaleDomicileDataEntity : IEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Only the country value is nullable. Canton and zip code are required ints and default to
        /// 0 when not set.
        /// </summary>
        public int? CountryTypeValue { get; set; }

        public int Canton { get; set; }

        public string Municipality { get; set; }

        public int ZipCode { get; set; }

        public string City { get; set; }

        public string ParishLeading { get; set; }

        public string ParishSecond { get; set; }


        public int RealestateSaleDomicileId { get; set; }

        public virtual RealestateSaleDomicileEntity RealestateSaleDomicile { get; set; }
    }
}
