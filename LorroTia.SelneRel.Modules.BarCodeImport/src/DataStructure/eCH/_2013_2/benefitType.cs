using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class benefitType {
        
        private paymentType[] paymentField;
        
        private restBenefitType restBenefitPaymentReceivedField;
        
        private restBenefitType restBenefitPaidOutField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string benefitNoteField;
        
        private string paymentAmountTotalField;
        
        [System.Xml.Serialization.XmlElementAttribute("payment")]
        public paymentType[] payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
        
        public restBenefitType restBenefitPaymentReceived {
            get {
                return this.restBenefitPaymentReceivedField;
            }
            set {
                this.restBenefitPaymentReceivedField = value;
            }
        }
        
        public restBenefitType restBenefitPaidOut {
            get {
                return this.restBenefitPaidOutField;
            }
            set {
                this.restBenefitPaidOutField = value;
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
        
        public string benefitNote {
            get {
                return this.benefitNoteField;
            }
            set {
                this.benefitNoteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paymentAmountTotal {
            get {
                return this.paymentAmountTotalField;
            }
            set {
                this.paymentAmountTotalField = value;
            }
        }
    }
}
