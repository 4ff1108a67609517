using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class partnerAmountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string partnerAmount1Field;
        
        private string partnerAmount2Field;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string partnerAmount1 {
            get {
                return this.partnerAmount1Field;
            }
            set {
                this.partnerAmount1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string partnerAmount2 {
            get {
                return this.partnerAmount2Field;
            }
            set {
                this.partnerAmount2Field = value;
            }
        }
    }
}
