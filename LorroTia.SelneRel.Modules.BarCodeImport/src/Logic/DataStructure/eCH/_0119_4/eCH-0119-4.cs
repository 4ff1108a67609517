namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using addressType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.addressType;
    using insurance100TypePartner1Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner1Insurance;
    using insurance100TypePartner2Insurance = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2.insurance100TypePartner2Insurance;

    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class assetType {
        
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
        
        public privateBusinessType movablePropertySecuritiesAndAssets {
            get {
                return this.movablePropertySecuritiesAndAssetsField;
            }
            set {
                this.movablePropertySecuritiesAndAssetsField = value;
            }
        }
        
        public privateBusinessType movablePropertyCashValue {
            get {
                return this.movablePropertyCashValueField;
            }
            set {
                this.movablePropertyCashValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("movablePropertyLifeInsurances")]
        public moveablePropertyLifeInsuranceType[] movablePropertyLifeInsurances {
            get {
                return this.movablePropertyLifeInsurancesField;
            }
            set {
                this.movablePropertyLifeInsurancesField = value;
            }
        }
        
        public privateBusinessType movablePropertyVehicle {
            get {
                return this.movablePropertyVehicleField;
            }
            set {
                this.movablePropertyVehicleField = value;
            }
        }
        
        public privateBusinessType movablePropertyHeritageEtc {
            get {
                return this.movablePropertyHeritageEtcField;
            }
            set {
                this.movablePropertyHeritageEtcField = value;
            }
        }
        
        public privateBusinessType movablePropertyFreeTextAmount {
            get {
                return this.movablePropertyFreeTextAmountField;
            }
            set {
                this.movablePropertyFreeTextAmountField = value;
            }
        }
        
        public privateBusinessType propertyHouseOrFlat {
            get {
                return this.propertyHouseOrFlatField;
            }
            set {
                this.propertyHouseOrFlatField = value;
            }
        }
        
        public privateBusinessType propertyMarketValue {
            get {
                return this.propertyMarketValueField;
            }
            set {
                this.propertyMarketValueField = value;
            }
        }
        
        public privateBusinessType propertyCapitalizedValue {
            get {
                return this.propertyCapitalizedValueField;
            }
            set {
                this.propertyCapitalizedValueField = value;
            }
        }
        
        public privateBusinessType selfEmployedbusinessCapital {
            get {
                return this.selfEmployedbusinessCapitalField;
            }
            set {
                this.selfEmployedbusinessCapitalField = value;
            }
        }
        
        public privateBusinessType selfEmployedOtherAssets {
            get {
                return this.selfEmployedOtherAssetsField;
            }
            set {
                this.selfEmployedOtherAssetsField = value;
            }
        }
        
        public privateBusinessType selfEmployedStock {
            get {
                return this.selfEmployedStockField;
            }
            set {
                this.selfEmployedStockField = value;
            }
        }
        
        public privateBusinessType selfEmployedLiveStock {
            get {
                return this.selfEmployedLiveStockField;
            }
            set {
                this.selfEmployedLiveStockField = value;
            }
        }
        
        public privateBusinessType selfEmployedAssetWithoutProperty {
            get {
                return this.selfEmployedAssetWithoutPropertyField;
            }
            set {
                this.selfEmployedAssetWithoutPropertyField = value;
            }
        }
        
        public privateBusinessType totalAmountAssets {
            get {
                return this.totalAmountAssetsField;
            }
            set {
                this.totalAmountAssetsField = value;
            }
        }
        
        public privateBusinessType totalAmountLiabilities {
            get {
                return this.totalAmountLiabilitiesField;
            }
            set {
                this.totalAmountLiabilitiesField = value;
            }
        }
        
        public privateBusinessType totalAmountFiscalAssets {
            get {
                return this.totalAmountFiscalAssetsField;
            }
            set {
                this.totalAmountFiscalAssetsField = value;
            }
        }
        
        public privateBusinessType fiscalAssetsOtherCanton {
            get {
                return this.fiscalAssetsOtherCantonField;
            }
            set {
                this.fiscalAssetsOtherCantonField = value;
            }
        }
        
        public privateBusinessType fiscalAssetsAbroad {
            get {
                return this.fiscalAssetsAbroadField;
            }
            set {
                this.fiscalAssetsAbroadField = value;
            }
        }
        
        public privateBusinessType resultingFiscalAssets {
            get {
                return this.resultingFiscalAssetsField;
            }
            set {
                this.resultingFiscalAssetsField = value;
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
        public string moveablePropertyLifeInsurancesTotal {
            get {
                return this.moveablePropertyLifeInsurancesTotalField;
            }
            set {
                this.moveablePropertyLifeInsurancesTotalField = value;
            }
        }
        
        public string moveablePropertyVehicleDescription {
            get {
                return this.moveablePropertyVehicleDescriptionField;
            }
            set {
                this.moveablePropertyVehicleDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string moveablePropertyVehiclePurchasePrice {
            get {
                return this.moveablePropertyVehiclePurchasePriceField;
            }
            set {
                this.moveablePropertyVehiclePurchasePriceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
        public string moveablePropertyVehicleYear {
            get {
                return this.moveablePropertyVehicleYearField;
            }
            set {
                this.moveablePropertyVehicleYearField = value;
            }
        }
        
        public string movablePropertyFreeText {
            get {
                return this.movablePropertyFreeTextField;
            }
            set {
                this.movablePropertyFreeTextField = value;
            }
        }
        
        public string propertyHouseOrFlatTown {
            get {
                return this.propertyHouseOrFlatTownField;
            }
            set {
                this.propertyHouseOrFlatTownField = value;
            }
        }
        
        public string propertyHouseOrFlatStreet {
            get {
                return this.propertyHouseOrFlatStreetField;
            }
            set {
                this.propertyHouseOrFlatStreetField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class revenueCalculationType {
        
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
        
        public taxAmountType totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
            }
        }
        
        public taxAmountType totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
            }
        }
        
        public taxAmountType netIncome {
            get {
                return this.netIncomeField;
            }
            set {
                this.netIncomeField = value;
            }
        }
        
        public taxAmountType deductionDiseaseAndAccident {
            get {
                return this.deductionDiseaseAndAccidentField;
            }
            set {
                this.deductionDiseaseAndAccidentField = value;
            }
        }
        
        public taxAmountType deductionCharity {
            get {
                return this.deductionCharityField;
            }
            set {
                this.deductionCharityField = value;
            }
        }
        
        public taxAmountType adjustedNetIncome {
            get {
                return this.adjustedNetIncomeField;
            }
            set {
                this.adjustedNetIncomeField = value;
            }
        }
        
        public taxAmountType socialDeductionHomeChild {
            get {
                return this.socialDeductionHomeChildField;
            }
            set {
                this.socialDeductionHomeChildField = value;
            }
        }
        
        public taxAmountType socialDeductionExternalChild {
            get {
                return this.socialDeductionExternalChildField;
            }
            set {
                this.socialDeductionExternalChildField = value;
            }
        }
        
        public taxAmountType socialDeductionSupportedPerson {
            get {
                return this.socialDeductionSupportedPersonField;
            }
            set {
                this.socialDeductionSupportedPersonField = value;
            }
        }
        
        public taxAmountType socialDeductionPartner {
            get {
                return this.socialDeductionPartnerField;
            }
            set {
                this.socialDeductionPartnerField = value;
            }
        }
        
        public taxAmountType totalAmountFiscalRevenue {
            get {
                return this.totalAmountFiscalRevenueField;
            }
            set {
                this.totalAmountFiscalRevenueField = value;
            }
        }
        
        public taxAmountType fiscalRevenueOtherCanton {
            get {
                return this.fiscalRevenueOtherCantonField;
            }
            set {
                this.fiscalRevenueOtherCantonField = value;
            }
        }
        
        public taxAmountType fiscalRevenueAbroad {
            get {
                return this.fiscalRevenueAbroadField;
            }
            set {
                this.fiscalRevenueAbroadField = value;
            }
        }
        
        public taxAmountType resultingFiscalRevenue {
            get {
                return this.resultingFiscalRevenueField;
            }
            set {
                this.resultingFiscalRevenueField = value;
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
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class deductionType {
        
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
        
        public taxAmountType jobExpensesPartner1 {
            get {
                return this.jobExpensesPartner1Field;
            }
            set {
                this.jobExpensesPartner1Field = value;
            }
        }
        
        public taxAmountType jobExpensesPartner2 {
            get {
                return this.jobExpensesPartner2Field;
            }
            set {
                this.jobExpensesPartner2Field = value;
            }
        }
        
        public taxAmountType amountLiabilitiesInterest {
            get {
                return this.amountLiabilitiesInterestField;
            }
            set {
                this.amountLiabilitiesInterestField = value;
            }
        }
        
        public taxAmountType paymentAlimony {
            get {
                return this.paymentAlimonyField;
            }
            set {
                this.paymentAlimonyField = value;
            }
        }
        
        public taxAmountType paymentAlimonyChild {
            get {
                return this.paymentAlimonyChildField;
            }
            set {
                this.paymentAlimonyChildField = value;
            }
        }
        
        public taxAmountType paymentPensionDeduction {
            get {
                return this.paymentPensionDeductionField;
            }
            set {
                this.paymentPensionDeductionField = value;
            }
        }
        
        public taxAmountType provision3aPartner1Deduction {
            get {
                return this.provision3aPartner1DeductionField;
            }
            set {
                this.provision3aPartner1DeductionField = value;
            }
        }
        
        public taxAmountType provision3aPartner2Deduction {
            get {
                return this.provision3aPartner2DeductionField;
            }
            set {
                this.provision3aPartner2DeductionField = value;
            }
        }
        
        public taxAmountType insuranceAndInterest {
            get {
                return this.insuranceAndInterestField;
            }
            set {
                this.insuranceAndInterestField = value;
            }
        }
        
        public taxAmountType furtherDeductionProvision {
            get {
                return this.furtherDeductionProvisionField;
            }
            set {
                this.furtherDeductionProvisionField = value;
            }
        }
        
        public taxAmountType furtherDeductionJobOrientedFurtherEducationCost {
            get {
                return this.furtherDeductionJobOrientedFurtherEducationCostField;
            }
            set {
                this.furtherDeductionJobOrientedFurtherEducationCostField = value;
            }
        }
        
        public taxAmountType furtherDeductionFinancialManagement {
            get {
                return this.furtherDeductionFinancialManagementField;
            }
            set {
                this.furtherDeductionFinancialManagementField = value;
            }
        }
        
        public taxAmountType furtherDeductionHandicap {
            get {
                return this.furtherDeductionHandicapField;
            }
            set {
                this.furtherDeductionHandicapField = value;
            }
        }
        
        public taxAmountType furtherDeductionFreeTextAmount {
            get {
                return this.furtherDeductionFreeTextAmountField;
            }
            set {
                this.furtherDeductionFreeTextAmountField = value;
            }
        }
        
        public taxAmountType furtherDeductionNonparentalSuperVision {
            get {
                return this.furtherDeductionNonparentalSuperVisionField;
            }
            set {
                this.furtherDeductionNonparentalSuperVisionField = value;
            }
        }
        
        public taxAmountType employmentBothPartner {
            get {
                return this.employmentBothPartnerField;
            }
            set {
                this.employmentBothPartnerField = value;
            }
        }
        
        public taxAmountType totalAmountDeduction {
            get {
                return this.totalAmountDeductionField;
            }
            set {
                this.totalAmountDeductionField = value;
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
        public string paymentPensionTotal {
            get {
                return this.paymentPensionTotalField;
            }
            set {
                this.paymentPensionTotalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner1Effective {
            get {
                return this.provision3aPartner1EffectiveField;
            }
            set {
                this.provision3aPartner1EffectiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string provision3aPartner2Effective {
            get {
                return this.provision3aPartner2EffectiveField;
            }
            set {
                this.provision3aPartner2EffectiveField = value;
            }
        }
        
        public string furtherDeductionFreeText {
            get {
                return this.furtherDeductionFreeTextField;
            }
            set {
                this.furtherDeductionFreeTextField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class pensionType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string amount100Field;
        
        private string percentageField;
        
        private string amountFinalField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amount100 {
            get {
                return this.amount100Field;
            }
            set {
                this.amount100Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class insurance100Type {
        
        private cantonExtensionType cantonExtensionField;
        
        private insurance100TypePartner1Insurance partner1InsuranceField;
        
        private bool partner1InsuranceFieldSpecified;
        
        private insurance100TypePartner2Insurance partner2InsuranceField;
        
        private bool partner2InsuranceFieldSpecified;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public insurance100TypePartner1Insurance partner1Insurance {
            get {
                return this.partner1InsuranceField;
            }
            set {
                this.partner1InsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool partner1InsuranceSpecified {
            get {
                return this.partner1InsuranceFieldSpecified;
            }
            set {
                this.partner1InsuranceFieldSpecified = value;
            }
        }
        
        public insurance100TypePartner2Insurance partner2Insurance {
            get {
                return this.partner2InsuranceField;
            }
            set {
                this.partner2InsuranceField = value;
            }
        }
        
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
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
        
        public partnerAmountType employedMainRevenue {
            get {
                return this.employedMainRevenueField;
            }
            set {
                this.employedMainRevenueField = value;
            }
        }
        
        public partnerAmountType employedSidelineRevenue {
            get {
                return this.employedSidelineRevenueField;
            }
            set {
                this.employedSidelineRevenueField = value;
            }
        }
        
        public partnerAmountType selfemployedMainRevenue {
            get {
                return this.selfemployedMainRevenueField;
            }
            set {
                this.selfemployedMainRevenueField = value;
            }
        }
        
        public partnerAmountType selfemployedSidelineRevenue {
            get {
                return this.selfemployedSidelineRevenueField;
            }
            set {
                this.selfemployedSidelineRevenueField = value;
            }
        }
        
        public insurance100Type insuranceAHVIV100 {
            get {
                return this.insuranceAHVIV100Field;
            }
            set {
                this.insuranceAHVIV100Field = value;
            }
        }
        
        public partnerAmountType insuranceAHVIV100Amount {
            get {
                return this.insuranceAHVIV100AmountField;
            }
            set {
                this.insuranceAHVIV100AmountField = value;
            }
        }
        
        public pensionType pension1Partner1 {
            get {
                return this.pension1Partner1Field;
            }
            set {
                this.pension1Partner1Field = value;
            }
        }
        
        public pensionType pension2FPartner1 {
            get {
                return this.pension2FPartner1Field;
            }
            set {
                this.pension2FPartner1Field = value;
            }
        }
        
        public pensionType pension1Partner2 {
            get {
                return this.pension1Partner2Field;
            }
            set {
                this.pension1Partner2Field = value;
            }
        }
        
        public pensionType pension2FPartner2 {
            get {
                return this.pension2FPartner2Field;
            }
            set {
                this.pension2FPartner2Field = value;
            }
        }
        
        public partnerAmountType unemploymentInsurance {
            get {
                return this.unemploymentInsuranceField;
            }
            set {
                this.unemploymentInsuranceField = value;
            }
        }
        
        public partnerAmountType childAllowances {
            get {
                return this.childAllowancesField;
            }
            set {
                this.childAllowancesField = value;
            }
        }
        
        public personIdentificationType identificationPersonAlimony {
            get {
                return this.identificationPersonAlimonyField;
            }
            set {
                this.identificationPersonAlimonyField = value;
            }
        }
        
        public addressType identificationAddressAlimony {
            get {
                return this.identificationAddressAlimonyField;
            }
            set {
                this.identificationAddressAlimonyField = value;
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
        
        public taxAmountType securitiesRevenue {
            get {
                return this.securitiesRevenueField;
            }
            set {
                this.securitiesRevenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string securitiesRevenueQualified {
            get {
                return this.securitiesRevenueQualifiedField;
            }
            set {
                this.securitiesRevenueQualifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueAlimony {
            get {
                return this.restRevenueAlimonyField;
            }
            set {
                this.restRevenueAlimonyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueAlimonyChild {
            get {
                return this.restRevenueAlimonyChildField;
            }
            set {
                this.restRevenueAlimonyChildField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueInheritanceEtc {
            get {
                return this.restRevenueInheritanceEtcField;
            }
            set {
                this.restRevenueInheritanceEtcField = value;
            }
        }
        
        public string restRevenueFreeText {
            get {
                return this.restRevenueFreeTextField;
            }
            set {
                this.restRevenueFreeTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueFreeTextAmount {
            get {
                return this.restRevenueFreeTextAmountField;
            }
            set {
                this.restRevenueFreeTextAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string restRevenueLumpSumSettlementMonths {
            get {
                return this.restRevenueLumpSumSettlementMonthsField;
            }
            set {
                this.restRevenueLumpSumSettlementMonthsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string restRevenueLumpSumSettlementAmount {
            get {
                return this.restRevenueLumpSumSettlementAmountField;
            }
            set {
                this.restRevenueLumpSumSettlementAmountField = value;
            }
        }
        
        public string restRevenueLumpSumSettlementText {
            get {
                return this.restRevenueLumpSumSettlementTextField;
            }
            set {
                this.restRevenueLumpSumSettlementTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyNotionalRentalValue {
            get {
                return this.propertyNotionalRentalValueField;
            }
            set {
                this.propertyNotionalRentalValueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueRent {
            get {
                return this.propertyRevenueRentField;
            }
            set {
                this.propertyRevenueRentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueGross {
            get {
                return this.propertyRevenueGrossField;
            }
            set {
                this.propertyRevenueGrossField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyDeductionFlatrate {
            get {
                return this.propertyDeductionFlatrateField;
            }
            set {
                this.propertyDeductionFlatrateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyDeductionEffective {
            get {
                return this.propertyDeductionEffectiveField;
            }
            set {
                this.propertyDeductionEffectiveField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRemainingRevenue {
            get {
                return this.propertyRemainingRevenueField;
            }
            set {
                this.propertyRemainingRevenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string propertyRevenueOtherProperty {
            get {
                return this.propertyRevenueOtherPropertyField;
            }
            set {
                this.propertyRevenueOtherPropertyField = value;
            }
        }
        
        public taxAmountType totalAmountRevenue {
            get {
                return this.totalAmountRevenueField;
            }
            set {
                this.totalAmountRevenueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class disabledPersonSupportType {
        
        private personIdentificationType personIdentificationField;
        
        private addressType addressInformationField;
        
        private cantonExtensionType cantonExtensionField;
        
        private bool homeOrExternalField;
        
        private bool homeOrExternalFieldSpecified;
        
        private string supportAmountField;
        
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
        
        public bool homeOrExternal {
            get {
                return this.homeOrExternalField;
            }
            set {
                this.homeOrExternalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool homeOrExternalSpecified {
            get {
                return this.homeOrExternalFieldSpecified;
            }
            set {
                this.homeOrExternalFieldSpecified = value;
            }
        }
        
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
}
