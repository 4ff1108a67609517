using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class segmentAccountingType
    {

        private assetPassiveListType[] assetListField;

        private assetPassiveListType[] passiveListField;

        private segmentListType operationalRevenueField;

        private segmentListType investmentRevenueDividendField;

        private segmentListType investmentRevenueAmortizationField;

        private segmentListType investmentRevenueTransferField;

        private segmentListType investmentRevenueBookentryField;

        private segmentListType investmentRevenueAcrualField;

        private segmentListType remainingRevenueField;

        private segmentListType operationalCostsField;

        private segmentListType financingCostsField;

        private segmentListType investmentCostsWriteoffField;

        private segmentListType investmentCostsAcrualField;

        private segmentListType investmentCostsTransferField;

        private segmentListType remainingCostsField;

        private segmentListType profitOrLossField;

        private segmentListType totalField;

        private cantonExtensionType cantonExtensionField;

        private string operationalAssetsField;

        private string totalAssetsField;

        private string outsideCapitalField;

        private string equityCapitalField;

        private string totalPassiveField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("assetList")]
        public assetPassiveListType[] assetList
        {
            get
            {
                return this.assetListField;
            }
            set
            {
                this.assetListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("passiveList")]
        public assetPassiveListType[] passiveList
        {
            get
            {
                return this.passiveListField;
            }
            set
            {
                this.passiveListField = value;
            }
        }

        /// <remarks/>
        public segmentListType operationalRevenue
        {
            get
            {
                return this.operationalRevenueField;
            }
            set
            {
                this.operationalRevenueField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentRevenueDividend
        {
            get
            {
                return this.investmentRevenueDividendField;
            }
            set
            {
                this.investmentRevenueDividendField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentRevenueAmortization
        {
            get
            {
                return this.investmentRevenueAmortizationField;
            }
            set
            {
                this.investmentRevenueAmortizationField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentRevenueTransfer
        {
            get
            {
                return this.investmentRevenueTransferField;
            }
            set
            {
                this.investmentRevenueTransferField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentRevenueBookentry
        {
            get
            {
                return this.investmentRevenueBookentryField;
            }
            set
            {
                this.investmentRevenueBookentryField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentRevenueAcrual
        {
            get
            {
                return this.investmentRevenueAcrualField;
            }
            set
            {
                this.investmentRevenueAcrualField = value;
            }
        }

        /// <remarks/>
        public segmentListType remainingRevenue
        {
            get
            {
                return this.remainingRevenueField;
            }
            set
            {
                this.remainingRevenueField = value;
            }
        }

        /// <remarks/>
        public segmentListType operationalCosts
        {
            get
            {
                return this.operationalCostsField;
            }
            set
            {
                this.operationalCostsField = value;
            }
        }

        /// <remarks/>
        public segmentListType financingCosts
        {
            get
            {
                return this.financingCostsField;
            }
            set
            {
                this.financingCostsField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentCostsWriteoff
        {
            get
            {
                return this.investmentCostsWriteoffField;
            }
            set
            {
                this.investmentCostsWriteoffField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentCostsAcrual
        {
            get
            {
                return this.investmentCostsAcrualField;
            }
            set
            {
                this.investmentCostsAcrualField = value;
            }
        }

        /// <remarks/>
        public segmentListType investmentCostsTransfer
        {
            get
            {
                return this.investmentCostsTransferField;
            }
            set
            {
                this.investmentCostsTransferField = value;
            }
        }

        /// <remarks/>
        public segmentListType remainingCosts
        {
            get
            {
                return this.remainingCostsField;
            }
            set
            {
                this.remainingCostsField = value;
            }
        }

        /// <remarks/>
        public segmentListType profitOrLoss
        {
            get
            {
                return this.profitOrLossField;
            }
            set
            {
                this.profitOrLossField = value;
            }
        }

        /// <remarks/>
        public segmentListType total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }

        /// <remarks/>
        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string operationalAssets
        {
            get
            {
                return this.operationalAssetsField;
            }
            set
            {
                this.operationalAssetsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalAssets
        {
            get
            {
                return this.totalAssetsField;
            }
            set
            {
                this.totalAssetsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string outsideCapital
        {
            get
            {
                return this.outsideCapitalField;
            }
            set
            {
                this.outsideCapitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string equityCapital
        {
            get
            {
                return this.equityCapitalField;
            }
            set
            {
                this.equityCapitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string totalPassive
        {
            get
            {
                return this.totalPassiveField;
            }
            set
            {
                this.totalPassiveField = value;
            }
        }
    }
}
