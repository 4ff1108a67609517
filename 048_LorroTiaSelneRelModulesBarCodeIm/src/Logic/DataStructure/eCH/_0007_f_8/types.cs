// Types of this eCH base standard that its generated classes refer to. Those the eCH-0119 (version 3)
// classes of this part also hold are taken from there; the others no mapper reads and stay empty.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0007_f_8
{
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0007-f/6")]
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
    /// Abbreviation of a Swiss canton or of the principality of Liechtenstein (FL).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0007-f/6")]
    public enum cantonFlAbbreviationType
    {
        ZH,
        BE,
        LU,
        UR,
        SZ,
        OW,
        NW,
        GL,
        ZG,
        FR,
        SO,
        BS,
        BL,
        SH,
        AR,
        AI,
        SG,
        GR,
        AG,
        TG,
        TI,
        VD,
        VS,
        NE,
        GE,
        JU,
        FL
    }
}
