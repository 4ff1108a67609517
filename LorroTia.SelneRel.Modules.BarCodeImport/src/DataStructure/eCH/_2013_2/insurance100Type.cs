using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class insurance100Type {
        
        private cantonExtensionType cantonExtensionField;
        
        private insurance100TypePartner1Insurance partner1InsuranceField;
        
        private bool partner1InsuranceFieldSpecified;
        
        private insurance100TypePartner2Insurance partner2InsuranceField;
        
        private bool partner2InsuranceFieldSpecified;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public insurance100TypePartner1Insurance partner1Insurance {
            get {
                return this.partner1InsuranceField;
            }
            set {
                this.partner1InsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partner1InsuranceSpecified {
            get {
                return this.partner1InsuranceFieldSpecified;
            }
            set {
                this.partner1InsuranceFieldSpecified = value;
            }
        }
        
        public insurance100TypePartner2Insurance partner2Insurance {
            get {
                return this.partner2InsuranceField;
            }
            set {
                this.partner2InsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partner2InsuranceSpecified {
            get {
                return this.partner2InsuranceFieldSpecified;
            }
            set {
                this.partner2InsuranceFieldSpecified = value;
            }
        }
    }
}
