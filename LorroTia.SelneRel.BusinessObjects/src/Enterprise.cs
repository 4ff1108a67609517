using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents a enterprise.
    /// </summary>
    [System.Serializable]
    public class Enterprise : IBusinessObject
    {
        /// <summary>
        /// Unique identification number of the enterprise.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Enterprise name.
        /// </summary>
        [ExportableValue("name")]
        public string Name { get; set; }

        /// <summary>
        /// Address of the enterprise.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Zip code of the enterprise.
        /// </summary>
        public int Zip { get; set; }

        /// <summary>
        /// Town of the enterprise.
        /// </summary>
        public string Town { get; set; }

        /// <summary>
        /// Phone number of the enterprise.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Fax number of the enterprise.
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// Website of the enterprise.
        /// </summary>
        public string Website { get; set; }

        /// <summary>
        /// Email of the enterprise.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Legel form.
        /// </summary>
        [ExportableValue("legalForm", ExportableEnumKey = "legalFormTypeCode")]
        public LegalFormType LegalForm { get; set; }
    }
}
