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
    public partial class listOfSecuritiesType
    {

        private bankAccountType bankAccountField;

        private securityEntryType[] securityEntryField;

        private cantonExtensionType cantonExtensionField;

        private string locationAndDateField;

        private string attachedPCListOfSecuritiesField;

        private string attachedFormsField;

        private string attachedFormDA1Field;

        private string attachedClearingField;

        private string noteField;

        private string carryOverSupplementary1TaxValueField;

        private string carryOverSupplementary1RevenueAField;

        private string carryOverSupplementary1RevenueBField;

        private string carryOverSupplementary2TaxValueField;

        private string carryOverSupplementary2RevenueAField;

        private string carryOverSupplementary2RevenueBField;

        private string carryOverFormDA1TaxValueField;

        private string carryOverFormDA1RevenueBField;

        private string totalQualifiedInvestmentsField;

        private string totalTaxValueField;

        private string subtotalGrossRevenueA1Field;

        private string subtotalGrossRevenueBField;

        private string subtotalGrossRevenueA2Field;

        private string totalGrossRevenueField;

        private decimal withholdingTaxField;

        private bool withholdingTaxFieldSpecified;

        /// <remarks/>
        public bankAccountType bankAccount
        {
            get
            {
                return this.bankAccountField;
            }
            set
            {
                this.bankAccountField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("securityEntry")]
        public securityEntryType[] securityEntry
        {
            get
            {
                return this.securityEntryField;
            }
            set
            {
                this.securityEntryField = value;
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
        public string locationAndDate
        {
            get
            {
                return this.locationAndDateField;
            }
            set
            {
                this.locationAndDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string attachedPCListOfSecurities
        {
            get
            {
                return this.attachedPCListOfSecuritiesField;
            }
            set
            {
                this.attachedPCListOfSecuritiesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string attachedForms
        {
            get
            {
                return this.attachedFormsField;
            }
            set
            {
                this.attachedFormsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string attachedFormDA1
        {
            get
            {
                return this.attachedFormDA1Field;
            }
            set
            {
                this.attachedFormDA1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string attachedClearing
        {
            get
            {
                return this.attachedClearingField;
            }
            set
            {
                this.attachedClearingField = value;
            }
        }

        /// <remarks/>
        public string note
        {
            get
            {
                return this.noteField;
            }
            set
            {
                this.noteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary1TaxValue
        {
            get
            {
                return this.carryOverSupplementary1TaxValueField;
            }
            set
            {
                this.carryOverSupplementary1TaxValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary1RevenueA
        {
            get
            {
                return this.carryOverSupplementary1RevenueAField;
            }
            set
            {
                this.carryOverSupplementary1RevenueAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary1RevenueB
        {
            get
            {
                return this.carryOverSupplementary1RevenueBField;
            }
            set
            {
                this.carryOverSupplementary1RevenueBField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary2TaxValue
        {
            get
            {
                return this.carryOverSupplementary2TaxValueField;
            }
            set
            {
                this.carryOverSupplementary2TaxValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary2RevenueA
        {
            get
            {
                return this.carryOverSupplementary2RevenueAField;
            }
            set
            {
                this.carryOverSupplementary2RevenueAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverSupplementary2RevenueB
        {
            get
            {
                return this.carryOverSupplementary2RevenueBField;
            }
            set
            {
                this.carryOverSupplementary2RevenueBField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverFormDA1TaxValue
        {
            get
            {
                return this.carryOverFormDA1TaxValueField;
            }
            set
            {
                this.carryOverFormDA1TaxValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string carryOverFormDA1RevenueB
        {
            get
            {
                return this.carryOverFormDA1RevenueBField;
            }
            set
            {
                this.carryOverFormDA1RevenueBField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalQualifiedInvestments
        {
            get
            {
                return this.totalQualifiedInvestmentsField;
            }
            set
            {
                this.totalQualifiedInvestmentsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalTaxValue
        {
            get
            {
                return this.totalTaxValueField;
            }
            set
            {
                this.totalTaxValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string subtotalGrossRevenueA1
        {
            get
            {
                return this.subtotalGrossRevenueA1Field;
            }
            set
            {
                this.subtotalGrossRevenueA1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string subtotalGrossRevenueB
        {
            get
            {
                return this.subtotalGrossRevenueBField;
            }
            set
            {
                this.subtotalGrossRevenueBField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string subtotalGrossRevenueA2
        {
            get
            {
                return this.subtotalGrossRevenueA2Field;
            }
            set
            {
                this.subtotalGrossRevenueA2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalGrossRevenue
        {
            get
            {
                return this.totalGrossRevenueField;
            }
            set
            {
                this.totalGrossRevenueField = value;
            }
        }

        /// <remarks/>
        public decimal withholdingTax
        {
            get
            {
                return this.withholdingTaxField;
            }
            set
            {
                this.withholdingTaxField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool withholdingTaxSpecified
        {
            get
            {
                return this.withholdingTaxFieldSpecified;
            }
            set
            {
                this.withholdingTaxFieldSpecified = value;
            }
        }
    }
}
