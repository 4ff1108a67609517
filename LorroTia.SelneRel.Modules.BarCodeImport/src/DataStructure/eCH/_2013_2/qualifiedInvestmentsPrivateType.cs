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
    public partial class qualifiedInvestmentsPrivateType
    {

        private qualifiedInvestmentsType[] investmentsPrivateField;

        private cantonExtensionType cantonExtensionField;

        private string totalGrossRevenuePrivateField;

        private string deductionPartialTaxationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("investmentsPrivate")]
        public qualifiedInvestmentsType[] investmentsPrivate
        {
            get
            {
                return this.investmentsPrivateField;
            }
            set
            {
                this.investmentsPrivateField = value;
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
        public string totalGrossRevenuePrivate
        {
            get
            {
                return this.totalGrossRevenuePrivateField;
            }
            set
            {
                this.totalGrossRevenuePrivateField = value;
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
    }
}
