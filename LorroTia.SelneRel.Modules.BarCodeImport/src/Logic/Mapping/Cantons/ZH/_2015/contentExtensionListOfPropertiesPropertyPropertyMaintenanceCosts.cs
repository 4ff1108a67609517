namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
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
}
