using System;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    using restBenefitTypeRestSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.restBenefitTypeRestSource;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class restBenefitType {
        
        private personIdentificationType personidentificationField;
        
        private addressType adressField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string relationField;
        
        private restBenefitTypeRestSource restSourceField;
        
        private bool restSourceFieldSpecified;
        
        private string dateField;
        
        private string amountField;
        
        public personIdentificationType personidentification {
            get {
                return this.personidentificationField;
            }
            set {
                this.personidentificationField = value;
            }
        }
        
        public addressType adress {
            get {
                return this.adressField;
            }
            set {
                this.adressField = value;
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
        
        public string relation {
            get {
                return this.relationField;
            }
            set {
                this.relationField = value;
            }
        }
        
        public restBenefitTypeRestSource restSource {
            get {
                return this.restSourceField;
            }
            set {
                this.restSourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool restSourceSpecified {
            get {
                return this.restSourceFieldSpecified;
            }
            set {
                this.restSourceFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }
}
