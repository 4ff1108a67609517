using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;
    using uidStructureType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.uidStructureType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class representativePersonType
    {
        private addressType addressInformationField;

        private cantonExtensionType cantonExtensionField;

        private string officialNameField;

        private string firstNameField;

        private string organisationNameField;

        private string phoneNumberField;

        private uidStructureType uidField;

        public addressType addressInformation
        {
            get
            {
                return addressInformationField;
            }
            set
            {
                addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return cantonExtensionField;
            }
            set
            {
                cantonExtensionField = value;
            }
        }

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
        public string organisationName
        {
            get
            {
                return organisationNameField;
            }
            set
            {
                organisationNameField = value;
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

        public uidStructureType uid
        {
            get
            {
                return uidField;
            }
            set
            {
                uidField = value;
            }
        }
    }
}
