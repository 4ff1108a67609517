using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
    using partnershipAbolitionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.partnershipAbolitionType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMaritalStatusPartnerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoMarriedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedDivorceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMarriageType))]
    public class maritalDataType {

        private maritalStatusType maritalStatusField;

        private bool maritalStatusFieldSpecified;

        private System.DateTime dateOfMaritalStatusField;

        private bool dateOfMaritalStatusFieldSpecified;

        private partnershipAbolitionType cancelationReasonField;

        private bool cancelationReasonFieldSpecified;

        private bool officialProofOfMaritalStatusYesNoField;

        private bool officialProofOfMaritalStatusYesNoFieldSpecified;

        private separationDataType separationDataField;

        public maritalStatusType maritalStatus {
            get {
                return this.maritalStatusField;
            }
            set {
                this.maritalStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maritalStatusSpecified {
            get {
                return this.maritalStatusFieldSpecified;
            }
            set {
                this.maritalStatusFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime dateOfMaritalStatus {
            get {
                return this.dateOfMaritalStatusField;
            }
            set {
                this.dateOfMaritalStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateOfMaritalStatusSpecified {
            get {
                return this.dateOfMaritalStatusFieldSpecified;
            }
            set {
                this.dateOfMaritalStatusFieldSpecified = value;
            }
        }

        public partnershipAbolitionType cancelationReason {
            get {
                return this.cancelationReasonField;
            }
            set {
                this.cancelationReasonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cancelationReasonSpecified {
            get {
                return this.cancelationReasonFieldSpecified;
            }
            set {
                this.cancelationReasonFieldSpecified = value;
            }
        }

        public bool officialProofOfMaritalStatusYesNo {
            get {
                return this.officialProofOfMaritalStatusYesNoField;
            }
            set {
                this.officialProofOfMaritalStatusYesNoField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool officialProofOfMaritalStatusYesNoSpecified {
            get {
                return this.officialProofOfMaritalStatusYesNoFieldSpecified;
            }
            set {
                this.officialProofOfMaritalStatusYesNoFieldSpecified = value;
            }
        }

        public separationDataType separationData {
            get {
                return this.separationDataField;
            }
            set {
                this.separationDataField = value;
            }
        }
    }
}
