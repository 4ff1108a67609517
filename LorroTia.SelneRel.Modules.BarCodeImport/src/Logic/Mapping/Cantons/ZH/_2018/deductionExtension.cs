namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public partial class deductionExtension {
        
        private string furtherDeductionPoliticalPartyEffectiveAmountField;
        
        private deductionExtensionFurtherDeductionProvisionDetail[] furtherDeductionProvisionDetailField;
        
        private deductionExtensionFurtherDeductionFinancialManagementCostDetail[] furtherDeductionFinancialManagementCostDetailField;
        
        private deductionExtensionFurtherDeductionFreeTextDetail[] furtherDeductionFreeTextDetailField;
        
        private deductionExtensionFurtherDeductionFreeTextSubtotal[] furtherDeductionFreeTextSubtotalField;
        
        private deductionExtensionFurtherDeductionFreeTextOther[] furtherDeductionFreeTextOtherField;
        
        private deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount[] furtherDeductionPoliticalPartyDeductibleAmountField;
        
        private deductionExtensionFurtherDeductionProvisionP1regular2column[] furtherDeductionProvisionP1regular2columnField;
        
        private deductionExtensionFurtherDeductionProvisionP1buyin2column[] furtherDeductionProvisionP1buyin2columnField;
        
        private deductionExtensionFurtherDeductionProvisionP1buyin2columnSelfemployed[] furtherDeductionProvisionP1buyin2columnSelfemployedField;
        
        private deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts[] furtherDeductionFreeTextTotalLotteryWinningsCostsField;
        
        public string furtherDeductionPoliticalPartyEffectiveAmount {
            get {
                return this.furtherDeductionPoliticalPartyEffectiveAmountField;
            }
            set {
                this.furtherDeductionPoliticalPartyEffectiveAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionProvisionDetail")]
        public deductionExtensionFurtherDeductionProvisionDetail[] furtherDeductionProvisionDetail {
            get {
                return this.furtherDeductionProvisionDetailField;
            }
            set {
                this.furtherDeductionProvisionDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFinancialManagementCostDetail")]
        public deductionExtensionFurtherDeductionFinancialManagementCostDetail[] furtherDeductionFinancialManagementCostDetail {
            get {
                return this.furtherDeductionFinancialManagementCostDetailField;
            }
            set {
                this.furtherDeductionFinancialManagementCostDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextDetail")]
        public deductionExtensionFurtherDeductionFreeTextDetail[] furtherDeductionFreeTextDetail {
            get {
                return this.furtherDeductionFreeTextDetailField;
            }
            set {
                this.furtherDeductionFreeTextDetailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextSubtotal")]
        public deductionExtensionFurtherDeductionFreeTextSubtotal[] furtherDeductionFreeTextSubtotal {
            get {
                return this.furtherDeductionFreeTextSubtotalField;
            }
            set {
                this.furtherDeductionFreeTextSubtotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextOther")]
        public deductionExtensionFurtherDeductionFreeTextOther[] furtherDeductionFreeTextOther {
            get {
                return this.furtherDeductionFreeTextOtherField;
            }
            set {
                this.furtherDeductionFreeTextOtherField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionPoliticalPartyDeductibleAmount")]
        public deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount[] furtherDeductionPoliticalPartyDeductibleAmount {
            get {
                return this.furtherDeductionPoliticalPartyDeductibleAmountField;
            }
            set {
                this.furtherDeductionPoliticalPartyDeductibleAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionProvisionP1regular2column")]
        public deductionExtensionFurtherDeductionProvisionP1regular2column[] furtherDeductionProvisionP1regular2column {
            get {
                return this.furtherDeductionProvisionP1regular2columnField;
            }
            set {
                this.furtherDeductionProvisionP1regular2columnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionProvisionP1buyin2column")]
        public deductionExtensionFurtherDeductionProvisionP1buyin2column[] furtherDeductionProvisionP1buyin2column {
            get {
                return this.furtherDeductionProvisionP1buyin2columnField;
            }
            set {
                this.furtherDeductionProvisionP1buyin2columnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionProvisionP1buyin2columnSelfemployed")]
        public deductionExtensionFurtherDeductionProvisionP1buyin2columnSelfemployed[] furtherDeductionProvisionP1buyin2columnSelfemployed {
            get {
                return this.furtherDeductionProvisionP1buyin2columnSelfemployedField;
            }
            set {
                this.furtherDeductionProvisionP1buyin2columnSelfemployedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextTotalLotteryWinningsCosts")]
        public deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts[] furtherDeductionFreeTextTotalLotteryWinningsCosts {
            get {
                return this.furtherDeductionFreeTextTotalLotteryWinningsCostsField;
            }
            set {
                this.furtherDeductionFreeTextTotalLotteryWinningsCostsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionProvisionDetail {
        
        private string kindField;
        
        private string personField;
        
        private amount[] amountField;
        
        public string kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
        
        public string person {
            get {
                return this.personField;
            }
            set {
                this.personField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public amount[] amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionFinancialManagementCostDetail {
        
        private string descriptionField;
        
        private amount[] amountField;
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public amount[] amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionFreeTextDetail {
        
        private string kindField;
        
        private string descriptionField;
        
        private amount[] amountField;
        
        public string kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("amount")]
        public amount[] amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionFreeTextSubtotal {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionFreeTextOther {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionProvisionP1regular2column {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionProvisionP1buyin2column {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionProvisionP1buyin2columnSelfemployed {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public partial class deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts {
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
            }
        }
    }
}
