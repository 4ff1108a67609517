namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3
{
    using attachmentFileType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.attachmentFileType;
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using documentIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.documentIdentificationType;
    using handicapExpensesType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.handicapExpensesType;
    using headerTypeSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.headerTypeSource;
    using maritalDataType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.maritalDataType;
    using swissMunicipalityType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.swissMunicipalityType;
    using uidStructureType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4.uidStructureType;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class headerType
    {
        private attachmentType[] attachmentField;
        private cantonExtensionType cantonExtensionField;
        private string transactionNumberField;
        private System.DateTime transactionDateField;
        private bool transactionDateFieldSpecified;
        private string taxPeriodField;
        private System.DateTime periodFromField;
        private bool periodFromFieldSpecified;
        private System.DateTime periodToField;
        private bool periodToFieldSpecified;
        private cantonAbbreviationType cantonField;
        private bool cantonFieldSpecified;
        private headerTypeSource sourceField;
        private string sourceDescriptionField;

        [System.Xml.Serialization.XmlElementAttribute("attachment")]
        public attachmentType[] attachment
        {
            get
            {
                return attachmentField;
            }
            set
            {
                attachmentField = value;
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

        public string transactionNumber
        {
            get
            {
                return transactionNumberField;
            }
            set
            {
                transactionNumberField = value;
            }
        }

        public System.DateTime transactionDate
        {
            get
            {
                return transactionDateField;
            }
            set
            {
                transactionDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool transactionDateSpecified
        {
            get
            {
                return transactionDateFieldSpecified;
            }
            set
            {
                transactionDateFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYear")]
        public string taxPeriod
        {
            get
            {
                return taxPeriodField;
            }
            set
            {
                taxPeriodField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime periodFrom
        {
            get
            {
                return periodFromField;
            }
            set
            {
                periodFromField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodFromSpecified
        {
            get
            {
                return periodFromFieldSpecified;
            }
            set
            {
                periodFromFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime periodTo
        {
            get
            {
                return periodToField;
            }
            set
            {
                periodToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool periodToSpecified
        {
            get
            {
                return periodToFieldSpecified;
            }
            set
            {
                periodToFieldSpecified = value;
            }
        }

        public cantonAbbreviationType canton
        {
            get
            {
                return cantonField;
            }
            set
            {
                cantonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonSpecified
        {
            get
            {
                return cantonFieldSpecified;
            }
            set
            {
                cantonFieldSpecified = value;
            }
        }

        public headerTypeSource source
        {
            get
            {
                return sourceField;
            }
            set
            {
                sourceField = value;
            }
        }

        public string sourceDescription
        {
            get
            {
                return sourceDescriptionField;
            }
            set
            {
                sourceDescriptionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class attachmentType
    {

        private attachmentFileType[] fileField;

        private documentIdentificationType documentIdentificationField;

        private cantonExtensionType cantonExtensionField;

        private string titleField;

        private string documentFormatField;

        private string attachedToNumberField;

        [System.Xml.Serialization.XmlElementAttribute("file")]
        public attachmentFileType[] file
        {
            get
            {
                return this.fileField;
            }
            set
            {
                this.fileField = value;
            }
        }

        public documentIdentificationType documentIdentification
        {
            get
            {
                return this.documentIdentificationField;
            }
            set
            {
                this.documentIdentificationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public string title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        public string documentFormat
        {
            get
            {
                return this.documentFormatField;
            }
            set
            {
                this.documentFormatField = value;
            }
        }

        public string attachedToNumber
        {
            get
            {
                return this.attachedToNumberField;
            }
            set
            {
                this.attachedToNumberField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class contentType
    {

        private mainFormType mainFormField;

        private listOfSecuritiesType listOfSecuritiesField;

        private listOfLiabilitiesType listOfLiabilitiesField;

        private qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivateField;

        private qualifiedInvestmentsBusinessType qualifiedInvestmentsBusinessField;

        private jobExpensesFormType jobExpensesField;

        private jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCostField;

        private insurancePremiumsType insurancePremiumsField;

        private diseaseAndAccidentExpensesType diseaseAndAccidentExpensesField;

        private handicapExpensesType handicapExpensesField;

        private cantonExtensionType cantonExtensionField;

        public mainFormType mainForm
        {
            get
            {
                return this.mainFormField;
            }
            set
            {
                this.mainFormField = value;
            }
        }

        public listOfSecuritiesType listOfSecurities
        {
            get
            {
                return this.listOfSecuritiesField;
            }
            set
            {
                this.listOfSecuritiesField = value;
            }
        }

        public listOfLiabilitiesType listOfLiabilities
        {
            get
            {
                return this.listOfLiabilitiesField;
            }
            set
            {
                this.listOfLiabilitiesField = value;
            }
        }

        public qualifiedInvestmentsPrivateType qualifiedInvestmentsPrivate
        {
            get
            {
                return this.qualifiedInvestmentsPrivateField;
            }
            set
            {
                this.qualifiedInvestmentsPrivateField = value;
            }
        }

        public qualifiedInvestmentsBusinessType qualifiedInvestmentsBusiness
        {
            get
            {
                return this.qualifiedInvestmentsBusinessField;
            }
            set
            {
                this.qualifiedInvestmentsBusinessField = value;
            }
        }

        public jobExpensesFormType jobExpenses
        {
            get
            {
                return this.jobExpensesField;
            }
            set
            {
                this.jobExpensesField = value;
            }
        }

        public jobOrientedFurtherEducationCostType jobOrientedFurtherEducationCost
        {
            get
            {
                return this.jobOrientedFurtherEducationCostField;
            }
            set
            {
                this.jobOrientedFurtherEducationCostField = value;
            }
        }

        public insurancePremiumsType insurancePremiums
        {
            get
            {
                return this.insurancePremiumsField;
            }
            set
            {
                this.insurancePremiumsField = value;
            }
        }

        public diseaseAndAccidentExpensesType diseaseAndAccidentExpenses
        {
            get
            {
                return this.diseaseAndAccidentExpensesField;
            }
            set
            {
                this.diseaseAndAccidentExpensesField = value;
            }
        }

        public handicapExpensesType handicapExpenses
        {
            get
            {
                return this.handicapExpensesField;
            }
            set
            {
                this.handicapExpensesField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class mainFormType
    {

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

        public representativePersonType representativePerson
        {
            get
            {
                return this.representativePersonField;
            }
            set
            {
                this.representativePersonField = value;
            }
        }

        public personDataPartner1Type personDataPartner1
        {
            get
            {
                return this.personDataPartner1Field;
            }
            set
            {
                this.personDataPartner1Field = value;
            }
        }

        public personDataPartner2Type personDataPartner2
        {
            get
            {
                return this.personDataPartner2Field;
            }
            set
            {
                this.personDataPartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("childData")]
        public childDataType[] childData
        {
            get
            {
                return this.childDataField;
            }
            set
            {
                this.childDataField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("disabledPersonSupport")]
        public disabledPersonSupportType[] disabledPersonSupport
        {
            get
            {
                return this.disabledPersonSupportField;
            }
            set
            {
                this.disabledPersonSupportField = value;
            }
        }

        public revenueType revenue
        {
            get
            {
                return this.revenueField;
            }
            set
            {
                this.revenueField = value;
            }
        }

        public deductionType deduction
        {
            get
            {
                return this.deductionField;
            }
            set
            {
                this.deductionField = value;
            }
        }

        public revenueCalculationType revenueCalculation
        {
            get
            {
                return this.revenueCalculationField;
            }
            set
            {
                this.revenueCalculationField = value;
            }
        }

        public assetType asset
        {
            get
            {
                return this.assetField;
            }
            set
            {
                this.assetField = value;
            }
        }

        public benefitType benefit
        {
            get
            {
                return this.benefitField;
            }
            set
            {
                this.benefitField = value;
            }
        }

        public attachedFormsType attachedForms
        {
            get
            {
                return this.attachedFormsField;
            }
            set
            {
                this.attachedFormsField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public swissMunicipalityType lastTaxDeclaration
        {
            get
            {
                return this.lastTaxDeclarationField;
            }
            set
            {
                this.lastTaxDeclarationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class representativePersonType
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
                return this.addressInformationField;
            }
            set
            {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string officialName
        {
            get
            {
                return this.officialNameField;
            }
            set
            {
                this.officialNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string organisationName
        {
            get
            {
                return this.organisationNameField;
            }
            set
            {
                this.organisationNameField = value;
            }
        }

        public string phoneNumber
        {
            get
            {
                return this.phoneNumberField;
            }
            set
            {
                this.phoneNumberField = value;
            }
        }

        public uidStructureType uid
        {
            get
            {
                return this.uidField;
            }
            set
            {
                this.uidField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class personDataPartner1Type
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
                return this.partnerPersonIdentificationField;
            }
            set
            {
                this.partnerPersonIdentificationField = value;
            }
        }

        public addressType addressInformation
        {
            get
            {
                return this.addressInformationField;
            }
            set
            {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public maritalDataType maritalStatusTax
        {
            get
            {
                return this.maritalStatusTaxField;
            }
            set
            {
                this.maritalStatusTaxField = value;
            }
        }

        public string religion
        {
            get
            {
                return this.religionField;
            }
            set
            {
                this.religionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string job
        {
            get
            {
                return this.jobField;
            }
            set
            {
                this.jobField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string employer
        {
            get
            {
                return this.employerField;
            }
            set
            {
                this.employerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string placeOfWork
        {
            get
            {
                return this.placeOfWorkField;
            }
            set
            {
                this.placeOfWorkField = value;
            }
        }

        public string phoneNumberPrivate
        {
            get
            {
                return this.phoneNumberPrivateField;
            }
            set
            {
                this.phoneNumberPrivateField = value;
            }
        }

        public string phoneNumberBusiness
        {
            get
            {
                return this.phoneNumberBusinessField;
            }
            set
            {
                this.phoneNumberBusinessField = value;
            }
        }

        public bool paymentPension
        {
            get
            {
                return this.paymentPensionField;
            }
            set
            {
                this.paymentPensionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified
        {
            get
            {
                return this.paymentPensionFieldSpecified;
            }
            set
            {
                this.paymentPensionFieldSpecified = value;
            }
        }

        public swissMunicipalityType taxMunicipality
        {
            get
            {
                return this.taxMunicipalityField;
            }
            set
            {
                this.taxMunicipalityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class partnerPersonIdentificationType
    {
        private cantonExtensionType cantonExtensionField;

        private string officialNameField;

        private string firstNameField;

        private sexType sexField;

        private bool sexFieldSpecified;

        private datePartiallyKnownType dateOfBirthField;

        private ulong vnField;

        private namedPersonIdType[] otherPersonIdField;

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string officialName
        {
            get
            {
                return this.officialNameField;
            }
            set
            {
                this.officialNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string firstName
        {
            get
            {
                return this.firstNameField;
            }
            set
            {
                this.firstNameField = value;
            }
        }

        public sexType sex
        {
            get
            {
                return this.sexField;
            }
            set
            {
                this.sexField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sexSpecified
        {
            get
            {
                return this.sexFieldSpecified;
            }
            set
            {
                this.sexFieldSpecified = value;
            }
        }

        public datePartiallyKnownType dateOfBirth
        {
            get
            {
                return this.dateOfBirthField;
            }
            set
            {
                this.dateOfBirthField = value;
            }
        }

        public ulong vn
        {
            get
            {
                return this.vnField;
            }
            set
            {
                this.vnField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("otherPersonId")]
        public namedPersonIdType[] otherPersonId
        {
            get
            {
                return this.otherPersonIdField;
            }
            set
            {
                this.otherPersonIdField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class personDataPartner2Type
    {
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

        public personIdentificationType personIdentification
        {
            get
            {
                return this.personIdentificationField;
            }
            set
            {
                this.personIdentificationField = value;
            }
        }

        public addressType addressInformation
        {
            get
            {
                return this.addressInformationField;
            }
            set
            {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public maritalDataType maritalStatusTax
        {
            get
            {
                return this.maritalStatusTaxField;
            }
            set
            {
                this.maritalStatusTaxField = value;
            }
        }

        public string religion
        {
            get
            {
                return this.religionField;
            }
            set
            {
                this.religionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string job
        {
            get
            {
                return this.jobField;
            }
            set
            {
                this.jobField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string employer
        {
            get
            {
                return this.employerField;
            }
            set
            {
                this.employerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "token")]
        public string placeOfWork
        {
            get
            {
                return this.placeOfWorkField;
            }
            set
            {
                this.placeOfWorkField = value;
            }
        }

        public string phoneNumberPrivate
        {
            get
            {
                return this.phoneNumberPrivateField;
            }
            set
            {
                this.phoneNumberPrivateField = value;
            }
        }

        public string phoneNumberBusiness
        {
            get
            {
                return this.phoneNumberBusinessField;
            }
            set
            {
                this.phoneNumberBusinessField = value;
            }
        }

        public bool paymentPension
        {
            get
            {
                return this.paymentPensionField;
            }
            set
            {
                this.paymentPensionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentPensionSpecified
        {
            get
            {
                return this.paymentPensionFieldSpecified;
            }
            set
            {
                this.paymentPensionFieldSpecified = value;
            }
        }

        public swissMunicipalityType taxMunicipality
        {
            get
            {
                return this.taxMunicipalityField;
            }
            set
            {
                this.taxMunicipalityField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class childDataType
    {
        private personIdentificationType personIdentificationField;

        private addressType addressInformationField;

        private cantonExtensionType cantonExtensionField;

        private bool homeOrExternalField;

        private bool homeOrExternalFieldSpecified;

        private string schoolOrCompanyField;

        private System.DateTime correctToField;

        private bool correctToFieldSpecified;

        private bool alimonyOtherPersonField;

        private bool alimonyOtherPersonFieldSpecified;

        public personIdentificationType personIdentification
        {
            get
            {
                return this.personIdentificationField;
            }
            set
            {
                this.personIdentificationField = value;
            }
        }

        public addressType addressInformation
        {
            get
            {
                return this.addressInformationField;
            }
            set
            {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public bool homeOrExternal
        {
            get
            {
                return this.homeOrExternalField;
            }
            set
            {
                this.homeOrExternalField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified
        {
            get
            {
                return this.homeOrExternalFieldSpecified;
            }
            set
            {
                this.homeOrExternalFieldSpecified = value;
            }
        }

        public string schoolOrCompany
        {
            get
            {
                return this.schoolOrCompanyField;
            }
            set
            {
                this.schoolOrCompanyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime correctTo
        {
            get
            {
                return this.correctToField;
            }
            set
            {
                this.correctToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correctToSpecified
        {
            get
            {
                return this.correctToFieldSpecified;
            }
            set
            {
                this.correctToFieldSpecified = value;
            }
        }

        public bool alimonyOtherPerson
        {
            get
            {
                return this.alimonyOtherPersonField;
            }
            set
            {
                this.alimonyOtherPersonField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool alimonyOtherPersonSpecified
        {
            get
            {
                return this.alimonyOtherPersonFieldSpecified;
            }
            set
            {
                this.alimonyOtherPersonFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class disabledPersonSupportType
    {
        private personIdentificationType personIdentificationField;

        private addressType addressInformationField;

        private cantonExtensionType cantonExtensionField;

        private bool homeOrExternalField;

        private bool homeOrExternalFieldSpecified;

        private string supportAmountField;

        public personIdentificationType personIdentification
        {
            get
            {
                return this.personIdentificationField;
            }
            set
            {
                this.personIdentificationField = value;
            }
        }

        public addressType addressInformation
        {
            get
            {
                return this.addressInformationField;
            }
            set
            {
                this.addressInformationField = value;
            }
        }

        public cantonExtensionType cantonExtension
        {
            get
            {
                return this.cantonExtensionField;
            }
            set
            {
                this.cantonExtensionField = value;
            }
        }

        public bool homeOrExternal
        {
            get
            {
                return this.homeOrExternalField;
            }
            set
            {
                this.homeOrExternalField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified
        {
            get
            {
                return this.homeOrExternalFieldSpecified;
            }
            set
            {
                this.homeOrExternalFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string supportAmount
        {
            get
            {
                return this.supportAmountField;
            }
            set
            {
                this.supportAmountField = value;
            }
        }
    }

}
