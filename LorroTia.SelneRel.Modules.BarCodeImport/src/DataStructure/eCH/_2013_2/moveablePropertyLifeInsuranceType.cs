using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class moveablePropertyLifeInsuranceType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string lifeInsuranceCompanyField;
        
        private string lifeInsuranceFixtureYearField;
        
        private string lifeInsuranceExpirationYearField;
        
        private string lifeInsuranceFiscalValueField;

        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }

        public string lifeInsuranceCompany {
            get {
                return this.lifeInsuranceCompanyField;
            }
            set {
                this.lifeInsuranceCompanyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceFixtureYear {
            get {
                return this.lifeInsuranceFixtureYearField;
            }
            set {
                this.lifeInsuranceFixtureYearField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceExpirationYear {
            get {
                return this.lifeInsuranceExpirationYearField;
            }
            set {
                this.lifeInsuranceExpirationYearField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string lifeInsuranceFiscalValue {
            get {
                return this.lifeInsuranceFiscalValueField;
            }
            set {
                this.lifeInsuranceFiscalValueField = value;
            }
        }
    }
}
