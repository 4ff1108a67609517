namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class jobOrientedFurtherEducationCostType {
        
        private furtherEducationCostType[] furtherEducationCostField;
        
        private partnerAmountType furtherEducationTotalCostField;
        
        private partnerAmountType furtherEducationEmployerContributionField;
        
        private partnerAmountType furtherEducationOwnCostField;
        
        private partnerAmountType furtherEducationAllowableDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string furtherEducationTotalDeductionField;
        
        private string yearField;
        
        [System.Xml.Serialization.XmlElementAttribute("furtherEducationCost")]
        public furtherEducationCostType[] furtherEducationCost {
            get {
                return this.furtherEducationCostField;
            }
            set {
                this.furtherEducationCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationTotalCost {
            get {
                return this.furtherEducationTotalCostField;
            }
            set {
                this.furtherEducationTotalCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationEmployerContribution {
            get {
                return this.furtherEducationEmployerContributionField;
            }
            set {
                this.furtherEducationEmployerContributionField = value;
            }
        }
        
        public partnerAmountType furtherEducationOwnCost {
            get {
                return this.furtherEducationOwnCostField;
            }
            set {
                this.furtherEducationOwnCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationAllowableDeduction {
            get {
                return this.furtherEducationAllowableDeductionField;
            }
            set {
                this.furtherEducationAllowableDeductionField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string furtherEducationTotalDeduction {
            get {
                return this.furtherEducationTotalDeductionField;
            }
            set {
                this.furtherEducationTotalDeductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }
}
