using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0011_f_8
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public class reportedPersonType
    {
        private personType personField;

        private object itemField;

        public personType person
        {
            get
            {
                return personField;
            }
            set
            {
                personField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("hasMainResidence", typeof(mainResidenceType))]
        [System.Xml.Serialization.XmlElementAttribute("hasOtherResidence", typeof(otherResidenceType))]
        [System.Xml.Serialization.XmlElementAttribute("hasSecondaryResidence", typeof(secondaryResidenceType))]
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
