namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2016
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4", IsNullable=false)]
    public class contentExtension
    {

        private object[] itemsField;

        [System.Xml.Serialization.XmlElementAttribute("da1", typeof(contentExtensionDa1))]
        [System.Xml.Serialization.XmlElementAttribute("listOfProperties", typeof(contentExtensionListOfProperties))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionDa1
    {

        private string domicileBeginningOfYearField;

        private string domicileEndOfYearField;

        private string numberOfChildrenField;

        private string debtInterestField;

        private string administrationOfCapitalCostField;

        private string taxableEarningsTotalForStateTaxField;

        private string taxableEarningsTotalForFederalTaxField;

        private string taxableEarningsZHForStateTaxField;

        private string taxableEarningsCHForFederalTaxField;

        private string assetsTotalField;

        private string earningsCommunityDepotField;

        private string citizenshipUSAField;

        private string totalTaxValueEndOfYearField;

        private string totalGrossRevenueField;

        private string totalTaxSecureUSAField;

        private contentExtensionDa1SecurityEntryDA1[] securityEntryDA1Field;

        public string domicileBeginningOfYear
        {
            get
            {
                return this.domicileBeginningOfYearField;
            }
            set
            {
                this.domicileBeginningOfYearField = value;
            }
        }

        public string domicileEndOfYear
        {
            get
            {
                return this.domicileEndOfYearField;
            }
            set
            {
                this.domicileEndOfYearField = value;
            }
        }

        public string numberOfChildren
        {
            get
            {
                return this.numberOfChildrenField;
            }
            set
            {
                this.numberOfChildrenField = value;
            }
        }

        public string debtInterest
        {
            get
            {
                return this.debtInterestField;
            }
            set
            {
                this.debtInterestField = value;
            }
        }

        public string administrationOfCapitalCost
        {
            get
            {
                return this.administrationOfCapitalCostField;
            }
            set
            {
                this.administrationOfCapitalCostField = value;
            }
        }

        public string taxableEarningsTotalForStateTax
        {
            get
            {
                return this.taxableEarningsTotalForStateTaxField;
            }
            set
            {
                this.taxableEarningsTotalForStateTaxField = value;
            }
        }

        public string taxableEarningsTotalForFederalTax
        {
            get
            {
                return this.taxableEarningsTotalForFederalTaxField;
            }
            set
            {
                this.taxableEarningsTotalForFederalTaxField = value;
            }
        }

        public string taxableEarningsZHForStateTax
        {
            get
            {
                return this.taxableEarningsZHForStateTaxField;
            }
            set
            {
                this.taxableEarningsZHForStateTaxField = value;
            }
        }

        public string taxableEarningsCHForFederalTax
        {
            get
            {
                return this.taxableEarningsCHForFederalTaxField;
            }
            set
            {
                this.taxableEarningsCHForFederalTaxField = value;
            }
        }

        public string assetsTotal
        {
            get
            {
                return this.assetsTotalField;
            }
            set
            {
                this.assetsTotalField = value;
            }
        }

        public string earningsCommunityDepot
        {
            get
            {
                return this.earningsCommunityDepotField;
            }
            set
            {
                this.earningsCommunityDepotField = value;
            }
        }

        public string citizenshipUSA
        {
            get
            {
                return this.citizenshipUSAField;
            }
            set
            {
                this.citizenshipUSAField = value;
            }
        }

        public string totalTaxValueEndOfYear
        {
            get
            {
                return this.totalTaxValueEndOfYearField;
            }
            set
            {
                this.totalTaxValueEndOfYearField = value;
            }
        }

        public string totalGrossRevenue
        {
            get
            {
                return this.totalGrossRevenueField;
            }
            set
            {
                this.totalGrossRevenueField = value;
            }
        }

        public string totalTaxSecureUSA
        {
            get
            {
                return this.totalTaxSecureUSAField;
            }
            set
            {
                this.totalTaxSecureUSAField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("securityEntryDA1")]
        public contentExtensionDa1SecurityEntryDA1[] securityEntryDA1
        {
            get
            {
                return this.securityEntryDA1Field;
            }
            set
            {
                this.securityEntryDA1Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionDa1SecurityEntryDA1
    {

        private string faceValueQuantityField;

        private string detailedDescriptionField;

        private string taxValueEndOfYearField;

        private string grossRevenueField;

        private string taxSecureUSAField;

        private string faceValueQuantityPreviousYearField;

        private string taxValueExchangeRateField;

        private string exchangeRateDenominatorField;

        private string processDataCalculationRatinglistField;

        public string faceValueQuantity
        {
            get
            {
                return this.faceValueQuantityField;
            }
            set
            {
                this.faceValueQuantityField = value;
            }
        }

        public string detailedDescription
        {
            get
            {
                return this.detailedDescriptionField;
            }
            set
            {
                this.detailedDescriptionField = value;
            }
        }

        public string taxValueEndOfYear
        {
            get
            {
                return this.taxValueEndOfYearField;
            }
            set
            {
                this.taxValueEndOfYearField = value;
            }
        }

        public string grossRevenue
        {
            get
            {
                return this.grossRevenueField;
            }
            set
            {
                this.grossRevenueField = value;
            }
        }

        public string taxSecureUSA
        {
            get
            {
                return this.taxSecureUSAField;
            }
            set
            {
                this.taxSecureUSAField = value;
            }
        }

        public string faceValueQuantityPreviousYear
        {
            get
            {
                return this.faceValueQuantityPreviousYearField;
            }
            set
            {
                this.faceValueQuantityPreviousYearField = value;
            }
        }

        public string taxValueExchangeRate
        {
            get
            {
                return this.taxValueExchangeRateField;
            }
            set
            {
                this.taxValueExchangeRateField = value;
            }
        }

        public string exchangeRateDenominator
        {
            get
            {
                return this.exchangeRateDenominatorField;
            }
            set
            {
                this.exchangeRateDenominatorField = value;
            }
        }

        public string processDataCalculationRatinglist
        {
            get
            {
                return this.processDataCalculationRatinglistField;
            }
            set
            {
                this.processDataCalculationRatinglistField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionListOfProperties
    {

        private string capitalizedValueTotalField;

        private string commercialValueTotalField;

        private string earningsOtherPropertiesTotalField;

        private contentExtensionListOfPropertiesProperty[] propertyField;

        public string capitalizedValueTotal
        {
            get
            {
                return this.capitalizedValueTotalField;
            }
            set
            {
                this.capitalizedValueTotalField = value;
            }
        }

        public string commercialValueTotal
        {
            get
            {
                return this.commercialValueTotalField;
            }
            set
            {
                this.commercialValueTotalField = value;
            }
        }

        public string earningsOtherPropertiesTotal
        {
            get
            {
                return this.earningsOtherPropertiesTotalField;
            }
            set
            {
                this.earningsOtherPropertiesTotalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("property")]
        public contentExtensionListOfPropertiesProperty[] property
        {
            get
            {
                return this.propertyField;
            }
            set
            {
                this.propertyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionListOfPropertiesProperty
    {

        private string propertyNumberField;

        private string townField;

        private string cantonOrCountryField;

        private string streetField;

        private string typeOfPropertyField;

        private string capitalizedValueField;

        private string areaField;

        private string commercialValueField;

        private string rentEarningsBusinessField;

        private string rentEarningsPrivateField;

        private string rentEarningsTotalField;

        private string maintenanceCostsFlatRateField;

        private string maintenanceCostsRealField;

        private string remainingsEarningsField;

        private string countryIfAbroadField;

        private contentExtensionListOfPropertiesPropertyPropertyEarnings[] propertyEarningsField;

        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts[] propertyMaintenanceCostsField;

        public string propertyNumber
        {
            get
            {
                return this.propertyNumberField;
            }
            set
            {
                this.propertyNumberField = value;
            }
        }

        public string town
        {
            get
            {
                return this.townField;
            }
            set
            {
                this.townField = value;
            }
        }

        public string cantonOrCountry
        {
            get
            {
                return this.cantonOrCountryField;
            }
            set
            {
                this.cantonOrCountryField = value;
            }
        }

        public string street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }

        public string typeOfProperty
        {
            get
            {
                return this.typeOfPropertyField;
            }
            set
            {
                this.typeOfPropertyField = value;
            }
        }

        public string capitalizedValue
        {
            get
            {
                return this.capitalizedValueField;
            }
            set
            {
                this.capitalizedValueField = value;
            }
        }

        public string area
        {
            get
            {
                return this.areaField;
            }
            set
            {
                this.areaField = value;
            }
        }

        public string commercialValue
        {
            get
            {
                return this.commercialValueField;
            }
            set
            {
                this.commercialValueField = value;
            }
        }

        public string rentEarningsBusiness
        {
            get
            {
                return this.rentEarningsBusinessField;
            }
            set
            {
                this.rentEarningsBusinessField = value;
            }
        }

        public string rentEarningsPrivate
        {
            get
            {
                return this.rentEarningsPrivateField;
            }
            set
            {
                this.rentEarningsPrivateField = value;
            }
        }

        public string rentEarningsTotal
        {
            get
            {
                return this.rentEarningsTotalField;
            }
            set
            {
                this.rentEarningsTotalField = value;
            }
        }

        public string maintenanceCostsFlatRate
        {
            get
            {
                return this.maintenanceCostsFlatRateField;
            }
            set
            {
                this.maintenanceCostsFlatRateField = value;
            }
        }

        public string maintenanceCostsReal
        {
            get
            {
                return this.maintenanceCostsRealField;
            }
            set
            {
                this.maintenanceCostsRealField = value;
            }
        }

        public string remainingsEarnings
        {
            get
            {
                return this.remainingsEarningsField;
            }
            set
            {
                this.remainingsEarningsField = value;
            }
        }

        public string countryIfAbroad
        {
            get
            {
                return this.countryIfAbroadField;
            }
            set
            {
                this.countryIfAbroadField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("propertyEarnings")]
        public contentExtensionListOfPropertiesPropertyPropertyEarnings[] propertyEarnings
        {
            get
            {
                return this.propertyEarningsField;
            }
            set
            {
                this.propertyEarningsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("propertyMaintenanceCosts")]
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts[] propertyMaintenanceCosts
        {
            get
            {
                return this.propertyMaintenanceCostsField;
            }
            set
            {
                this.propertyMaintenanceCostsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionListOfPropertiesPropertyPropertyEarnings
    {

        private string propertyNumberReferenceField;

        private string townField;

        private string streetField;

        private contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail[] earningsDetailField;

        public string propertyNumberReference
        {
            get
            {
                return this.propertyNumberReferenceField;
            }
            set
            {
                this.propertyNumberReferenceField = value;
            }
        }

        public string town
        {
            get
            {
                return this.townField;
            }
            set
            {
                this.townField = value;
            }
        }

        public string street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("earningsDetail")]
        public contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail[] earningsDetail
        {
            get
            {
                return this.earningsDetailField;
            }
            set
            {
                this.earningsDetailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts
    {

        private string propertyNumberReferenceField;

        private string townField;

        private string streetField;

        private string deductableCostsTotalField;

        private string costAmountTotalField;

        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail[] maintenanceCostsDetailField;

        public string propertyNumberReference
        {
            get
            {
                return this.propertyNumberReferenceField;
            }
            set
            {
                this.propertyNumberReferenceField = value;
            }
        }

        public string town
        {
            get
            {
                return this.townField;
            }
            set
            {
                this.townField = value;
            }
        }

        public string street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }

        public string deductableCostsTotal
        {
            get
            {
                return this.deductableCostsTotalField;
            }
            set
            {
                this.deductableCostsTotalField = value;
            }
        }

        public string costAmountTotal
        {
            get
            {
                return this.costAmountTotalField;
            }
            set
            {
                this.costAmountTotalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("maintenanceCostsDetail")]
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail[] maintenanceCostsDetail
        {
            get
            {
                return this.maintenanceCostsDetailField;
            }
            set
            {
                this.maintenanceCostsDetailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/4")]
    public class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail
    {

        private string dateField;

        private string typeOfMaintananceField;

        private string costRecipientField;

        private string costAmountField;

        private string percentageIncreasingValueField;

        private string deductableCostsField;

        public string date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        public string typeOfMaintanance
        {
            get
            {
                return this.typeOfMaintananceField;
            }
            set
            {
                this.typeOfMaintananceField = value;
            }
        }

        public string costRecipient
        {
            get
            {
                return this.costRecipientField;
            }
            set
            {
                this.costRecipientField = value;
            }
        }

        public string costAmount
        {
            get
            {
                return this.costAmountField;
            }
            set
            {
                this.costAmountField = value;
            }
        }

        public string percentageIncreasingValue
        {
            get
            {
                return this.percentageIncreasingValueField;
            }
            set
            {
                this.percentageIncreasingValueField = value;
            }
        }

        public string deductableCosts
        {
            get
            {
                return this.deductableCostsField;
            }
            set
            {
                this.deductableCostsField = value;
            }
        }
    }
}
