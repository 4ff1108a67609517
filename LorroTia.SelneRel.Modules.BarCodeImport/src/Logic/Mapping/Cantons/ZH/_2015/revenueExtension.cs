using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3", IsNullable=false)]
    public class revenueExtension {
        
        private string propertyCantonOrCountryField;
        
        private string propertyCountryIfAbroadField;
        
        private string relevantCooperationMainP1Field;
        
        private string relevantCooperationMainP2Field;
        
        private string relevantCooperationSidelineP1Field;
        
        private string relevantCooperationSidelineP2Field;
        
        private revenueExtensionEmployedMainRevenueDetailP1[] employedMainRevenueDetailP1Field;
        
        private revenueExtensionEmployedMainRevenueDetailP2[] employedMainRevenueDetailP2Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP1[] employedSidelineRevenueDetailP1Field;
        
        private revenueExtensionEmployedSidelineRevenueDetailP2[] employedSidelineRevenueDetailP2Field;
        
        private revenueExtensionPensionDetailP1[] pensionDetailP1Field;
        
        private revenueExtensionPensionDetailP2[] pensionDetailP2Field;
        
        public string propertyCantonOrCountry {
            get {
                return this.propertyCantonOrCountryField;
            }
            set {
                this.propertyCantonOrCountryField = value;
            }
        }
        
        public string propertyCountryIfAbroad {
            get {
                return this.propertyCountryIfAbroadField;
            }
            set {
                this.propertyCountryIfAbroadField = value;
            }
        }
        
        public string relevantCooperationMainP1 {
            get {
                return this.relevantCooperationMainP1Field;
            }
            set {
                this.relevantCooperationMainP1Field = value;
            }
        }
        
        public string relevantCooperationMainP2 {
            get {
                return this.relevantCooperationMainP2Field;
            }
            set {
                this.relevantCooperationMainP2Field = value;
            }
        }
        
        public string relevantCooperationSidelineP1 {
            get {
                return this.relevantCooperationSidelineP1Field;
            }
            set {
                this.relevantCooperationSidelineP1Field = value;
            }
        }
        
        public string relevantCooperationSidelineP2 {
            get {
                return this.relevantCooperationSidelineP2Field;
            }
            set {
                this.relevantCooperationSidelineP2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("employedMainRevenueDetailP1")]
        public revenueExtensionEmployedMainRevenueDetailP1[] employedMainRevenueDetailP1 {
            get {
                return this.employedMainRevenueDetailP1Field;
            }
            set {
                this.employedMainRevenueDetailP1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("employedMainRevenueDetailP2")]
        public revenueExtensionEmployedMainRevenueDetailP2[] employedMainRevenueDetailP2 {
            get {
                return this.employedMainRevenueDetailP2Field;
            }
            set {
                this.employedMainRevenueDetailP2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("employedSidelineRevenueDetailP1")]
        public revenueExtensionEmployedSidelineRevenueDetailP1[] employedSidelineRevenueDetailP1 {
            get {
                return this.employedSidelineRevenueDetailP1Field;
            }
            set {
                this.employedSidelineRevenueDetailP1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("employedSidelineRevenueDetailP2")]
        public revenueExtensionEmployedSidelineRevenueDetailP2[] employedSidelineRevenueDetailP2 {
            get {
                return this.employedSidelineRevenueDetailP2Field;
            }
            set {
                this.employedSidelineRevenueDetailP2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("pensionDetailP1")]
        public revenueExtensionPensionDetailP1[] pensionDetailP1 {
            get {
                return this.pensionDetailP1Field;
            }
            set {
                this.pensionDetailP1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("pensionDetailP2")]
        public revenueExtensionPensionDetailP2[] pensionDetailP2 {
            get {
                return this.pensionDetailP2Field;
            }
            set {
                this.pensionDetailP2Field = value;
            }
        }
    }
}
