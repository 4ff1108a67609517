using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0007-f/6")]
    public class swissMunicipalityType {

        private int municipalityIdField;

        private bool municipalityIdFieldSpecified;

        private string municipalityNameField;

        private cantonAbbreviationType cantonAbbreviationField;

        private bool cantonAbbreviationFieldSpecified;

        private int historyMunicipalityIdField;

        private bool historyMunicipalityIdFieldSpecified;

        public int municipalityId {
            get {
                return this.municipalityIdField;
            }
            set {
                this.municipalityIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool municipalityIdSpecified {
            get {
                return this.municipalityIdFieldSpecified;
            }
            set {
                this.municipalityIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string municipalityName {
            get {
                return this.municipalityNameField;
            }
            set {
                this.municipalityNameField = value;
            }
        }

        public cantonAbbreviationType cantonAbbreviation {
            get {
                return this.cantonAbbreviationField;
            }
            set {
                this.cantonAbbreviationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonAbbreviationSpecified {
            get {
                return this.cantonAbbreviationFieldSpecified;
            }
            set {
                this.cantonAbbreviationFieldSpecified = value;
            }
        }

        public int historyMunicipalityId {
            get {
                return this.historyMunicipalityIdField;
            }
            set {
                this.historyMunicipalityIdField = value;
            }
        }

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
}
