// Types of the eCH-0119 (version 3) tax return, and of the eCH base standards it uses, that the
// generated classes of this folder refer to. The message root and the base types are written as
// for version 4; the classes of the eCH-0119/3 schema that this folder lacks are those of the
// same schema generated into DataStructure.eCH._2015_3.
// A type that another folder of this part already holds under the same XML name and namespace
// (one class per XML type in a message) is that class, named here by a using alias; a copy stays
// where the classes differ or the serializer would meet two classes for one XML type.
// deductionType, listOfSecuritiesType, revenueCalculationType and securityEntryType repeat 2015_3's, but those
// name 2015_3's taxAmountType, which would meet this folder's own taxAmountType in one message (the serializer
// refuses two classes for one XML type); the restricted marital kinds derive from this folder's maritalDataType.
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3
{
    using benefitType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.benefitType;
    using personIdentificationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.personIdentificationType;
    using restBenefitType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.restBenefitType;
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using bankAccountType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.bankAccountType;
    using cantonAbbreviationType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.cantonAbbreviationType;
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;
    using datePartiallyKnownType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.datePartiallyKnownType;
    using headerType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.headerType;
    using namedPersonIdType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.namedPersonIdType;
    using paymentType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.paymentType;
    using restBenefitTypeRestSource = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.restBenefitTypeRestSource;
    using securityEntryTypeCode = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.securityEntryTypeCode;
    using sexType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.sexType;

    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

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

}
