#pragma warning disable 1591

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3 {
    using paymentTypePaymentReason = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.paymentTypePaymentReason;

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class moveablePropertyLifeInsuranceType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string lifeInsuranceCompanyField;
        
        private string lifeInsuranceFixtureYearField;
        
        private string lifeInsuranceExpirationYearField;
        
        private string lifeInsuranceFiscalValueField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string lifeInsuranceCompany {
            get {
                return this.lifeInsuranceCompanyField;
            }
            set {
                this.lifeInsuranceCompanyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceFixtureYear {
            get {
                return this.lifeInsuranceFixtureYearField;
            }
            set {
                this.lifeInsuranceFixtureYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceExpirationYear {
            get {
                return this.lifeInsuranceExpirationYearField;
            }
            set {
                this.lifeInsuranceExpirationYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string lifeInsuranceFiscalValue {
            get {
                return this.lifeInsuranceFiscalValueField;
            }
            set {
                this.lifeInsuranceFiscalValueField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class benefitType {
        
        private paymentType[] paymentField;
        
        private restBenefitType restBenefitPaymentReceivedField;
        
        private restBenefitType restBenefitPaidOutField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string benefitNoteField;
        
        private string paymentAmountTotalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("payment")]
        public paymentType[] payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitType restBenefitPaymentReceived {
            get {
                return this.restBenefitPaymentReceivedField;
            }
            set {
                this.restBenefitPaymentReceivedField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitType restBenefitPaidOut {
            get {
                return this.restBenefitPaidOutField;
            }
            set {
                this.restBenefitPaidOutField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string benefitNote {
            get {
                return this.benefitNoteField;
            }
            set {
                this.benefitNoteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paymentAmountTotal {
            get {
                return this.paymentAmountTotalField;
            }
            set {
                this.paymentAmountTotalField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class paymentType {
        
        private cantonExtensionType cantonExtensionField;
        
        private paymentTypePaymentReason[] paymentReasonField;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string paymentAmountField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("paymentReason")]
        public paymentTypePaymentReason[] paymentReason {
            get {
                return this.paymentReasonField;
            }
            set {
                this.paymentReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paymentAmount {
            get {
                return this.paymentAmountField;
            }
            set {
                this.paymentAmountField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class restBenefitType {
        
        private personIdentificationType personidentificationField;
        
        private addressType adressField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string relationField;
        
        private restBenefitTypeRestSource restSourceField;
        
        private bool restSourceFieldSpecified;
        
        private string dateField;
        
        private string amountField;
        
        /// <remarks/>
        public personIdentificationType personidentification {
            get {
                return this.personidentificationField;
            }
            set {
                this.personidentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType adress {
            get {
                return this.adressField;
            }
            set {
                this.adressField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string relation {
            get {
                return this.relationField;
            }
            set {
                this.relationField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitTypeRestSource restSource {
            get {
                return this.restSourceField;
            }
            set {
                this.restSourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool restSourceSpecified {
            get {
                return this.restSourceFieldSpecified;
            }
            set {
                this.restSourceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class attachedFormsType {
        
        private cantonExtensionType cantonExtensionField;
        
        private bool attachedPcTaxDeclarationField;
        
        private bool attachedPcTaxDeclarationFieldSpecified;
        
        private bool attachedListOfAssetsField;
        
        private bool attachedListOfAssetsFieldSpecified;
        
        private bool attachedWageStatementField;
        
        private bool attachedWageStatementFieldSpecified;
        
        private bool attachedColumn3aField;
        
        private bool attachedColumn3aFieldSpecified;
        
        private bool attachedBalanceField;
        
        private bool attachedBalanceFieldSpecified;
        
        private bool attachedQuestionnaireField;
        
        private bool attachedQuestionnaireFieldSpecified;
        
        private string attachedQuestionnaireTextField;
        
        private bool attachedExpensesField;
        
        private bool attachedExpensesFieldSpecified;
        
        private bool attachedFreeTextCheckboxField;
        
        private bool attachedFreeTextCheckboxFieldSpecified;
        
        private string attachedFreeTextField;
        
        private string locationAndDateField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public bool attachedPcTaxDeclaration {
            get {
                return this.attachedPcTaxDeclarationField;
            }
            set {
                this.attachedPcTaxDeclarationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedPcTaxDeclarationSpecified {
            get {
                return this.attachedPcTaxDeclarationFieldSpecified;
            }
            set {
                this.attachedPcTaxDeclarationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedListOfAssets {
            get {
                return this.attachedListOfAssetsField;
            }
            set {
                this.attachedListOfAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedListOfAssetsSpecified {
            get {
                return this.attachedListOfAssetsFieldSpecified;
            }
            set {
                this.attachedListOfAssetsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedWageStatement {
            get {
                return this.attachedWageStatementField;
            }
            set {
                this.attachedWageStatementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedWageStatementSpecified {
            get {
                return this.attachedWageStatementFieldSpecified;
            }
            set {
                this.attachedWageStatementFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedColumn3a {
            get {
                return this.attachedColumn3aField;
            }
            set {
                this.attachedColumn3aField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedColumn3aSpecified {
            get {
                return this.attachedColumn3aFieldSpecified;
            }
            set {
                this.attachedColumn3aFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedBalance {
            get {
                return this.attachedBalanceField;
            }
            set {
                this.attachedBalanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedBalanceSpecified {
            get {
                return this.attachedBalanceFieldSpecified;
            }
            set {
                this.attachedBalanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedQuestionnaire {
            get {
                return this.attachedQuestionnaireField;
            }
            set {
                this.attachedQuestionnaireField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedQuestionnaireSpecified {
            get {
                return this.attachedQuestionnaireFieldSpecified;
            }
            set {
                this.attachedQuestionnaireFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string attachedQuestionnaireText {
            get {
                return this.attachedQuestionnaireTextField;
            }
            set {
                this.attachedQuestionnaireTextField = value;
            }
        }
        
        /// <remarks/>
        public bool attachedExpenses {
            get {
                return this.attachedExpensesField;
            }
            set {
                this.attachedExpensesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedExpensesSpecified {
            get {
                return this.attachedExpensesFieldSpecified;
            }
            set {
                this.attachedExpensesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedFreeTextCheckbox {
            get {
                return this.attachedFreeTextCheckboxField;
            }
            set {
                this.attachedFreeTextCheckboxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedFreeTextCheckboxSpecified {
            get {
                return this.attachedFreeTextCheckboxFieldSpecified;
            }
            set {
                this.attachedFreeTextCheckboxFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string attachedFreeText {
            get {
                return this.attachedFreeTextField;
            }
            set {
                this.attachedFreeTextField = value;
            }
        }
        
        /// <remarks/>
        public string locationAndDate {
            get {
                return this.locationAndDateField;
            }
            set {
                this.locationAndDateField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class listOfSecuritiesType {
        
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
        
        private taxAmountType totalTaxValueField;
        
        private taxAmountType subtotalGrossRevenueA1Field;
        
        private taxAmountType subtotalGrossRevenueBField;
        
        private taxAmountType subtotalGrossRevenueA2Field;
        
        private taxAmountType totalGrossRevenueField;
        
        private decimal withholdingTaxField;
        
        private bool withholdingTaxFieldSpecified;
        
        /// <remarks/>
        public bankAccountType bankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                this.bankAccountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("securityEntry")]
        public securityEntryType[] securityEntry {
            get {
                return this.securityEntryField;
            }
            set {
                this.securityEntryField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string locationAndDate {
            get {
                return this.locationAndDateField;
            }
            set {
                this.locationAndDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedPCListOfSecurities {
            get {
                return this.attachedPCListOfSecuritiesField;
            }
            set {
                this.attachedPCListOfSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedForms {
            get {
                return this.attachedFormsField;
            }
            set {
                this.attachedFormsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedFormDA1 {
            get {
                return this.attachedFormDA1Field;
            }
            set {
                this.attachedFormDA1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedClearing {
            get {
                return this.attachedClearingField;
            }
            set {
                this.attachedClearingField = value;
            }
        }
        
        /// <remarks/>
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1TaxValue {
            get {
                return this.carryOverSupplementary1TaxValueField;
            }
            set {
                this.carryOverSupplementary1TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1RevenueA {
            get {
                return this.carryOverSupplementary1RevenueAField;
            }
            set {
                this.carryOverSupplementary1RevenueAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1RevenueB {
            get {
                return this.carryOverSupplementary1RevenueBField;
            }
            set {
                this.carryOverSupplementary1RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2TaxValue {
            get {
                return this.carryOverSupplementary2TaxValueField;
            }
            set {
                this.carryOverSupplementary2TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2RevenueA {
            get {
                return this.carryOverSupplementary2RevenueAField;
            }
            set {
                this.carryOverSupplementary2RevenueAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2RevenueB {
            get {
                return this.carryOverSupplementary2RevenueBField;
            }
            set {
                this.carryOverSupplementary2RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverFormDA1TaxValue {
            get {
                return this.carryOverFormDA1TaxValueField;
            }
            set {
                this.carryOverFormDA1TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverFormDA1RevenueB {
            get {
                return this.carryOverFormDA1RevenueBField;
            }
            set {
                this.carryOverFormDA1RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalQualifiedInvestments {
            get {
                return this.totalQualifiedInvestmentsField;
            }
            set {
                this.totalQualifiedInvestmentsField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalTaxValue {
            get {
                return this.totalTaxValueField;
            }
            set {
                this.totalTaxValueField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueA1 {
            get {
                return this.subtotalGrossRevenueA1Field;
            }
            set {
                this.subtotalGrossRevenueA1Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueB {
            get {
                return this.subtotalGrossRevenueBField;
            }
            set {
                this.subtotalGrossRevenueBField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueA2 {
            get {
                return this.subtotalGrossRevenueA2Field;
            }
            set {
                this.subtotalGrossRevenueA2Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalGrossRevenue {
            get {
                return this.totalGrossRevenueField;
            }
            set {
                this.totalGrossRevenueField = value;
            }
        }
        
        /// <remarks/>
        public decimal withholdingTax {
            get {
                return this.withholdingTaxField;
            }
            set {
                this.withholdingTaxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool withholdingTaxSpecified {
            get {
                return this.withholdingTaxFieldSpecified;
            }
            set {
                this.withholdingTaxFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class bankAccountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string ibanNumberField;
        
        private string postAccountNumberField;
        
        private string bankAccountNumberField;
        
        private string bankNameField;
        
        private string bankClearingNumberField;
        
        private string accountOwnerField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string ibanNumber {
            get {
                return this.ibanNumberField;
            }
            set {
                this.ibanNumberField = value;
            }
        }
        
        /// <remarks/>
        public string postAccountNumber {
            get {
                return this.postAccountNumberField;
            }
            set {
                this.postAccountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string bankAccountNumber {
            get {
                return this.bankAccountNumberField;
            }
            set {
                this.bankAccountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string bankName {
            get {
                return this.bankNameField;
            }
            set {
                this.bankNameField = value;
            }
        }
        
        /// <remarks/>
        public string bankClearingNumber {
            get {
                return this.bankClearingNumberField;
            }
            set {
                this.bankClearingNumberField = value;
            }
        }
        
        /// <remarks/>
        public string accountOwner {
            get {
                return this.accountOwnerField;
            }
            set {
                this.accountOwnerField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class securityEntryType {
        
        private cantonExtensionType cantonExtensionField;
        
        private securityEntryTypeCode codeField;
        
        private bool codeFieldSpecified;
        
        private string originalCurrencyField;
        
        private decimal faceValueQuantityField;
        
        private bool faceValueQuantityFieldSpecified;
        
        private string securitiesNumberField;
        
        private string detailedDescriptionField;
        
        private string additionField;
        
        private string divestitureField;
        
        private taxAmountType taxValueEndOfYearField;
        
        private taxAmountType grossRevenueAField;
        
        private taxAmountType grossRevenueBField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public securityEntryTypeCode code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codeSpecified {
            get {
                return this.codeFieldSpecified;
            }
            set {
                this.codeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string originalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public decimal faceValueQuantity {
            get {
                return this.faceValueQuantityField;
            }
            set {
                this.faceValueQuantityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faceValueQuantitySpecified {
            get {
                return this.faceValueQuantityFieldSpecified;
            }
            set {
                this.faceValueQuantityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string securitiesNumber {
            get {
                return this.securitiesNumberField;
            }
            set {
                this.securitiesNumberField = value;
            }
        }
        
        /// <remarks/>
        public string detailedDescription {
            get {
                return this.detailedDescriptionField;
            }
            set {
                this.detailedDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string addition {
            get {
                return this.additionField;
            }
            set {
                this.additionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string divestiture {
            get {
                return this.divestitureField;
            }
            set {
                this.divestitureField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType taxValueEndOfYear {
            get {
                return this.taxValueEndOfYearField;
            }
            set {
                this.taxValueEndOfYearField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType grossRevenueA {
            get {
                return this.grossRevenueAField;
            }
            set {
                this.grossRevenueAField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType grossRevenueB {
            get {
                return this.grossRevenueBField;
            }
            set {
                this.grossRevenueBField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class listOfLiabilitiesType {
        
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
        public liabilitiesListingType[] privateLiabilities {
            get {
                return this.privateLiabilitiesField;
            }
            set {
                this.privateLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("businessLiabilities")]
        public liabilitiesListingType[] businessLiabilities {
            get {
                return this.businessLiabilitiesField;
            }
            set {
                this.businessLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalPrivateLiabilities {
            get {
                return this.totalPrivateLiabilitiesField;
            }
            set {
                this.totalPrivateLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalPrivateLiabilitiesInterest {
            get {
                return this.totalPrivateLiabilitiesInterestField;
            }
            set {
                this.totalPrivateLiabilitiesInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalBusinessLiabilities {
            get {
                return this.totalBusinessLiabilitiesField;
            }
            set {
                this.totalBusinessLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalBusinessLiabilitiesInterest {
            get {
                return this.totalBusinessLiabilitiesInterestField;
            }
            set {
                this.totalBusinessLiabilitiesInterestField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountLiabilities {
            get {
                return this.totalAmountLiabilitiesField;
            }
            set {
                this.totalAmountLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountLiabilitiesInterest {
            get {
                return this.totalAmountLiabilitiesInterestField;
            }
            set {
                this.totalAmountLiabilitiesInterestField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class liabilitiesListingType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string identificationField;
        
        private string liabilityField;
        
        private string liabilityInterestField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string identification {
            get {
                return this.identificationField;
            }
            set {
                this.identificationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string liability {
            get {
                return this.liabilityField;
            }
            set {
                this.liabilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string liabilityInterest {
            get {
                return this.liabilityInterestField;
            }
            set {
                this.liabilityInterestField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class qualifiedInvestmentsPrivateType {
        
        private qualifiedInvestmentsType[] investmentsPrivateField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string totalGrossRevenuePrivateField;
        
        private string deductionPartialTaxationField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("investmentsPrivate")]
        public qualifiedInvestmentsType[] investmentsPrivate {
            get {
                return this.investmentsPrivateField;
            }
            set {
                this.investmentsPrivateField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalGrossRevenuePrivate {
            get {
                return this.totalGrossRevenuePrivateField;
            }
            set {
                this.totalGrossRevenuePrivateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionPartialTaxation {
            get {
                return this.deductionPartialTaxationField;
            }
            set {
                this.deductionPartialTaxationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class qualifiedInvestmentsType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string originalCurrencyField;
        
        private string investmentRateField;
        
        private string detailedDescriptionInvestmentrightsField;
        
        private string grossRevenueField;
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string originalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string investmentRate {
            get {
                return this.investmentRateField;
            }
            set {
                this.investmentRateField = value;
            }
        }
        
        /// <remarks/>
        public string detailedDescriptionInvestmentrights {
            get {
                return this.detailedDescriptionInvestmentrightsField;
            }
            set {
                this.detailedDescriptionInvestmentrightsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string grossRevenue {
            get {
                return this.grossRevenueField;
            }
            set {
                this.grossRevenueField = value;
            }
        }
    }
}

#pragma warning restore 1591
