// Types of the eCH-0119 (2013/2) tax return, and of the eCH base standards it uses, that the
// generated classes of this folder refer to: the message root, and base types written as for
// the later versions of the schema, in the namespaces this version uses.
// headerType, swissMunicipalityType and the base types stay: the same classes elsewhere are of other namespaces
// (eCH-0119/3 and /4, eCH-0007-f/6, eCH-0010/6, eCH-0044/4), and the serializer reads their elements in their own.
namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    using restBenefitTypeRestSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.restBenefitTypeRestSource;
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// The root of an eCH-0119 (2013/2) tax return: its header and content.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    [XmlRoot(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2", IsNullable = false)]
    public class message
    {
        public headerType header { get; set; }

        public contentType content { get; set; }

        [XmlAttribute]
        public string minorVersion { get; set; }
    }

    /// <summary>
    /// A yes or no answer of the tax return: 0 no, 1 yes.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public enum yesNoType
    {
        [XmlEnum("0")] Item0,
        [XmlEnum("1")] Item1
    }

    /// <summary>
    /// A postal address (eCH-0010): the person or organisation and where it lives.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/3")]
    public class addressType
    {
        public postalAddressType postalAddress { get; set; }
    }

    /// <summary>
    /// A file attached to the tax return (eCH-0039); no mapper reads it.
    /// </summary>
    public class attachmentFileType
    {
    }

    /// <summary>
    /// Canton-specific content of an element: kept as raw XML and read by the canton's mapper.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class cantonExtensionType
    {
        [XmlAnyElement]
        public System.Xml.XmlElement Any { get; set; }
    }

    /// <summary>
    /// A date of which only the year, or the year and month, may be known (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/1")]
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

    /// <summary>
    /// Identification of an attached document (eCH-0039); no mapper reads it.
    /// </summary>
    public class documentIdentificationType
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class headerType
    {
        private attachmentType[] attachmentField;
        private cantonExtensionType cantonExtensionField;
        private string transactionNumberField;
        private System.DateTime transactionDateField;
        private bool transactionDateFieldSpecified;
        private string taxPeriodField;
        private System.DateTime periodFromField;
        private bool periodFromFieldSpecified;
        private System.DateTime periodToField;
        private bool periodToFieldSpecified;
        private cantonAbbreviationType cantonField;
        private bool cantonFieldSpecified;
        private headerTypeSource sourceField;
        private string sourceDescriptionField;

        [System.Xml.Serialization.XmlElementAttribute("attachment")]
        public attachmentType[] attachment
        {
            get
            {
                return attachmentField;
            }
            set
            {
                attachmentField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return cantonExtensionField;
            }
            set
            {
                cantonExtensionField = value;
            }
        }

        public string transactionNumber
        {
            get
            {
                return transactionNumberField;
            }
            set
            {
                transactionNumberField = value;
            }
        }

        public System.DateTime transactionDate
        {
            get
            {
                return transactionDateField;
            }
            set
            {
                transactionDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transactionDateSpecified
        {
            get
            {
                return transactionDateFieldSpecified;
            }
            set
            {
                transactionDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYear")]
        public string taxPeriod
        {
            get
            {
                return taxPeriodField;
            }
            set
            {
                taxPeriodField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime periodFrom
        {
            get
            {
                return periodFromField;
            }
            set
            {
                periodFromField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodFromSpecified
        {
            get
            {
                return periodFromFieldSpecified;
            }
            set
            {
                periodFromFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime periodTo
        {
            get
            {
                return periodToField;
            }
            set
            {
                periodToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodToSpecified
        {
            get
            {
                return periodToFieldSpecified;
            }
            set
            {
                periodToFieldSpecified = value;
            }
        }

        public cantonAbbreviationType canton
        {
            get
            {
                return cantonField;
            }
            set
            {
                cantonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonSpecified
        {
            get
            {
                return cantonFieldSpecified;
            }
            set
            {
                cantonFieldSpecified = value;
            }
        }

        public headerTypeSource source
        {
            get
            {
                return sourceField;
            }
            set
            {
                sourceField = value;
            }
        }

        public string sourceDescription
        {
            get
            {
                return sourceDescriptionField;
            }
            set
            {
                sourceDescriptionField = value;
            }
        }
    }

    /// <summary>
    /// A person id of a register (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/1")]
    public class namedPersonIdType
    {
        public string personIdCategory { get; set; }
        public string personId { get; set; }
    }

    /// <summary>
    /// Identification of a person: names, sex, date of birth and social security number (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/1")]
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0007/3")]
    public partial class swissMunicipalityType {
        
        private int municipalityIdField;
        
        private bool municipalityIdFieldSpecified;
        
        private string municipalityNameField;
        
        private cantonAbbreviationType cantonAbbreviationField;
        
        private bool cantonAbbreviationFieldSpecified;
        
        private int historyMunicipalityIdField;
        
        private bool historyMunicipalityIdFieldSpecified;
        
        /// <remarks/>
        public int municipalityId {
            get {
                return this.municipalityIdField;
            }
            set {
                this.municipalityIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool municipalityIdSpecified {
            get {
                return this.municipalityIdFieldSpecified;
            }
            set {
                this.municipalityIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string municipalityName {
            get {
                return this.municipalityNameField;
            }
            set {
                this.municipalityNameField = value;
            }
        }
        
        /// <remarks/>
        public cantonAbbreviationType cantonAbbreviation {
            get {
                return this.cantonAbbreviationField;
            }
            set {
                this.cantonAbbreviationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonAbbreviationSpecified {
            get {
                return this.cantonAbbreviationFieldSpecified;
            }
            set {
                this.cantonAbbreviationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int historyMunicipalityId {
            get {
                return this.historyMunicipalityIdField;
            }
            set {
                this.historyMunicipalityIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool historyMunicipalityIdSpecified {
            get {
                return this.historyMunicipalityIdFieldSpecified;
            }
            set {
                this.historyMunicipalityIdFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// The addressee and the address information of a postal address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/3")]
    public class postalAddressType
    {
        public addressInformationType addressInformation { get; set; }
    }

    /// <summary>
    /// Street, house number, zip code, town and country of an address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/3")]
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
}
