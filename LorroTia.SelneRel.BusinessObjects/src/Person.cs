using System;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// a person
    /// </summary>
    [Serializable]
    public class Person : IBusinessObject
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>
        /// The Id.
        /// </value>
        [ExportableValue("id")]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Id of the family, which this person belongs to.
        /// </summary>
        /// <value>
        /// The Id of the family.
        /// </value>
        public int FamilyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is the leading person within the family.
        /// </summary>
        [ExportableValue("isLeadingPerson")]
        public bool LeadingPerson { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>
        /// The first name.
        /// </value>
        [ExportableValue("firstName")]
        [ObjectDumpIgnore]
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>
        /// The last name.
        /// </value>
        [ExportableValue("lastName")]
        [ObjectDumpIgnore]
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        /// <value>
        /// The date of birth.
        /// </value>
        [ExportableValue("dateOfBirth")]
        [ObjectDumpIgnore]
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        /// <value>
        /// The gender.
        /// </value>
        [ExportableValue("gender", ExportableEnumKey = "genderTypeCode")]
        public GenderType? Gender { get; set; }

        /// <summary>
        /// Gets or sets the civil state.
        /// </summary>
        /// <value>
        /// The civil state.
        /// </value>
        [ExportableValue("civilState", ExportableEnumKey = "civilStateTypeCode")]
        public CivilStateType? CivilState { get; set; }

        /// <summary>
        /// Gets or sets the denomination.
        /// </summary>
        /// <value>
        /// The denomination.
        /// </value>
        [ExportableValue("denomination", ExportableEnumKey = "denominationTypeCode")]
        public DenominationType? Denomination { get; set; }

        /// <summary>
        /// Gets or sets the employer.
        /// </summary>
        /// <value>
        /// The employer.
        /// </value>
        [ExportableValue("employer")]
        [ObjectDumpIgnore]
        public string Employer { get; set; }

        /// <summary>
        /// Gets or sets the employer city.
        /// </summary>
        /// <value>
        /// The employer city.
        /// </value>
        [ExportableValue("employerCity")]
        [ObjectDumpIgnore]
        public string EmployerCity { get; set; }

        /// <summary>
        /// Gets or sets the employer zip.
        /// </summary>
        /// <value>
        /// The employer zip.
        /// </value>
        [ExportableValue("employerZip")]
        [ObjectDumpIgnore]
        public short? EmployerZip { get; set; }

        /// <summary>
        /// Gets or sets the street.
        /// </summary>
        /// <value>
        /// The street.
        /// </value>
        [ExportableValue("street")]
        [ObjectDumpIgnore]
        public string Street { get; set; }

        /// <summary>
        /// Gets or sets the zip.
        /// </summary>
        /// <value>
        /// The zip.
        /// </value>
        [ExportableValue("zip")]
        [ObjectDumpIgnore]
        public short? Zip { get; set; }

        /// <summary>
        /// Gets or sets the city.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        [ExportableValue("city")]
        [ObjectDumpIgnore]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the phone private.
        /// </summary>
        /// <value>
        /// The phone private.
        /// </value>
        [ExportableValue("phonePrivate")]
        [ObjectDumpIgnore]
        public string PhonePrivate { get; set; }

        /// <summary>
        /// Gets or sets the phone business.
        /// </summary>
        /// <value>
        /// The phone business.
        /// </value>
        [ExportableValue("phoneBusiness")]
        [ObjectDumpIgnore]
        public string PhoneBusiness { get; set; }

        /// <summary>
        /// Gets or sets the fax private.
        /// </summary>
        /// <value>
        /// The fax private.
        /// </value>
        [ExportableValue("faxPrivate")]
        [ObjectDumpIgnore]
        public string FaxPrivate { get; set; }

        /// <summary>
        /// Gets or sets the fax business.
        /// </summary>
        /// <value>
        /// The fax business.
        /// </value>
        [ExportableValue("faxBusiness")]
        [ObjectDumpIgnore]
        public string FaxBusiness { get; set; }

        /// <summary>
        /// Gets or sets the phone mobile.
        /// </summary>
        /// <value>
        /// The phone mobile.
        /// </value>
        [ExportableValue("phoneMobile")]
        [ObjectDumpIgnore]
        public string PhoneMobile { get; set; }

        /// <summary>
        /// Gets or sets the oasi number.
        /// </summary>
        /// <value>
        /// The oasi number.
        /// </value>
        [ExportableValue("oasiNumber")]
        [ObjectDumpIgnore]
        public string OasiNumber { get; set; }

        /// <summary>
        /// Gets or sets the year of first time property purchase.
        /// </summary>
        /// <value>
        /// The year of first time property purchase.
        /// </value>
        [ExportableValue("yearOfFirstTimePurchase")]
        public int? YearOfFirstTimePropertyPurchase { get; set; }
        #endregion
    }
}
