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
    public partial class listOfLiabilitiesType
    {

        private liabilitiesListingType[] privateLiabilitiesField;

        private liabilitiesListingType[] businessLiabilitiesField;

        private cantonExtensionType cantonExtensionField;

        private string totalPrivateLiabilitiesField;

        private string totalPrivateLiabilitiesInterestField;

        private string totalBusinessLiabilitiesField;

        private string totalBusinessLiabilitiesInterestField;

        private string totalAmountLiabilitiesField;

        private string totalAmountLiabilitiesInterestField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("privateLiabilities")]
        public liabilitiesListingType[] privateLiabilities
        {
            get
            {
                return this.privateLiabilitiesField;
            }
            set
            {
                this.privateLiabilitiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("businessLiabilities")]
        public liabilitiesListingType[] businessLiabilities
        {
            get
            {
                return this.businessLiabilitiesField;
            }
            set
            {
                this.businessLiabilitiesField = value;
            }
        }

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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalPrivateLiabilities
        {
            get
            {
                return this.totalPrivateLiabilitiesField;
            }
            set
            {
                this.totalPrivateLiabilitiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalPrivateLiabilitiesInterest
        {
            get
            {
                return this.totalPrivateLiabilitiesInterestField;
            }
            set
            {
                this.totalPrivateLiabilitiesInterestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalBusinessLiabilities
        {
            get
            {
                return this.totalBusinessLiabilitiesField;
            }
            set
            {
                this.totalBusinessLiabilitiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalBusinessLiabilitiesInterest
        {
            get
            {
                return this.totalBusinessLiabilitiesInterestField;
            }
            set
            {
                this.totalBusinessLiabilitiesInterestField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalAmountLiabilities
        {
            get
            {
                return this.totalAmountLiabilitiesField;
            }
            set
            {
                this.totalAmountLiabilitiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalAmountLiabilitiesInterest
        {
            get
            {
                return this.totalAmountLiabilitiesInterestField;
            }
            set
            {
                this.totalAmountLiabilitiesInterestField = value;
            }
        }
    }
}
