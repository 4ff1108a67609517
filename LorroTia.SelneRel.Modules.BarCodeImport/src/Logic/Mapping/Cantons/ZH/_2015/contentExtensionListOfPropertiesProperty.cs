using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class contentExtensionListOfPropertiesProperty {
        
        private string propertyNumberField;
        
        private string townField;
        
        private string cantonOrCountryField;
        
        private string countryIfAbroadField;
        
        private string streetField;
        
        private string typeOfPropertyField;
        
        private string areaField;
        
        private string commercialValueField;
        
        private string capitalizedValueField;
        
        private string rentEarningsBusinessField;
        
        private string rentEarningsPrivateField;
        
        private string rentEarningsTotalField;
        
        private string maintenanceCostsRealField;
        
        private string maintenanceCostsFlatRateField;
        
        private string remainingsEarningsField;
        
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
        
        public string commercialValue {
            get {
                return this.commercialValueField;
            }
            set {
                this.commercialValueField = value;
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
        
        public string rentEarningsBusiness {
            get {
                return this.rentEarningsBusinessField;
            }
            set {
                this.rentEarningsBusinessField = value;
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
}
