using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class childDataType {

        private personIdentificationType personIdentificationField;

        private addressType addressInformationField;

        private cantonExtensionType cantonExtensionField;

        private bool homeOrExternalField;

        private bool homeOrExternalFieldSpecified;

        private string schoolOrCompanyField;

        private System.DateTime correctToField;

        private bool correctToFieldSpecified;

        private bool alimonyOtherPersonField;

        private bool alimonyOtherPersonFieldSpecified;

        public personIdentificationType personIdentification {
            get {
                return this.personIdentificationField;
            }
            set {
                this.personIdentificationField = value;
            }
        }

        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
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

        public bool homeOrExternal {
            get {
                return this.homeOrExternalField;
            }
            set {
                this.homeOrExternalField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified {
            get {
                return this.homeOrExternalFieldSpecified;
            }
            set {
                this.homeOrExternalFieldSpecified = value;
            }
        }

        public string schoolOrCompany {
            get {
                return this.schoolOrCompanyField;
            }
            set {
                this.schoolOrCompanyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime correctTo {
            get {
                return this.correctToField;
            }
            set {
                this.correctToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correctToSpecified {
            get {
                return this.correctToFieldSpecified;
            }
            set {
                this.correctToFieldSpecified = value;
            }
        }

        public bool alimonyOtherPerson {
            get {
                return this.alimonyOtherPersonField;
            }
            set {
                this.alimonyOtherPersonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alimonyOtherPersonSpecified {
            get {
                return this.alimonyOtherPersonFieldSpecified;
            }
            set {
                this.alimonyOtherPersonFieldSpecified = value;
            }
        }
    }
}
