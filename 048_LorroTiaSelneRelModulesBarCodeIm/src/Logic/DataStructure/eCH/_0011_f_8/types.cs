// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0011_f_8
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMaritalStatusPartnerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoMarriedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedDivorceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMarriageType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public partial class maritalDataType {
        
        private maritalStatusType maritalStatusField;
        
        private bool maritalStatusFieldSpecified;
        
        private System.DateTime dateOfMaritalStatusField;
        
        private bool dateOfMaritalStatusFieldSpecified;
        
        private partnershipAbolitionType cancelationReasonField;
        
        private bool cancelationReasonFieldSpecified;
        
        private bool officialProofOfMaritalStatusYesNoField;
        
        private bool officialProofOfMaritalStatusYesNoFieldSpecified;
        
        private separationDataType separationDataField;
        
        /// <remarks/>
        public maritalStatusType maritalStatus {
            get {
                return this.maritalStatusField;
            }
            set {
                this.maritalStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maritalStatusSpecified {
            get {
                return this.maritalStatusFieldSpecified;
            }
            set {
                this.maritalStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dateOfMaritalStatus {
            get {
                return this.dateOfMaritalStatusField;
            }
            set {
                this.dateOfMaritalStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateOfMaritalStatusSpecified {
            get {
                return this.dateOfMaritalStatusFieldSpecified;
            }
            set {
                this.dateOfMaritalStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public partnershipAbolitionType cancelationReason {
            get {
                return this.cancelationReasonField;
            }
            set {
                this.cancelationReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cancelationReasonSpecified {
            get {
                return this.cancelationReasonFieldSpecified;
            }
            set {
                this.cancelationReasonFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool officialProofOfMaritalStatusYesNo {
            get {
                return this.officialProofOfMaritalStatusYesNoField;
            }
            set {
                this.officialProofOfMaritalStatusYesNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool officialProofOfMaritalStatusYesNoSpecified {
            get {
                return this.officialProofOfMaritalStatusYesNoFieldSpecified;
            }
            set {
                this.officialProofOfMaritalStatusYesNoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public separationDataType separationData {
            get {
                return this.separationDataField;
            }
            set {
                this.separationDataField = value;
            }
        }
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

    /// <summary>
    /// Marital data of a divorce (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedDivorceType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data that allows only the status and date of a partner (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedMaritalStatusPartnerType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of a marriage (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedMarriageType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of a registered partnership (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedPartnershipType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of the end of a marriage (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedUndoMarriedType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of the end of a registered partnership (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedUndoPartnershipType : maritalDataType
    {
    }

        /// <remarks/>
        [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum maritalStatusType
        {
            /// <remarks/>
            [XmlEnum("1")]
            Item1,

            /// <remarks/>
            [XmlEnum("2")]
            Item2,

            /// <remarks/>
            [XmlEnum("3")]
            Item3,

            /// <remarks/>
            [XmlEnum("4")]
            Item4,

            /// <remarks/>
            [XmlEnum("5")]
            Item5,

            /// <remarks/>
            [XmlEnum("6")]
            Item6,

            /// <remarks/>
            [XmlEnum("7")]
            Item7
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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public partial class separationDataType {
        
        private separationType separationField;
        
        private bool separationFieldSpecified;
        
        private System.DateTime separationValidFromField;
        
        private bool separationValidFromFieldSpecified;
        
        private System.DateTime separationValidTillField;
        
        private bool separationValidTillFieldSpecified;
        
        /// <remarks/>
        public separationType separation {
            get {
                return this.separationField;
            }
            set {
                this.separationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationSpecified {
            get {
                return this.separationFieldSpecified;
            }
            set {
                this.separationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime separationValidFrom {
            get {
                return this.separationValidFromField;
            }
            set {
                this.separationValidFromField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationValidFromSpecified {
            get {
                return this.separationValidFromFieldSpecified;
            }
            set {
                this.separationValidFromFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime separationValidTill {
            get {
                return this.separationValidTillField;
            }
            set {
                this.separationValidTillField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationValidTillSpecified {
            get {
                return this.separationValidTillFieldSpecified;
            }
            set {
                this.separationValidTillFieldSpecified = value;
            }
        }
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

    /// <summary>
    /// Kind of a separation: 1 voluntary, 2 by court (eCH-0011).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/8")]
    public enum separationType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Which element of <see cref="nameDataType"/> holds the foreign name.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        declaredForeignName,
        nameOnForeignPassport
    }

    /// <summary>
    /// Birth of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class birthDataType
    {
    }

    /// <summary>
    /// Contact of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class contactDataType
    {
    }

    /// <summary>
    /// Death of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class deathDataType
    {
    }

    /// <summary>
    /// A foreign name of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class foreignerNameType
    {
    }

    /// <summary>
    /// A main residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class mainResidenceType
    {
    }

    /// <summary>
    /// Nationality of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class nationalityDataType
    {
    }

    /// <summary>
    /// Another residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class otherResidenceType
    {
    }

    /// <summary>
    /// A place of origin (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class placeOfOriginType
    {
    }

    /// <summary>
    /// Religion of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class religionDataType
    {
    }

    /// <summary>
    /// Residence permit of a person (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class residencePermitDataType
    {
    }

    /// <summary>
    /// A secondary residence (eCH-0011-f/8); no mapper reads it.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class secondaryResidenceType
    {
    }
}
