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
    public partial class qualifiedInvestmentsType
    {

        private cantonExtensionType cantonExtensionField;

        private string originalCurrencyField;

        private string investmentRateField;

        private string detailedDescriptionInvestmentrightsField;

        private string grossRevenueField;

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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string investmentRate
        {
            get
            {
                return this.investmentRateField;
            }
            set
            {
                this.investmentRateField = value;
            }
        }

        /// <remarks/>
        public string detailedDescriptionInvestmentrights
        {
            get
            {
                return this.detailedDescriptionInvestmentrightsField;
            }
            set
            {
                this.detailedDescriptionInvestmentrightsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string grossRevenue
        {
            get
            {
                return this.grossRevenueField;
            }
            set
            {
                this.grossRevenueField = value;
            }
        }
    }
}
