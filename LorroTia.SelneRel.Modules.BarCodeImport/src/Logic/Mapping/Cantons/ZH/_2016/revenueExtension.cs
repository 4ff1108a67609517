namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public class revenueExtension {
        
        private string propertyCantonOrCountryField;
        
        private string relevantCooperationMainP1Field;
        
        private string relevantCooperationMainP2Field;
        
        private string relevantCooperationSidelineP1Field;
        
        private string relevantCooperationSidelineP2Field;
        
        private string liquidityEarningsDateField;
        
        private string revenueRestRevenueFreeTextSubtotalAmountField;
        
        private string revenueRestRevenueFreeTextTotalAmountField;
        
        private revenueExtensionEmployedMainRevenueDetailP1[] employedMainRevenueDetailP1Field;
        
        private revenueExtensionEmployedMainRevenueDetailP2[] employedMainRevenueDetailP2Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP1[] employedSidelineRevenueDetailP1Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP2[] employedSidelineRevenueDetailP2Field;
        
        private revenueExtensionPensionDetailP1[] pensionDetailP1Field;
        
        private revenueExtensionMainRevenueSupportSheetAWithP1[] mainRevenueSupportSheetAWithP1Field;
        
        private revenueExtensionMainRevenueSupportSheetAWithP2[] mainRevenueSupportSheetAWithP2Field;
        
        private revenueExtensionSidelineRevenueSupportSheetAWithP1[] sidelineRevenueSupportSheetAWithP1Field;
        
        private revenueExtensionSidelineRevenueSupportSheetAWithP2[] sidelineRevenueSupportSheetAWithP2Field;
        
        private revenueExtensionRevenueRestRevenueFreeTextDetail[] revenueRestRevenueFreeTextDetailField;

        public string propertyCantonOrCountry {
            get {
                return this.propertyCantonOrCountryField;
            }
            set {
                this.propertyCantonOrCountryField = value;
            }
        }

        public string relevantCooperationMainP1 {
            get {
                return this.relevantCooperationMainP1Field;
            }
            set {
                this.relevantCooperationMainP1Field = value;
            }
        }

        public string relevantCooperationMainP2 {
            get {
                return this.relevantCooperationMainP2Field;
            }
            set {
                this.relevantCooperationMainP2Field = value;
            }
        }

        public string relevantCooperationSidelineP1 {
            get {
                return this.relevantCooperationSidelineP1Field;
            }
            set {
                this.relevantCooperationSidelineP1Field = value;
            }
        }

        public string relevantCooperationSidelineP2 {
            get {
                return this.relevantCooperationSidelineP2Field;
            }
            set {
                this.relevantCooperationSidelineP2Field = value;
            }
        }

        public string liquidityEarningsDate {
            get {
                return this.liquidityEarningsDateField;
            }
            set {
                this.liquidityEarningsDateField = value;
            }
        }

        public string revenueRestRevenueFreeTextSubtotalAmount {
            get {
                return this.revenueRestRevenueFreeTextSubtotalAmountField;
            }
            set {
                this.revenueRestRevenueFreeTextSubtotalAmountField = value;
            }
        }

        public string revenueRestRevenueFreeTextTotalAmount {
            get {
                return this.revenueRestRevenueFreeTextTotalAmountField;
            }
            set {
                this.revenueRestRevenueFreeTextTotalAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("employedMainRevenueDetailP1")]
        public revenueExtensionEmployedMainRevenueDetailP1[] employedMainRevenueDetailP1 {
            get {
                return this.employedMainRevenueDetailP1Field;
            }
            set {
                this.employedMainRevenueDetailP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("employedMainRevenueDetailP2")]
        public revenueExtensionEmployedMainRevenueDetailP2[] employedMainRevenueDetailP2 {
            get {
                return this.employedMainRevenueDetailP2Field;
            }
            set {
                this.employedMainRevenueDetailP2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("employedSidelineRevenueDetailP1")]
        public revenueExtensionEmployedSidelineRevenueDetailP1[] employedSidelineRevenueDetailP1 {
            get {
                return this.employedSidelineRevenueDetailP1Field;
            }
            set {
                this.employedSidelineRevenueDetailP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("employedSidelineRevenueDetailP2")]
        public revenueExtensionEmployedSidelineRevenueDetailP2[] employedSidelineRevenueDetailP2 {
            get {
                return this.employedSidelineRevenueDetailP2Field;
            }
            set {
                this.employedSidelineRevenueDetailP2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("pensionDetailP1")]
        public revenueExtensionPensionDetailP1[] pensionDetailP1 {
            get {
                return this.pensionDetailP1Field;
            }
            set {
                this.pensionDetailP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("mainRevenueSupportSheetAWithP1")]
        public revenueExtensionMainRevenueSupportSheetAWithP1[] mainRevenueSupportSheetAWithP1 {
            get {
                return this.mainRevenueSupportSheetAWithP1Field;
            }
            set {
                this.mainRevenueSupportSheetAWithP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("mainRevenueSupportSheetAWithP2")]
        public revenueExtensionMainRevenueSupportSheetAWithP2[] mainRevenueSupportSheetAWithP2 {
            get {
                return this.mainRevenueSupportSheetAWithP2Field;
            }
            set {
                this.mainRevenueSupportSheetAWithP2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("sidelineRevenueSupportSheetAWithP1")]
        public revenueExtensionSidelineRevenueSupportSheetAWithP1[] sidelineRevenueSupportSheetAWithP1 {
            get {
                return this.sidelineRevenueSupportSheetAWithP1Field;
            }
            set {
                this.sidelineRevenueSupportSheetAWithP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("sidelineRevenueSupportSheetAWithP2")]
        public revenueExtensionSidelineRevenueSupportSheetAWithP2[] sidelineRevenueSupportSheetAWithP2 {
            get {
                return this.sidelineRevenueSupportSheetAWithP2Field;
            }
            set {
                this.sidelineRevenueSupportSheetAWithP2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("revenueRestRevenueFreeTextDetail")]
        public revenueExtensionRevenueRestRevenueFreeTextDetail[] revenueRestRevenueFreeTextDetail {
            get {
                return this.revenueRestRevenueFreeTextDetailField;
            }
            set {
                this.revenueRestRevenueFreeTextDetailField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionEmployedMainRevenueDetailP1 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string entrepreneurField;
        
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

        public string entrepreneur {
            get {
                return this.entrepreneurField;
            }
            set {
                this.entrepreneurField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionEmployedMainRevenueDetailP2 {
        
        private string beginDateField;
        
        private string endDateField;
        
        private string entrepreneurField;
        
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

        public string entrepreneur {
            get {
                return this.entrepreneurField;
            }
            set {
                this.entrepreneurField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionEmployedSidelineRevenueDetailP1 {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionEmployedSidelineRevenueDetailP2 {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionPensionDetailP1 {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionMainRevenueSupportSheetAWithP1 {
        
        private string mainRevenueSourcePartner1Field;
        
        private string mainRevenueSourcePartner2Field;
        
        private string sidelineRevenueSourcePartner1Field;
        
        private string sidelineRevenueSourcePartner2Field;
        
        private string companyNameLine1Field;
        
        private string companyNameLine2Field;
        
        private string businessSectorField;
        
        private string fiscalYearStartDateField;
        
        private string fiscalYearEndDateField;
        
        private string grossTurnoverField;
        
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

        private valueFiscalYearStart[] valueFiscalYearStartField;

        private valueBeforeWritedown[] valueBeforeWritedownField;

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

        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }

        public string companyNameLine2 {
            get {
                return this.companyNameLine2Field;
            }
            set {
                this.companyNameLine2Field = value;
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

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart")]
        public valueFiscalYearStart[] valueFiscalYearStart {
            get {
                return this.valueFiscalYearStartField;
            }
            set {
                this.valueFiscalYearStartField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionMainRevenueSupportSheetAWithP2 {
        
        private string mainRevenueSourcePartner1Field;
        
        private string mainRevenueSourcePartner2Field;
        
        private string sidelineRevenueSourcePartner1Field;
        
        private string sidelineRevenueSourcePartner2Field;
        
        private string companyNameLine1Field;
        
        private string companyNameLine2Field;
        
        private string businessSectorField;
        
        private string fiscalYearStartDateField;
        
        private string fiscalYearEndDateField;
        
        private string grossTurnoverField;
        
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

        private valueFiscalYearStart[] valueFiscalYearStartField;

        private valueBeforeWritedown[] valueBeforeWritedownField;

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

        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }

        public string companyNameLine2 {
            get {
                return this.companyNameLine2Field;
            }
            set {
                this.companyNameLine2Field = value;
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

        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart")]
        public valueFiscalYearStart[] valueFiscalYearStart {
            get {
                return this.valueFiscalYearStartField;
            }
            set {
                this.valueFiscalYearStartField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class revenueExtensionSidelineRevenueSupportSheetAWithP1 {
        
        private string mainRevenueSourcePartner1Field;
        
        private string mainRevenueSourcePartner2Field;
        
        private string sidelineRevenueSourcePartner1Field;
        
        private string sidelineRevenueSourcePartner2Field;
        
        private string companyNameLine1Field;
        
        private string companyNameLine2Field;
        
        private string businessSectorField;
        
        private string fiscalYearStartDateField;
        
        private string fiscalYearEndDateField;
        
        private string grossTurnoverField;
        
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

        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }

        public string companyNameLine2 {
            get {
                return this.companyNameLine2Field;
            }
            set {
                this.companyNameLine2Field = value;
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
}
