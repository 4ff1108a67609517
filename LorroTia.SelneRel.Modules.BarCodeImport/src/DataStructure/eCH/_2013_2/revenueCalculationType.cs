using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class revenueCalculationType {
        
        private taxAmountType totalAmountRevenueField;
        
        private taxAmountType totalAmountDeductionField;
        
        private taxAmountType netIncomeField;
        
        private taxAmountType deductionDiseaseAndAccidentField;
        
        private taxAmountType deductionCharityField;
        
        private taxAmountType adjustedNetIncomeField;
        
        private taxAmountType socialDeductionHomeChildField;
        
        private taxAmountType socialDeductionExternalChildField;
        
        private taxAmountType socialDeductionSupportedPersonField;
        
        private taxAmountType socialDeductionPartnerField;
        
        private taxAmountType totalAmountFiscalRevenueField;
        
        private taxAmountType fiscalRevenueOtherCantonField;
        
        private taxAmountType fiscalRevenueAbroadField;

        private taxAmountType resultingFiscalRevenueField;

        private cantonExtensionType cantonExtensionField;
        
        public taxAmountType totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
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
        
        public taxAmountType netIncome {
            get {
                return this.netIncomeField;
            }
            set {
                this.netIncomeField = value;
            }
        }
        
        public taxAmountType deductionDiseaseAndAccident {
            get {
                return this.deductionDiseaseAndAccidentField;
            }
            set {
                this.deductionDiseaseAndAccidentField = value;
            }
        }
        
        public taxAmountType deductionCharity {
            get {
                return this.deductionCharityField;
            }
            set {
                this.deductionCharityField = value;
            }
        }
        
        public taxAmountType adjustedNetIncome {
            get {
                return this.adjustedNetIncomeField;
            }
            set {
                this.adjustedNetIncomeField = value;
            }
        }
        
        public taxAmountType socialDeductionHomeChild {
            get {
                return this.socialDeductionHomeChildField;
            }
            set {
                this.socialDeductionHomeChildField = value;
            }
        }
        
        public taxAmountType socialDeductionExternalChild {
            get {
                return this.socialDeductionExternalChildField;
            }
            set {
                this.socialDeductionExternalChildField = value;
            }
        }
        
        public taxAmountType socialDeductionSupportedPerson {
            get {
                return this.socialDeductionSupportedPersonField;
            }
            set {
                this.socialDeductionSupportedPersonField = value;
            }
        }
        
        public taxAmountType socialDeductionPartner {
            get {
                return this.socialDeductionPartnerField;
            }
            set {
                this.socialDeductionPartnerField = value;
            }
        }
        
        public taxAmountType totalAmountFiscalRevenue {
            get {
                return this.totalAmountFiscalRevenueField;
            }
            set {
                this.totalAmountFiscalRevenueField = value;
            }
        }
        
        public taxAmountType fiscalRevenueOtherCanton {
            get {
                return this.fiscalRevenueOtherCantonField;
            }
            set {
                this.fiscalRevenueOtherCantonField = value;
            }
        }
        
        public taxAmountType fiscalRevenueAbroad {
            get {
                return this.fiscalRevenueAbroadField;
            }
            set {
                this.fiscalRevenueAbroadField = value;
            }
        }

        public taxAmountType resultingFiscalRevenue {
            get {
                return this.resultingFiscalRevenueField;
            }
            set {
                this.resultingFiscalRevenueField = value;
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
