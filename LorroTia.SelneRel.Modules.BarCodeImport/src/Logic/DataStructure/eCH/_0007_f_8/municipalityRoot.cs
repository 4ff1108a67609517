using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0007_f_8
{
    using swissMunicipalityType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.swissMunicipalityType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0007-f/6")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0007-f/6", IsNullable = false)]
    public class municipalityRoot
    {
        private object itemField;

        [System.Xml.Serialization.XmlElementAttribute("swissAndFlMunicipality", typeof(swissAndFlMunicipalityType))]
        [System.Xml.Serialization.XmlElementAttribute("swissMunicipality", typeof(swissMunicipalityType))]
        public object Item
        {
            get
            {
                return itemField;
            }
            set
            {
                itemField = value;
            }
        }
    }
}
