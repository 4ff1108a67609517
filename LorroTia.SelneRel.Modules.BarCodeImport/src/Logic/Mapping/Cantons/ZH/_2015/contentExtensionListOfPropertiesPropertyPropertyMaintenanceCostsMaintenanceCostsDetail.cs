namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    public class contentExtensionListOfPropertiesPropertyPropertyMaintenanceCostsMaintenanceCostsDetail {
        
        private string dateField;
        
        private string typeOfMaintananceField;
        
        private string costRecipientField;
        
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
        
        public string costRecipient {
            get {
                return this.costRecipientField;
            }
            set {
                this.costRecipientField = value;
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
}
