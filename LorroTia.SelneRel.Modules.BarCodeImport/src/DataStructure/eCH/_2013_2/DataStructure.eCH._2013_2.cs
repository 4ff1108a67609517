using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class handicapConcernedPersonHandicapType
    {
        private cantonExtensionType cantonExtensionField;

        private string officialNameField;

        private string firstNameField;

        private string locationField;

        private string handicapField;

        /// <remarks/>
        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        /// <remarks/>
        public string officialName
        {
            get
            {
                return this.officialNameField;
            }
            set
            {
                this.officialNameField = value;
            }
        }

        /// <remarks/>
        public string firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        /// <remarks/>
        public string location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
            }
        }

        /// <remarks/>
        public string handicap
        {
            get
            {
                return this.handicapField;
            }
            set
            {
                this.handicapField = value;
            }
        }
    }
}
