// Types of the eCH-0119 (version 3) tax return, and of the eCH base standards it uses, that the
// generated classes of this folder refer to. The message root and the base types are written as
// for version 4; the classes of the eCH-0119/3 schema that this folder lacks are those of the
// same schema generated into DataStructure.eCH._2015_3.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// Canton-specific content of an element: kept as raw XML and read by the canton's mapper.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public class cantonExtensionType
    {
        [XmlAnyElement]
        public System.Xml.XmlElement Any { get; set; }
    }

    /// <summary>
    /// The root of an eCH-0119 (version 3) tax return: its content.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    [XmlRoot(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3", IsNullable = false)]
    public class message
    {
        public headerType header { get; set; }

        public contentType content { get; set; }

        [XmlAttribute]
        public string minorVersion { get; set; }
    }

    /// <summary>
    /// Identification of a person: names, sex, date of birth and social security number (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class personIdentificationType
    {
        public ulong vn { get; set; }
        public namedPersonIdType localPersonId { get; set; }
        [XmlElement("otherPersonId")]
        public namedPersonIdType[] otherPersonId { get; set; }
        public string officialName { get; set; }
        public string firstName { get; set; }
        public string originalName { get; set; }
        public sexType sex { get; set; }
        public datePartiallyKnownType dateOfBirth { get; set; }





    }

    /// <summary>
    /// A person id of a register (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class namedPersonIdType
    {
        public string personIdCategory { get; set; }
        public string personId { get; set; }
    }

    /// <summary>
    /// A date of which only the year, or the year and month, may be known (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public class datePartiallyKnownType
    {
        [XmlElement("yearMonthDay", typeof(System.DateTime), DataType = "date")]
        [XmlElement("yearMonth", typeof(string), DataType = "gYearMonth")]
        [XmlElement("year", typeof(string), DataType = "gYear")]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    /// <summary>
    /// Which element of <see cref="datePartiallyKnownType"/> holds the date.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        year,
        yearMonth,
        yearMonthDay
    }

    /// <summary>
    /// Sex of a person: 1 male, 2 female, 3 unknown (eCH-0044).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0044/4")]
    public enum sexType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3
    }

    /// <summary>
    /// A postal address (eCH-0010): the person or organisation and where it lives.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressType
    {
        public postalAddressType postalAddress { get; set; }
    }

    /// <summary>
    /// The addressee and the address information of a postal address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class postalAddressType
    {
        public addressInformationType addressInformation { get; set; }
    }

    /// <summary>
    /// Street, house number, zip code, town and country of an address (eCH-0010).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0010/6")]
    public class addressInformationType
    {
        public string addressLine1 { get; set; }
        public string street { get; set; }
        public string houseNumber { get; set; }
        public string postOfficeBoxText { get; set; }
        public string town { get; set; }
        public string swissZipCode { get; set; }
        public string foreignZipCode { get; set; }
        public string country { get; set; }
    }

    /// <summary>
    /// Category of a business identification number (eCH-0097).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0097/2")]
    public enum uidOrganisationIdCategorieType
    {
        CHE,
        ADM
    }

    /// <summary>
    /// Kind of a separation: 1 voluntary, 2 by court (eCH-0011).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/8")]
    public enum separationType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Reason a registered partnership ended (eCH-0011).
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/8")]
    public enum partnershipAbolitionType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3,
        [XmlEnum("4")] Item4,
        [XmlEnum("9")] Item9
    }

    /// <summary>
    /// Code of a security in the list of securities.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum securityEntryTypeCode
    {
        [XmlEnum("00")] Item00,
        [XmlEnum("01")] Item01,
        [XmlEnum("02")] Item02,
        [XmlEnum("03")] Item03,
        [XmlEnum("04")] Item04
    }

    /// <summary>
    /// Where the rest of a benefit comes from.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum restBenefitTypeRestSource
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Kind of a change recorded in the mutation journal.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum mutationJournalEntryTypeMutationType
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2,
        [XmlEnum("3")] Item3
    }

    /// <summary>
    /// Who made a change recorded in the mutation journal.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum mutationJournalEntryTypeMutationDescription
    {
        [XmlEnum("1")] Item1,
        [XmlEnum("2")] Item2
    }

    /// <summary>
    /// Reason for using a private motor vehicle to get to work.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    public enum jobExpensesTypeReasonPrivateMotorvehicle
    {
        [XmlEnum("00")] Item00,
        [XmlEnum("01")] Item01,
        [XmlEnum("02")] Item02,
        [XmlEnum("03")] Item03
    }

    /// <summary>
    /// Marital data that allows only the status and date of a partner (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedMaritalStatusPartnerType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of the end of a registered partnership (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedUndoPartnershipType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of the end of a marriage (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedUndoMarriedType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of a divorce (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedDivorceType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of a registered partnership (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedPartnershipType : maritalDataType
    {
    }

    /// <summary>
    /// Marital data of a marriage (eCH-0011).
    /// </summary>
    public class maritalDataRestrictedMarriageType : maritalDataType
    {
    }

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

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class assetType {
        
        private privateBusinessType movablePropertySecuritiesAndAssetsField;
        
        private privateBusinessType movablePropertyCashValueField;
        
        private moveablePropertyLifeInsuranceType[] movablePropertyLifeInsurancesField;
        
        private privateBusinessType movablePropertyVehicleField;
        
        private privateBusinessType movablePropertyHeritageEtcField;
        
        private privateBusinessType movablePropertyFreeTextAmountField;
        
        private privateBusinessType propertyHouseOrFlatField;
        
        private privateBusinessType propertyMarketValueField;
        
        private privateBusinessType propertyCapitalizedValueField;
        
        private privateBusinessType selfEmployedbusinessCapitalField;
        
        private privateBusinessType selfEmployedOtherAssetsField;
        
        private privateBusinessType selfEmployedStockField;
        
        private privateBusinessType selfEmployedLiveStockField;
        
        private privateBusinessType selfEmployedAssetWithoutPropertyField;
        
        private privateBusinessType totalAmountAssetsField;
        
        private privateBusinessType totalAmountLiabilitiesField;
        
        private privateBusinessType totalAmountFiscalAssetsField;
        
        private privateBusinessType fiscalAssetsOtherCantonField;
        
        private privateBusinessType fiscalAssetsAbroadField;
        
        private privateBusinessType resultingFiscalAssetsField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string moveablePropertyLifeInsurancesTotalField;
        
        private string moveablePropertyVehicleDescriptionField;
        
        private string moveablePropertyVehiclePurchasePriceField;
        
        private string moveablePropertyVehicleYearField;
        
        private string movablePropertyFreeTextField;
        
        private string propertyHouseOrFlatTownField;
        
        private string propertyHouseOrFlatStreetField;
        
        private string selfEmployedLiveStockInsuranceValueField;
        
        /// <remarks/>
        public privateBusinessType movablePropertySecuritiesAndAssets {
            get {
                return this.movablePropertySecuritiesAndAssetsField;
            }
            set {
                this.movablePropertySecuritiesAndAssetsField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType movablePropertyCashValue {
            get {
                return this.movablePropertyCashValueField;
            }
            set {
                this.movablePropertyCashValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("movablePropertyLifeInsurances")]
        public moveablePropertyLifeInsuranceType[] movablePropertyLifeInsurances {
            get {
                return this.movablePropertyLifeInsurancesField;
            }
            set {
                this.movablePropertyLifeInsurancesField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType movablePropertyVehicle {
            get {
                return this.movablePropertyVehicleField;
            }
            set {
                this.movablePropertyVehicleField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType movablePropertyHeritageEtc {
            get {
                return this.movablePropertyHeritageEtcField;
            }
            set {
                this.movablePropertyHeritageEtcField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType movablePropertyFreeTextAmount {
            get {
                return this.movablePropertyFreeTextAmountField;
            }
            set {
                this.movablePropertyFreeTextAmountField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType propertyHouseOrFlat {
            get {
                return this.propertyHouseOrFlatField;
            }
            set {
                this.propertyHouseOrFlatField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType propertyMarketValue {
            get {
                return this.propertyMarketValueField;
            }
            set {
                this.propertyMarketValueField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType propertyCapitalizedValue {
            get {
                return this.propertyCapitalizedValueField;
            }
            set {
                this.propertyCapitalizedValueField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType selfEmployedbusinessCapital {
            get {
                return this.selfEmployedbusinessCapitalField;
            }
            set {
                this.selfEmployedbusinessCapitalField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType selfEmployedOtherAssets {
            get {
                return this.selfEmployedOtherAssetsField;
            }
            set {
                this.selfEmployedOtherAssetsField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType selfEmployedStock {
            get {
                return this.selfEmployedStockField;
            }
            set {
                this.selfEmployedStockField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType selfEmployedLiveStock {
            get {
                return this.selfEmployedLiveStockField;
            }
            set {
                this.selfEmployedLiveStockField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType selfEmployedAssetWithoutProperty {
            get {
                return this.selfEmployedAssetWithoutPropertyField;
            }
            set {
                this.selfEmployedAssetWithoutPropertyField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType totalAmountAssets {
            get {
                return this.totalAmountAssetsField;
            }
            set {
                this.totalAmountAssetsField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType totalAmountLiabilities {
            get {
                return this.totalAmountLiabilitiesField;
            }
            set {
                this.totalAmountLiabilitiesField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType totalAmountFiscalAssets {
            get {
                return this.totalAmountFiscalAssetsField;
            }
            set {
                this.totalAmountFiscalAssetsField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType fiscalAssetsOtherCanton {
            get {
                return this.fiscalAssetsOtherCantonField;
            }
            set {
                this.fiscalAssetsOtherCantonField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType fiscalAssetsAbroad {
            get {
                return this.fiscalAssetsAbroadField;
            }
            set {
                this.fiscalAssetsAbroadField = value;
            }
        }
        
        /// <remarks/>
        public privateBusinessType resultingFiscalAssets {
            get {
                return this.resultingFiscalAssetsField;
            }
            set {
                this.resultingFiscalAssetsField = value;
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
        public string moveablePropertyLifeInsurancesTotal {
            get {
                return this.moveablePropertyLifeInsurancesTotalField;
            }
            set {
                this.moveablePropertyLifeInsurancesTotalField = value;
            }
        }
        
        /// <remarks/>
        public string moveablePropertyVehicleDescription {
            get {
                return this.moveablePropertyVehicleDescriptionField;
            }
            set {
                this.moveablePropertyVehicleDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string moveablePropertyVehiclePurchasePrice {
            get {
                return this.moveablePropertyVehiclePurchasePriceField;
            }
            set {
                this.moveablePropertyVehiclePurchasePriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string moveablePropertyVehicleYear {
            get {
                return this.moveablePropertyVehicleYearField;
            }
            set {
                this.moveablePropertyVehicleYearField = value;
            }
        }
        
        /// <remarks/>
        public string movablePropertyFreeText {
            get {
                return this.movablePropertyFreeTextField;
            }
            set {
                this.movablePropertyFreeTextField = value;
            }
        }
        
        /// <remarks/>
        public string propertyHouseOrFlatTown {
            get {
                return this.propertyHouseOrFlatTownField;
            }
            set {
                this.propertyHouseOrFlatTownField = value;
            }
        }
        
        /// <remarks/>
        public string propertyHouseOrFlatStreet {
            get {
                return this.propertyHouseOrFlatStreetField;
            }
            set {
                this.propertyHouseOrFlatStreetField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string selfEmployedLiveStockInsuranceValue {
            get {
                return this.selfEmployedLiveStockInsuranceValueField;
            }
            set {
                this.selfEmployedLiveStockInsuranceValueField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class attachedFormsType {
        
        private cantonExtensionType cantonExtensionField;
        
        private bool attachedPcTaxDeclarationField;
        
        private bool attachedPcTaxDeclarationFieldSpecified;
        
        private bool attachedListOfAssetsField;
        
        private bool attachedListOfAssetsFieldSpecified;
        
        private bool attachedWageStatementField;
        
        private bool attachedWageStatementFieldSpecified;
        
        private bool attachedColumn3aField;
        
        private bool attachedColumn3aFieldSpecified;
        
        private bool attachedBalanceField;
        
        private bool attachedBalanceFieldSpecified;
        
        private bool attachedQuestionnaireField;
        
        private bool attachedQuestionnaireFieldSpecified;
        
        private string attachedQuestionnaireTextField;
        
        private bool attachedExpensesField;
        
        private bool attachedExpensesFieldSpecified;
        
        private bool attachedFreeTextCheckboxField;
        
        private bool attachedFreeTextCheckboxFieldSpecified;
        
        private string attachedFreeTextField;
        
        private string locationAndDateField;
        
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
        public bool attachedPcTaxDeclaration {
            get {
                return this.attachedPcTaxDeclarationField;
            }
            set {
                this.attachedPcTaxDeclarationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedPcTaxDeclarationSpecified {
            get {
                return this.attachedPcTaxDeclarationFieldSpecified;
            }
            set {
                this.attachedPcTaxDeclarationFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedListOfAssets {
            get {
                return this.attachedListOfAssetsField;
            }
            set {
                this.attachedListOfAssetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedListOfAssetsSpecified {
            get {
                return this.attachedListOfAssetsFieldSpecified;
            }
            set {
                this.attachedListOfAssetsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedWageStatement {
            get {
                return this.attachedWageStatementField;
            }
            set {
                this.attachedWageStatementField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedWageStatementSpecified {
            get {
                return this.attachedWageStatementFieldSpecified;
            }
            set {
                this.attachedWageStatementFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedColumn3a {
            get {
                return this.attachedColumn3aField;
            }
            set {
                this.attachedColumn3aField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedColumn3aSpecified {
            get {
                return this.attachedColumn3aFieldSpecified;
            }
            set {
                this.attachedColumn3aFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedBalance {
            get {
                return this.attachedBalanceField;
            }
            set {
                this.attachedBalanceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedBalanceSpecified {
            get {
                return this.attachedBalanceFieldSpecified;
            }
            set {
                this.attachedBalanceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedQuestionnaire {
            get {
                return this.attachedQuestionnaireField;
            }
            set {
                this.attachedQuestionnaireField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedQuestionnaireSpecified {
            get {
                return this.attachedQuestionnaireFieldSpecified;
            }
            set {
                this.attachedQuestionnaireFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string attachedQuestionnaireText {
            get {
                return this.attachedQuestionnaireTextField;
            }
            set {
                this.attachedQuestionnaireTextField = value;
            }
        }
        
        /// <remarks/>
        public bool attachedExpenses {
            get {
                return this.attachedExpensesField;
            }
            set {
                this.attachedExpensesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedExpensesSpecified {
            get {
                return this.attachedExpensesFieldSpecified;
            }
            set {
                this.attachedExpensesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool attachedFreeTextCheckbox {
            get {
                return this.attachedFreeTextCheckboxField;
            }
            set {
                this.attachedFreeTextCheckboxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool attachedFreeTextCheckboxSpecified {
            get {
                return this.attachedFreeTextCheckboxFieldSpecified;
            }
            set {
                this.attachedFreeTextCheckboxFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string attachedFreeText {
            get {
                return this.attachedFreeTextField;
            }
            set {
                this.attachedFreeTextField = value;
            }
        }
        
        /// <remarks/>
        public string locationAndDate {
            get {
                return this.locationAndDateField;
            }
            set {
                this.locationAndDateField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class benefitType {
        
        private paymentType[] paymentField;
        
        private restBenefitType restBenefitPaymentReceivedField;
        
        private restBenefitType restBenefitPaidOutField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string benefitNoteField;
        
        private string paymentAmountTotalField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("payment")]
        public paymentType[] payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitType restBenefitPaymentReceived {
            get {
                return this.restBenefitPaymentReceivedField;
            }
            set {
                this.restBenefitPaymentReceivedField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitType restBenefitPaidOut {
            get {
                return this.restBenefitPaidOutField;
            }
            set {
                this.restBenefitPaidOutField = value;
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
        public string benefitNote {
            get {
                return this.benefitNoteField;
            }
            set {
                this.benefitNoteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paymentAmountTotal {
            get {
                return this.paymentAmountTotalField;
            }
            set {
                this.paymentAmountTotalField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class deductionType {
        
        private taxAmountType jobExpensesPartner1Field;
        
        private taxAmountType jobExpensesPartner2Field;
        
        private taxAmountType amountLiabilitiesInterestField;
        
        private taxAmountType paymentAlimonyField;
        
        private taxAmountType paymentAlimonyChildField;
        
        private taxAmountType paymentPensionDeductionField;
        
        private taxAmountType provision3aPartner1DeductionField;
        
        private taxAmountType provision3aPartner2DeductionField;
        
        private taxAmountType insuranceAndInterestField;
        
        private taxAmountType furtherDeductionProvisionField;
        
        private taxAmountType furtherDeductionJobOrientedFurtherEducationCostField;
        
        private taxAmountType furtherDeductionFinancialManagementField;
        
        private taxAmountType furtherDeductionHandicapField;
        
        private taxAmountType furtherDeductionFreeTextAmountField;
        
        private taxAmountType furtherDeductionNonparentalSuperVisionField;
        
        private taxAmountType employmentBothPartnerField;
        
        private taxAmountType totalAmountDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string paymentPensionTotalField;
        
        private string provision3aPartner1EffectiveField;
        
        private string provision3aPartner2EffectiveField;
        
        private string furtherDeductionFreeTextField;
        
        /// <remarks/>
        public taxAmountType jobExpensesPartner1 {
            get {
                return this.jobExpensesPartner1Field;
            }
            set {
                this.jobExpensesPartner1Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType jobExpensesPartner2 {
            get {
                return this.jobExpensesPartner2Field;
            }
            set {
                this.jobExpensesPartner2Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType amountLiabilitiesInterest {
            get {
                return this.amountLiabilitiesInterestField;
            }
            set {
                this.amountLiabilitiesInterestField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType paymentAlimony {
            get {
                return this.paymentAlimonyField;
            }
            set {
                this.paymentAlimonyField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType paymentAlimonyChild {
            get {
                return this.paymentAlimonyChildField;
            }
            set {
                this.paymentAlimonyChildField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType paymentPensionDeduction {
            get {
                return this.paymentPensionDeductionField;
            }
            set {
                this.paymentPensionDeductionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType provision3aPartner1Deduction {
            get {
                return this.provision3aPartner1DeductionField;
            }
            set {
                this.provision3aPartner1DeductionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType provision3aPartner2Deduction {
            get {
                return this.provision3aPartner2DeductionField;
            }
            set {
                this.provision3aPartner2DeductionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType insuranceAndInterest {
            get {
                return this.insuranceAndInterestField;
            }
            set {
                this.insuranceAndInterestField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionProvision {
            get {
                return this.furtherDeductionProvisionField;
            }
            set {
                this.furtherDeductionProvisionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionJobOrientedFurtherEducationCost {
            get {
                return this.furtherDeductionJobOrientedFurtherEducationCostField;
            }
            set {
                this.furtherDeductionJobOrientedFurtherEducationCostField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionFinancialManagement {
            get {
                return this.furtherDeductionFinancialManagementField;
            }
            set {
                this.furtherDeductionFinancialManagementField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionHandicap {
            get {
                return this.furtherDeductionHandicapField;
            }
            set {
                this.furtherDeductionHandicapField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionFreeTextAmount {
            get {
                return this.furtherDeductionFreeTextAmountField;
            }
            set {
                this.furtherDeductionFreeTextAmountField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType furtherDeductionNonparentalSuperVision {
            get {
                return this.furtherDeductionNonparentalSuperVisionField;
            }
            set {
                this.furtherDeductionNonparentalSuperVisionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType employmentBothPartner {
            get {
                return this.employmentBothPartnerField;
            }
            set {
                this.employmentBothPartnerField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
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
        public string paymentPensionTotal {
            get {
                return this.paymentPensionTotalField;
            }
            set {
                this.paymentPensionTotalField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner1Effective {
            get {
                return this.provision3aPartner1EffectiveField;
            }
            set {
                this.provision3aPartner1EffectiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner2Effective {
            get {
                return this.provision3aPartner2EffectiveField;
            }
            set {
                this.provision3aPartner2EffectiveField = value;
            }
        }
        
        /// <remarks/>
        public string furtherDeductionFreeText {
            get {
                return this.furtherDeductionFreeTextField;
            }
            set {
                this.furtherDeductionFreeTextField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class listOfSecuritiesType {
        
        private bankAccountType bankAccountField;
        
        private securityEntryType[] securityEntryField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string locationAndDateField;
        
        private string attachedPCListOfSecuritiesField;
        
        private string attachedFormsField;
        
        private string attachedFormDA1Field;
        
        private string attachedClearingField;
        
        private string noteField;
        
        private string carryOverSupplementary1TaxValueField;
        
        private string carryOverSupplementary1RevenueAField;
        
        private string carryOverSupplementary1RevenueBField;
        
        private string carryOverSupplementary2TaxValueField;
        
        private string carryOverSupplementary2RevenueAField;
        
        private string carryOverSupplementary2RevenueBField;
        
        private string carryOverFormDA1TaxValueField;
        
        private string carryOverFormDA1RevenueBField;
        
        private string totalQualifiedInvestmentsField;
        
        private taxAmountType totalTaxValueField;
        
        private taxAmountType subtotalGrossRevenueA1Field;
        
        private taxAmountType subtotalGrossRevenueBField;
        
        private taxAmountType subtotalGrossRevenueA2Field;
        
        private taxAmountType totalGrossRevenueField;
        
        private decimal withholdingTaxField;
        
        private bool withholdingTaxFieldSpecified;
        
        /// <remarks/>
        public bankAccountType bankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                this.bankAccountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("securityEntry")]
        public securityEntryType[] securityEntry {
            get {
                return this.securityEntryField;
            }
            set {
                this.securityEntryField = value;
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
        public string locationAndDate {
            get {
                return this.locationAndDateField;
            }
            set {
                this.locationAndDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedPCListOfSecurities {
            get {
                return this.attachedPCListOfSecuritiesField;
            }
            set {
                this.attachedPCListOfSecuritiesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedForms {
            get {
                return this.attachedFormsField;
            }
            set {
                this.attachedFormsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedFormDA1 {
            get {
                return this.attachedFormDA1Field;
            }
            set {
                this.attachedFormDA1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string attachedClearing {
            get {
                return this.attachedClearingField;
            }
            set {
                this.attachedClearingField = value;
            }
        }
        
        /// <remarks/>
        public string note {
            get {
                return this.noteField;
            }
            set {
                this.noteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1TaxValue {
            get {
                return this.carryOverSupplementary1TaxValueField;
            }
            set {
                this.carryOverSupplementary1TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1RevenueA {
            get {
                return this.carryOverSupplementary1RevenueAField;
            }
            set {
                this.carryOverSupplementary1RevenueAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary1RevenueB {
            get {
                return this.carryOverSupplementary1RevenueBField;
            }
            set {
                this.carryOverSupplementary1RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2TaxValue {
            get {
                return this.carryOverSupplementary2TaxValueField;
            }
            set {
                this.carryOverSupplementary2TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2RevenueA {
            get {
                return this.carryOverSupplementary2RevenueAField;
            }
            set {
                this.carryOverSupplementary2RevenueAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverSupplementary2RevenueB {
            get {
                return this.carryOverSupplementary2RevenueBField;
            }
            set {
                this.carryOverSupplementary2RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverFormDA1TaxValue {
            get {
                return this.carryOverFormDA1TaxValueField;
            }
            set {
                this.carryOverFormDA1TaxValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string carryOverFormDA1RevenueB {
            get {
                return this.carryOverFormDA1RevenueBField;
            }
            set {
                this.carryOverFormDA1RevenueBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalQualifiedInvestments {
            get {
                return this.totalQualifiedInvestmentsField;
            }
            set {
                this.totalQualifiedInvestmentsField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalTaxValue {
            get {
                return this.totalTaxValueField;
            }
            set {
                this.totalTaxValueField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueA1 {
            get {
                return this.subtotalGrossRevenueA1Field;
            }
            set {
                this.subtotalGrossRevenueA1Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueB {
            get {
                return this.subtotalGrossRevenueBField;
            }
            set {
                this.subtotalGrossRevenueBField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType subtotalGrossRevenueA2 {
            get {
                return this.subtotalGrossRevenueA2Field;
            }
            set {
                this.subtotalGrossRevenueA2Field = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalGrossRevenue {
            get {
                return this.totalGrossRevenueField;
            }
            set {
                this.totalGrossRevenueField = value;
            }
        }
        
        /// <remarks/>
        public decimal withholdingTax {
            get {
                return this.withholdingTaxField;
            }
            set {
                this.withholdingTaxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool withholdingTaxSpecified {
            get {
                return this.withholdingTaxFieldSpecified;
            }
            set {
                this.withholdingTaxFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class pensionType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string amount100Field;
        
        private string percentageField;
        
        private string amountFinalField;
        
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
        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amountFinal {
            get {
                return this.amountFinalField;
            }
            set {
                this.amountFinalField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class revenueCalculationType {
        
        private taxAmountType totalAmountRevenueField;
        
        private taxAmountType totalAmountDeductionField;
        
        private taxAmountType netIncomeField;
        
        private taxAmountType deductionDiseaseAndAccidentField;
        
        private taxAmountType deductionCharityField;
        
        private taxAmountType adjustedNetIncomeField;
        
        private taxAmountType socialDeductionHomeChildField;
        
        private taxAmountType socialDeductionExternalChildField;
        
        private taxAmountType socialDeductionSupportedPersonField;
        
        private taxAmountType socialDeductionPartnerField;
        
        private taxAmountType totalAmountFiscalRevenueField;
        
        private taxAmountType fiscalRevenueOtherCantonField;
        
        private taxAmountType fiscalRevenueAbroadField;
        
        private taxAmountType resultingFiscalRevenueField;
        
        private cantonExtensionType cantonExtensionField;
        
        /// <remarks/>
        public taxAmountType totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType netIncome {
            get {
                return this.netIncomeField;
            }
            set {
                this.netIncomeField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType deductionDiseaseAndAccident {
            get {
                return this.deductionDiseaseAndAccidentField;
            }
            set {
                this.deductionDiseaseAndAccidentField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType deductionCharity {
            get {
                return this.deductionCharityField;
            }
            set {
                this.deductionCharityField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType adjustedNetIncome {
            get {
                return this.adjustedNetIncomeField;
            }
            set {
                this.adjustedNetIncomeField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType socialDeductionHomeChild {
            get {
                return this.socialDeductionHomeChildField;
            }
            set {
                this.socialDeductionHomeChildField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType socialDeductionExternalChild {
            get {
                return this.socialDeductionExternalChildField;
            }
            set {
                this.socialDeductionExternalChildField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType socialDeductionSupportedPerson {
            get {
                return this.socialDeductionSupportedPersonField;
            }
            set {
                this.socialDeductionSupportedPersonField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType socialDeductionPartner {
            get {
                return this.socialDeductionPartnerField;
            }
            set {
                this.socialDeductionPartnerField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType totalAmountFiscalRevenue {
            get {
                return this.totalAmountFiscalRevenueField;
            }
            set {
                this.totalAmountFiscalRevenueField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType fiscalRevenueOtherCanton {
            get {
                return this.fiscalRevenueOtherCantonField;
            }
            set {
                this.fiscalRevenueOtherCantonField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType fiscalRevenueAbroad {
            get {
                return this.fiscalRevenueAbroadField;
            }
            set {
                this.fiscalRevenueAbroadField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType resultingFiscalRevenue {
            get {
                return this.resultingFiscalRevenueField;
            }
            set {
                this.resultingFiscalRevenueField = value;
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class privateBusinessType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string fiscalValueField;
        
        private string businessPortionField;
        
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
        public string fiscalValue {
            get {
                return this.fiscalValueField;
            }
            set {
                this.fiscalValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string businessPortion {
            get {
                return this.businessPortionField;
            }
            set {
                this.businessPortionField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class restBenefitType {
        
        private personIdentificationType personidentificationField;
        
        private addressType adressField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string relationField;
        
        private restBenefitTypeRestSource restSourceField;
        
        private bool restSourceFieldSpecified;
        
        private string dateField;
        
        private string amountField;
        
        /// <remarks/>
        public personIdentificationType personidentification {
            get {
                return this.personidentificationField;
            }
            set {
                this.personidentificationField = value;
            }
        }
        
        /// <remarks/>
        public addressType adress {
            get {
                return this.adressField;
            }
            set {
                this.adressField = value;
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
        public string relation {
            get {
                return this.relationField;
            }
            set {
                this.relationField = value;
            }
        }
        
        /// <remarks/>
        public restBenefitTypeRestSource restSource {
            get {
                return this.restSourceField;
            }
            set {
                this.restSourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool restSourceSpecified {
            get {
                return this.restSourceFieldSpecified;
            }
            set {
                this.restSourceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class securityEntryType {
        
        private cantonExtensionType cantonExtensionField;
        
        private securityEntryTypeCode codeField;
        
        private bool codeFieldSpecified;
        
        private string originalCurrencyField;
        
        private decimal faceValueQuantityField;
        
        private bool faceValueQuantityFieldSpecified;
        
        private string securitiesNumberField;
        
        private string detailedDescriptionField;
        
        private string additionField;
        
        private string divestitureField;
        
        private taxAmountType taxValueEndOfYearField;
        
        private taxAmountType grossRevenueAField;
        
        private taxAmountType grossRevenueBField;
        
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
        public securityEntryTypeCode code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool codeSpecified {
            get {
                return this.codeFieldSpecified;
            }
            set {
                this.codeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string originalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
            }
        }
        
        /// <remarks/>
        public decimal faceValueQuantity {
            get {
                return this.faceValueQuantityField;
            }
            set {
                this.faceValueQuantityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool faceValueQuantitySpecified {
            get {
                return this.faceValueQuantityFieldSpecified;
            }
            set {
                this.faceValueQuantityFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public string securitiesNumber {
            get {
                return this.securitiesNumberField;
            }
            set {
                this.securitiesNumberField = value;
            }
        }
        
        /// <remarks/>
        public string detailedDescription {
            get {
                return this.detailedDescriptionField;
            }
            set {
                this.detailedDescriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string addition {
            get {
                return this.additionField;
            }
            set {
                this.additionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gMonthDay")]
        public string divestiture {
            get {
                return this.divestitureField;
            }
            set {
                this.divestitureField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType taxValueEndOfYear {
            get {
                return this.taxValueEndOfYearField;
            }
            set {
                this.taxValueEndOfYearField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType grossRevenueA {
            get {
                return this.grossRevenueAField;
            }
            set {
                this.grossRevenueAField = value;
            }
        }
        
        /// <remarks/>
        public taxAmountType grossRevenueB {
            get {
                return this.grossRevenueBField;
            }
            set {
                this.grossRevenueBField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class paymentType {
        
        private cantonExtensionType cantonExtensionField;
        
        private paymentTypePaymentReason[] paymentReasonField;
        
        private System.DateTime paymentDateField;
        
        private bool paymentDateFieldSpecified;
        
        private string paymentAmountField;
        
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
        [System.Xml.Serialization.XmlElementAttribute("paymentReason")]
        public paymentTypePaymentReason[] paymentReason {
            get {
                return this.paymentReasonField;
            }
            set {
                this.paymentReasonField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime paymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paymentDateSpecified {
            get {
                return this.paymentDateFieldSpecified;
            }
            set {
                this.paymentDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paymentAmount {
            get {
                return this.paymentAmountField;
            }
            set {
                this.paymentAmountField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class moveablePropertyLifeInsuranceType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string lifeInsuranceCompanyField;
        
        private string lifeInsuranceFixtureYearField;
        
        private string lifeInsuranceExpirationYearField;
        
        private string lifeInsuranceFiscalValueField;
        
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
        public string lifeInsuranceCompany {
            get {
                return this.lifeInsuranceCompanyField;
            }
            set {
                this.lifeInsuranceCompanyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceFixtureYear {
            get {
                return this.lifeInsuranceFixtureYearField;
            }
            set {
                this.lifeInsuranceFixtureYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string lifeInsuranceExpirationYear {
            get {
                return this.lifeInsuranceExpirationYearField;
            }
            set {
                this.lifeInsuranceExpirationYearField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string lifeInsuranceFiscalValue {
            get {
                return this.lifeInsuranceFiscalValueField;
            }
            set {
                this.lifeInsuranceFiscalValueField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class bankAccountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string ibanNumberField;
        
        private string postAccountNumberField;
        
        private string bankAccountNumberField;
        
        private string bankNameField;
        
        private string bankClearingNumberField;
        
        private string accountOwnerField;
        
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
        public string ibanNumber {
            get {
                return this.ibanNumberField;
            }
            set {
                this.ibanNumberField = value;
            }
        }
        
        /// <remarks/>
        public string postAccountNumber {
            get {
                return this.postAccountNumberField;
            }
            set {
                this.postAccountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string bankAccountNumber {
            get {
                return this.bankAccountNumberField;
            }
            set {
                this.bankAccountNumberField = value;
            }
        }
        
        /// <remarks/>
        public string bankName {
            get {
                return this.bankNameField;
            }
            set {
                this.bankNameField = value;
            }
        }
        
        /// <remarks/>
        public string bankClearingNumber {
            get {
                return this.bankClearingNumberField;
            }
            set {
                this.bankClearingNumberField = value;
            }
        }
        
        /// <remarks/>
        public string accountOwner {
            get {
                return this.accountOwnerField;
            }
            set {
                this.accountOwnerField = value;
            }
        }
    }

        /// <remarks/>
        [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0007/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum cantonAbbreviationType
        {
            /// <remarks/>
            ZH,

            /// <remarks/>
            BE,

            /// <remarks/>
            LU,

            /// <remarks/>
            UR,

            /// <remarks/>
            SZ,

            /// <remarks/>
            OW,

            /// <remarks/>
            NW,

            /// <remarks/>
            GL,

            /// <remarks/>
            ZG,

            /// <remarks/>
            FR,

            /// <remarks/>
            SO,

            /// <remarks/>
            BS,

            /// <remarks/>
            BL,

            /// <remarks/>
            SH,

            /// <remarks/>
            AR,

            /// <remarks/>
            AI,

            /// <remarks/>
            SG,

            /// <remarks/>
            GR,

            /// <remarks/>
            AG,

            /// <remarks/>
            TG,

            /// <remarks/>
            TI,

            /// <remarks/>
            VD,

            /// <remarks/>
            VS,

            /// <remarks/>
            NE,

            /// <remarks/>
            GE,

            /// <remarks/>
            JU
        }

        /// <remarks/>
        [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0011/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum maritalStatusType
        {
            /// <remarks/>
            [XmlEnum("1")]
            Item1,

            /// <remarks/>
            [XmlEnum("2")]
            Item2,

            /// <remarks/>
            [XmlEnum("3")]
            Item3,

            /// <remarks/>
            [XmlEnum("4")]
            Item4,

            /// <remarks/>
            [XmlEnum("5")]
            Item5,

            /// <remarks/>
            [XmlEnum("6")]
            Item6,

            /// <remarks/>
            [XmlEnum("7")]
            Item7
        }

        /// <remarks/>
        [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum insurance100TypePartner1Insurance
        {
            /// <remarks/>
            [XmlEnum("0")]
            Item0,

            /// <remarks/>
            [XmlEnum("1")]
            Item1
        }

        /// <remarks/>
        [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum insurance100TypePartner2Insurance
        {
            /// <remarks/>
            [XmlEnum("0")]
            Item0,

            /// <remarks/>
            [XmlEnum("1")]
            Item1
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        public class handicapConcernedPersonHandicapType
        {
            private cantonExtensionType cantonExtensionField;

            private string officialNameField;

            private string firstNameField;

            private string locationField;

            private string handicapField;

            /// <remarks/>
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

            /// <remarks/>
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

            /// <remarks/>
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

            /// <remarks/>
            public string location
            {
                get
                {
                    return this.locationField;
                }
                set
                {
                    this.locationField = value;
                }
            }

            /// <remarks/>
            public string handicap
            {
                get
                {
                    return this.handicapField;
                }
                set
                {
                    this.handicapField = value;
                }
            }
        }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0097/5")]
    public class uidStructureType {

        private uidOrganisationIdCategorieType uidOrganisationIdCategorieField;

        private string uidOrganisationIdField;

        public uidOrganisationIdCategorieType uidOrganisationIdCategorie {
            get {
                return this.uidOrganisationIdCategorieField;
            }
            set {
                this.uidOrganisationIdCategorieField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string uidOrganisationId {
            get {
                return this.uidOrganisationIdField;
            }
            set {
                this.uidOrganisationIdField = value;
            }
        }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    public enum headerTypeSource
    {
        /// <remarks/>
        [XmlEnum("0")]
        Item0,

        /// <remarks/>
        [XmlEnum("1")]
        Item1,

        /// <remarks/>
        [XmlEnum("2")]
        Item2
    }

        /// <remarks/>
        [XmlType(TypeName = "cantonAbbreviationType", Namespace = "http://www.ech.ch/xmlns/eCH-0007/5")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum cantonAbbreviationType2
        {
            /// <remarks/>
            ZH,

            /// <remarks/>
            BE,

            /// <remarks/>
            LU,

            /// <remarks/>
            UR,

            /// <remarks/>
            SZ,

            /// <remarks/>
            OW,

            /// <remarks/>
            NW,

            /// <remarks/>
            GL,

            /// <remarks/>
            ZG,

            /// <remarks/>
            FR,

            /// <remarks/>
            SO,

            /// <remarks/>
            BS,

            /// <remarks/>
            BL,

            /// <remarks/>
            SH,

            /// <remarks/>
            AR,

            /// <remarks/>
            AI,

            /// <remarks/>
            SG,

            /// <remarks/>
            GR,

            /// <remarks/>
            AG,

            /// <remarks/>
            TG,

            /// <remarks/>
            TI,

            /// <remarks/>
            VD,

            /// <remarks/>
            VS,

            /// <remarks/>
            NE,

            /// <remarks/>
            GE,

            /// <remarks/>
            JU
        }

    /// <summary>
    /// A file attached to the tax return (eCH-0039); no mapper reads it.
    /// </summary>
    public class attachmentFileType
    {
    }

    /// <summary>
    /// Identification of an attached document (eCH-0039); no mapper reads it.
    /// </summary>
    public class documentIdentificationType
    {
    }

        /// <remarks/>
        [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        [Serializable]
        [GeneratedCode("xsd", "4.8.3928.0")]
        public enum paymentTypePaymentReason
        {
            /// <remarks/>
            [XmlEnum("1")]
            Item1,

            /// <remarks/>
            [XmlEnum("2")]
            Item2,

            /// <remarks/>
            [XmlEnum("3")]
            Item3,

            /// <remarks/>
            [XmlEnum("4")]
            Item4,

            /// <remarks/>
            [XmlEnum("5")]
            Item5,

            /// <remarks/>
            [XmlEnum("6")]
            Item6
        }
}
