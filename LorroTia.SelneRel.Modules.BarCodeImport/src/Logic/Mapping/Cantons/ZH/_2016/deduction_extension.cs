namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public class deductionExtension
    {

        private string furtherDeductionPoliticalPartyEffectiveAmountField;

        private string furtherDeductionFreeTextStockDividendField;

        private deductionExtensionFurtherDeductionFreeTextDetail[] furtherDeductionFreeTextDetailField;

        private deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount[] furtherDeductionPoliticalPartyDeductibleAmountField;

        private deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts[] furtherDeductionFreeTextTotalLotteryWinningsCostsField;

        public string furtherDeductionPoliticalPartyEffectiveAmount
        {
            get
            {
                return this.furtherDeductionPoliticalPartyEffectiveAmountField;
            }
            set
            {
                this.furtherDeductionPoliticalPartyEffectiveAmountField = value;
            }
        }

        public string furtherDeductionFreeTextStockDividend
        {
            get
            {
                return this.furtherDeductionFreeTextStockDividendField;
            }
            set
            {
                this.furtherDeductionFreeTextStockDividendField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextDetail")]
        public deductionExtensionFurtherDeductionFreeTextDetail[] furtherDeductionFreeTextDetail
        {
            get
            {
                return this.furtherDeductionFreeTextDetailField;
            }
            set
            {
                this.furtherDeductionFreeTextDetailField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionPoliticalPartyDeductibleAmount")]
        public deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount[] furtherDeductionPoliticalPartyDeductibleAmount
        {
            get
            {
                return this.furtherDeductionPoliticalPartyDeductibleAmountField;
            }
            set
            {
                this.furtherDeductionPoliticalPartyDeductibleAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("furtherDeductionFreeTextTotalLotteryWinningsCosts")]
        public deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts[] furtherDeductionFreeTextTotalLotteryWinningsCosts
        {
            get
            {
                return this.furtherDeductionFreeTextTotalLotteryWinningsCostsField;
            }
            set
            {
                this.furtherDeductionFreeTextTotalLotteryWinningsCostsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class deductionExtensionFurtherDeductionFreeTextDetailAmount
    {

        private string cantonalTaxField;

        private string federalTaxField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax
        {
            get
            {
                return this.cantonalTaxField;
            }
            set
            {
                this.cantonalTaxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax
        {
            get
            {
                return this.federalTaxField;
            }
            set
            {
                this.federalTaxField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class deductionExtensionFurtherDeductionPoliticalPartyDeductibleAmount
    {

        private string cantonalTaxField;

        private string federalTaxField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax
        {
            get
            {
                return this.cantonalTaxField;
            }
            set
            {
                this.cantonalTaxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax
        {
            get
            {
                return this.federalTaxField;
            }
            set
            {
                this.federalTaxField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class deductionExtensionFurtherDeductionFreeTextTotalLotteryWinningsCosts
    {

        private string cantonalTaxField;

        private string federalTaxField;

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string cantonalTax
        {
            get
            {
                return this.cantonalTaxField;
            }
            set
            {
                this.cantonalTaxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string federalTax
        {
            get
            {
                return this.federalTaxField;
            }
            set
            {
                this.federalTaxField = value;
            }
        }
    }
}
