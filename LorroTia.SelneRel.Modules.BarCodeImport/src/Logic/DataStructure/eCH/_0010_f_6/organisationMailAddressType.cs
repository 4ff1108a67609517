using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0010_f_6
{
    using addressInformationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressInformationType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0010-f/6")]
    [System.Xml.Serialization.XmlRootAttribute("organisationMailAdress", Namespace = "http://www.ech.ch/xmlns/eCH-0010-f/6", IsNullable = false)]
    public class organisationMailAddressType
    {
        private organisationMailAddressInfoType organisationField;

        private addressInformationType addressInformationField;

        public organisationMailAddressInfoType organisation
        {
            get
            {
                return organisationField;
            }
            set
            {
                organisationField = value;
            }
        }

        public addressInformationType addressInformation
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
    }
}
