namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class jobExpensesFormType {
        
        private jobExpensesType jobExpensePartner1Field;
        
        private jobExpensesType jobExpensePartner2Field;
        
        private cantonExtensionType cantonExtensionField;

        public jobExpensesType jobExpensePartner1 {
            get {
                return this.jobExpensePartner1Field;
            }
            set {
                this.jobExpensePartner1Field = value;
            }
        }
        
        public jobExpensesType jobExpensePartner2 {
            get {
                return this.jobExpensePartner2Field;
            }
            set {
                this.jobExpensePartner2Field = value;
            }
        }
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
    }
}
