namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3 {
    using cantonAbbreviationType2 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

    [System.Serializable()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "swissMunicipalityType", Namespace = "http://www.ech.ch/xmlns/eCH-0007/5")]
    public class swissMunicipalityType2 {
        private int municipalityIdField;
        private bool municipalityIdFieldSpecified;
        private string municipalityNameField;
        private cantonAbbreviationType2 cantonAbbreviationField;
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
        
      public cantonAbbreviationType2 cantonAbbreviation {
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
