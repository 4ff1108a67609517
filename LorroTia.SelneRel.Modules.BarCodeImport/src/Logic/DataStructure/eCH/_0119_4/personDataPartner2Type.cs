using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class personDataPartner2Type : IPartnerBase {

        private personIdentificationType personIdentificationField;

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

        public personIdentificationType personIdentification {
            get {
                return this.personIdentificationField;
            }
            set {
                this.personIdentificationField = value;
            }
        }

        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }

        public maritalDataType maritalStatusTax {
            get {
                return this.maritalStatusTaxField;
            }
            set {
                this.maritalStatusTaxField = value;
            }
        }

        public string religion {
            get {
                return this.religionField;
            }
            set {
                this.religionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string employer {
            get {
                return this.employerField;
            }
            set {
                this.employerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string placeOfWork {
            get {
                return this.placeOfWorkField;
            }
            set {
                this.placeOfWorkField = value;
            }
        }

        public string phoneNumberPrivate {
            get {
                return this.phoneNumberPrivateField;
            }
            set {
                this.phoneNumberPrivateField = value;
            }
        }

        public string phoneNumberBusiness {
            get {
                return this.phoneNumberBusinessField;
            }
            set {
                this.phoneNumberBusinessField = value;
            }
        }

        public bool paymentPension {
            get {
                return this.paymentPensionField;
            }
            set {
                this.paymentPensionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified {
            get {
                return this.paymentPensionFieldSpecified;
            }
            set {
                this.paymentPensionFieldSpecified = value;
            }
        }

        public swissMunicipalityType taxMunicipality {
            get {
                return this.taxMunicipalityField;
            }
            set {
                this.taxMunicipalityField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        IPartnerIdentificationType IPartnerBase.Identification {
            get {
                return this.personIdentification;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public addressType AddressInformation {
            get {
                return this.addressInformation;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Employer {
            get {
                return this.employer;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string PlaceOfWork {
            get {
                return this.placeOfWork;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string PrivatePhoneNumber {
            get {
                return this.phoneNumberPrivate;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string BusinessPhoneNumber {
            get {
                return this.phoneNumberBusiness;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Religion {
            get {
                return this.religion;
            }
        }
    }
}
