using System.Xml.Serialization;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class personDataPartner1Type
    {
        private partnerPersonIdentificationType partnerPersonIdentificationField;

        private addressType addressInformationField;

        private cantonExtensionType cantonExtensionField;

        private maritalDataType maritalStatusTaxField;

        private string religionField;

        private string jobField;

        private string employerField;

        private string placeOfWorkField;

        private string phoneNumberPrivateField;

        private string phoneNumberBusinessField;

        private bool paymentPensionField;

        private bool paymentPensionFieldSpecified;

        private swissMunicipalityType taxMunicipalityField;

        public partnerPersonIdentificationType partnerPersonIdentification
        {
            get
            {
                return partnerPersonIdentificationField;
            }
            set
            {
                partnerPersonIdentificationField = value;
            }
        }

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

        public maritalDataType maritalStatusTax
        {
            get
            {
                return maritalStatusTaxField;
            }
            set
            {
                maritalStatusTaxField = value;
            }
        }

        public string religion
        {
            get
            {
                return religionField;
            }
            set
            {
                religionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string job
        {
            get
            {
                return jobField;
            }
            set
            {
                jobField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string employer
        {
            get
            {
                return employerField;
            }
            set
            {
                employerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string placeOfWork
        {
            get
            {
                return placeOfWorkField;
            }
            set
            {
                placeOfWorkField = value;
            }
        }

        public string phoneNumberPrivate
        {
            get
            {
                return phoneNumberPrivateField;
            }
            set
            {
                phoneNumberPrivateField = value;
            }
        }

        public string phoneNumberBusiness
        {
            get
            {
                return phoneNumberBusinessField;
            }
            set
            {
                phoneNumberBusinessField = value;
            }
        }

        public bool paymentPension
        {
            get
            {
                return paymentPensionField;
            }
            set
            {
                paymentPensionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified
        {
            get
            {
                return paymentPensionFieldSpecified;
            }
            set
            {
                paymentPensionFieldSpecified = value;
            }
        }

        public swissMunicipalityType taxMunicipality
        {
            get
            {
                return taxMunicipalityField;
            }
            set
            {
                taxMunicipalityField = value;
            }
        }
    }
}
