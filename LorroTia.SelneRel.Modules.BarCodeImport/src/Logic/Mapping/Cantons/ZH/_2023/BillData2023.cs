namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2023 {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8", IsNullable=false)]
    public partial class contentExtension {
        
        private contentExtensionDa1 da1Field;
        
        private contentExtensionListOfProperties[] itemsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("listOfProperties")]
        public contentExtensionListOfProperties[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        public contentExtensionDa1 da1 {
            get {
                return this.da1Field;
            }
            set {
                this.da1Field = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfProperties {
        
        private contentExtensionListOfPropertiesProperty[] propertyField;
        
        private string capitalizedValueTotalField;
        
        private string commercialValueTotalField;
        
        private string earningsOtherPropertiesTotalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("property")]
        public contentExtensionListOfPropertiesProperty[] property {
            get {
                return this.propertyField;
            }
            set {
                this.propertyField = value;
            }
        }
        
        /// <remarks/>
        public string capitalizedValueTotal {
            get {
                return this.capitalizedValueTotalField;
            }
            set {
                this.capitalizedValueTotalField = value;
            }
        }
        
        /// <remarks/>
        public string commercialValueTotal {
            get {
                return this.commercialValueTotalField;
            }
            set {
                this.commercialValueTotalField = value;
            }
        }
        
        /// <remarks/>
        public string earningsOtherPropertiesTotal {
            get {
                return this.earningsOtherPropertiesTotalField;
            }
            set {
                this.earningsOtherPropertiesTotalField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfPropertiesProperty {
        
        private contentExtensionListOfPropertiesPropertyPropertyEarnings propertyEarningsField;
        
        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts propertyMaintenanceCostsField;
        
        private string propertyNumberField;
        
        private string townField;
        
        private string cantonOrCountryField;
        
        private string countryIfAbroadField;
        
        private bool countryIfAbroadFieldSpecified;
        
        private string streetField;
        
        private string typeOfPropertyField;
        
        private string areaField;
        
        private bool areaFieldSpecified;
        
        private bool agriculturalUseField;
        
        private string useField;
        
        private bool useFieldSpecified;
        
        private bool usufructField;
        
        private bool rightOfResidenceField;
        
        private string capitalizedValueField;
        
        private bool capitalizedValueFieldSpecified;
        
        private string commercialValueField;
        
        private bool commercialValueFieldSpecified;
        
        private string rentEarningsPrivateField;
        
        private bool rentEarningsPrivateFieldSpecified;
        
        private string rentEarningsBusinessField;
        
        private bool rentEarningsBusinessFieldSpecified;
        
        private string rentEarningsTotalField;
        
        private string maintenanceCostsRealField;
        
        private bool maintenanceCostsRealFieldSpecified;
        
        private string maintenanceCostsFlatRateField;
        
        private bool maintenanceCostsFlatRateFieldSpecified;
        
        private string remainingsEarningsField;
        
        /// <remarks/>
        public contentExtensionListOfPropertiesPropertyPropertyEarnings propertyEarnings {
            get {
                return this.propertyEarningsField;
            }
            set {
                this.propertyEarningsField = value;
            }
        }
        
        /// <remarks/>
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts propertyMaintenanceCosts {
            get {
                return this.propertyMaintenanceCostsField;
            }
            set {
                this.propertyMaintenanceCostsField = value;
            }
        }
        
        /// <remarks/>
        public string propertyNumber {
            get {
                return this.propertyNumberField;
            }
            set {
                this.propertyNumberField = value;
            }
        }
        
        /// <remarks/>
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        /// <remarks/>
        public string cantonOrCountry {
            get {
                return this.cantonOrCountryField;
            }
            set {
                this.cantonOrCountryField = value;
            }
        }
        
        /// <remarks/>
        public string countryIfAbroad {
            get {
                return this.countryIfAbroadField;
            }
            set {
                this.countryIfAbroadField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool countryIfAbroadSpecified {
            get {
                return this.countryIfAbroadFieldSpecified;
            }
            set {
                this.countryIfAbroadFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        /// <remarks/>
        public string typeOfProperty {
            get {
                return this.typeOfPropertyField;
            }
            set {
                this.typeOfPropertyField = value;
            }
        }
        
        /// <remarks/>
        public string area {
            get {
                return this.areaField;
            }
            set {
                this.areaField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool areaSpecified {
            get {
                return this.areaFieldSpecified;
            }
            set {
                this.areaFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool agriculturalUse {
            get {
                return this.agriculturalUseField;
            }
            set {
                this.agriculturalUseField = value;
            }
        }
        
        /// <remarks/>
        public string use {
            get {
                return this.useField;
            }
            set {
                this.useField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool useSpecified {
            get {
                return this.useFieldSpecified;
            }
            set {
                this.useFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool usufruct {
            get {
                return this.usufructField;
            }
            set {
                this.usufructField = value;
            }
        }
        
        /// <remarks/>
        public bool rightOfResidence {
            get {
                return this.rightOfResidenceField;
            }
            set {
                this.rightOfResidenceField = value;
            }
        }
        
        /// <remarks/>
        public string capitalizedValue {
            get {
                return this.capitalizedValueField;
            }
            set {
                this.capitalizedValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool capitalizedValueSpecified {
            get {
                return this.capitalizedValueFieldSpecified;
            }
            set {
                this.capitalizedValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string commercialValue {
            get {
                return this.commercialValueField;
            }
            set {
                this.commercialValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool commercialValueSpecified {
            get {
                return this.commercialValueFieldSpecified;
            }
            set {
                this.commercialValueFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string rentEarningsPrivate {
            get {
                return this.rentEarningsPrivateField;
            }
            set {
                this.rentEarningsPrivateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rentEarningsPrivateSpecified {
            get {
                return this.rentEarningsPrivateFieldSpecified;
            }
            set {
                this.rentEarningsPrivateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string rentEarningsBusiness {
            get {
                return this.rentEarningsBusinessField;
            }
            set {
                this.rentEarningsBusinessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rentEarningsBusinessSpecified {
            get {
                return this.rentEarningsBusinessFieldSpecified;
            }
            set {
                this.rentEarningsBusinessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string rentEarningsTotal {
            get {
                return this.rentEarningsTotalField;
            }
            set {
                this.rentEarningsTotalField = value;
            }
        }
        
        /// <remarks/>
        public string maintenanceCostsReal {
            get {
                return this.maintenanceCostsRealField;
            }
            set {
                this.maintenanceCostsRealField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maintenanceCostsRealSpecified {
            get {
                return this.maintenanceCostsRealFieldSpecified;
            }
            set {
                this.maintenanceCostsRealFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string maintenanceCostsFlatRate {
            get {
                return this.maintenanceCostsFlatRateField;
            }
            set {
                this.maintenanceCostsFlatRateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maintenanceCostsFlatRateSpecified {
            get {
                return this.maintenanceCostsFlatRateFieldSpecified;
            }
            set {
                this.maintenanceCostsFlatRateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string remainingsEarnings {
            get {
                return this.remainingsEarningsField;
            }
            set {
                this.remainingsEarningsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfPropertiesPropertyPropertyEarnings {
        
        private contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail earningsDetailField;
        
        private string propertyNumberReferenceField;
        
        private string townField;
        
        private string streetField;
        
        /// <remarks/>
        public contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail earningsDetail {
            get {
                return this.earningsDetailField;
            }
            set {
                this.earningsDetailField = value;
            }
        }
        
        /// <remarks/>
        public string propertyNumberReference {
            get {
                return this.propertyNumberReferenceField;
            }
            set {
                this.propertyNumberReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail {
        
        private string floorField;
        
        private string tenantField;
        
        /// <remarks/>
        public string floor {
            get {
                return this.floorField;
            }
            set {
                this.floorField = value;
            }
        }
        
        /// <remarks/>
        public string tenant {
            get {
                return this.tenantField;
            }
            set {
                this.tenantField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts {
        
        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail maintenanceCostsDetailField;
        
        private string propertyNumberReferenceField;
        
        private string townField;
        
        private string streetField;
        
        private string deductableCostsTotalField;
        
        private string costAmountTotalField;
        
        /// <remarks/>
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail maintenanceCostsDetail {
            get {
                return this.maintenanceCostsDetailField;
            }
            set {
                this.maintenanceCostsDetailField = value;
            }
        }
        
        /// <remarks/>
        public string propertyNumberReference {
            get {
                return this.propertyNumberReferenceField;
            }
            set {
                this.propertyNumberReferenceField = value;
            }
        }
        
        /// <remarks/>
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        /// <remarks/>
        public string deductableCostsTotal {
            get {
                return this.deductableCostsTotalField;
            }
            set {
                this.deductableCostsTotalField = value;
            }
        }
        
        /// <remarks/>
        public string costAmountTotal {
            get {
                return this.costAmountTotalField;
            }
            set {
                this.costAmountTotalField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail {
        
        private System.DateTime dateField;
        
        private string typeOfMaintananceField;
        
        private string costRecipientField;
        
        private string costAmountField;
        
        private string percentageIncreasingValueField;
        
        private string deductableCostsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        public string typeOfMaintanance {
            get {
                return this.typeOfMaintananceField;
            }
            set {
                this.typeOfMaintananceField = value;
            }
        }
        
        /// <remarks/>
        public string costRecipient {
            get {
                return this.costRecipientField;
            }
            set {
                this.costRecipientField = value;
            }
        }
        
        /// <remarks/>
        public string costAmount {
            get {
                return this.costAmountField;
            }
            set {
                this.costAmountField = value;
            }
        }
        
        /// <remarks/>
        public string percentageIncreasingValue {
            get {
                return this.percentageIncreasingValueField;
            }
            set {
                this.percentageIncreasingValueField = value;
            }
        }
        
        /// <remarks/>
        public string deductableCosts {
            get {
                return this.deductableCostsField;
            }
            set {
                this.deductableCostsField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionDa1 {
        
        private contentExtensionDa1BankAccount bankAccountField;
        
        private contentExtensionDa1SecurityEntryDA1 securityEntryDA1Field;
        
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
        
        private bool earningsCommunityDepotField;
        
        private bool citizenshipUSAField;
        
        private string totalTaxValueEndOfYearField;
        
        private string totalGrossRevenueField;
        
        private string totalFlatRateTaxChargingField;
        
        /// <remarks/>
        public contentExtensionDa1BankAccount bankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                this.bankAccountField = value;
            }
        }
        
        /// <remarks/>
        public contentExtensionDa1SecurityEntryDA1 securityEntryDA1 {
            get {
                return this.securityEntryDA1Field;
            }
            set {
                this.securityEntryDA1Field = value;
            }
        }
        
        /// <remarks/>
        public string domicileBeginningOfYear {
            get {
                return this.domicileBeginningOfYearField;
            }
            set {
                this.domicileBeginningOfYearField = value;
            }
        }
        
        /// <remarks/>
        public string domicileEndOfYear {
            get {
                return this.domicileEndOfYearField;
            }
            set {
                this.domicileEndOfYearField = value;
            }
        }
        
        /// <remarks/>
        public string numberOfChildren {
            get {
                return this.numberOfChildrenField;
            }
            set {
                this.numberOfChildrenField = value;
            }
        }
        
        /// <remarks/>
        public string debtInterest {
            get {
                return this.debtInterestField;
            }
            set {
                this.debtInterestField = value;
            }
        }
        
        /// <remarks/>
        public string administrationOfCapitalCost {
            get {
                return this.administrationOfCapitalCostField;
            }
            set {
                this.administrationOfCapitalCostField = value;
            }
        }
        
        /// <remarks/>
        public string taxableEarningsTotalForStateTax {
            get {
                return this.taxableEarningsTotalForStateTaxField;
            }
            set {
                this.taxableEarningsTotalForStateTaxField = value;
            }
        }
        
        /// <remarks/>
        public string taxableEarningsTotalForFederalTax {
            get {
                return this.taxableEarningsTotalForFederalTaxField;
            }
            set {
                this.taxableEarningsTotalForFederalTaxField = value;
            }
        }
        
        /// <remarks/>
        public string taxableEarningsZHForStateTax {
            get {
                return this.taxableEarningsZHForStateTaxField;
            }
            set {
                this.taxableEarningsZHForStateTaxField = value;
            }
        }
        
        /// <remarks/>
        public string taxableEarningsCHForFederalTax {
            get {
                return this.taxableEarningsCHForFederalTaxField;
            }
            set {
                this.taxableEarningsCHForFederalTaxField = value;
            }
        }
        
        /// <remarks/>
        public string assetsTotal {
            get {
                return this.assetsTotalField;
            }
            set {
                this.assetsTotalField = value;
            }
        }
        
        /// <remarks/>
        public bool earningsCommunityDepot {
            get {
                return this.earningsCommunityDepotField;
            }
            set {
                this.earningsCommunityDepotField = value;
            }
        }
        
        /// <remarks/>
        public bool citizenshipUSA {
            get {
                return this.citizenshipUSAField;
            }
            set {
                this.citizenshipUSAField = value;
            }
        }
        
        /// <remarks/>
        public string totalTaxValueEndOfYear {
            get {
                return this.totalTaxValueEndOfYearField;
            }
            set {
                this.totalTaxValueEndOfYearField = value;
            }
        }
        
        /// <remarks/>
        public string totalGrossRevenue {
            get {
                return this.totalGrossRevenueField;
            }
            set {
                this.totalGrossRevenueField = value;
            }
        }
        
        /// <remarks/>
        public string totalFlatRateTaxCharging {
            get {
                return this.totalFlatRateTaxChargingField;
            }
            set {
                this.totalFlatRateTaxChargingField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionDa1BankAccount {
        
        private string ibanNumberField;
        
        /// <remarks/>
        public string ibanNumber {
            get {
                return this.ibanNumberField;
            }
            set {
                this.ibanNumberField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionDa1SecurityEntryDA1 {
        
        private contentExtensionDa1SecurityEntryDA1RevenueDetail revenueDetailField;
        
        private string originalCurrencyField;
        
        private string faceValueQuantityField;
        
        private string detailedDescriptionField;
        
        private string taxValueEndOfYearField;
        
        private string grossRevenueField;
        
        private string percentageField;
        
        private string flatRateTaxChargingField;
        
        private string countryField;
        
        private string securityKindField;
        
        private string faceValueOrQuantityField;
        
        private string faceValueQuantityPreviousYearField;
        
        private string taxValueBaseField;
        
        private string taxValueOriginalCurrencyField;
        
        private decimal taxValueExchangeRateField;
        
        private string exchangeRateDenominatorField;
        
        private decimal globalRevenueExchangeRateField;
        
        private bool processDataCalculationRatinglistField;
        
        private string enteredDescriptionField;
        
        /// <remarks/>
        public contentExtensionDa1SecurityEntryDA1RevenueDetail revenueDetail {
            get {
                return this.revenueDetailField;
            }
            set {
                this.revenueDetailField = value;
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
        public string faceValueQuantity {
            get {
                return this.faceValueQuantityField;
            }
            set {
                this.faceValueQuantityField = value;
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
        public string taxValueEndOfYear {
            get {
                return this.taxValueEndOfYearField;
            }
            set {
                this.taxValueEndOfYearField = value;
            }
        }
        
        /// <remarks/>
        public string grossRevenue {
            get {
                return this.grossRevenueField;
            }
            set {
                this.grossRevenueField = value;
            }
        }
        
        /// <remarks/>
        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        /// <remarks/>
        public string flatRateTaxCharging {
            get {
                return this.flatRateTaxChargingField;
            }
            set {
                this.flatRateTaxChargingField = value;
            }
        }
        
        /// <remarks/>
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        /// <remarks/>
        public string securityKind {
            get {
                return this.securityKindField;
            }
            set {
                this.securityKindField = value;
            }
        }
        
        /// <remarks/>
        public string faceValueOrQuantity {
            get {
                return this.faceValueOrQuantityField;
            }
            set {
                this.faceValueOrQuantityField = value;
            }
        }
        
        /// <remarks/>
        public string faceValueQuantityPreviousYear {
            get {
                return this.faceValueQuantityPreviousYearField;
            }
            set {
                this.faceValueQuantityPreviousYearField = value;
            }
        }
        
        /// <remarks/>
        public string taxValueBase {
            get {
                return this.taxValueBaseField;
            }
            set {
                this.taxValueBaseField = value;
            }
        }
        
        /// <remarks/>
        public string taxValueOriginalCurrency {
            get {
                return this.taxValueOriginalCurrencyField;
            }
            set {
                this.taxValueOriginalCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public decimal taxValueExchangeRate {
            get {
                return this.taxValueExchangeRateField;
            }
            set {
                this.taxValueExchangeRateField = value;
            }
        }
        
        /// <remarks/>
        public string exchangeRateDenominator {
            get {
                return this.exchangeRateDenominatorField;
            }
            set {
                this.exchangeRateDenominatorField = value;
            }
        }
        
        /// <remarks/>
        public decimal globalRevenueExchangeRate {
            get {
                return this.globalRevenueExchangeRateField;
            }
            set {
                this.globalRevenueExchangeRateField = value;
            }
        }
        
        /// <remarks/>
        public bool processDataCalculationRatinglist {
            get {
                return this.processDataCalculationRatinglistField;
            }
            set {
                this.processDataCalculationRatinglistField = value;
            }
        }
        
        /// <remarks/>
        public string enteredDescription {
            get {
                return this.enteredDescriptionField;
            }
            set {
                this.enteredDescriptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/8")]
    public partial class contentExtensionDa1SecurityEntryDA1RevenueDetail {
        
        private System.DateTime exDateField;
        
        private System.DateTime dueDateField;
        
        private string faceValueQuantityAtDueDateField;
        
        private bool stockDividendField;
        
        private string revenueBaseOriginalCurrencyField;
        
        private decimal revenueExchangeRateField;
        
        private string revenueCHFField;
        
        private string flatRateTaxPercentageField;
        
        private string flatRateTaxChargingField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime exDate {
            get {
                return this.exDateField;
            }
            set {
                this.exDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        /// <remarks/>
        public string faceValueQuantityAtDueDate {
            get {
                return this.faceValueQuantityAtDueDateField;
            }
            set {
                this.faceValueQuantityAtDueDateField = value;
            }
        }
        
        /// <remarks/>
        public bool stockDividend {
            get {
                return this.stockDividendField;
            }
            set {
                this.stockDividendField = value;
            }
        }
        
        /// <remarks/>
        public string revenueBaseOriginalCurrency {
            get {
                return this.revenueBaseOriginalCurrencyField;
            }
            set {
                this.revenueBaseOriginalCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public decimal revenueExchangeRate {
            get {
                return this.revenueExchangeRateField;
            }
            set {
                this.revenueExchangeRateField = value;
            }
        }
        
        /// <remarks/>
        public string revenueCHF {
            get {
                return this.revenueCHFField;
            }
            set {
                this.revenueCHFField = value;
            }
        }
        
        /// <remarks/>
        public string flatRateTaxPercentage {
            get {
                return this.flatRateTaxPercentageField;
            }
            set {
                this.flatRateTaxPercentageField = value;
            }
        }
        
        /// <remarks/>
        public string flatRateTaxCharging {
            get {
                return this.flatRateTaxChargingField;
            }
            set {
                this.flatRateTaxChargingField = value;
            }
        }
    }
}
