namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public partial class revenueExtension {
        
        private string propertyCantonOrCountryField;
        
        private string relevantCooperationMainP1Field;
        
        private string relevantCooperationMainP2Field;
        
        private string relevantCooperationSidelineP1Field;
        
        private string relevantCooperationSidelineP2Field;
        
        private string liquidityEarningsDateField;
        
        private string revenueRestRevenueJobExpensesPartner1TotalIncomeMotorvehicleBusinessField;
        
        private string revenueRestRevenueFreeTextTotalAmountField;
        
        private revenueExtensionEmployedMainRevenueDetailP1[] employedMainRevenueDetailP1Field;
        
        private revenueExtensionEmployedMainRevenueDetailP2[] employedMainRevenueDetailP2Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP1[] employedSidelineRevenueDetailP1Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP2[] employedSidelineRevenueDetailP2Field;
        
        private revenueExtensionPensionDetailP1[] pensionDetailP1Field;
        
        private revenueExtensionPensionDetailP2[] pensionDetailP2Field;
        
        private revenueExtensionMainRevenueSupportSheetAWithP1[] mainRevenueSupportSheetAWithP1Field;
        
        private revenueExtensionMainRevenueSupportSheetAWithP2[] mainRevenueSupportSheetAWithP2Field;
        
        private revenueExtensionSidelineRevenueSupportSheetAWithP1[] sidelineRevenueSupportSheetAWithP1Field;
        
        private revenueExtensionSidelineRevenueSupportSheetAWithP2[] sidelineRevenueSupportSheetAWithP2Field;
        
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
        
        public string revenueRestRevenueJobExpensesPartner1TotalIncomeMotorvehicleBusiness {
            get {
                return this.revenueRestRevenueJobExpensesPartner1TotalIncomeMotorvehicleBusinessField;
            }
            set {
                this.revenueRestRevenueJobExpensesPartner1TotalIncomeMotorvehicleBusinessField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("pensionDetailP2")]
        public revenueExtensionPensionDetailP2[] pensionDetailP2 {
            get {
                return this.pensionDetailP2Field;
            }
            set {
                this.pensionDetailP2Field = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionEmployedMainRevenueDetailP1 {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionEmployedMainRevenueDetailP2 {
        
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class revenueExtensionEmployedSidelineRevenueDetailP1 {
        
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
}
