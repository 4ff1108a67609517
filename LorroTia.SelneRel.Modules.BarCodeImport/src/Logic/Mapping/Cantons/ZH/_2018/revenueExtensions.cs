namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionEmployedSidelineRevenueDetailP2 {

        private string beginDateField;
        private string endDateField;
        private string descriptionField;
        private string revenueField;

        public string beginDate {
            get {
                return this.beginDateField;
            }
            set {
                this.beginDateField = value;
            }
        }

        public string endDate {
            get {
                return this.endDateField;
            }
            set {
                this.endDateField = value;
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

        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionPensionDetailP1 {

        private string descriptionField;
        private string amount100Field;
        private string percentageField;
        private string amountFinalField;

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }

        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }

        public string amountFinal {
            get {
                return this.amountFinalField;
            }
            set {
                this.amountFinalField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionPensionDetailP2 {

        private string descriptionField;
        private string amount100Field;
        private string percentageField;
        private string amountFinalField;

        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }

        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }

        public string amountFinal {
            get {
                return this.amountFinalField;
            }
            set {
                this.amountFinalField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithP1 {

        private string mainRevenueSourcePartner1Field;
        private string mainRevenueSourcePartner2Field;
        private string sidelineRevenueSourcePartner1Field;
        private string sidelineRevenueSourcePartner2Field;
        private string uidField;
        private string companyNameLine1Field;
        private string businessSectorField;
        private string fiscalYearStartDateField;
        private string fiscalYearEndDateField;
        private string grossTurnoverField;
        private string costsForMaterialGoods3rdServicesField;
        private string interestOnDebtIncomeStatementField;
        private string earningsNetProfitField;
        private string chargingCashPayoutField;
        private string chargingPersonalColumnsField;
        private string chargingFurtherChargingField;
        private string chargingFurtherChargingTextField;
        private string chargingInKindField;
        private string chargingFurtherCorrectionSignField;
        private string chargingFurtherCorrectionField;
        private string chargingFurtherCorrectionTextField;
        private string incomeSelfEmployedSubTotalAHVField;
        private string deductionPersonalAHVField;
        private string deductionGrossEarningsBusinessAssetsField;
        private string furtherDeductionsField;
        private string furtherDeductionsTextField;
        private string incomeSelfEmployedTotalField;
        private string writedownPercentageBusinessPropertyField;
        private string businessAssetsAccordingToBalanceSheetField;
        private string businessAssetsTotalAssetsField;
        private string businessAssetsTotalAssetsWithoutSecuritiesField;
        private string debtsAccordingToBalanceSheetField;
        private string debtsTotalDebtsField;
        private string equityTotalBusinessAssetsWithoutSecuritiesField;
        private string equityTotalDebtsField;
        private string equitySelfEmployedEquityWithoutSecuritiesField;
        private string equityAHVTotalBusinessAssetsField;
        private string equityAHVTotalDebtsField;
        private string equityAHVInvestedEquityField;
        private valueFiscalYearStart[] valueFiscalYearStartField;
        private entry[] entryField;
        private debitEntry[] debitEntryField;
        private valueBeforeWritedown[] valueBeforeWritedownField;
        private bookedWritedown[] bookedWritedownField;
        private valueFiscalYearEnd[] valueFiscalYearEndField;

        public string mainRevenueSourcePartner1 {
            get {
                return this.mainRevenueSourcePartner1Field;
            }
            set {
                this.mainRevenueSourcePartner1Field = value;
            }
        }

        public string mainRevenueSourcePartner2 {
            get {
                return this.mainRevenueSourcePartner2Field;
            }
            set {
                this.mainRevenueSourcePartner2Field = value;
            }
        }

        public string sidelineRevenueSourcePartner1 {
            get {
                return this.sidelineRevenueSourcePartner1Field;
            }
            set {
                this.sidelineRevenueSourcePartner1Field = value;
            }
        }

        public string sidelineRevenueSourcePartner2 {
            get {
                return this.sidelineRevenueSourcePartner2Field;
            }
            set {
                this.sidelineRevenueSourcePartner2Field = value;
            }
        }

        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }

        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }

        public string businessSector {
            get {
                return this.businessSectorField;
            }
            set {
                this.businessSectorField = value;
            }
        }

        public string fiscalYearStartDate {
            get {
                return this.fiscalYearStartDateField;
            }
            set {
                this.fiscalYearStartDateField = value;
            }
        }

        public string fiscalYearEndDate {
            get {
                return this.fiscalYearEndDateField;
            }
            set {
                this.fiscalYearEndDateField = value;
            }
        }

        public string grossTurnover {
            get {
                return this.grossTurnoverField;
            }
            set {
                this.grossTurnoverField = value;
            }
        }

        public string costsForMaterialGoods3rdServices {
            get {
                return this.costsForMaterialGoods3rdServicesField;
            }
            set {
                this.costsForMaterialGoods3rdServicesField = value;
            }
        }

        public string interestOnDebtIncomeStatement {
            get {
                return this.interestOnDebtIncomeStatementField;
            }
            set {
                this.interestOnDebtIncomeStatementField = value;
            }
        }

        public string earningsNetProfit {
            get {
                return this.earningsNetProfitField;
            }
            set {
                this.earningsNetProfitField = value;
            }
        }

        public string chargingCashPayout {
            get {
                return this.chargingCashPayoutField;
            }
            set {
                this.chargingCashPayoutField = value;
            }
        }

        public string chargingPersonalColumns {
            get {
                return this.chargingPersonalColumnsField;
            }
            set {
                this.chargingPersonalColumnsField = value;
            }
        }

        public string chargingFurtherCharging {
            get {
                return this.chargingFurtherChargingField;
            }
            set {
                this.chargingFurtherChargingField = value;
            }
        }

        public string chargingFurtherChargingText {
            get {
                return this.chargingFurtherChargingTextField;
            }
            set {
                this.chargingFurtherChargingTextField = value;
            }
        }

        public string chargingInKind {
            get {
                return this.chargingInKindField;
            }
            set {
                this.chargingInKindField = value;
            }
        }

        public string chargingFurtherCorrectionSign {
            get {
                return this.chargingFurtherCorrectionSignField;
            }
            set {
                this.chargingFurtherCorrectionSignField = value;
            }
        }

        public string chargingFurtherCorrection {
            get {
                return this.chargingFurtherCorrectionField;
            }
            set {
                this.chargingFurtherCorrectionField = value;
            }
        }

        public string chargingFurtherCorrectionText {
            get {
                return this.chargingFurtherCorrectionTextField;
            }
            set {
                this.chargingFurtherCorrectionTextField = value;
            }
        }

        public string incomeSelfEmployedSubTotalAHV {
            get {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set {
                this.incomeSelfEmployedSubTotalAHVField = value;
            }
        }

        public string deductionPersonalAHV {
            get {
                return this.deductionPersonalAHVField;
            }
            set {
                this.deductionPersonalAHVField = value;
            }
        }

        public string deductionGrossEarningsBusinessAssets {
            get {
                return this.deductionGrossEarningsBusinessAssetsField;
            }
            set {
                this.deductionGrossEarningsBusinessAssetsField = value;
            }
        }

        public string furtherDeductions {
            get {
                return this.furtherDeductionsField;
            }
            set {
                this.furtherDeductionsField = value;
            }
        }

        public string furtherDeductionsText {
            get {
                return this.furtherDeductionsTextField;
            }
            set {
                this.furtherDeductionsTextField = value;
            }
        }

        public string incomeSelfEmployedTotal {
            get {
                return this.incomeSelfEmployedTotalField;
            }
            set {
                this.incomeSelfEmployedTotalField = value;
            }
        }

        public string writedownPercentageBusinessProperty {
            get {
                return this.writedownPercentageBusinessPropertyField;
            }
            set {
                this.writedownPercentageBusinessPropertyField = value;
            }
        }

        public string businessAssetsAccordingToBalanceSheet {
            get {
                return this.businessAssetsAccordingToBalanceSheetField;
            }
            set {
                this.businessAssetsAccordingToBalanceSheetField = value;
            }
        }

        public string businessAssetsTotalAssets {
            get {
                return this.businessAssetsTotalAssetsField;
            }
            set {
                this.businessAssetsTotalAssetsField = value;
            }
        }

        public string businessAssetsTotalAssetsWithoutSecurities {
            get {
                return this.businessAssetsTotalAssetsWithoutSecuritiesField;
            }
            set {
                this.businessAssetsTotalAssetsWithoutSecuritiesField = value;
            }
        }

        public string debtsAccordingToBalanceSheet {
            get {
                return this.debtsAccordingToBalanceSheetField;
            }
            set {
                this.debtsAccordingToBalanceSheetField = value;
            }
        }

        public string debtsTotalDebts {
            get {
                return this.debtsTotalDebtsField;
            }
            set {
                this.debtsTotalDebtsField = value;
            }
        }

        public string equityTotalBusinessAssetsWithoutSecurities {
            get {
                return this.equityTotalBusinessAssetsWithoutSecuritiesField;
            }
            set {
                this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
            }
        }

        public string equityTotalDebts {
            get {
                return this.equityTotalDebtsField;
            }
            set {
                this.equityTotalDebtsField = value;
            }
        }

        public string equitySelfEmployedEquityWithoutSecurities {
            get {
                return this.equitySelfEmployedEquityWithoutSecuritiesField;
            }
            set {
                this.equitySelfEmployedEquityWithoutSecuritiesField = value;
            }
        }

        public string equityAHVTotalBusinessAssets {
            get {
                return this.equityAHVTotalBusinessAssetsField;
            }
            set {
                this.equityAHVTotalBusinessAssetsField = value;
            }
        }

        public string equityAHVTotalDebts {
            get {
                return this.equityAHVTotalDebtsField;
            }
            set {
                this.equityAHVTotalDebtsField = value;
            }
        }

        public string equityAHVInvestedEquity {
            get {
                return this.equityAHVInvestedEquityField;
            }
            set {
                this.equityAHVInvestedEquityField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart")]
        public valueFiscalYearStart[] valueFiscalYearStart {
            get {
                return this.valueFiscalYearStartField;
            }
            set {
                this.valueFiscalYearStartField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("entry")]
        public entry[] entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("debitEntry")]
        public debitEntry[] debitEntry {
            get {
                return this.debitEntryField;
            }
            set {
                this.debitEntryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueBeforeWritedown")]
        public valueBeforeWritedown[] valueBeforeWritedown {
            get {
                return this.valueBeforeWritedownField;
            }
            set {
                this.valueBeforeWritedownField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("bookedWritedown")]
        public bookedWritedown[] bookedWritedown {
            get {
                return this.bookedWritedownField;
            }
            set {
                this.bookedWritedownField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearEnd")]
        public valueFiscalYearEnd[] valueFiscalYearEnd {
            get {
                return this.valueFiscalYearEndField;
            }
            set {
                this.valueFiscalYearEndField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithP2 {

        private string mainRevenueSourcePartner1Field;
        private string mainRevenueSourcePartner2Field;
        private string sidelineRevenueSourcePartner1Field;
        private string sidelineRevenueSourcePartner2Field;
        private string uidField;
        private string companyNameLine1Field;
        private string businessSectorField;
        private string fiscalYearStartDateField;
        private string fiscalYearEndDateField;
        private string grossTurnoverField;
        private string costsForMaterialGoods3rdServicesField;
        private string interestOnDebtIncomeStatementField;
        private string earningsNetProfitField;
        private string chargingCashPayoutField;
        private string chargingPersonalColumnsField;
        private string chargingFurtherChargingField;
        private string chargingFurtherChargingTextField;
        private string chargingInKindField;
        private string chargingFurtherCorrectionSignField;
        private string chargingFurtherCorrectionField;
        private string chargingFurtherCorrectionTextField;
        private string incomeSelfEmployedSubTotalAHVField;
        private string deductionPersonalAHVField;
        private string deductionGrossEarningsBusinessAssetsField;
        private string furtherDeductionsField;
        private string furtherDeductionsTextField;
        private string incomeSelfEmployedTotalField;
        private string underevaluationPercentageStartField;
        private string underevaluationPercentageEndField;
        private string writedownPercentageBusinessPropertyField;
        private string businessAssetsAccordingToBalanceSheetField;
        private string businessAssetsTotalAssetsField;
        private string businessAssetsBusinessSecuritiesField;
        private string businessAssetsTotalAssetsWithoutSecuritiesField;
        private string debtsAccordingToBalanceSheetField;
        private string debtsUndisclosedReservesTaxedAsIncomeField;
        private string debtsTotalDebtsField;
        private string equityTotalBusinessAssetsWithoutSecuritiesField;
        private string equityTotalDebtsField;
        private string equityDiffIncomeAssetTaxValueBusinessPropertiesSignField;
        private string equityDiffIncomeAssetTaxValueBusinessPropertiesField;
        private string equitySelfEmployedEquityWithoutSecuritiesField;
        private string equityAHVTotalBusinessAssetsField;
        private string equityAHVTotalDebtsField;
        private string equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesSignField;
        private string equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesField;
        private string equityAHVInvestedEquityField;
        private string buyInContributionProprietorPensionPlanField;
        private revenueExtensionMainRevenueSupportSheetAWithP2CostOfProduction[] costOfProductionField;
        private revenueExtensionMainRevenueSupportSheetAWithP2DeclarationValue[] declarationValueField;
        private revenueExtensionMainRevenueSupportSheetAWithP2Underevaluation[] underevaluationField;
        private valueFiscalYearStart[] valueFiscalYearStartField;
        private entry[] entryField;
        private debitEntry[] debitEntryField;
        private valueBeforeWritedown[] valueBeforeWritedownField;
        private bookedWritedown[] bookedWritedownField;
        private valueFiscalYearEnd[] valueFiscalYearEndField;

        public string mainRevenueSourcePartner1 {
            get {
                return this.mainRevenueSourcePartner1Field;
            }
            set {
                this.mainRevenueSourcePartner1Field = value;
            }
        }

        public string mainRevenueSourcePartner2 {
            get {
                return this.mainRevenueSourcePartner2Field;
            }
            set {
                this.mainRevenueSourcePartner2Field = value;
            }
        }

        public string sidelineRevenueSourcePartner1 {
            get {
                return this.sidelineRevenueSourcePartner1Field;
            }
            set {
                this.sidelineRevenueSourcePartner1Field = value;
            }
        }

        public string sidelineRevenueSourcePartner2 {
            get {
                return this.sidelineRevenueSourcePartner2Field;
            }
            set {
                this.sidelineRevenueSourcePartner2Field = value;
            }
        }

        public string uid {
            get {
                return this.uidField;
            }
            set {
                this.uidField = value;
            }
        }

        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }

        public string businessSector {
            get {
                return this.businessSectorField;
            }
            set {
                this.businessSectorField = value;
            }
        }

        public string fiscalYearStartDate {
            get {
                return this.fiscalYearStartDateField;
            }
            set {
                this.fiscalYearStartDateField = value;
            }
        }

        public string fiscalYearEndDate {
            get {
                return this.fiscalYearEndDateField;
            }
            set {
                this.fiscalYearEndDateField = value;
            }
        }

        public string grossTurnover {
            get {
                return this.grossTurnoverField;
            }
            set {
                this.grossTurnoverField = value;
            }
        }

        public string costsForMaterialGoods3rdServices {
            get {
                return this.costsForMaterialGoods3rdServicesField;
            }
            set {
                this.costsForMaterialGoods3rdServicesField = value;
            }
        }

        public string interestOnDebtIncomeStatement {
            get {
                return this.interestOnDebtIncomeStatementField;
            }
            set {
                this.interestOnDebtIncomeStatementField = value;
            }
        }

        public string earningsNetProfit {
            get {
                return this.earningsNetProfitField;
            }
            set {
                this.earningsNetProfitField = value;
            }
        }

        public string chargingCashPayout {
            get {
                return this.chargingCashPayoutField;
            }
            set {
                this.chargingCashPayoutField = value;
            }
        }

        public string chargingPersonalColumns {
            get {
                return this.chargingPersonalColumnsField;
            }
            set {
                this.chargingPersonalColumnsField = value;
            }
        }

        public string chargingFurtherCharging {
            get {
                return this.chargingFurtherChargingField;
            }
            set {
                this.chargingFurtherChargingField = value;
            }
        }

        public string chargingFurtherChargingText {
            get {
                return this.chargingFurtherChargingTextField;
            }
            set {
                this.chargingFurtherChargingTextField = value;
            }
        }

        public string chargingInKind {
            get {
                return this.chargingInKindField;
            }
            set {
                this.chargingInKindField = value;
            }
        }

        public string chargingFurtherCorrectionSign {
            get {
                return this.chargingFurtherCorrectionSignField;
            }
            set {
                this.chargingFurtherCorrectionSignField = value;
            }
        }

        public string chargingFurtherCorrection {
            get {
                return this.chargingFurtherCorrectionField;
            }
            set {
                this.chargingFurtherCorrectionField = value;
            }
        }

        public string chargingFurtherCorrectionText {
            get {
                return this.chargingFurtherCorrectionTextField;
            }
            set {
                this.chargingFurtherCorrectionTextField = value;
            }
        }

        public string incomeSelfEmployedSubTotalAHV {
            get {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set {
                this.incomeSelfEmployedSubTotalAHVField = value;
            }
        }

        public string deductionPersonalAHV {
            get {
                return this.deductionPersonalAHVField;
            }
            set {
                this.deductionPersonalAHVField = value;
            }
        }

        public string deductionGrossEarningsBusinessAssets {
            get {
                return this.deductionGrossEarningsBusinessAssetsField;
            }
            set {
                this.deductionGrossEarningsBusinessAssetsField = value;
            }
        }

        public string furtherDeductions {
            get {
                return this.furtherDeductionsField;
            }
            set {
                this.furtherDeductionsField = value;
            }
        }

        public string furtherDeductionsText {
            get {
                return this.furtherDeductionsTextField;
            }
            set {
                this.furtherDeductionsTextField = value;
            }
        }

        public string incomeSelfEmployedTotal {
            get {
                return this.incomeSelfEmployedTotalField;
            }
            set {
                this.incomeSelfEmployedTotalField = value;
            }
        }

        public string underevaluationPercentageStart {
            get {
                return this.underevaluationPercentageStartField;
            }
            set {
                this.underevaluationPercentageStartField = value;
            }
        }

        public string underevaluationPercentageEnd {
            get {
                return this.underevaluationPercentageEndField;
            }
            set {
                this.underevaluationPercentageEndField = value;
            }
        }

        public string writedownPercentageBusinessProperty {
            get {
                return this.writedownPercentageBusinessPropertyField;
            }
            set {
                this.writedownPercentageBusinessPropertyField = value;
            }
        }

        public string businessAssetsAccordingToBalanceSheet {
            get {
                return this.businessAssetsAccordingToBalanceSheetField;
            }
            set {
                this.businessAssetsAccordingToBalanceSheetField = value;
            }
        }

        public string businessAssetsTotalAssets {
            get {
                return this.businessAssetsTotalAssetsField;
            }
            set {
                this.businessAssetsTotalAssetsField = value;
            }
        }

        public string businessAssetsBusinessSecurities {
            get {
                return this.businessAssetsBusinessSecuritiesField;
            }
            set {
                this.businessAssetsBusinessSecuritiesField = value;
            }
        }

        public string businessAssetsTotalAssetsWithoutSecurities {
            get {
                return this.businessAssetsTotalAssetsWithoutSecuritiesField;
            }
            set {
                this.businessAssetsTotalAssetsWithoutSecuritiesField = value;
            }
        }

        public string debtsAccordingToBalanceSheet {
            get {
                return this.debtsAccordingToBalanceSheetField;
            }
            set {
                this.debtsAccordingToBalanceSheetField = value;
            }
        }

        public string debtsUndisclosedReservesTaxedAsIncome {
            get {
                return this.debtsUndisclosedReservesTaxedAsIncomeField;
            }
            set {
                this.debtsUndisclosedReservesTaxedAsIncomeField = value;
            }
        }

        public string debtsTotalDebts {
            get {
                return this.debtsTotalDebtsField;
            }
            set {
                this.debtsTotalDebtsField = value;
            }
        }

        public string equityTotalBusinessAssetsWithoutSecurities {
            get {
                return this.equityTotalBusinessAssetsWithoutSecuritiesField;
            }
            set {
                this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
            }
        }

        public string equityTotalDebts {
            get {
                return this.equityTotalDebtsField;
            }
            set {
                this.equityTotalDebtsField = value;
            }
        }

        public string equityDiffIncomeAssetTaxValueBusinessPropertiesSign {
            get {
                return this.equityDiffIncomeAssetTaxValueBusinessPropertiesSignField;
            }
            set {
                this.equityDiffIncomeAssetTaxValueBusinessPropertiesSignField = value;
            }
        }

        public string equityDiffIncomeAssetTaxValueBusinessProperties {
            get {
                return this.equityDiffIncomeAssetTaxValueBusinessPropertiesField;
            }
            set {
                this.equityDiffIncomeAssetTaxValueBusinessPropertiesField = value;
            }
        }

        public string equitySelfEmployedEquityWithoutSecurities {
            get {
                return this.equitySelfEmployedEquityWithoutSecuritiesField;
            }
            set {
                this.equitySelfEmployedEquityWithoutSecuritiesField = value;
            }
        }

        public string equityAHVTotalBusinessAssets {
            get {
                return this.equityAHVTotalBusinessAssetsField;
            }
            set {
                this.equityAHVTotalBusinessAssetsField = value;
            }
        }

        public string equityAHVTotalDebts {
            get {
                return this.equityAHVTotalDebtsField;
            }
            set {
                this.equityAHVTotalDebtsField = value;
            }
        }

        public string equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesSign {
            get {
                return this.equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesSignField;
            }
            set {
                this.equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesSignField = value;
            }
        }

        public string equityAHVDiffIncomeTaxRepartitionValueBusinessProperties {
            get {
                return this.equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesField;
            }
            set {
                this.equityAHVDiffIncomeTaxRepartitionValueBusinessPropertiesField = value;
            }
        }

        public string equityAHVInvestedEquity {
            get {
                return this.equityAHVInvestedEquityField;
            }
            set {
                this.equityAHVInvestedEquityField = value;
            }
        }

        public string buyInContributionProprietorPensionPlan {
            get {
                return this.buyInContributionProprietorPensionPlanField;
            }
            set {
                this.buyInContributionProprietorPensionPlanField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("costOfProduction")]
        public revenueExtensionMainRevenueSupportSheetAWithP2CostOfProduction[] costOfProduction {
            get {
                return this.costOfProductionField;
            }
            set {
                this.costOfProductionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("declarationValue")]
        public revenueExtensionMainRevenueSupportSheetAWithP2DeclarationValue[] declarationValue {
            get {
                return this.declarationValueField;
            }
            set {
                this.declarationValueField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("underevaluation")]
        public revenueExtensionMainRevenueSupportSheetAWithP2Underevaluation[] underevaluation {
            get {
                return this.underevaluationField;
            }
            set {
                this.underevaluationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart")]
        public valueFiscalYearStart[] valueFiscalYearStart {
            get {
                return this.valueFiscalYearStartField;
            }
            set {
                this.valueFiscalYearStartField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("entry")]
        public entry[] entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("debitEntry")]
        public debitEntry[] debitEntry {
            get {
                return this.debitEntryField;
            }
            set {
                this.debitEntryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueBeforeWritedown")]
        public valueBeforeWritedown[] valueBeforeWritedown {
            get {
                return this.valueBeforeWritedownField;
            }
            set {
                this.valueBeforeWritedownField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("bookedWritedown")]
        public bookedWritedown[] bookedWritedown {
            get {
                return this.bookedWritedownField;
            }
            set {
                this.bookedWritedownField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearEnd")]
        public valueFiscalYearEnd[] valueFiscalYearEnd {
            get {
                return this.valueFiscalYearEndField;
            }
            set {
                this.valueFiscalYearEndField = value;
            }
        }
    }
}
