using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Base class for data of a domicile.
    /// </summary>
    [System.Serializable]
    public class DomicileData : IBusinessObject
    {
        /// <summary>
        /// Unique identification number of the <see cref="DomicileData"/>.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Unique identification number of the domicile.
        /// </summary>
        public int DomicileId { get; set; }

        /// <summary>
        /// Country.
        /// </summary>
        [ExportableValue("country", ExportableEnumKey = "countryTypeCode")]
        public CountryType? Country { get; set; }

        /// <summary>
        /// Canton.
        /// </summary>
        [ExportableValue("canton", ExportableEnumKey = "cantonTypeCode")]
        public CantonType Canton { get; set; }

        /// <summary>
        /// Municipality.
        /// </summary>
        [ExportableValue("municipality")]
        public string Municipality { get; set; }

        /// <summary>
        /// Zip code.
        /// </summary>
        [ExportableValue("zip")]
        public int ZipCode { get; set; }

        /// <summary>
        /// City.
        /// </summary>
        [ExportableValue("city")]
        public string City { get; set; }

        /// <summary>
        /// Parish.
        /// </summary>
        [ExportableValue("parishLeading")]
        public string ParishLeading { get; set; }

        /// <summary>
        /// Parish.
        /// </summary>
        [ExportableValue("parishSecond")]
        public string ParishSecond { get; set; }
    }
}
