using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0007_f_8
{
    using cantonFlAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonFlAbbreviationType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0007-f/6")]
    public class swissAndFlMunicipalityType
    {
        private int municipalityIdField;

        private bool municipalityIdFieldSpecified;

        private string municipalityNameField;

        private cantonFlAbbreviationType cantonFlAbbreviationField;

        private bool cantonFlAbbreviationFieldSpecified;

        private int historyMunicipalityIdField;

        private bool historyMunicipalityIdFieldSpecified;

        public int municipalityId
        {
            get
            {
                return municipalityIdField;
            }
            set
            {
                municipalityIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool municipalityIdSpecified
        {
            get
            {
                return municipalityIdFieldSpecified;
            }
            set
            {
                municipalityIdFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string municipalityName
        {
            get
            {
                return municipalityNameField;
            }
            set
            {
                municipalityNameField = value;
            }
        }

        public cantonFlAbbreviationType cantonFlAbbreviation
        {
            get
            {
                return cantonFlAbbreviationField;
            }
            set
            {
                cantonFlAbbreviationField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonFlAbbreviationSpecified
        {
            get
            {
                return cantonFlAbbreviationFieldSpecified;
            }
            set
            {
                cantonFlAbbreviationFieldSpecified = value;
            }
        }

        public int historyMunicipalityId
        {
            get
            {
                return historyMunicipalityIdField;
            }
            set
            {
                historyMunicipalityIdField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool historyMunicipalityIdSpecified
        {
            get
            {
                return historyMunicipalityIdFieldSpecified;
            }
            set
            {
                historyMunicipalityIdFieldSpecified = value;
            }
        }
    }
}
