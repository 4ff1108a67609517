// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0011_f_8
{
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using partnershipAbolitionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.partnershipAbolitionType;
    using separationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.separationType;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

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
