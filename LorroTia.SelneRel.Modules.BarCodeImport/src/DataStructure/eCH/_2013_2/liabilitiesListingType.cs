using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class liabilitiesListingType
    {
        private cantonExtensionType cantonExtensionField;

        private string identificationField;

        private string liabilityField;

        private string liabilityInterestField;
        
        #region Public Properties 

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
        public string identification
        {
            get
            {
                return this.identificationField;
            }
            set
            {
                this.identificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string liability
        {
            get
            {
                return this.liabilityField;
            }
            set
            {
                this.liabilityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string liabilityInterest
        {
            get
            {
                return this.liabilityInterestField;
            }
            set
            {
                this.liabilityInterestField = value;
            }
        }
        #endregion

    }
}
