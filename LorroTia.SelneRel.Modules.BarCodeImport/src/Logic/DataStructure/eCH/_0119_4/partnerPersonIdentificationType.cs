using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class partnerPersonIdentificationType : IPartnerIdentificationType {

        private cantonExtensionType cantonExtensionField;

        private string officialNameField;

        private string firstNameField;

        private sexType sexField;

        private bool sexFieldSpecified;

        private datePartiallyKnownType dateOfBirthField;

        private ulong vnField;

        private namedPersonIdType[] otherPersonIdField;

        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }

        public sexType sex {
            get {
                return this.sexField;
            }
            set {
                this.sexField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sexSpecified {
            get {
                return this.sexFieldSpecified;
            }
            set {
                this.sexFieldSpecified = value;
            }
        }

        public datePartiallyKnownType dateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
            }
        }

        public ulong vn {
            get {
                return this.vnField;
            }
            set {
                this.vnField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("otherPersonId")]
        public namedPersonIdType[] otherPersonId {
            get {
                return this.otherPersonIdField;
            }
            set {
                this.otherPersonIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string FirstName {
            get {
                return this.firstName;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string LastName {
            get {
                return this.officialName;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ulong Vn {
            get {
                return this.vn;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public sexType Sex {
            get {
                return this.sex;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public datePartiallyKnownType DateOfBirth {
            get {
                return this.dateOfBirth;
            }
        }
    }
}
