namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public partial class revenueExtensionSidelineRevenueSupportSheetAWithP2 {
        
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

        /// <remarks/>
        public string mainRevenueSourcePartner1 {
            get {
                return this.mainRevenueSourcePartner1Field;
            }
            set {
                this.mainRevenueSourcePartner1Field = value;
            }
        }
        
        /// <remarks/>
        public string mainRevenueSourcePartner2 {
            get {
                return this.mainRevenueSourcePartner2Field;
            }
            set {
                this.mainRevenueSourcePartner2Field = value;
            }
        }
        
        /// <remarks/>
        public string sidelineRevenueSourcePartner1 {
            get {
                return this.sidelineRevenueSourcePartner1Field;
            }
            set {
                this.sidelineRevenueSourcePartner1Field = value;
            }
        }
        
        /// <remarks/>
        public string sidelineRevenueSourcePartner2 {
            get {
                return this.sidelineRevenueSourcePartner2Field;
            }
            set {
                this.sidelineRevenueSourcePartner2Field = value;
            }
        }
        
        /// <remarks/>
        public string companyNameLine1 {
            get {
                return this.companyNameLine1Field;
            }
            set {
                this.companyNameLine1Field = value;
            }
        }
        
        /// <remarks/>
        public string companyNameLine2 {
            get {
                return this.companyNameLine2Field;
            }
            set {
                this.companyNameLine2Field = value;
            }
        }
        
        /// <remarks/>
        public string businessSector {
            get {
                return this.businessSectorField;
            }
            set {
                this.businessSectorField = value;
            }
        }
        
        /// <remarks/>
        public string fiscalYearStartDate {
            get {
                return this.fiscalYearStartDateField;
            }
            set {
                this.fiscalYearStartDateField = value;
            }
        }
        
        /// <remarks/>
        public string fiscalYearEndDate {
            get {
                return this.fiscalYearEndDateField;
            }
            set {
                this.fiscalYearEndDateField = value;
            }
        }
        
        /// <remarks/>
        public string grossTurnover {
            get {
                return this.grossTurnoverField;
            }
            set {
                this.grossTurnoverField = value;
            }
        }
        
        /// <remarks/>
        public string earningsNetProfit {
            get {
                return this.earningsNetProfitField;
            }
            set {
                this.earningsNetProfitField = value;
            }
        }
        
        /// <remarks/>
        public string incomeSelfEmployedSubTotalAHV {
            get {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set {
                this.incomeSelfEmployedSubTotalAHVField = value;
            }
        }
        
        /// <remarks/>
        public string incomeSelfEmployedTotal {
            get {
                return this.incomeSelfEmployedTotalField;
            }
            set {
                this.incomeSelfEmployedTotalField = value;
            }
        }
        
        /// <remarks/>
        public string businessAssetsAccordingToBalanceSheet {
            get {
                return this.businessAssetsAccordingToBalanceSheetField;
            }
            set {
                this.businessAssetsAccordingToBalanceSheetField = value;
            }
        }
        
        /// <remarks/>
        public string businessAssetsTotalAssets {
            get {
                return this.businessAssetsTotalAssetsField;
            }
            set {
                this.businessAssetsTotalAssetsField = value;
            }
        }
        
        /// <remarks/>
        public string businessAssetsTotalAssetsWithoutSecurities {
            get {
                return this.businessAssetsTotalAssetsWithoutSecuritiesField;
            }
            set {
                this.businessAssetsTotalAssetsWithoutSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        public string equityTotalBusinessAssetsWithoutSecurities {
            get {
                return this.equityTotalBusinessAssetsWithoutSecuritiesField;
            }
            set {
                this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        public string equitySelfEmployedEquityWithoutSecurities {
            get {
                return this.equitySelfEmployedEquityWithoutSecuritiesField;
            }
            set {
                this.equitySelfEmployedEquityWithoutSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        public string equityAHVTotalBusinessAssets {
            get {
                return this.equityAHVTotalBusinessAssetsField;
            }
            set {
                this.equityAHVTotalBusinessAssetsField = value;
            }
        }
        
        /// <remarks/>
        public string equityAHVInvestedEquity {
            get {
                return this.equityAHVInvestedEquityField;
            }
            set {
                this.equityAHVInvestedEquityField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public partial class NewDataSet {
        
        private object[] itemsField;

        /// <remarks/>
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
