namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class diseaseAndAccidentExpensesType {
        
        private concernedPersonType[] concernedPersonField;
        
        private taxAmountType calculationTotalAmountExpensesField;
        
        private taxAmountType calculationPercentageShareField;
        
        private taxAmountType calculationDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string expenseFranchiseField;
        
        private string expenseDoctorField;
        
        private string expenseDentistField;
        
        private string expenseNursingStaffField;
        
        private string expenseHospitalField;
        
        private string expenseTherapyField;
        
        private string expenseFreeTextField;
        
        private string expenseFreeTextAmountField;
        
        private string expenseTotalAmount1Field;
        
        private string allowanceInsuranceField;
        
        private string allowanceCostOfLivingField;
        
        private string allowanceFreeTextField;
        
        private string allowanceFreeTextAmountField;
        
        private string allowanceTotalAmount1Field;
        
        private string expenseTotalAmount2Field;
        
        private string allowanceTotalAmount2Field;
        
        private string totalAmountExpensesField;
        
        private string totalAmountExpensesFlatrateField;
        
        [System.Xml.Serialization.XmlElementAttribute("concernedPerson")]
        public concernedPersonType[] concernedPerson {
            get {
                return this.concernedPersonField;
            }
            set {
                this.concernedPersonField = value;
            }
        }
        
        public taxAmountType calculationTotalAmountExpenses {
            get {
                return this.calculationTotalAmountExpensesField;
            }
            set {
                this.calculationTotalAmountExpensesField = value;
            }
        }
        
        public taxAmountType calculationPercentageShare {
            get {
                return this.calculationPercentageShareField;
            }
            set {
                this.calculationPercentageShareField = value;
            }
        }
        
        public taxAmountType calculationDeduction {
            get {
                return this.calculationDeductionField;
            }
            set {
                this.calculationDeductionField = value;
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
        public string expenseFranchise {
            get {
                return this.expenseFranchiseField;
            }
            set {
                this.expenseFranchiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDoctor {
            get {
                return this.expenseDoctorField;
            }
            set {
                this.expenseDoctorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDentist {
            get {
                return this.expenseDentistField;
            }
            set {
                this.expenseDentistField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseNursingStaff {
            get {
                return this.expenseNursingStaffField;
            }
            set {
                this.expenseNursingStaffField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseHospital {
            get {
                return this.expenseHospitalField;
            }
            set {
                this.expenseHospitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTherapy {
            get {
                return this.expenseTherapyField;
            }
            set {
                this.expenseTherapyField = value;
            }
        }
        
        public string expenseFreeText {
            get {
                return this.expenseFreeTextField;
            }
            set {
                this.expenseFreeTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseFreeTextAmount {
            get {
                return this.expenseFreeTextAmountField;
            }
            set {
                this.expenseFreeTextAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTotalAmount1 {
            get {
                return this.expenseTotalAmount1Field;
            }
            set {
                this.expenseTotalAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceInsurance {
            get {
                return this.allowanceInsuranceField;
            }
            set {
                this.allowanceInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceCostOfLiving {
            get {
                return this.allowanceCostOfLivingField;
            }
            set {
                this.allowanceCostOfLivingField = value;
            }
        }
        
        public string allowanceFreeText {
            get {
                return this.allowanceFreeTextField;
            }
            set {
                this.allowanceFreeTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceFreeTextAmount {
            get {
                return this.allowanceFreeTextAmountField;
            }
            set {
                this.allowanceFreeTextAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceTotalAmount1 {
            get {
                return this.allowanceTotalAmount1Field;
            }
            set {
                this.allowanceTotalAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTotalAmount2 {
            get {
                return this.expenseTotalAmount2Field;
            }
            set {
                this.expenseTotalAmount2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string allowanceTotalAmount2 {
            get {
                return this.allowanceTotalAmount2Field;
            }
            set {
                this.allowanceTotalAmount2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountExpenses {
            get {
                return this.totalAmountExpensesField;
            }
            set {
                this.totalAmountExpensesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountExpensesFlatrate {
            get {
                return this.totalAmountExpensesFlatrateField;
            }
            set {
                this.totalAmountExpensesFlatrateField = value;
            }
        }
    }
}
