namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionSidelineRevenueSupportSheetAWithP1 {
        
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
        
        private string incomeSelfEmployedSubTotalAHVField;
        
        private string incomeSelfEmployedTotalField;
        
        private string businessAssetsAccordingToBalanceSheetField;
        
        private string businessAssetsTotalAssetsField;
        
        private string businessAssetsTotalAssetsWithoutSecuritiesField;
        
        private string equityTotalBusinessAssetsWithoutSecuritiesField;
        
        private string equitySelfEmployedEquityWithoutSecuritiesField;
        
        private string equityAHVTotalBusinessAssetsField;
        
        private string equityAHVInvestedEquityField;
        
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
        
        public string incomeSelfEmployedSubTotalAHV {
            get {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set {
                this.incomeSelfEmployedSubTotalAHVField = value;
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
        
        public string equityTotalBusinessAssetsWithoutSecurities {
            get {
                return this.equityTotalBusinessAssetsWithoutSecuritiesField;
            }
            set {
                this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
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
        
        public string equityAHVInvestedEquity {
            get {
                return this.equityAHVInvestedEquityField;
            }
            set {
                this.equityAHVInvestedEquityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionSidelineRevenueSupportSheetAWithP2 {
        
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
        
        private string incomeSelfEmployedSubTotalAHVField;
        
        private string incomeSelfEmployedTotalField;
        
        private string businessAssetsAccordingToBalanceSheetField;
        
        private string businessAssetsTotalAssetsField;
        
        private string businessAssetsTotalAssetsWithoutSecuritiesField;
        
        private string equityTotalBusinessAssetsWithoutSecuritiesField;
        
        private string equitySelfEmployedEquityWithoutSecuritiesField;
        
        private string equityAHVTotalBusinessAssetsField;
        
        private string equityAHVInvestedEquityField;
        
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
        
        public string incomeSelfEmployedSubTotalAHV {
            get {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set {
                this.incomeSelfEmployedSubTotalAHVField = value;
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
        
        public string equityTotalBusinessAssetsWithoutSecurities {
            get {
                return this.equityTotalBusinessAssetsWithoutSecuritiesField;
            }
            set {
                this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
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
        
        public string equityAHVInvestedEquity {
            get {
                return this.equityAHVInvestedEquityField;
            }
            set {
                this.equityAHVInvestedEquityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public partial class NewDataSet {
        
        private object[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("bookedWritedown", typeof(bookedWritedown))]
        [System.Xml.Serialization.XmlElementAttribute("debitEntry", typeof(debitEntry))]
        [System.Xml.Serialization.XmlElementAttribute("entry", typeof(entry))]
        [System.Xml.Serialization.XmlElementAttribute("revenueExtension", typeof(revenueExtension))]
        [System.Xml.Serialization.XmlElementAttribute("valueBeforeWritedown", typeof(valueBeforeWritedown))]
        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearEnd", typeof(valueFiscalYearEnd))]
        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart", typeof(valueFiscalYearStart))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
}
