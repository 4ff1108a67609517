namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class insurancePremiumsType {
        
        private taxAmountType deductionInsuranceAndInterestMarriedField;
        
        private taxAmountType deductionInsuranceAndInterestSingleField;
        
        private taxAmountType deductionChildField;
        
        private taxAmountType totalDeductionInsuranceAndInterestField;
        
        private taxAmountType finalDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string privateHealthInsuranceField;
        
        private string privateAccidentInsuranceField;
        
        private string privateLifeAndPensionInsuranceField;
        
        private string interestSavingsField;
        
        private string subtotalAmountField;
        
        private string deductionsPremiumsReductionField;
        
        private string paidInsuranceAndInterestField;
        
        private decimal deductionChildNumberField;
        
        private bool deductionChildNumberFieldSpecified;
        
        private string cantonalTaxDeductionSupportPersonNumberField;
        
        private string cantonalTaxDeductionSupportPersonAmountField;
        
        private string federalTaxDeductionSupportPersonNumberField;
        
        private string federalTaxDeductionSupportPersonAmountField;
        
        public taxAmountType deductionInsuranceAndInterestMarried {
            get {
                return this.deductionInsuranceAndInterestMarriedField;
            }
            set {
                this.deductionInsuranceAndInterestMarriedField = value;
            }
        }
        
        public taxAmountType deductionInsuranceAndInterestSingle {
            get {
                return this.deductionInsuranceAndInterestSingleField;
            }
            set {
                this.deductionInsuranceAndInterestSingleField = value;
            }
        }
        
        public taxAmountType deductionChild {
            get {
                return this.deductionChildField;
            }
            set {
                this.deductionChildField = value;
            }
        }
        
        public taxAmountType totalDeductionInsuranceAndInterest {
            get {
                return this.totalDeductionInsuranceAndInterestField;
            }
            set {
                this.totalDeductionInsuranceAndInterestField = value;
            }
        }
        
        public taxAmountType finalDeduction {
            get {
                return this.finalDeductionField;
            }
            set {
                this.finalDeductionField = value;
            }
        }
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string privateHealthInsurance {
            get {
                return this.privateHealthInsuranceField;
            }
            set {
                this.privateHealthInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string privateAccidentInsurance {
            get {
                return this.privateAccidentInsuranceField;
            }
            set {
                this.privateAccidentInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string privateLifeAndPensionInsurance {
            get {
                return this.privateLifeAndPensionInsuranceField;
            }
            set {
                this.privateLifeAndPensionInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string interestSavings {
            get {
                return this.interestSavingsField;
            }
            set {
                this.interestSavingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string subtotalAmount {
            get {
                return this.subtotalAmountField;
            }
            set {
                this.subtotalAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionsPremiumsReduction {
            get {
                return this.deductionsPremiumsReductionField;
            }
            set {
                this.deductionsPremiumsReductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paidInsuranceAndInterest {
            get {
                return this.paidInsuranceAndInterestField;
            }
            set {
                this.paidInsuranceAndInterestField = value;
            }
        }
        
        public decimal deductionChildNumber {
            get {
                return this.deductionChildNumberField;
            }
            set {
                this.deductionChildNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool deductionChildNumberSpecified {
            get {
                return this.deductionChildNumberFieldSpecified;
            }
            set {
                this.deductionChildNumberFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cantonalTaxDeductionSupportPersonNumber {
            get {
                return this.cantonalTaxDeductionSupportPersonNumberField;
            }
            set {
                this.cantonalTaxDeductionSupportPersonNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cantonalTaxDeductionSupportPersonAmount {
            get {
                return this.cantonalTaxDeductionSupportPersonAmountField;
            }
            set {
                this.cantonalTaxDeductionSupportPersonAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTaxDeductionSupportPersonNumber {
            get {
                return this.federalTaxDeductionSupportPersonNumberField;
            }
            set {
                this.federalTaxDeductionSupportPersonNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTaxDeductionSupportPersonAmount {
            get {
                return this.federalTaxDeductionSupportPersonAmountField;
            }
            set {
                this.federalTaxDeductionSupportPersonAmountField = value;
            }
        }
    }
}
