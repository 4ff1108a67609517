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
    public class emailType
    {
        private object itemField;

        private string emailAddressField;

        private dateRangeType validityField;

        [System.Xml.Serialization.XmlElementAttribute("emailCategory", typeof(emailCategoryType))]
        [System.Xml.Serialization.XmlElementAttribute("otherEmailCategory", typeof(string), DataType = "token")]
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

        public string emailAddress
        {
            get
            {
                return emailAddressField;
            }
            set
            {
                emailAddressField = value;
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
