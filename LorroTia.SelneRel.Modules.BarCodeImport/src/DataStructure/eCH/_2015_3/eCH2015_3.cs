namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3 {
    using insurance100TypePartner1Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner1Insurance;
    using insurance100TypePartner2Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner2Insurance;

    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class revenueType {
        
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
    public class partnerAmountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string partnerAmount1Field;
        
        private string partnerAmount2Field;
        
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
        public string partnerAmount1 {
            get {
                return this.partnerAmount1Field;
            }
            set {
                this.partnerAmount1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string partnerAmount2 {
            get {
                return this.partnerAmount2Field;
            }
            set {
                this.partnerAmount2Field = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class insurance100Type {
        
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
    public class taxAmountType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string cantonalTaxField;
        
        private string federalTaxField;
        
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
        public string cantonalTax {
            get {
                return this.cantonalTaxField;
            }
            set {
                this.cantonalTaxField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTax {
            get {
                return this.federalTaxField;
            }
            set {
                this.federalTaxField = value;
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
    }}
