// Types of the eCH-0119 (version 4) tax return and of the eCH base standards it uses (eCH-0010,
// eCH-0011, eCH-0044, eCH-0097) that the generated classes of this folder refer to. Where the
// version 3 or 2015 classes of this part have the same type, its shape is taken from there.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
// The classes that 2013_2, 2015_3 or 0119_3 also hold stay: theirs are of another eCH-0119 namespace, and the
// serializer reads the elements of a class in the class's own namespace (here eCH-0119/4).
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4
{
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using attachmentFileType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.attachmentFileType;
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using documentIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.documentIdentificationType;
    using headerTypeSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.headerTypeSource;
    using insurance100TypePartner1Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner1Insurance;
    using insurance100TypePartner2Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner2Insurance;
    using jobExpensesTypeReasonPrivateMotorvehicle = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.jobExpensesTypeReasonPrivateMotorvehicle;
    using mutationJournalEntryTypeMutationDescription = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.mutationJournalEntryTypeMutationDescription;
    using mutationJournalEntryTypeMutationType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.mutationJournalEntryTypeMutationType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using paymentTypePaymentReason = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.paymentTypePaymentReason;
    using restBenefitTypeRestSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.restBenefitTypeRestSource;
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// A person of the tax return as the mappers read it.
    /// </summary>
    public interface IPartnerBase
    {
        IPartnerIdentificationType Identification { get; }
        addressType AddressInformation { get; }
        string Employer { get; }
        string PlaceOfWork { get; }
        string PrivatePhoneNumber { get; }
        string BusinessPhoneNumber { get; }
        string Religion { get; }
    }

    /// <summary>
    /// The identification of a person of the tax return as the mappers read it.
    /// </summary>
    public interface IPartnerIdentificationType
    {
        string FirstName { get; }
        string LastName { get; }
        ulong Vn { get; }
        sexType Sex { get; }
        datePartiallyKnownType DateOfBirth { get; }
    }

    /// <summary>
    /// Canton-specific content of an element: kept as raw XML and read by the canton's mapper.
    /// </summary>
    [XmlType(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    public class cantonExtensionType
    {
        [XmlAnyElement]
        public System.Xml.XmlElement Any { get; set; }
    }

    /// <summary>
    /// The root of an eCH-0119 (version 4) tax return: its header and content.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
    [XmlRoot(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4", IsNullable = false)]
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
    public class personIdentificationType : IPartnerIdentificationType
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

        [XmlIgnore]
        public string FirstName => this.firstName;

        [XmlIgnore]
        public string LastName => this.officialName;

        [XmlIgnore]
        public ulong Vn => this.vn;

        [XmlIgnore]
        public sexType Sex => this.sex;

        [XmlIgnore]
        public datePartiallyKnownType DateOfBirth => this.dateOfBirth;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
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

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        public class concernedPersonType {
            
            private cantonExtensionType cantonExtensionField;
            
            private string officialNameField;
            
            private string firstNameField;
            
            private string locationField;
            
            public cantonExtensionType cantonExtension {
                get {
                    return this.cantonExtensionField;
                }
                set {
                    this.cantonExtensionField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
            public string officialName {
                get {
                    return this.officialNameField;
                }
                set {
                    this.officialNameField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="token")]
            public string firstName {
                get {
                    return this.firstNameField;
                }
                set {
                    this.firstNameField = value;
                }
            }
            
            public string location {
                get {
                    return this.locationField;
                }
                set {
                    this.locationField = value;
                }
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        public class handicapExpensesType {
            
            private handicapConcernedPersonHandicapType[] concernedPersonHandicapField;
            
            private cantonExtensionType cantonExtensionField;
            
            private string expenseIVAllowancesField;
            
            private string expenseReliefStayField;
            
            private string expenseFreeTextField;
            
            private string expenseFreeTextAmountField;
            
            private string expenseTotalAmount1Field;
            
            private string allowanceInsuranceField;
            
            private string allowanceHelplessCompensationField;
            
            private string allowanceCostOfLivingField;
            
            private string allowanceFreeTextField;
            
            private string allowanceFreeTextAmountField;
            
            private string allowanceTotalAmount1Field;
            
            private string expenseTotalAmount2Field;
            
            private string allowanceTotalAmount2Field;
            
            private string totalAmountDeductionField;
            
            private string totalAmountDeductionFlatrateField;
            
            private string totalAmountDeductionFlatrateDescriptionField;
            
            [System.Xml.Serialization.XmlElementAttribute("concernedPersonHandicap")]
            public handicapConcernedPersonHandicapType[] concernedPersonHandicap {
                get {
                    return this.concernedPersonHandicapField;
                }
                set {
                    this.concernedPersonHandicapField = value;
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
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string expenseIVAllowances {
                get {
                    return this.expenseIVAllowancesField;
                }
                set {
                    this.expenseIVAllowancesField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string expenseReliefStay {
                get {
                    return this.expenseReliefStayField;
                }
                set {
                    this.expenseReliefStayField = value;
                }
            }
            
            public string expenseFreeText {
                get {
                    return this.expenseFreeTextField;
                }
                set {
                    this.expenseFreeTextField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string expenseFreeTextAmount {
                get {
                    return this.expenseFreeTextAmountField;
                }
                set {
                    this.expenseFreeTextAmountField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string expenseTotalAmount1 {
                get {
                    return this.expenseTotalAmount1Field;
                }
                set {
                    this.expenseTotalAmount1Field = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceInsurance {
                get {
                    return this.allowanceInsuranceField;
                }
                set {
                    this.allowanceInsuranceField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceHelplessCompensation {
                get {
                    return this.allowanceHelplessCompensationField;
                }
                set {
                    this.allowanceHelplessCompensationField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceCostOfLiving {
                get {
                    return this.allowanceCostOfLivingField;
                }
                set {
                    this.allowanceCostOfLivingField = value;
                }
            }
            
            public string allowanceFreeText {
                get {
                    return this.allowanceFreeTextField;
                }
                set {
                    this.allowanceFreeTextField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceFreeTextAmount {
                get {
                    return this.allowanceFreeTextAmountField;
                }
                set {
                    this.allowanceFreeTextAmountField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceTotalAmount1 {
                get {
                    return this.allowanceTotalAmount1Field;
                }
                set {
                    this.allowanceTotalAmount1Field = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string expenseTotalAmount2 {
                get {
                    return this.expenseTotalAmount2Field;
                }
                set {
                    this.expenseTotalAmount2Field = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string allowanceTotalAmount2 {
                get {
                    return this.allowanceTotalAmount2Field;
                }
                set {
                    this.allowanceTotalAmount2Field = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string totalAmountDeduction {
                get {
                    return this.totalAmountDeductionField;
                }
                set {
                    this.totalAmountDeductionField = value;
                }
            }
            
            [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
            public string totalAmountDeductionFlatrate {
                get {
                    return this.totalAmountDeductionFlatrateField;
                }
                set {
                    this.totalAmountDeductionFlatrateField = value;
                }
            }
            
            public string totalAmountDeductionFlatrateDescription {
                get {
                    return this.totalAmountDeductionFlatrateDescriptionField;
                }
                set {
                    this.totalAmountDeductionFlatrateDescriptionField = value;
                }
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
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
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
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
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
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
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/4")]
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

}
