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
    public partial class bankAccountType
    {

        private cantonExtensionType cantonExtensionField;

        private string ibanNumberField;

        private string postAccountNumberField;

        private string bankAccountNumberField;

        private string bankNameField;

        private string bankClearingNumberField;

        private string accountOwnerField;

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
        public string ibanNumber
        {
            get
            {
                return this.ibanNumberField;
            }
            set
            {
                this.ibanNumberField = value;
            }
        }

        /// <remarks/>
        public string postAccountNumber
        {
            get
            {
                return this.postAccountNumberField;
            }
            set
            {
                this.postAccountNumberField = value;
            }
        }

        /// <remarks/>
        public string bankAccountNumber
        {
            get
            {
                return this.bankAccountNumberField;
            }
            set
            {
                this.bankAccountNumberField = value;
            }
        }

        /// <remarks/>
        public string bankName
        {
            get
            {
                return this.bankNameField;
            }
            set
            {
                this.bankNameField = value;
            }
        }

        /// <remarks/>
        public string bankClearingNumber
        {
            get
            {
                return this.bankClearingNumberField;
            }
            set
            {
                this.bankClearingNumberField = value;
            }
        }

        /// <remarks/>
        public string accountOwner
        {
            get
            {
                return this.accountOwnerField;
            }
            set
            {
                this.accountOwnerField = value;
            }
        }
    }
}
