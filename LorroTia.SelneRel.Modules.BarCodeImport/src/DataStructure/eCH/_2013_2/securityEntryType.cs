using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class securityEntryType
    {

        private cantonExtensionType cantonExtensionField;

        private securityEntryTypeCode codeField;

        private bool codeFieldSpecified;

        private string originalCurrencyField;

        private string faceValueQuantityField;

        private string securitiesNumberField;

        private string detailedDescriptionField;

        private string additionField;

        private string divestitureField;

        private string taxValueEndOfYearField;

        private string grossRevenueAField;

        private string grossRevenueBField;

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
        public securityEntryTypeCode code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codeSpecified
        {
            get
            {
                return this.codeFieldSpecified;
            }
            set
            {
                this.codeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string originalCurrency
        {
            get
            {
                return this.originalCurrencyField;
            }
            set
            {
                this.originalCurrencyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string faceValueQuantity
        {
            get
            {
                return this.faceValueQuantityField;
            }
            set
            {
                this.faceValueQuantityField = value;
            }
        }

        /// <remarks/>
        public string securitiesNumber
        {
            get
            {
                return this.securitiesNumberField;
            }
            set
            {
                this.securitiesNumberField = value;
            }
        }

        /// <remarks/>
        public string detailedDescription
        {
            get
            {
                return this.detailedDescriptionField;
            }
            set
            {
                this.detailedDescriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "gMonthDay")]
        public string addition
        {
            get
            {
                return this.additionField;
            }
            set
            {
                this.additionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "gMonthDay")]
        public string divestiture
        {
            get
            {
                return this.divestitureField;
            }
            set
            {
                this.divestitureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string taxValueEndOfYear
        {
            get
            {
                return this.taxValueEndOfYearField;
            }
            set
            {
                this.taxValueEndOfYearField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string grossRevenueA
        {
            get
            {
                return this.grossRevenueAField;
            }
            set
            {
                this.grossRevenueAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string grossRevenueB
        {
            get
            {
                return this.grossRevenueBField;
            }
            set
            {
                this.grossRevenueBField = value;
            }
        }
    }
}
