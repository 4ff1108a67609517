// Types of the eCH-0119 (version 3) tax return, and of the eCH base standards it uses, that the
// generated classes of this folder refer to: the message root, and the types this folder lacks
// taken from the same schema as generated into Logic.DataStructure.eCH._0119_3.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
// diseaseAndAccidentExpensesType, furtherEducationCostType and jobExpensesFormType repeat 0119_3's, whose
// taxAmountType, partnerAmountType and jobExpensesType would meet this folder's own in one message; ItemChoiceType
// stays because the serializer matches its values to elements of the enum's namespace (2013_2's is eCH-0044/1);
// the others are of this version's namespaces, in which the serializer reads their elements.
namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3
{
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using concernedPersonType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.concernedPersonType;
    using headerTypeSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.headerTypeSource;
    using insurance100TypePartner1Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner1Insurance;
    using insurance100TypePartner2Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner2Insurance;
    using maritalDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.maritalDataType;
    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
    using paymentTypePaymentReason = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.paymentTypePaymentReason;
    using separationDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.separationDataType;
    using swissMunicipalityType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.swissMunicipalityType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// The root of an eCH-0119 (version 3) tax return: its header and content.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    [XmlRoot(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3", IsNullable = false)]
    public class message
    {
        public headerType header { get; set; }

        public contentType content { get; set; }

        [XmlAttribute]
        public string minorVersion { get; set; }
    }

    /// <summary>
    /// A postal address (eCH-0010): the person or organisation and where it lives.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressType
    {
        public postalAddressType postalAddress { get; set; }
    }

    /// <summary>
    /// Canton-specific content of an element: kept as raw XML and read by the canton's mapper.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class cantonExtensionType
    {
        [XmlAnyElement]
        public System.Xml.XmlElement Any { get; set; }
    }

    /// <summary>
    /// A date of which only the year, or the year and month, may be known (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class datePartiallyKnownType
    {
        [XmlElement("yearMonthDay", typeof(System.DateTime), DataType = "date")]
        [XmlElement("yearMonth", typeof(string), DataType = "gYearMonth")]
        [XmlElement("year", typeof(string), DataType = "gYear")]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class diseaseAndAccidentExpensesType {
        
        private concernedPersonType[] concernedPersonField;
        
        private taxAmountType calculationTotalAmountExpensesField;
        
        private taxAmountType calculationPercentageShareField;
        
        private taxAmountType calculationDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string expenseFranchiseField;
        
        private string expenseDoctorField;
        
        private string expenseDentistField;
        
        private string expenseNursingStaffField;
        
        private string expenseHospitalField;
        
        private string expenseTherapyField;
        
        private string expenseFreeTextField;
        
        private string expenseFreeTextAmountField;
        
        private string expenseTotalAmount1Field;
        
        private string allowanceInsuranceField;
        
        private string allowanceCostOfLivingField;
        
        private string allowanceFreeTextField;
        
        private string allowanceFreeTextAmountField;
        
        private string allowanceTotalAmount1Field;
        
        private string expenseTotalAmount2Field;
        
        private string allowanceTotalAmount2Field;
        
        private string totalAmountExpensesField;
        
        private string totalAmountExpensesFlatrateField;
        
        [System.Xml.Serialization.XmlElementAttribute("concernedPerson")]
        public concernedPersonType[] concernedPerson {
            get {
                return this.concernedPersonField;
            }
            set {
                this.concernedPersonField = value;
            }
        }
        
        public taxAmountType calculationTotalAmountExpenses {
            get {
                return this.calculationTotalAmountExpensesField;
            }
            set {
                this.calculationTotalAmountExpensesField = value;
            }
        }
        
        public taxAmountType calculationPercentageShare {
            get {
                return this.calculationPercentageShareField;
            }
            set {
                this.calculationPercentageShareField = value;
            }
        }
        
        public taxAmountType calculationDeduction {
            get {
                return this.calculationDeductionField;
            }
            set {
                this.calculationDeductionField = value;
            }
        }
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseFranchise {
            get {
                return this.expenseFranchiseField;
            }
            set {
                this.expenseFranchiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDoctor {
            get {
                return this.expenseDoctorField;
            }
            set {
                this.expenseDoctorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDentist {
            get {
                return this.expenseDentistField;
            }
            set {
                this.expenseDentistField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseNursingStaff {
            get {
                return this.expenseNursingStaffField;
            }
            set {
                this.expenseNursingStaffField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseHospital {
            get {
                return this.expenseHospitalField;
            }
            set {
                this.expenseHospitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTherapy {
            get {
                return this.expenseTherapyField;
            }
            set {
                this.expenseTherapyField = value;
            }
        }
        
        public string expenseFreeText {
            get {
                return this.expenseFreeTextField;
            }
            set {
                this.expenseFreeTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseFreeTextAmount {
            get {
                return this.expenseFreeTextAmountField;
            }
            set {
                this.expenseFreeTextAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTotalAmount1 {
            get {
                return this.expenseTotalAmount1Field;
            }
            set {
                this.expenseTotalAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceInsurance {
            get {
                return this.allowanceInsuranceField;
            }
            set {
                this.allowanceInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceCostOfLiving {
            get {
                return this.allowanceCostOfLivingField;
            }
            set {
                this.allowanceCostOfLivingField = value;
            }
        }
        
        public string allowanceFreeText {
            get {
                return this.allowanceFreeTextField;
            }
            set {
                this.allowanceFreeTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceFreeTextAmount {
            get {
                return this.allowanceFreeTextAmountField;
            }
            set {
                this.allowanceFreeTextAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceTotalAmount1 {
            get {
                return this.allowanceTotalAmount1Field;
            }
            set {
                this.allowanceTotalAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTotalAmount2 {
            get {
                return this.expenseTotalAmount2Field;
            }
            set {
                this.expenseTotalAmount2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceTotalAmount2 {
            get {
                return this.allowanceTotalAmount2Field;
            }
            set {
                this.allowanceTotalAmount2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountExpenses {
            get {
                return this.totalAmountExpensesField;
            }
            set {
                this.totalAmountExpensesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountExpensesFlatrate {
            get {
                return this.totalAmountExpensesFlatrateField;
            }
            set {
                this.totalAmountExpensesFlatrateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class furtherEducationCostType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string descriptionField;
        
        private partnerAmountType amountField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public partnerAmountType amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class jobExpensesFormType {
        
        private jobExpensesType jobExpensePartner1Field;
        
        private jobExpensesType jobExpensePartner2Field;
        
        private cantonExtensionType cantonExtensionField;
        
        public jobExpensesType jobExpensePartner1 {
            get {
                return this.jobExpensePartner1Field;
            }
            set {
                this.jobExpensePartner1Field = value;
            }
        }
        
        public jobExpensesType jobExpensePartner2 {
            get {
                return this.jobExpensePartner2Field;
            }
            set {
                this.jobExpensePartner2Field = value;
            }
        }
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
    }

    /// <summary>
    /// Reason for using a private motor vehicle to get to work.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum jobExpensesTypeReasonPrivateMotorvehicle
    {
        [XmlEnum("00")] Item00,
        [XmlEnum("01")] Item01,
        [XmlEnum("02")] Item02,
        [XmlEnum("03")] Item03
    }

    /// <summary>
    /// A person id of a register (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class namedPersonIdType
    {
        public string personIdCategory { get; set; }
        public string personId { get; set; }
    }

    /// <summary>
    /// Identification of a person: names, sex, date of birth and social security number (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class personIdentificationType
    {
        public ulong vn { get; set; }
        public namedPersonIdType localPersonId { get; set; }
        [XmlElement("otherPersonId")]
        public namedPersonIdType[] otherPersonId { get; set; }
        public string officialName { get; set; }
        public string firstName { get; set; }
        public string originalName { get; set; }
        public sexType sex { get; set; }
        public datePartiallyKnownType dateOfBirth { get; set; }

    }

    /// <summary>
    /// Where the rest of a benefit comes from.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum restBenefitTypeRestSource
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Code of a security in the list of securities.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum securityEntryTypeCode
    {
        [XmlEnum("00")] Item00,
        [XmlEnum("01")] Item01,
        [XmlEnum("02")] Item02,
        [XmlEnum("03")] Item03,
        [XmlEnum("04")] Item04
    }

    /// <summary>
    /// Sex of a person: 1 male, 2 female, 3 unknown (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public enum sexType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3
    }

    /// <summary>
    /// Which element of <see cref="datePartiallyKnownType"/> holds the date.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        year,
        yearMonth,
        yearMonthDay
    }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        public class handicapConcernedPersonHandicapType
        {
            private cantonExtensionType cantonExtensionField;

            private string officialNameField;

            private string firstNameField;

            private string locationField;

            private string handicapField;

            /// <remarks/>
            public cantonExtensionType cantonExtension
            {
                get
                {
                    return this.cantonExtensionField;
                }
                set
                {
                    this.cantonExtensionField = value;
                }
            }

            /// <remarks/>
            public string officialName
            {
                get
                {
                    return this.officialNameField;
                }
                set
                {
                    this.officialNameField = value;
                }
            }

            /// <remarks/>
            public string firstName
            {
                get
                {
                    return this.firstNameField;
                }
                set
                {
                    this.firstNameField = value;
                }
            }

            /// <remarks/>
            public string location
            {
                get
                {
                    return this.locationField;
                }
                set
                {
                    this.locationField = value;
                }
            }

            /// <remarks/>
            public string handicap
            {
                get
                {
                    return this.handicapField;
                }
                set
                {
                    this.handicapField = value;
                }
            }
        }

    /// <summary>
    /// Reason a registered partnership ended (eCH-0011).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/8")]
    public enum partnershipAbolitionType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3,
        [XmlEnum("4")] Item4,
        [XmlEnum("9")] Item9
    }

    /// <summary>
    /// The addressee and the address information of a postal address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class postalAddressType
    {
        public addressInformationType addressInformation { get; set; }
    }

    /// <summary>
    /// Category of a business identification number (eCH-0097).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0097/2")]
    public enum uidOrganisationIdCategorieType
    {
        CHE,
        ADM
    }

    /// <summary>
    /// Street, house number, zip code, town and country of an address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressInformationType
    {
        public string addressLine1 { get; set; }
        public string street { get; set; }
        public string houseNumber { get; set; }
        public string postOfficeBoxText { get; set; }
        public string town { get; set; }
        public string swissZipCode { get; set; }
        public string foreignZipCode { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// Kind of a separation: 1 voluntary, 2 by court (eCH-0011).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/8")]
    public enum separationType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }
}
