#pragma warning disable 1591

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3 {
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;
    using handicapConcernedPersonHandicapType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.handicapConcernedPersonHandicapType;

    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class handicapExpensesType {
        
        private handicapConcernedPersonHandicapType[] concernedPersonHandicapField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string expenseIVAllowancesField;
        
        private string expenseReliefStayField;
        
        private string expenseFreeTextField;
        
        private string expenseFreeTextAmountField;
        
        private string expenseTotalAmount1Field;
        
        private string allowanceInsuranceField;
        
        private string allowanceHelplessCompensationField;
        
        private string allowanceCostOfLivingField;
        
        private string allowanceFreeTextField;
        
        private string allowanceFreeTextAmountField;
        
        private string allowanceTotalAmount1Field;
        
        private string expenseTotalAmount2Field;
        
        private string allowanceTotalAmount2Field;
        
        private string totalAmountDeductionField;
        
        private string totalAmountDeductionFlatrateField;
        
        private string totalAmountDeductionFlatrateDescriptionField;
        
        [System.Xml.Serialization.XmlElementAttribute("concernedPersonHandicap")]
        public handicapConcernedPersonHandicapType[] concernedPersonHandicap {
            get {
                return this.concernedPersonHandicapField;
            }
            set {
                this.concernedPersonHandicapField = value;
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
        public string expenseIVAllowances {
            get {
                return this.expenseIVAllowancesField;
            }
            set {
                this.expenseIVAllowancesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseReliefStay {
            get {
                return this.expenseReliefStayField;
            }
            set {
                this.expenseReliefStayField = value;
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
        public string allowanceHelplessCompensation {
            get {
                return this.allowanceHelplessCompensationField;
            }
            set {
                this.allowanceHelplessCompensationField = value;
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
        public string totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountDeductionFlatrate {
            get {
                return this.totalAmountDeductionFlatrateField;
            }
            set {
                this.totalAmountDeductionFlatrateField = value;
            }
        }
        
        public string totalAmountDeductionFlatrateDescription {
            get {
                return this.totalAmountDeductionFlatrateDescriptionField;
            }
            set {
                this.totalAmountDeductionFlatrateDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class concernedPersonType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string officialNameField;
        
        private string firstNameField;
        
        private string locationField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        public string location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class diseaseAndAccidentExpensesType {
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class taxAmountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class insurancePremiumsType {
        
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
        
        private string deductionChildNumberField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionChildNumber {
            get {
                return this.deductionChildNumberField;
            }
            set {
                this.deductionChildNumberField = value;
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class furtherEducationCostType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string descriptionField;
        
        private partnerAmountType amountField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public partnerAmountType amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class partnerAmountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string partnerAmount1Field;
        
        private string partnerAmount2Field;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string partnerAmount1 {
            get {
                return this.partnerAmount1Field;
            }
            set {
                this.partnerAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string partnerAmount2 {
            get {
                return this.partnerAmount2Field;
            }
            set {
                this.partnerAmount2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class jobOrientedFurtherEducationCostType {
        
        private furtherEducationCostType[] furtherEducationCostField;
        
        private partnerAmountType furtherEducationTotalCostField;
        
        private partnerAmountType furtherEducationEmployerContributionField;
        
        private partnerAmountType furtherEducationOwnCostField;
        
        private partnerAmountType furtherEducationAllowableDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string furtherEducationTotalDeductionField;
        
        private string yearField;
        
        [System.Xml.Serialization.XmlElementAttribute("furtherEducationCost")]
        public furtherEducationCostType[] furtherEducationCost {
            get {
                return this.furtherEducationCostField;
            }
            set {
                this.furtherEducationCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationTotalCost {
            get {
                return this.furtherEducationTotalCostField;
            }
            set {
                this.furtherEducationTotalCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationEmployerContribution {
            get {
                return this.furtherEducationEmployerContributionField;
            }
            set {
                this.furtherEducationEmployerContributionField = value;
            }
        }
        
        public partnerAmountType furtherEducationOwnCost {
            get {
                return this.furtherEducationOwnCostField;
            }
            set {
                this.furtherEducationOwnCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationAllowableDeduction {
            get {
                return this.furtherEducationAllowableDeductionField;
            }
            set {
                this.furtherEducationAllowableDeductionField = value;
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
        public string furtherEducationTotalDeduction {
            get {
                return this.furtherEducationTotalDeductionField;
            }
            set {
                this.furtherEducationTotalDeductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class carOrMotorbikeType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string placeOfWorkField;
        
        private string numberOfWorkdaysField;
        
        private string distanceField;
        
        private string numberOfTripsField;
        
        private string distancePerYearField;
        
        private string amountPerDistanceField;
        
        private string totalAmountDetailVehicleField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string placeOfWork {
            get {
                return this.placeOfWorkField;
            }
            set {
                this.placeOfWorkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfWorkdays {
            get {
                return this.numberOfWorkdaysField;
            }
            set {
                this.numberOfWorkdaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string distance {
            get {
                return this.distanceField;
            }
            set {
                this.distanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfTrips {
            get {
                return this.numberOfTripsField;
            }
            set {
                this.numberOfTripsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string distancePerYear {
            get {
                return this.distancePerYearField;
            }
            set {
                this.distancePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amountPerDistance {
            get {
                return this.amountPerDistanceField;
            }
            set {
                this.amountPerDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountDetailVehicle {
            get {
                return this.totalAmountDetailVehicleField;
            }
            set {
                this.totalAmountDetailVehicleField = value;
            }
        }
    }
}

#pragma warning restore 1591
