using System;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// A taxpayer of the family in the import file.
    /// </summary>
    [DataModelClass]
    public class Person
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public GenderType? Gender { get; set; }
        public CivilStateType? CivilState { get; set; }
        public DenominationType? Denomination { get; set; }
        public string Employer { get; set; }
        public string EmployerCity { get; set; }
        public short? EmployerZip { get; set; }
        public string Street { get; set; }
        public short? Zip { get; set; }
        public string City { get; set; }
        public string PhonePrivate { get; set; }
        public string PhoneBusiness { get; set; }
        public string FaxPrivate { get; set; }
        public string FaxBusiness { get; set; }
        public string PhoneMobile { get; set; }
        public string OasiNumber { get; set; }
        /// <summary>
        /// Gets or sets the person's address: its municipality and the municipality's FSO number (written by
        /// the barcode import's VaudTax retriever).
        /// </summary>
        public DomicileData Address { get; set; } = new DomicileData();
    }
}
