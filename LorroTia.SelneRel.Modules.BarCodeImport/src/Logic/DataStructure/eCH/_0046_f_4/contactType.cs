using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0046_f_4
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0046-f/4")]
    public class contactType
    {
        private namedPersonIdType localIDField;

        private addressType[] addressField;

        private emailType[] emailField;

        private phoneType[] phoneField;

        private internetType[] internetField;

        public namedPersonIdType localID
        {
            get
            {
                return localIDField;
            }
            set
            {
                localIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("address")]
        public addressType[] address
        {
            get
            {
                return addressField;
            }
            set
            {
                addressField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("email")]
        public emailType[] email
        {
            get
            {
                return emailField;
            }
            set
            {
                emailField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("phone")]
        public phoneType[] phone
        {
            get
            {
                return phoneField;
            }
            set
            {
                phoneField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("internet")]
        public internetType[] internet
        {
            get
            {
                return internetField;
            }
            set
            {
                internetField = value;
            }
        }
    }
}
