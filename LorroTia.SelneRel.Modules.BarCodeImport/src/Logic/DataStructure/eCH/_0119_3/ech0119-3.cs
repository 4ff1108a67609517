namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3 {
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using insurance100TypePartner1Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner1Insurance;
    using insurance100TypePartner2Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner2Insurance;
    using maritalStatusType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.maritalStatusType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using partnershipAbolitionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.partnershipAbolitionType;
    using pensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.pensionType;
    using personIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.personIdentificationType;
    using separationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.separationType;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class insurance100Type {
        
        private cantonExtensionType cantonExtensionField;
        
        private insurance100TypePartner1Insurance partner1InsuranceField;
        
        private bool partner1InsuranceFieldSpecified;
        
        private insurance100TypePartner2Insurance partner2InsuranceField;
        
        private bool partner2InsuranceFieldSpecified;
        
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
        public insurance100TypePartner1Insurance partner1Insurance {
            get {
                return this.partner1InsuranceField;
            }
            set {
                this.partner1InsuranceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partner1InsuranceSpecified {
            get {
                return this.partner1InsuranceFieldSpecified;
            }
            set {
                this.partner1InsuranceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public insurance100TypePartner2Insurance partner2Insurance {
            get {
                return this.partner2InsuranceField;
            }
            set {
                this.partner2InsuranceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partner2InsuranceSpecified {
            get {
                return this.partner2InsuranceFieldSpecified;
            }
            set {
                this.partner2InsuranceFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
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
        
        private taxAmountType securitiesRevenueField;
        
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
        
        private taxAmountType totalAmountRevenueField;
        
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
        public taxAmountType securitiesRevenue {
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
        public taxAmountType totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class disabledPersonSupportType {
        
        private personIdentificationType personIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private bool homeOrExternalField;
        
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
        public bool homeOrExternal {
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class childDataType {
        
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
        public bool homeOrExternal {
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
        public bool alimonyOtherPerson {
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public partial class personDataPartner2Type {
        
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
        public maritalDataType maritalStatusTax {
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string job {
            get {
                return this.jobField;
            }
            set {
                this.jobField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string employer {
            get {
                return this.employerField;
            }
            set {
                this.employerField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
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
        public bool paymentPension {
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMaritalStatusPartnerType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedUndoMarriedType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedDivorceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedPartnershipType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(maritalDataRestrictedMarriageType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public partial class maritalDataType {
        
        private maritalStatusType maritalStatusField;
        
        private bool maritalStatusFieldSpecified;
        
        private System.DateTime dateOfMaritalStatusField;
        
        private bool dateOfMaritalStatusFieldSpecified;
        
        private partnershipAbolitionType cancelationReasonField;
        
        private bool cancelationReasonFieldSpecified;
        
        private bool officialProofOfMaritalStatusYesNoField;
        
        private bool officialProofOfMaritalStatusYesNoFieldSpecified;
        
        private separationDataType separationDataField;
        
        /// <remarks/>
        public maritalStatusType maritalStatus {
            get {
                return this.maritalStatusField;
            }
            set {
                this.maritalStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool maritalStatusSpecified {
            get {
                return this.maritalStatusFieldSpecified;
            }
            set {
                this.maritalStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dateOfMaritalStatus {
            get {
                return this.dateOfMaritalStatusField;
            }
            set {
                this.dateOfMaritalStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateOfMaritalStatusSpecified {
            get {
                return this.dateOfMaritalStatusFieldSpecified;
            }
            set {
                this.dateOfMaritalStatusFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public partnershipAbolitionType cancelationReason {
            get {
                return this.cancelationReasonField;
            }
            set {
                this.cancelationReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cancelationReasonSpecified {
            get {
                return this.cancelationReasonFieldSpecified;
            }
            set {
                this.cancelationReasonFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool officialProofOfMaritalStatusYesNo {
            get {
                return this.officialProofOfMaritalStatusYesNoField;
            }
            set {
                this.officialProofOfMaritalStatusYesNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool officialProofOfMaritalStatusYesNoSpecified {
            get {
                return this.officialProofOfMaritalStatusYesNoFieldSpecified;
            }
            set {
                this.officialProofOfMaritalStatusYesNoFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public separationDataType separationData {
            get {
                return this.separationDataField;
            }
            set {
                this.separationDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0011-f/8")]
    public partial class separationDataType {
        
        private separationType separationField;
        
        private bool separationFieldSpecified;
        
        private System.DateTime separationValidFromField;
        
        private bool separationValidFromFieldSpecified;
        
        private System.DateTime separationValidTillField;
        
        private bool separationValidTillFieldSpecified;
        
        /// <remarks/>
        public separationType separation {
            get {
                return this.separationField;
            }
            set {
                this.separationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationSpecified {
            get {
                return this.separationFieldSpecified;
            }
            set {
                this.separationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime separationValidFrom {
            get {
                return this.separationValidFromField;
            }
            set {
                this.separationValidFromField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationValidFromSpecified {
            get {
                return this.separationValidFromFieldSpecified;
            }
            set {
                this.separationValidFromFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime separationValidTill {
            get {
                return this.separationValidTillField;
            }
            set {
                this.separationValidTillField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool separationValidTillSpecified {
            get {
                return this.separationValidTillFieldSpecified;
            }
            set {
                this.separationValidTillFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0007-f/6")]
    public partial class swissMunicipalityType {
        
        private int municipalityIdField;
        
        private bool municipalityIdFieldSpecified;
        
        private string municipalityNameField;
        
        private cantonAbbreviationType cantonAbbreviationField;
        
        private bool cantonAbbreviationFieldSpecified;
        
        private int historyMunicipalityIdField;
        
        private bool historyMunicipalityIdFieldSpecified;
        
        /// <remarks/>
        public int municipalityId {
            get {
                return this.municipalityIdField;
            }
            set {
                this.municipalityIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool municipalityIdSpecified {
            get {
                return this.municipalityIdFieldSpecified;
            }
            set {
                this.municipalityIdFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
        public string municipalityName {
            get {
                return this.municipalityNameField;
            }
            set {
                this.municipalityNameField = value;
            }
        }
        
        /// <remarks/>
        public cantonAbbreviationType cantonAbbreviation {
            get {
                return this.cantonAbbreviationField;
            }
            set {
                this.cantonAbbreviationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool cantonAbbreviationSpecified {
            get {
                return this.cantonAbbreviationFieldSpecified;
            }
            set {
                this.cantonAbbreviationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int historyMunicipalityId {
            get {
                return this.historyMunicipalityIdField;
            }
            set {
                this.historyMunicipalityIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool historyMunicipalityIdSpecified {
            get {
                return this.historyMunicipalityIdFieldSpecified;
            }
            set {
                this.historyMunicipalityIdFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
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
}
