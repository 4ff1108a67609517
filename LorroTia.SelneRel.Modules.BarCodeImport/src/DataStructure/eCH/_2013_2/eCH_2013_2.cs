#pragma warning disable 1591

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2 {
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class attachmentType {
        
        private attachmentFileType[] fileField;
        
        private documentIdentificationType documentIdentificationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string titleField;
        
        private string documentFormatField;
        
        private string attachedToNumberField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("file")]
        public attachmentFileType[] file {
            get {
                return this.fileField;
            }
            set {
                this.fileField = value;
            }
        }
        
        /// <remarks/>
        public documentIdentificationType documentIdentification {
            get {
                return this.documentIdentificationField;
            }
            set {
                this.documentIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        /// <remarks/>
        public string documentFormat {
            get {
                return this.documentFormatField;
            }
            set {
                this.documentFormatField = value;
            }
        }
        
        /// <remarks/>
        public string attachedToNumber {
            get {
                return this.attachedToNumberField;
            }
            set {
                this.attachedToNumberField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class contentType {
        
        private mainFormType mainFormField;
        
        private listOfSecuritiesType listOfSecuritiesField;
        
        private listOfLiabilitiesType listOfLiabilitiesField;
        
        private qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivateField;
        
        private qualifiedInvestmentsBusinessType qualifiedInvestmentsBusinessField;
        
        private jobExpensesType jobExpensesField;
        
        private insurancePremiumsType insurancePremiumsField;
        
        private diseaseAndAccidentExpensesType diseaseAndAccidentExpensesField;
        
        private handicapExpensesType handicapExpensesField;
        
        private cantonExtensionType cantonExtensionField;

        /// <remarks/>
        public mainFormType mainForm {
            get {
                return this.mainFormField;
            }
            set {
                this.mainFormField = value;
            }
        }
        
        /// <remarks/>
        public listOfSecuritiesType listOfSecurities {
            get {
                return this.listOfSecuritiesField;
            }
            set {
                this.listOfSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        public listOfLiabilitiesType listOfLiabilities {
            get {
                return this.listOfLiabilitiesField;
            }
            set {
                this.listOfLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        public qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivate {
            get {
                return this.qualifiedInvestmentsPrivateField;
            }
            set {
                this.qualifiedInvestmentsPrivateField = value;
            }
        }
        
        /// <remarks/>
        public qualifiedInvestmentsBusinessType qualifiedInvestmentsBusiness {
            get {
                return this.qualifiedInvestmentsBusinessField;
            }
            set {
                this.qualifiedInvestmentsBusinessField = value;
            }
        }
        
        /// <remarks/>
        public jobExpensesType jobExpenses {
            get {
                return this.jobExpensesField;
            }
            set {
                this.jobExpensesField = value;
            }
        }
        
        /// <remarks/>
        public insurancePremiumsType insurancePremiums {
            get {
                return this.insurancePremiumsField;
            }
            set {
                this.insurancePremiumsField = value;
            }
        }
        
        /// <remarks/>
        public diseaseAndAccidentExpensesType diseaseAndAccidentExpenses {
            get {
                return this.diseaseAndAccidentExpensesField;
            }
            set {
                this.diseaseAndAccidentExpensesField = value;
            }
        }
        
        /// <remarks/>
        public handicapExpensesType handicapExpenses {
            get {
                return this.handicapExpensesField;
            }
            set {
                this.handicapExpensesField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class mainFormType {
        
        private representativePersonType representativePersonField;
        
        private personDataPartner1Type personDataPartner1Field;
        
        private personDataPartner2Type personDataPartner2Field;
        
        private childDataType[] childDataField;
        
        private disabledPersonSupportType[] disabledPersonSupportField;
        
        private revenueType revenueField;
        
        private deductionType deductionField;
        
        private revenueCalculationType revenueCalculationField;
        
        private assetType assetField;
        
        private benefitType benefitField;
        
        private attachedFormsType attachedFormsField;
        
        private cantonExtensionType cantonExtensionField;
        
        private swissMunicipalityType lastTaxDeclarationField;

        /// <remarks/>
        public representativePersonType representativePerson {
            get {
                return this.representativePersonField;
            }
            set {
                this.representativePersonField = value;
            }
        }
        
        /// <remarks/>
        public personDataPartner1Type personDataPartner1 {
            get {
                return this.personDataPartner1Field;
            }
            set {
                this.personDataPartner1Field = value;
            }
        }
        
        /// <remarks/>
        public personDataPartner2Type personDataPartner2 {
            get {
                return this.personDataPartner2Field;
            }
            set {
                this.personDataPartner2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("childData")]
        public childDataType[] childData {
            get {
                return this.childDataField;
            }
            set {
                this.childDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("disabledPersonSupport")]
        public disabledPersonSupportType[] disabledPersonSupport {
            get {
                return this.disabledPersonSupportField;
            }
            set {
                this.disabledPersonSupportField = value;
            }
        }
        
        /// <remarks/>
        public revenueType revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
        
        /// <remarks/>
        public deductionType deduction {
            get {
                return this.deductionField;
            }
            set {
                this.deductionField = value;
            }
        }
        
        /// <remarks/>
        public revenueCalculationType revenueCalculation {
            get {
                return this.revenueCalculationField;
            }
            set {
                this.revenueCalculationField = value;
            }
        }
        
        /// <remarks/>
        public assetType asset {
            get {
                return this.assetField;
            }
            set {
                this.assetField = value;
            }
        }
        
        /// <remarks/>
        public benefitType benefit {
            get {
                return this.benefitField;
            }
            set {
                this.benefitField = value;
            }
        }
        
        /// <remarks/>
        public attachedFormsType attachedForms {
            get {
                return this.attachedFormsField;
            }
            set {
                this.attachedFormsField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public swissMunicipalityType lastTaxDeclaration {
            get {
                return this.lastTaxDeclarationField;
            }
            set {
                this.lastTaxDeclarationField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class representativePersonType {
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string officialNameField;
        
        private string firstNameField;
        
        private string organisationNameField;
        
        private string phoneNumberField;

        /// <remarks/>
        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
        /// <remarks/>
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string organisationName {
            get {
                return this.organisationNameField;
            }
            set {
                this.organisationNameField = value;
            }
        }
        
        /// <remarks/>
        public string phoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class personDataPartner1Type {
        
        private partnerPersonIdentificationType partnerPersonIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string maritalStatusTaxField;
        
        private string religionField;
        
        private string jobField;
        
        private string employerField;
        
        private string placeOfWorkField;
        
        private string phoneNumberPrivateField;
        
        private string phoneNumberBusinessField;
        
        private yesNoType paymentPensionField;

        private bool paymentPensionFieldSpecified;
        
        private swissMunicipalityType taxMunicipalityField;

        /// <remarks/>
        public partnerPersonIdentificationType partnerPersonIdentification {
            get {
                return this.partnerPersonIdentificationField;
            }
            set {
                this.partnerPersonIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string maritalStatusTax {
            get {
                return this.maritalStatusTaxField;
            }
            set {
                this.maritalStatusTaxField = value;
            }
        }
        
        /// <remarks/>
        public string religion {
            get {
                return this.religionField;
            }
            set {
                this.religionField = value;
            }
        }
        
        /// <remarks/>
        public string job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }
        
        /// <remarks/>
        public string employer {
            get {
                return this.employerField;
            }
            set {
                this.employerField = value;
            }
        }
        
        /// <remarks/>
        public string placeOfWork {
            get {
                return this.placeOfWorkField;
            }
            set {
                this.placeOfWorkField = value;
            }
        }
        
        /// <remarks/>
        public string phoneNumberPrivate {
            get {
                return this.phoneNumberPrivateField;
            }
            set {
                this.phoneNumberPrivateField = value;
            }
        }
        
        /// <remarks/>
        public string phoneNumberBusiness {
            get {
                return this.phoneNumberBusinessField;
            }
            set {
                this.phoneNumberBusinessField = value;
            }
        }
        
        /// <remarks/>
        public yesNoType paymentPension {
            get {
                return this.paymentPensionField;
            }
            set {
                this.paymentPensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified {
            get {
                return this.paymentPensionFieldSpecified;
            }
            set {
                this.paymentPensionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public swissMunicipalityType taxMunicipality {
            get {
                return this.taxMunicipalityField;
            }
            set {
                this.taxMunicipalityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class partnerPersonIdentificationType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string officialNameField;
        
        private string firstNameField;
        
        private sexType sexField;

        private bool sexFieldSpecified;
        
        private datePartiallyKnownType dateOfBirthField;
        
        private ulong vnField;
        
        private namedPersonIdType[] otherPersonIdField;

        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        
        /// <remarks/>
        public sexType sex {
            get {
                return this.sexField;
            }
            set {
                this.sexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sexSpecified {
            get {
                return this.sexFieldSpecified;
            }
            set {
                this.sexFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public datePartiallyKnownType dateOfBirth {
            get {
                return this.dateOfBirthField;
            }
            set {
                this.dateOfBirthField = value;
            }
        }
        
        /// <remarks/>
        public ulong vn {
            get {
                return this.vnField;
            }
            set {
                this.vnField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("otherPersonId")]
        public namedPersonIdType[] otherPersonId {
            get {
                return this.otherPersonIdField;
            }
            set {
                this.otherPersonIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class personDataPartner2Type {
        
        private personIdentificationType personIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string maritalStatusTaxField;
        
        private string religionField;
        
        private string jobField;
        
        private string employerField;
        
        private string placeOfWorkField;
        
        private string phoneNumberPrivateField;
        
        private string phoneNumberBusinessField;
        
        private yesNoType paymentPensionField;

        private bool paymentPensionFieldSpecified;
        
        private swissMunicipalityType taxMunicipalityField;

        /// <remarks/>
        public personIdentificationType personIdentification {
            get {
                return this.personIdentificationField;
            }
            set {
                this.personIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public string maritalStatusTax {
            get {
                return this.maritalStatusTaxField;
            }
            set {
                this.maritalStatusTaxField = value;
            }
        }
        
        /// <remarks/>
        public string religion {
            get {
                return this.religionField;
            }
            set {
                this.religionField = value;
            }
        }
        
        /// <remarks/>
        public string job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }
        
        /// <remarks/>
        public string employer {
            get {
                return this.employerField;
            }
            set {
                this.employerField = value;
            }
        }
        
        /// <remarks/>
        public string placeOfWork {
            get {
                return this.placeOfWorkField;
            }
            set {
                this.placeOfWorkField = value;
            }
        }
        
        /// <remarks/>
        public string phoneNumberPrivate {
            get {
                return this.phoneNumberPrivateField;
            }
            set {
                this.phoneNumberPrivateField = value;
            }
        }
        
        /// <remarks/>
        public string phoneNumberBusiness {
            get {
                return this.phoneNumberBusinessField;
            }
            set {
                this.phoneNumberBusinessField = value;
            }
        }
        
        /// <remarks/>
        public yesNoType paymentPension {
            get {
                return this.paymentPensionField;
            }
            set {
                this.paymentPensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified {
            get {
                return this.paymentPensionFieldSpecified;
            }
            set {
                this.paymentPensionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public swissMunicipalityType taxMunicipality {
            get {
                return this.taxMunicipalityField;
            }
            set {
                this.taxMunicipalityField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class childDataType {
        
        private personIdentificationType personIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private childDataTypeHomeOrExternal homeOrExternalField;

        private bool homeOrExternalFieldSpecified;
        
        private string schoolOrCompanyField;
        
        private System.DateTime correctToField;

        private bool correctToFieldSpecified;
        
        private yesNoType alimonyOtherPersonField;

        private bool alimonyOtherPersonFieldSpecified;

        /// <remarks/>
        public personIdentificationType personIdentification {
            get {
                return this.personIdentificationField;
            }
            set {
                this.personIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public childDataTypeHomeOrExternal homeOrExternal {
            get {
                return this.homeOrExternalField;
            }
            set {
                this.homeOrExternalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified {
            get {
                return this.homeOrExternalFieldSpecified;
            }
            set {
                this.homeOrExternalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string schoolOrCompany {
            get {
                return this.schoolOrCompanyField;
            }
            set {
                this.schoolOrCompanyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime correctTo {
            get {
                return this.correctToField;
            }
            set {
                this.correctToField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correctToSpecified {
            get {
                return this.correctToFieldSpecified;
            }
            set {
                this.correctToFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public yesNoType alimonyOtherPerson {
            get {
                return this.alimonyOtherPersonField;
            }
            set {
                this.alimonyOtherPersonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alimonyOtherPersonSpecified {
            get {
                return this.alimonyOtherPersonFieldSpecified;
            }
            set {
                this.alimonyOtherPersonFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class disabledPersonSupportType {
        
        private personIdentificationType personIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private disabledPersonSupportTypeHomeOrExternal homeOrExternalField;

        private bool homeOrExternalFieldSpecified;
        
        private string supportAmountField;

        /// <remarks/>
        public personIdentificationType personIdentification {
            get {
                return this.personIdentificationField;
            }
            set {
                this.personIdentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType addressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        public disabledPersonSupportTypeHomeOrExternal homeOrExternal {
            get {
                return this.homeOrExternalField;
            }
            set {
                this.homeOrExternalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified {
            get {
                return this.homeOrExternalFieldSpecified;
            }
            set {
                this.homeOrExternalFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string supportAmount {
            get {
                return this.supportAmountField;
            }
            set {
                this.supportAmountField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public partial class revenueType {
        
        private partnerAmountType employedMainRevenueField;
        
        private partnerAmountType employedSidelineRevenueField;
        
        private partnerAmountType selfemployedMainRevenueField;
        
        private partnerAmountType selfemployedSidelineRevenueField;
        
        private insurance100Type insuranceAHVIV100Field;
        
        private partnerAmountType insuranceAHVIV100AmountField;
        
        private pensionType pension1Partner1Field;
        
        private pensionType pension2FPartner1Field;
        
        private pensionType pension1Partner2Field;
        
        private pensionType pension2FPartner2Field;
        
        private partnerAmountType unemploymentInsuranceField;
        
        private partnerAmountType childAllowancesField;
        
        private personIdentificationType identificationPersonAlimonyField;
        
        private addressType identificationAddressAlimonyField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string securitiesRevenueField;
        
        private string securitiesRevenueQualifiedField;
        
        private string restRevenueAlimonyField;
        
        private string restRevenueAlimonyChildField;
        
        private string restRevenueInheritanceEtcField;
        
        private string restRevenueFreeTextField;
        
        private string restRevenueFreeTextAmountField;
        
        private string restRevenueLumpSumSettlementMonthsField;
        
        private string restRevenueLumpSumSettlementAmountField;
        
        private string restRevenueLumpSumSettlementTextField;
        
        private string propertyNotionalRentalValueField;
        
        private string propertyRevenueRentField;
        
        private string propertyRevenueGrossField;
        
        private string propertyDeductionFlatrateField;
        
        private string propertyDeductionEffectiveField;
        
        private string propertyRemainingRevenueField;
        
        private string propertyRevenueOtherPropertyField;
        
        private string totalAmountRevenueField;

        /// <remarks/>
        public partnerAmountType employedMainRevenue {
            get {
                return this.employedMainRevenueField;
            }
            set {
                this.employedMainRevenueField = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType employedSidelineRevenue {
            get {
                return this.employedSidelineRevenueField;
            }
            set {
                this.employedSidelineRevenueField = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType selfemployedMainRevenue {
            get {
                return this.selfemployedMainRevenueField;
            }
            set {
                this.selfemployedMainRevenueField = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType selfemployedSidelineRevenue {
            get {
                return this.selfemployedSidelineRevenueField;
            }
            set {
                this.selfemployedSidelineRevenueField = value;
            }
        }
        
        /// <remarks/>
        public insurance100Type insuranceAHVIV100 {
            get {
                return this.insuranceAHVIV100Field;
            }
            set {
                this.insuranceAHVIV100Field = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType insuranceAHVIV100Amount {
            get {
                return this.insuranceAHVIV100AmountField;
            }
            set {
                this.insuranceAHVIV100AmountField = value;
            }
        }
        
        /// <remarks/>
        public pensionType pension1Partner1 {
            get {
                return this.pension1Partner1Field;
            }
            set {
                this.pension1Partner1Field = value;
            }
        }
        
        /// <remarks/>
        public pensionType pension2FPartner1 {
            get {
                return this.pension2FPartner1Field;
            }
            set {
                this.pension2FPartner1Field = value;
            }
        }
        
        /// <remarks/>
        public pensionType pension1Partner2 {
            get {
                return this.pension1Partner2Field;
            }
            set {
                this.pension1Partner2Field = value;
            }
        }
        
        /// <remarks/>
        public pensionType pension2FPartner2 {
            get {
                return this.pension2FPartner2Field;
            }
            set {
                this.pension2FPartner2Field = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType unemploymentInsurance {
            get {
                return this.unemploymentInsuranceField;
            }
            set {
                this.unemploymentInsuranceField = value;
            }
        }
        
        /// <remarks/>
        public partnerAmountType childAllowances {
            get {
                return this.childAllowancesField;
            }
            set {
                this.childAllowancesField = value;
            }
        }
        
        /// <remarks/>
        public personIdentificationType identificationPersonAlimony {
            get {
                return this.identificationPersonAlimonyField;
            }
            set {
                this.identificationPersonAlimonyField = value;
            }
        }
        
        /// <remarks/>
        public addressType identificationAddressAlimony {
            get {
                return this.identificationAddressAlimonyField;
            }
            set {
                this.identificationAddressAlimonyField = value;
            }
        }
        
        /// <remarks/>
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string securitiesRevenue {
            get {
                return this.securitiesRevenueField;
            }
            set {
                this.securitiesRevenueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string securitiesRevenueQualified {
            get {
                return this.securitiesRevenueQualifiedField;
            }
            set {
                this.securitiesRevenueQualifiedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueAlimony {
            get {
                return this.restRevenueAlimonyField;
            }
            set {
                this.restRevenueAlimonyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueAlimonyChild {
            get {
                return this.restRevenueAlimonyChildField;
            }
            set {
                this.restRevenueAlimonyChildField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueInheritanceEtc {
            get {
                return this.restRevenueInheritanceEtcField;
            }
            set {
                this.restRevenueInheritanceEtcField = value;
            }
        }
        
        /// <remarks/>
        public string restRevenueFreeText {
            get {
                return this.restRevenueFreeTextField;
            }
            set {
                this.restRevenueFreeTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueFreeTextAmount {
            get {
                return this.restRevenueFreeTextAmountField;
            }
            set {
                this.restRevenueFreeTextAmountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string restRevenueLumpSumSettlementMonths {
            get {
                return this.restRevenueLumpSumSettlementMonthsField;
            }
            set {
                this.restRevenueLumpSumSettlementMonthsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueLumpSumSettlementAmount {
            get {
                return this.restRevenueLumpSumSettlementAmountField;
            }
            set {
                this.restRevenueLumpSumSettlementAmountField = value;
            }
        }
        
        /// <remarks/>
        public string restRevenueLumpSumSettlementText {
            get {
                return this.restRevenueLumpSumSettlementTextField;
            }
            set {
                this.restRevenueLumpSumSettlementTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyNotionalRentalValue {
            get {
                return this.propertyNotionalRentalValueField;
            }
            set {
                this.propertyNotionalRentalValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueRent {
            get {
                return this.propertyRevenueRentField;
            }
            set {
                this.propertyRevenueRentField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueGross {
            get {
                return this.propertyRevenueGrossField;
            }
            set {
                this.propertyRevenueGrossField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyDeductionFlatrate {
            get {
                return this.propertyDeductionFlatrateField;
            }
            set {
                this.propertyDeductionFlatrateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyDeductionEffective {
            get {
                return this.propertyDeductionEffectiveField;
            }
            set {
                this.propertyDeductionEffectiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRemainingRevenue {
            get {
                return this.propertyRemainingRevenueField;
            }
            set {
                this.propertyRemainingRevenueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueOtherProperty {
            get {
                return this.propertyRevenueOtherPropertyField;
            }
            set {
                this.propertyRevenueOtherPropertyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
            }
        }
    }
}

#pragma warning restore 1591
