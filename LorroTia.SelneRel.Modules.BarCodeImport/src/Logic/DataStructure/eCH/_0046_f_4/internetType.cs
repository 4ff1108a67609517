using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0046_f_4
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class internetType
    {
        private object itemField;

        private string internetAddressField;

        private dateRangeType validityField;

        [System.Xml.Serialization.XmlElementAttribute("internetCategory", typeof(internetCategoryType))]
        [System.Xml.Serialization.XmlElementAttribute("otherInternetCategory", typeof(string), DataType = "token")]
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

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string internetAddress
        {
            get
            {
                return internetAddressField;
            }
            set
            {
                internetAddressField = value;
            }
        }

        public dateRangeType validity
        {
            get
            {
                return validityField;
            }
            set
            {
                validityField = value;
            }
        }
    }
}
