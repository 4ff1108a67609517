using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class mainFormType {

        private representativePersonType representativePersonField;

        private personDataPartner1Type personDataPartner1Field;

        private personDataPartner2Type personDataPartner2Field;

        private childDataType[] childDataField;

        private disabledPersonSupportType[] disabledPersonSupportField;

        private revenueType revenueField;

        private deductionType deductionField;

        private revenueCalculationType revenueCalculationField;

        private assetType assetField;

        private benefitType benefitField;

        private attachedFormsType attachedFormsField;

        private cantonExtensionType cantonExtensionField;

        private swissMunicipalityType lastTaxDeclarationField;

        public representativePersonType representativePerson {
            get {
                return this.representativePersonField;
            }
            set {
                this.representativePersonField = value;
            }
        }

        public personDataPartner1Type personDataPartner1 {
            get {
                return this.personDataPartner1Field;
            }
            set {
                this.personDataPartner1Field = value;
            }
        }

        public personDataPartner2Type personDataPartner2 {
            get {
                return this.personDataPartner2Field;
            }
            set {
                this.personDataPartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("childData")]
        public childDataType[] childData {
            get {
                return this.childDataField;
            }
            set {
                this.childDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("disabledPersonSupport")]
        public disabledPersonSupportType[] disabledPersonSupport {
            get {
                return this.disabledPersonSupportField;
            }
            set {
                this.disabledPersonSupportField = value;
            }
        }

        public revenueType revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }

        public deductionType deduction {
            get {
                return this.deductionField;
            }
            set {
                this.deductionField = value;
            }
        }

        public revenueCalculationType revenueCalculation {
            get {
                return this.revenueCalculationField;
            }
            set {
                this.revenueCalculationField = value;
            }
        }

        public assetType asset {
            get {
                return this.assetField;
            }
            set {
                this.assetField = value;
            }
        }

        public benefitType benefit {
            get {
                return this.benefitField;
            }
            set {
                this.benefitField = value;
            }
        }

        public attachedFormsType attachedForms {
            get {
                return this.attachedFormsField;
            }
            set {
                this.attachedFormsField = value;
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

        public swissMunicipalityType lastTaxDeclaration {
            get {
                return this.lastTaxDeclarationField;
            }
            set {
                this.lastTaxDeclarationField = value;
            }
        }
    }
}
