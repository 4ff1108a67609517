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
    public class phoneType
    {
        private object itemField;

        private string phoneNumberField;

        private dateRangeType validityField;

        [System.Xml.Serialization.XmlElementAttribute("otherPhoneCategory", typeof(string), DataType = "token")]
        [System.Xml.Serialization.XmlElementAttribute("phoneCategory", typeof(phoneCategoryType))]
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

        public string phoneNumber
        {
            get
            {
                return phoneNumberField;
            }
            set
            {
                phoneNumberField = value;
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
