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
    public partial class qualifiedInvestmentsBusinessType
    {

        private qualifiedInvestmentsType[] investmentBusinessField;

        private segmentAccountingType segmentAccountingField;

        private cantonExtensionType cantonExtensionField;

        private string segmentEarningsField;

        private string financingCostsField;

        private string administrationCostsField;

        private string clearAmountField;

        private string deductionPartialTaxationField;

        private string segmentDeficitsField;

        private string chargingPartialTaxationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("investmentBusiness")]
        public qualifiedInvestmentsType[] investmentBusiness
        {
            get
            {
                return this.investmentBusinessField;
            }
            set
            {
                this.investmentBusinessField = value;
            }
        }

        /// <remarks/>
        public segmentAccountingType segmentAccounting
        {
            get
            {
                return this.segmentAccountingField;
            }
            set
            {
                this.segmentAccountingField = value;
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
        public string segmentEarnings
        {
            get
            {
                return this.segmentEarningsField;
            }
            set
            {
                this.segmentEarningsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string financingCosts
        {
            get
            {
                return this.financingCostsField;
            }
            set
            {
                this.financingCostsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string administrationCosts
        {
            get
            {
                return this.administrationCostsField;
            }
            set
            {
                this.administrationCostsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string clearAmount
        {
            get
            {
                return this.clearAmountField;
            }
            set
            {
                this.clearAmountField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string deductionPartialTaxation
        {
            get
            {
                return this.deductionPartialTaxationField;
            }
            set
            {
                this.deductionPartialTaxationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string segmentDeficits
        {
            get
            {
                return this.segmentDeficitsField;
            }
            set
            {
                this.segmentDeficitsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string chargingPartialTaxation
        {
            get
            {
                return this.chargingPartialTaxationField;
            }
            set
            {
                this.chargingPartialTaxationField = value;
            }
        }
    }
}
