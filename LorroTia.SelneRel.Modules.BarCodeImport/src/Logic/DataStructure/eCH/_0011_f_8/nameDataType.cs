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
    public class nameDataType
    {
        private string officialNameField;

        private string firstNameField;

        private string originalNameField;

        private string allianceNameField;

        private string aliasNameField;

        private string otherNameField;

        private string callNameField;

        private foreignerNameType itemField;

        private ItemChoiceType1 itemElementNameField;

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string officialName
        {
            get
            {
                return officialNameField;
            }
            set
            {
                officialNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string firstName
        {
            get
            {
                return firstNameField;
            }
            set
            {
                firstNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string originalName
        {
            get
            {
                return originalNameField;
            }
            set
            {
                originalNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string allianceName
        {
            get
            {
                return allianceNameField;
            }
            set
            {
                allianceNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string aliasName
        {
            get
            {
                return aliasNameField;
            }
            set
            {
                aliasNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string otherName
        {
            get
            {
                return otherNameField;
            }
            set
            {
                otherNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string callName
        {
            get
            {
                return callNameField;
            }
            set
            {
                callNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("declaredForeignName", typeof(foreignerNameType))]
        [System.Xml.Serialization.XmlElementAttribute("nameOnForeignPassport", typeof(foreignerNameType))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public foreignerNameType Item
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

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName
        {
            get
            {
                return itemElementNameField;
            }
            set
            {
                itemElementNameField = value;
            }
        }
    }
}
