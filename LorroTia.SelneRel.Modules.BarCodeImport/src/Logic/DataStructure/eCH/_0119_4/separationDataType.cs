using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using separationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.separationType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class separationDataType {

        private separationType separationField;

        private bool separationFieldSpecified;

        private System.DateTime separationValidFromField;

        private bool separationValidFromFieldSpecified;

        private System.DateTime separationValidTillField;

        private bool separationValidTillFieldSpecified;

        public separationType separation {
            get {
                return this.separationField;
            }
            set {
                this.separationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationSpecified {
            get {
                return this.separationFieldSpecified;
            }
            set {
                this.separationFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime separationValidFrom {
            get {
                return this.separationValidFromField;
            }
            set {
                this.separationValidFromField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationValidFromSpecified {
            get {
                return this.separationValidFromFieldSpecified;
            }
            set {
                this.separationValidFromFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime separationValidTill {
            get {
                return this.separationValidTillField;
            }
            set {
                this.separationValidTillField = value;
            }
        }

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
}
