using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class deductionType {
        
        private taxAmountType jobExpensesPartner1Field;
        
        private taxAmountType jobExpensesPartner2Field;
        
        private taxAmountType amountLiabilitiesInterestField;
        
        private taxAmountType paymentAlimonyField;
        
        private taxAmountType paymentAlimonyChildField;
        
        private taxAmountType paymentPensionDeductionField;
        
        private taxAmountType provision3aPartner1DeductionField;
        
        private taxAmountType provision3aPartner2DeductionField;
        
        private taxAmountType insuranceAndInterestField;
        
        private taxAmountType furtherDeductionProvisionField;
        
        private taxAmountType furtherDeductionPoliticalPartyField;
        
        private taxAmountType furtherDeductionFinancialManagementField;
        
        private taxAmountType furtherDeductionHandicapField;
        
        private taxAmountType furtherDeductionFreeTextAmountField;
        
        private taxAmountType furtherDeductionNonparentalSuperVisionField;

        private taxAmountType employmentBothPartnerField;

        private taxAmountType totalAmountDeductionField;

        private cantonExtensionType cantonExtensionField;
        
        private string paymentPensionTotalField;
        
        private string provision3aPartner1EffectiveField;
        
        private string provision3aPartner2EffectiveField;
        
        private string furtherDeductionFreeTextField;
        
        public taxAmountType jobExpensesPartner1 {
            get {
                return this.jobExpensesPartner1Field;
            }
            set {
                this.jobExpensesPartner1Field = value;
            }
        }
        
        public taxAmountType jobExpensesPartner2 {
            get {
                return this.jobExpensesPartner2Field;
            }
            set {
                this.jobExpensesPartner2Field = value;
            }
        }
        
        public taxAmountType amountLiabilitiesInterest {
            get {
                return this.amountLiabilitiesInterestField;
            }
            set {
                this.amountLiabilitiesInterestField = value;
            }
        }
        
        public taxAmountType paymentAlimony {
            get {
                return this.paymentAlimonyField;
            }
            set {
                this.paymentAlimonyField = value;
            }
        }
        
        public taxAmountType paymentAlimonyChild {
            get {
                return this.paymentAlimonyChildField;
            }
            set {
                this.paymentAlimonyChildField = value;
            }
        }
        
        public taxAmountType paymentPensionDeduction {
            get {
                return this.paymentPensionDeductionField;
            }
            set {
                this.paymentPensionDeductionField = value;
            }
        }
        
        public taxAmountType provision3aPartner1Deduction {
            get {
                return this.provision3aPartner1DeductionField;
            }
            set {
                this.provision3aPartner1DeductionField = value;
            }
        }
        
        public taxAmountType provision3aPartner2Deduction {
            get {
                return this.provision3aPartner2DeductionField;
            }
            set {
                this.provision3aPartner2DeductionField = value;
            }
        }
        
        public taxAmountType insuranceAndInterest {
            get {
                return this.insuranceAndInterestField;
            }
            set {
                this.insuranceAndInterestField = value;
            }
        }
        
        public taxAmountType furtherDeductionProvision {
            get {
                return this.furtherDeductionProvisionField;
            }
            set {
                this.furtherDeductionProvisionField = value;
            }
        }
        
        public taxAmountType furtherDeductionPoliticalParty {
            get {
                return this.furtherDeductionPoliticalPartyField;
            }
            set {
                this.furtherDeductionPoliticalPartyField = value;
            }
        }
        
        public taxAmountType furtherDeductionFinancialManagement {
            get {
                return this.furtherDeductionFinancialManagementField;
            }
            set {
                this.furtherDeductionFinancialManagementField = value;
            }
        }
        
        public taxAmountType furtherDeductionHandicap {
            get {
                return this.furtherDeductionHandicapField;
            }
            set {
                this.furtherDeductionHandicapField = value;
            }
        }
        
        public taxAmountType furtherDeductionFreeTextAmount {
            get {
                return this.furtherDeductionFreeTextAmountField;
            }
            set {
                this.furtherDeductionFreeTextAmountField = value;
            }
        }
        
        public taxAmountType furtherDeductionNonparentalSuperVision {
            get {
                return this.furtherDeductionNonparentalSuperVisionField;
            }
            set {
                this.furtherDeductionNonparentalSuperVisionField = value;
            }
        }
        
        public taxAmountType employmentBothPartner {
            get {
                return this.employmentBothPartnerField;
            }
            set {
                this.employmentBothPartnerField = value;
            }
        }

        public taxAmountType totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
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
        public string paymentPensionTotal {
            get {
                return this.paymentPensionTotalField;
            }
            set {
                this.paymentPensionTotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner1Effective {
            get {
                return this.provision3aPartner1EffectiveField;
            }
            set {
                this.provision3aPartner1EffectiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner2Effective {
            get {
                return this.provision3aPartner2EffectiveField;
            }
            set {
                this.provision3aPartner2EffectiveField = value;
            }
        }
        
        public string furtherDeductionFreeText {
            get {
                return this.furtherDeductionFreeTextField;
            }
            set {
                this.furtherDeductionFreeTextField = value;
            }
        }
    }
}
