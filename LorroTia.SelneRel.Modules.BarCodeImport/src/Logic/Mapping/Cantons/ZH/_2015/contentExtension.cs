using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2015
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech2-3/2013/3", IsNullable=false)]
    public class contentExtension {
        
        private contentExtensionListOfProperties[] itemsField;
        
        [System.Xml.Serialization.XmlElementAttribute("listOfProperties")]
        public contentExtensionListOfProperties[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }
}
