using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class contentType {

        private mainFormType mainFormField;

        private listOfSecuritiesType listOfSecuritiesField;

        private listOfLiabilitiesType listOfLiabilitiesField;

        private qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivateField;

        private qualifiedInvestmentsBusinessType qualifiedInvestmentsBusinessField;

        private jobExpensesFormType jobExpensesField;

        private jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCostField;

        private insurancePremiumsType insurancePremiumsField;

        private diseaseAndAccidentExpensesType diseaseAndAccidentExpensesField;

        private handicapExpensesType handicapExpensesField;

        private cantonExtensionType cantonExtensionField;

        public mainFormType mainForm {
            get {
                return this.mainFormField;
            }
            set {
                this.mainFormField = value;
            }
        }

        public listOfSecuritiesType listOfSecurities {
            get {
                return this.listOfSecuritiesField;
            }
            set {
                this.listOfSecuritiesField = value;
            }
        }

        public listOfLiabilitiesType listOfLiabilities {
            get {
                return this.listOfLiabilitiesField;
            }
            set {
                this.listOfLiabilitiesField = value;
            }
        }

        public qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivate {
            get {
                return this.qualifiedInvestmentsPrivateField;
            }
            set {
                this.qualifiedInvestmentsPrivateField = value;
            }
        }

        public qualifiedInvestmentsBusinessType qualifiedInvestmentsBusiness {
            get {
                return this.qualifiedInvestmentsBusinessField;
            }
            set {
                this.qualifiedInvestmentsBusinessField = value;
            }
        }

        public jobExpensesFormType jobExpenses {
            get {
                return this.jobExpensesField;
            }
            set {
                this.jobExpensesField = value;
            }
        }

        public jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCost {
            get {
                return this.jobOrientedFurtherEducationCostField;
            }
            set {
                this.jobOrientedFurtherEducationCostField = value;
            }
        }

        public insurancePremiumsType insurancePremiums {
            get {
                return this.insurancePremiumsField;
            }
            set {
                this.insurancePremiumsField = value;
            }
        }

        public diseaseAndAccidentExpensesType diseaseAndAccidentExpenses {
            get {
                return this.diseaseAndAccidentExpensesField;
            }
            set {
                this.diseaseAndAccidentExpensesField = value;
            }
        }

        public handicapExpensesType handicapExpenses {
            get {
                return this.handicapExpensesField;
            }
            set {
                this.handicapExpensesField = value;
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
