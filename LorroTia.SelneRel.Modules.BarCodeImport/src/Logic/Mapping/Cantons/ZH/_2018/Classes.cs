namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2018 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public class contentExtension {
        
        private object[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("da1", typeof(contentExtensionDa1))]
        [System.Xml.Serialization.XmlElementAttribute("listOfProperties", typeof(contentExtensionListOfProperties))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionDa1 {
        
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
        
        private string earningsCommunityLine1Field;
        
        private string citizenshipUSAField;
        
        private string usaSocialSecurityNumberField;
        
        private string totalTaxValueEndOfYearField;
        
        private string totalGrossRevenueField;
        
        private string totalFlatRateTaxChargingField;
        
        private string totalTaxSecureUSAField;
        
        private string attachedFormsField;
        
        private string bankOrRevenueAccountField;
        
        private contentExtensionDa1RepresentativeIdentification[] representativeIdentificationField;
        
        private contentExtensionDa1SecurityEntryDA1[] securityEntryDA1Field;
        
        public string domicileBeginningOfYear {
            get {
                return this.domicileBeginningOfYearField;
            }
            set {
                this.domicileBeginningOfYearField = value;
            }
        }
        
        public string domicileEndOfYear {
            get {
                return this.domicileEndOfYearField;
            }
            set {
                this.domicileEndOfYearField = value;
            }
        }
        
        public string numberOfChildren {
            get {
                return this.numberOfChildrenField;
            }
            set {
                this.numberOfChildrenField = value;
            }
        }
        
        public string debtInterest {
            get {
                return this.debtInterestField;
            }
            set {
                this.debtInterestField = value;
            }
        }
        
        public string administrationOfCapitalCost {
            get {
                return this.administrationOfCapitalCostField;
            }
            set {
                this.administrationOfCapitalCostField = value;
            }
        }
        
        public string taxableEarningsTotalForStateTax {
            get {
                return this.taxableEarningsTotalForStateTaxField;
            }
            set {
                this.taxableEarningsTotalForStateTaxField = value;
            }
        }
        
        public string taxableEarningsTotalForFederalTax {
            get {
                return this.taxableEarningsTotalForFederalTaxField;
            }
            set {
                this.taxableEarningsTotalForFederalTaxField = value;
            }
        }
        
        public string taxableEarningsZHForStateTax {
            get {
                return this.taxableEarningsZHForStateTaxField;
            }
            set {
                this.taxableEarningsZHForStateTaxField = value;
            }
        }
        
        public string taxableEarningsCHForFederalTax {
            get {
                return this.taxableEarningsCHForFederalTaxField;
            }
            set {
                this.taxableEarningsCHForFederalTaxField = value;
            }
        }
        
        public string assetsTotal {
            get {
                return this.assetsTotalField;
            }
            set {
                this.assetsTotalField = value;
            }
        }
        
        public string earningsCommunityDepot {
            get {
                return this.earningsCommunityDepotField;
            }
            set {
                this.earningsCommunityDepotField = value;
            }
        }
        
        public string earningsCommunityLine1 {
            get {
                return this.earningsCommunityLine1Field;
            }
            set {
                this.earningsCommunityLine1Field = value;
            }
        }
        
        public string citizenshipUSA {
            get {
                return this.citizenshipUSAField;
            }
            set {
                this.citizenshipUSAField = value;
            }
        }
        
        public string usaSocialSecurityNumber {
            get {
                return this.usaSocialSecurityNumberField;
            }
            set {
                this.usaSocialSecurityNumberField = value;
            }
        }
        
        public string totalTaxValueEndOfYear {
            get {
                return this.totalTaxValueEndOfYearField;
            }
            set {
                this.totalTaxValueEndOfYearField = value;
            }
        }
        
        public string totalGrossRevenue {
            get {
                return this.totalGrossRevenueField;
            }
            set {
                this.totalGrossRevenueField = value;
            }
        }
        
        public string totalFlatRateTaxCharging {
            get {
                return this.totalFlatRateTaxChargingField;
            }
            set {
                this.totalFlatRateTaxChargingField = value;
            }
        }
        
        public string totalTaxSecureUSA {
            get {
                return this.totalTaxSecureUSAField;
            }
            set {
                this.totalTaxSecureUSAField = value;
            }
        }
        
        public string attachedForms {
            get {
                return this.attachedFormsField;
            }
            set {
                this.attachedFormsField = value;
            }
        }
        
        public string bankOrRevenueAccount {
            get {
                return this.bankOrRevenueAccountField;
            }
            set {
                this.bankOrRevenueAccountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("representativeIdentification")]
        public contentExtensionDa1RepresentativeIdentification[] representativeIdentification {
            get {
                return this.representativeIdentificationField;
            }
            set {
                this.representativeIdentificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("securityEntryDA1")]
        public contentExtensionDa1SecurityEntryDA1[] securityEntryDA1 {
            get {
                return this.securityEntryDA1Field;
            }
            set {
                this.securityEntryDA1Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionDa1RepresentativeIdentification {
        
        private string officialNameField;
        
        private string firstNameField;
        
        private string organisationNameField;
        
        private string phoneNumberField;
        
        private addressInformation addressInformationField;
        
        private cantonExtension cantonExtensionField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string organisationName {
            get {
                return this.organisationNameField;
            }
            set {
                this.organisationNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public addressInformation addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
        public cantonExtension cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ech.ch/xmlns/eCH-0046-f/4")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0046-f/4", IsNullable=false)]
    public class postalAddress {
        
        private addressInformation1 addressInformationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0010-f/6")]
        public addressInformation1 addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ech.ch/xmlns/eCH-0010-f/6")]
    [System.Xml.Serialization.XmlRootAttribute("addressInformation", Namespace="http://www.ech.ch/xmlns/eCH-0010-f/6", IsNullable=false)]
    public class addressInformation1 {
        
        private string streetField;
        
        private string houseNumberField;
        
        private string townField;
        
        private string swissZipCodeField;
        
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        public string houseNumber {
            get {
                return this.houseNumberField;
            }
            set {
                this.houseNumberField = value;
            }
        }
        
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        public string swissZipCode {
            get {
                return this.swissZipCodeField;
            }
            set {
                this.swissZipCodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3", IsNullable=false)]
    public class cantonExtension {
        
        private string cantonField;
        
        private representativePersonExtension representativePersonExtensionField;
        
        public string canton {
            get {
                return this.cantonField;
            }
            set {
                this.cantonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
        public representativePersonExtension representativePersonExtension {
            get {
                return this.representativePersonExtensionField;
            }
            set {
                this.representativePersonExtensionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionDa1SecurityEntryDA1 {
        
        private string originalCurrencyField;
        
        private string faceValueQuantityField;
        
        private string detailedDescriptionField;
        
        private string taxValueEndOfYearField;
        
        private string grossRevenueField;
        
        private string percentageField;
        
        private string flatRateTaxChargingField;
        
        private string taxSecureUSAField;
        
        private string countryField;
        
        private string securityKindField;
        
        private string faceValueOrQuantityField;
        
        private string faceValueQuantityPreviousYearField;
        
        private string taxValueBaseField;
        
        private string taxValueOriginalCurrencyField;
        
        private string taxValueExchangeRateField;
        
        private string exchangeRateDenominatorField;
        
        private string globalRevenueExchangeRateField;
        
        private string processDataCalculationRatinglistField;
        
        private string enteredDescriptionField;
        
        private contentExtensionDa1SecurityEntryDA1RevenueDetail[] revenueDetailField;
        
        public string originalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
            }
        }
        
        public string faceValueQuantity {
            get {
                return this.faceValueQuantityField;
            }
            set {
                this.faceValueQuantityField = value;
            }
        }
        
        public string detailedDescription {
            get {
                return this.detailedDescriptionField;
            }
            set {
                this.detailedDescriptionField = value;
            }
        }
        
        public string taxValueEndOfYear {
            get {
                return this.taxValueEndOfYearField;
            }
            set {
                this.taxValueEndOfYearField = value;
            }
        }
        
        public string grossRevenue {
            get {
                return this.grossRevenueField;
            }
            set {
                this.grossRevenueField = value;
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
        
        public string flatRateTaxCharging {
            get {
                return this.flatRateTaxChargingField;
            }
            set {
                this.flatRateTaxChargingField = value;
            }
        }
        
        public string taxSecureUSA {
            get {
                return this.taxSecureUSAField;
            }
            set {
                this.taxSecureUSAField = value;
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
            }
        }
        
        public string securityKind {
            get {
                return this.securityKindField;
            }
            set {
                this.securityKindField = value;
            }
        }
        
        public string faceValueOrQuantity {
            get {
                return this.faceValueOrQuantityField;
            }
            set {
                this.faceValueOrQuantityField = value;
            }
        }
        
        public string faceValueQuantityPreviousYear {
            get {
                return this.faceValueQuantityPreviousYearField;
            }
            set {
                this.faceValueQuantityPreviousYearField = value;
            }
        }
        
        public string taxValueBase {
            get {
                return this.taxValueBaseField;
            }
            set {
                this.taxValueBaseField = value;
            }
        }
        
        public string taxValueOriginalCurrency {
            get {
                return this.taxValueOriginalCurrencyField;
            }
            set {
                this.taxValueOriginalCurrencyField = value;
            }
        }
        
        public string taxValueExchangeRate {
            get {
                return this.taxValueExchangeRateField;
            }
            set {
                this.taxValueExchangeRateField = value;
            }
        }
        
        public string exchangeRateDenominator {
            get {
                return this.exchangeRateDenominatorField;
            }
            set {
                this.exchangeRateDenominatorField = value;
            }
        }
        
        public string globalRevenueExchangeRate {
            get {
                return this.globalRevenueExchangeRateField;
            }
            set {
                this.globalRevenueExchangeRateField = value;
            }
        }
        
        public string processDataCalculationRatinglist {
            get {
                return this.processDataCalculationRatinglistField;
            }
            set {
                this.processDataCalculationRatinglistField = value;
            }
        }
        
        public string enteredDescription {
            get {
                return this.enteredDescriptionField;
            }
            set {
                this.enteredDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("revenueDetail")]
        public contentExtensionDa1SecurityEntryDA1RevenueDetail[] revenueDetail {
            get {
                return this.revenueDetailField;
            }
            set {
                this.revenueDetailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionDa1SecurityEntryDA1RevenueDetail {
        
        private string exDateField;
        
        private string dueDateField;
        
        private string faceValueQuantityAtDueDateField;
        
        private string stockDividendField;
        
        private string revenueBaseOriginalCurrencyField;
        
        private string revenueExchangeRateField;
        
        private string revenueCHFField;
        
        private string flatRateTaxPercentageField;
        
        private string flatRateTaxChargingField;
        
        private string taxSecureUSAField;
        
        public string exDate {
            get {
                return this.exDateField;
            }
            set {
                this.exDateField = value;
            }
        }
        
        public string dueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        public string faceValueQuantityAtDueDate {
            get {
                return this.faceValueQuantityAtDueDateField;
            }
            set {
                this.faceValueQuantityAtDueDateField = value;
            }
        }
        
        public string stockDividend {
            get {
                return this.stockDividendField;
            }
            set {
                this.stockDividendField = value;
            }
        }
        
        public string revenueBaseOriginalCurrency {
            get {
                return this.revenueBaseOriginalCurrencyField;
            }
            set {
                this.revenueBaseOriginalCurrencyField = value;
            }
        }
        
        public string revenueExchangeRate {
            get {
                return this.revenueExchangeRateField;
            }
            set {
                this.revenueExchangeRateField = value;
            }
        }
        
        public string revenueCHF {
            get {
                return this.revenueCHFField;
            }
            set {
                this.revenueCHFField = value;
            }
        }
        
        public string flatRateTaxPercentage {
            get {
                return this.flatRateTaxPercentageField;
            }
            set {
                this.flatRateTaxPercentageField = value;
            }
        }
        
        public string flatRateTaxCharging {
            get {
                return this.flatRateTaxChargingField;
            }
            set {
                this.flatRateTaxChargingField = value;
            }
        }
        
        public string taxSecureUSA {
            get {
                return this.taxSecureUSAField;
            }
            set {
                this.taxSecureUSAField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionListOfProperties {
        
        private string capitalizedValueTotalField;
        
        private string commercialValueTotalField;
        
        private string earningsOtherPropertiesTotalField;
        
        private contentExtensionListOfPropertiesProperty[] propertyField;
        
        public string capitalizedValueTotal {
            get {
                return this.capitalizedValueTotalField;
            }
            set {
                this.capitalizedValueTotalField = value;
            }
        }
        
        public string commercialValueTotal {
            get {
                return this.commercialValueTotalField;
            }
            set {
                this.commercialValueTotalField = value;
            }
        }
        
        public string earningsOtherPropertiesTotal {
            get {
                return this.earningsOtherPropertiesTotalField;
            }
            set {
                this.earningsOtherPropertiesTotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("property")]
        public contentExtensionListOfPropertiesProperty[] property {
            get {
                return this.propertyField;
            }
            set {
                this.propertyField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionListOfPropertiesProperty {
        
        private string propertyNumberField;
        
        private string townField;
        
        private string cantonOrCountryField;
        
        private string countryIfAbroadField;
        
        private string streetField;
        
        private string typeOfPropertyField;
        
        private string areaField;
        
        private string capitalizedValueField;
        
        private string commercialValueField;
        
        private string rentEarningsPrivateField;
        
        private string rentEarningsTotalField;
        
        private string maintenanceCostsRealField;
        
        private string maintenanceCostsFlatRateField;
        
        private string remainingsEarningsField;
        
        private contentExtensionListOfPropertiesPropertyPropertyEarnings[] propertyEarningsField;
        
        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts[] propertyMaintenanceCostsField;
        
        public string propertyNumber {
            get {
                return this.propertyNumberField;
            }
            set {
                this.propertyNumberField = value;
            }
        }
        
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        public string cantonOrCountry {
            get {
                return this.cantonOrCountryField;
            }
            set {
                this.cantonOrCountryField = value;
            }
        }
        
        public string countryIfAbroad {
            get {
                return this.countryIfAbroadField;
            }
            set {
                this.countryIfAbroadField = value;
            }
        }
        
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        public string typeOfProperty {
            get {
                return this.typeOfPropertyField;
            }
            set {
                this.typeOfPropertyField = value;
            }
        }
        
        public string area {
            get {
                return this.areaField;
            }
            set {
                this.areaField = value;
            }
        }
        
        public string capitalizedValue {
            get {
                return this.capitalizedValueField;
            }
            set {
                this.capitalizedValueField = value;
            }
        }
        
        public string commercialValue {
            get {
                return this.commercialValueField;
            }
            set {
                this.commercialValueField = value;
            }
        }
        
        public string rentEarningsPrivate {
            get {
                return this.rentEarningsPrivateField;
            }
            set {
                this.rentEarningsPrivateField = value;
            }
        }
        
        public string rentEarningsTotal {
            get {
                return this.rentEarningsTotalField;
            }
            set {
                this.rentEarningsTotalField = value;
            }
        }
        
        public string maintenanceCostsReal {
            get {
                return this.maintenanceCostsRealField;
            }
            set {
                this.maintenanceCostsRealField = value;
            }
        }
        
        public string maintenanceCostsFlatRate {
            get {
                return this.maintenanceCostsFlatRateField;
            }
            set {
                this.maintenanceCostsFlatRateField = value;
            }
        }
        
        public string remainingsEarnings {
            get {
                return this.remainingsEarningsField;
            }
            set {
                this.remainingsEarningsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("propertyEarnings")]
        public contentExtensionListOfPropertiesPropertyPropertyEarnings[] propertyEarnings {
            get {
                return this.propertyEarningsField;
            }
            set {
                this.propertyEarningsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("propertyMaintenanceCosts")]
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts[] propertyMaintenanceCosts {
            get {
                return this.propertyMaintenanceCostsField;
            }
            set {
                this.propertyMaintenanceCostsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionListOfPropertiesPropertyPropertyEarnings {
        
        private string propertyNumberReferenceField;
        
        private string townField;
        
        private string streetField;
        
        private contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail[] earningsDetailField;
        
        public string propertyNumberReference {
            get {
                return this.propertyNumberReferenceField;
            }
            set {
                this.propertyNumberReferenceField = value;
            }
        }
        
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("earningsDetail")]
        public contentExtensionListOfPropertiesPropertyPropertyEarningsEarningsDetail[] earningsDetail {
            get {
                return this.earningsDetailField;
            }
            set {
                this.earningsDetailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCosts {
        
        private string propertyNumberReferenceField;
        
        private string townField;
        
        private string streetField;
        
        private string deductableCostsTotalField;
        
        private string costAmountTotalField;
        
        private contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail[] maintenanceCostsDetailField;
        
        public string propertyNumberReference {
            get {
                return this.propertyNumberReferenceField;
            }
            set {
                this.propertyNumberReferenceField = value;
            }
        }
        
        public string town {
            get {
                return this.townField;
            }
            set {
                this.townField = value;
            }
        }
        
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        public string deductableCostsTotal {
            get {
                return this.deductableCostsTotalField;
            }
            set {
                this.deductableCostsTotalField = value;
            }
        }
        
        public string costAmountTotal {
            get {
                return this.costAmountTotalField;
            }
            set {
                this.costAmountTotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("maintenanceCostsDetail")]
        public contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail[] maintenanceCostsDetail {
            get {
                return this.maintenanceCostsDetailField;
            }
            set {
                this.maintenanceCostsDetailField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    public class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail {
        
        private string dateField;
        
        private string typeOfMaintananceField;
        
        private string costAmountField;
        
        private string percentageIncreasingValueField;
        
        private string deductableCostsField;
        
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public string typeOfMaintanance {
            get {
                return this.typeOfMaintananceField;
            }
            set {
                this.typeOfMaintananceField = value;
            }
        }
        
        public string costAmount {
            get {
                return this.costAmountField;
            }
            set {
                this.costAmountField = value;
            }
        }
        
        public string percentageIncreasingValue {
            get {
                return this.percentageIncreasingValueField;
            }
            set {
                this.percentageIncreasingValueField = value;
            }
        }
        
        public string deductableCosts {
            get {
                return this.deductableCostsField;
            }
            set {
                this.deductableCostsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/6", IsNullable=false)]
    public class amount {
        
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
