namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3 {
    using assetPassiveListType = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3.assetPassiveListType;

    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class qualifiedInvestmentsBusinessType {
        
        private qualifiedInvestmentsType[] investmentBusinessField;
        
        private segmentAccountingType segmentAccountingField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string segmentEarningsField;
        
        private string financingCostsField;
        
        private string administrationCostsField;
        
        private string clearAmountField;
        
        private string deductionPartialTaxationField;
        
        private string segmentDeficitsField;
        
        private string chargingPartialTaxationField;
        
        [System.Xml.Serialization.XmlElementAttribute("investmentBusiness")]
        public qualifiedInvestmentsType[] investmentBusiness {
            get {
                return this.investmentBusinessField;
            }
            set {
                this.investmentBusinessField = value;
            }
        }
        
        public segmentAccountingType segmentAccounting {
            get {
                return this.segmentAccountingField;
            }
            set {
                this.segmentAccountingField = value;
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
        public string segmentEarnings {
            get {
                return this.segmentEarningsField;
            }
            set {
                this.segmentEarningsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string financingCosts {
            get {
                return this.financingCostsField;
            }
            set {
                this.financingCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string administrationCosts {
            get {
                return this.administrationCostsField;
            }
            set {
                this.administrationCostsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string clearAmount {
            get {
                return this.clearAmountField;
            }
            set {
                this.clearAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionPartialTaxation {
            get {
                return this.deductionPartialTaxationField;
            }
            set {
                this.deductionPartialTaxationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string segmentDeficits {
            get {
                return this.segmentDeficitsField;
            }
            set {
                this.segmentDeficitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string chargingPartialTaxation {
            get {
                return this.chargingPartialTaxationField;
            }
            set {
                this.chargingPartialTaxationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class segmentAccountingType {
        
        private assetPassiveListType[] assetListField;
        
        private assetPassiveListType[] passiveListField;
        
        private segmentListType operationalRevenueField;
        
        private segmentListType investmentRevenueDividendField;
        
        private segmentListType investmentRevenueAmortizationField;
        
        private segmentListType investmentRevenueTransferField;
        
        private segmentListType investmentRevenueBookentryField;
        
        private segmentListType investmentRevenueAcrualField;
        
        private segmentListType remainingRevenueField;
        
        private segmentListType operationalCostsField;
        
        private segmentListType financingCostsField;
        
        private segmentListType investmentCostsWriteoffField;
        
        private segmentListType investmentCostsAcrualField;
        
        private segmentListType investmentCostsTransferField;
        
        private segmentListType remainingCostsField;
        
        private segmentListType profitOrLossField;
        
        private segmentListType totalField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string operationalAssetsField;
        
        private string totalAssetsField;
        
        private string outsideCapitalField;
        
        private string equityCapitalField;
        
        private string totalPassiveField;
        
        [System.Xml.Serialization.XmlElementAttribute("assetList")]
        public assetPassiveListType[] assetList {
            get {
                return this.assetListField;
            }
            set {
                this.assetListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("passiveList")]
        public assetPassiveListType[] passiveList {
            get {
                return this.passiveListField;
            }
            set {
                this.passiveListField = value;
            }
        }
        
        public segmentListType operationalRevenue {
            get {
                return this.operationalRevenueField;
            }
            set {
                this.operationalRevenueField = value;
            }
        }
        
        public segmentListType investmentRevenueDividend {
            get {
                return this.investmentRevenueDividendField;
            }
            set {
                this.investmentRevenueDividendField = value;
            }
        }
        
        public segmentListType investmentRevenueAmortization {
            get {
                return this.investmentRevenueAmortizationField;
            }
            set {
                this.investmentRevenueAmortizationField = value;
            }
        }
        
        public segmentListType investmentRevenueTransfer {
            get {
                return this.investmentRevenueTransferField;
            }
            set {
                this.investmentRevenueTransferField = value;
            }
        }
        
        public segmentListType investmentRevenueBookentry {
            get {
                return this.investmentRevenueBookentryField;
            }
            set {
                this.investmentRevenueBookentryField = value;
            }
        }
        
        public segmentListType investmentRevenueAcrual {
            get {
                return this.investmentRevenueAcrualField;
            }
            set {
                this.investmentRevenueAcrualField = value;
            }
        }
        
        public segmentListType remainingRevenue {
            get {
                return this.remainingRevenueField;
            }
            set {
                this.remainingRevenueField = value;
            }
        }
        
        public segmentListType operationalCosts {
            get {
                return this.operationalCostsField;
            }
            set {
                this.operationalCostsField = value;
            }
        }
        
        public segmentListType financingCosts {
            get {
                return this.financingCostsField;
            }
            set {
                this.financingCostsField = value;
            }
        }
        
        public segmentListType investmentCostsWriteoff {
            get {
                return this.investmentCostsWriteoffField;
            }
            set {
                this.investmentCostsWriteoffField = value;
            }
        }
        
        public segmentListType investmentCostsAcrual {
            get {
                return this.investmentCostsAcrualField;
            }
            set {
                this.investmentCostsAcrualField = value;
            }
        }
        
        public segmentListType investmentCostsTransfer {
            get {
                return this.investmentCostsTransferField;
            }
            set {
                this.investmentCostsTransferField = value;
            }
        }
        
        public segmentListType remainingCosts {
            get {
                return this.remainingCostsField;
            }
            set {
                this.remainingCostsField = value;
            }
        }
        
        public segmentListType profitOrLoss {
            get {
                return this.profitOrLossField;
            }
            set {
                this.profitOrLossField = value;
            }
        }
        
        public segmentListType total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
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
        public string operationalAssets {
            get {
                return this.operationalAssetsField;
            }
            set {
                this.operationalAssetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAssets {
            get {
                return this.totalAssetsField;
            }
            set {
                this.totalAssetsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string outsideCapital {
            get {
                return this.outsideCapitalField;
            }
            set {
                this.outsideCapitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string equityCapital {
            get {
                return this.equityCapitalField;
            }
            set {
                this.equityCapitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalPassive {
            get {
                return this.totalPassiveField;
            }
            set {
                this.totalPassiveField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class segmentListType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string costsField;
        
        private string revenueField;
        
        private string segmentInvestmentField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string costs {
            get {
                return this.costsField;
            }
            set {
                this.costsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string revenue {
            get {
                return this.revenueField;
            }
            set {
                this.revenueField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string segmentInvestment {
            get {
                return this.segmentInvestmentField;
            }
            set {
                this.segmentInvestmentField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class jobExpensesType {
        
        private taxAmountType ticketCostPublicTransportField;
        
        private taxAmountType bicycleOrSmallMotorbikeField;
        
        private carOrMotorbikeType[] detailsMotorvehicleField;
        
        private carOrMotorbikeType[] detailsMotorvehicleBusinessField;
        
        private taxAmountType amountMotorvehicleField;
        
        private taxAmountType subtotalVehicleField;
        
        private taxAmountType cateringSubsidizedField;
        
        private taxAmountType cateringNonSubsidizedField;
        
        private taxAmountType cateringShiftWorkField;
        
        private taxAmountType remainingJobCostFlatrateField;
        
        private taxAmountType remainingJobCostEffectiveField;
        
        private taxAmountType weekdayStayField;
        
        private taxAmountType furtherEducationFlatrateField;
        
        private taxAmountType sidelineFlatrateField;
        
        private taxAmountType sidelineEffectiveField;
        
        private taxAmountType totalAmountJobExpensesField;
        
        private taxAmountType totalIncomeMotorvehicleBusinessField;
        
        private cantonExtensionType cantonExtensionField;
        
        private bool vehicleTypeCarField;
        
        private bool vehicleTypeCarFieldSpecified;
        
        private bool vehicleTypeMotorbikeField;
        
        private bool vehicleTypeMotorbikeFieldSpecified;
        
        private bool vehicleLeasedField;
        
        private bool vehicleLeasedFieldSpecified;
        
        private bool vehicleTypeBusinessCarField;
        
        private bool vehicleTypeBusinessCarFieldSpecified;
        
        private bool vehicleTypeBusinessMotorbikeField;
        
        private bool vehicleTypeBusinessMotorbikeFieldSpecified;
        
        private string placeOfWorkAddressField;
        
        private string cateringShiftWorkNumberOfDaysField;
        
        private jobExpensesTypeReasonPrivateMotorvehicle[] reasonPrivateMotorvehicleField;
        
        public taxAmountType ticketCostPublicTransport {
            get {
                return this.ticketCostPublicTransportField;
            }
            set {
                this.ticketCostPublicTransportField = value;
            }
        }
        
        public taxAmountType bicycleOrSmallMotorbike {
            get {
                return this.bicycleOrSmallMotorbikeField;
            }
            set {
                this.bicycleOrSmallMotorbikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("detailsMotorvehicle")]
        public carOrMotorbikeType[] detailsMotorvehicle {
            get {
                return this.detailsMotorvehicleField;
            }
            set {
                this.detailsMotorvehicleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("detailsMotorvehicleBusiness")]
        public carOrMotorbikeType[] detailsMotorvehicleBusiness {
            get {
                return this.detailsMotorvehicleBusinessField;
            }
            set {
                this.detailsMotorvehicleBusinessField = value;
            }
        }
        
        public taxAmountType amountMotorvehicle {
            get {
                return this.amountMotorvehicleField;
            }
            set {
                this.amountMotorvehicleField = value;
            }
        }
        
        public taxAmountType subtotalVehicle {
            get {
                return this.subtotalVehicleField;
            }
            set {
                this.subtotalVehicleField = value;
            }
        }
        
        public taxAmountType cateringSubsidized {
            get {
                return this.cateringSubsidizedField;
            }
            set {
                this.cateringSubsidizedField = value;
            }
        }
        
        public taxAmountType cateringNonSubsidized {
            get {
                return this.cateringNonSubsidizedField;
            }
            set {
                this.cateringNonSubsidizedField = value;
            }
        }
        
        public taxAmountType cateringShiftWork {
            get {
                return this.cateringShiftWorkField;
            }
            set {
                this.cateringShiftWorkField = value;
            }
        }
        
        public taxAmountType remainingJobCostFlatrate {
            get {
                return this.remainingJobCostFlatrateField;
            }
            set {
                this.remainingJobCostFlatrateField = value;
            }
        }
        
        public taxAmountType remainingJobCostEffective {
            get {
                return this.remainingJobCostEffectiveField;
            }
            set {
                this.remainingJobCostEffectiveField = value;
            }
        }
        
        public taxAmountType weekdayStay {
            get {
                return this.weekdayStayField;
            }
            set {
                this.weekdayStayField = value;
            }
        }
        
        public taxAmountType furtherEducationFlatrate {
            get {
                return this.furtherEducationFlatrateField;
            }
            set {
                this.furtherEducationFlatrateField = value;
            }
        }
        
        public taxAmountType sidelineFlatrate {
            get {
                return this.sidelineFlatrateField;
            }
            set {
                this.sidelineFlatrateField = value;
            }
        }
        
        public taxAmountType sidelineEffective {
            get {
                return this.sidelineEffectiveField;
            }
            set {
                this.sidelineEffectiveField = value;
            }
        }
        
        public taxAmountType totalAmountJobExpenses {
            get {
                return this.totalAmountJobExpensesField;
            }
            set {
                this.totalAmountJobExpensesField = value;
            }
        }
        
        public taxAmountType totalIncomeMotorvehicleBusiness {
            get {
                return this.totalIncomeMotorvehicleBusinessField;
            }
            set {
                this.totalIncomeMotorvehicleBusinessField = value;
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
        
        public bool vehicleTypeCar {
            get {
                return this.vehicleTypeCarField;
            }
            set {
                this.vehicleTypeCarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeCarSpecified {
            get {
                return this.vehicleTypeCarFieldSpecified;
            }
            set {
                this.vehicleTypeCarFieldSpecified = value;
            }
        }
        
        public bool vehicleTypeMotorbike {
            get {
                return this.vehicleTypeMotorbikeField;
            }
            set {
                this.vehicleTypeMotorbikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeMotorbikeSpecified {
            get {
                return this.vehicleTypeMotorbikeFieldSpecified;
            }
            set {
                this.vehicleTypeMotorbikeFieldSpecified = value;
            }
        }
        
        public bool vehicleLeased {
            get {
                return this.vehicleLeasedField;
            }
            set {
                this.vehicleLeasedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleLeasedSpecified {
            get {
                return this.vehicleLeasedFieldSpecified;
            }
            set {
                this.vehicleLeasedFieldSpecified = value;
            }
        }
        
        public bool vehicleTypeBusinessCar {
            get {
                return this.vehicleTypeBusinessCarField;
            }
            set {
                this.vehicleTypeBusinessCarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeBusinessCarSpecified {
            get {
                return this.vehicleTypeBusinessCarFieldSpecified;
            }
            set {
                this.vehicleTypeBusinessCarFieldSpecified = value;
            }
        }
        
        public bool vehicleTypeBusinessMotorbike {
            get {
                return this.vehicleTypeBusinessMotorbikeField;
            }
            set {
                this.vehicleTypeBusinessMotorbikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeBusinessMotorbikeSpecified {
            get {
                return this.vehicleTypeBusinessMotorbikeFieldSpecified;
            }
            set {
                this.vehicleTypeBusinessMotorbikeFieldSpecified = value;
            }
        }
        
        public string placeOfWorkAddress {
            get {
                return this.placeOfWorkAddressField;
            }
            set {
                this.placeOfWorkAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cateringShiftWorkNumberOfDays {
            get {
                return this.cateringShiftWorkNumberOfDaysField;
            }
            set {
                this.cateringShiftWorkNumberOfDaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reasonPrivateMotorvehicle")]
        public jobExpensesTypeReasonPrivateMotorvehicle[] reasonPrivateMotorvehicle {
            get {
                return this.reasonPrivateMotorvehicleField;
            }
            set {
                this.reasonPrivateMotorvehicleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class carOrMotorbikeType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string placeOfWorkField;
        
        private string numberOfWorkdaysField;
        
        private string distanceField;
        
        private string numberOfTripsField;
        
        private string distancePerYearField;
        
        private string amountPerDistanceField;
        
        private string totalAmountDetailVehicleField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string placeOfWork {
            get {
                return this.placeOfWorkField;
            }
            set {
                this.placeOfWorkField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfWorkdays {
            get {
                return this.numberOfWorkdaysField;
            }
            set {
                this.numberOfWorkdaysField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string distance {
            get {
                return this.distanceField;
            }
            set {
                this.distanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string numberOfTrips {
            get {
                return this.numberOfTripsField;
            }
            set {
                this.numberOfTripsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string distancePerYear {
            get {
                return this.distancePerYearField;
            }
            set {
                this.distancePerYearField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string amountPerDistance {
            get {
                return this.amountPerDistanceField;
            }
            set {
                this.amountPerDistanceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountDetailVehicle {
            get {
                return this.totalAmountDetailVehicleField;
            }
            set {
                this.totalAmountDetailVehicleField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class jobOrientedFurtherEducationCostType {
        
        private furtherEducationCostType[] furtherEducationCostField;
        
        private partnerAmountType furtherEducationTotalCostField;
        
        private partnerAmountType furtherEducationEmployerContributionField;
        
        private partnerAmountType furtherEducationOwnCostField;
        
        private partnerAmountType furtherEducationAllowableDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string furtherEducationTotalDeductionField;
        
        private string yearField;
        
        [System.Xml.Serialization.XmlElementAttribute("furtherEducationCost")]
        public furtherEducationCostType[] furtherEducationCost {
            get {
                return this.furtherEducationCostField;
            }
            set {
                this.furtherEducationCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationTotalCost {
            get {
                return this.furtherEducationTotalCostField;
            }
            set {
                this.furtherEducationTotalCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationEmployerContribution {
            get {
                return this.furtherEducationEmployerContributionField;
            }
            set {
                this.furtherEducationEmployerContributionField = value;
            }
        }
        
        public partnerAmountType furtherEducationOwnCost {
            get {
                return this.furtherEducationOwnCostField;
            }
            set {
                this.furtherEducationOwnCostField = value;
            }
        }
        
        public partnerAmountType furtherEducationAllowableDeduction {
            get {
                return this.furtherEducationAllowableDeductionField;
            }
            set {
                this.furtherEducationAllowableDeductionField = value;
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
        public string furtherEducationTotalDeduction {
            get {
                return this.furtherEducationTotalDeductionField;
            }
            set {
                this.furtherEducationTotalDeductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class insurancePremiumsType {
        
        private taxAmountType deductionInsuranceAndInterestMarriedField;
        
        private taxAmountType deductionInsuranceAndInterestSingleField;
        
        private taxAmountType deductionChildField;
        
        private taxAmountType totalDeductionInsuranceAndInterestField;
        
        private taxAmountType finalDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string privateHealthInsuranceField;
        
        private string privateAccidentInsuranceField;
        
        private string privateLifeAndPensionInsuranceField;
        
        private string interestSavingsField;
        
        private string subtotalAmountField;
        
        private string deductionsPremiumsReductionField;
        
        private string paidInsuranceAndInterestField;
        
        private string deductionChildNumberField;
        
        private string cantonalTaxDeductionSupportPersonNumberField;
        
        private string cantonalTaxDeductionSupportPersonAmountField;
        
        private string federalTaxDeductionSupportPersonNumberField;
        
        private string federalTaxDeductionSupportPersonAmountField;
        
        public taxAmountType deductionInsuranceAndInterestMarried {
            get {
                return this.deductionInsuranceAndInterestMarriedField;
            }
            set {
                this.deductionInsuranceAndInterestMarriedField = value;
            }
        }
        
        public taxAmountType deductionInsuranceAndInterestSingle {
            get {
                return this.deductionInsuranceAndInterestSingleField;
            }
            set {
                this.deductionInsuranceAndInterestSingleField = value;
            }
        }
        
        public taxAmountType deductionChild {
            get {
                return this.deductionChildField;
            }
            set {
                this.deductionChildField = value;
            }
        }
        
        public taxAmountType totalDeductionInsuranceAndInterest {
            get {
                return this.totalDeductionInsuranceAndInterestField;
            }
            set {
                this.totalDeductionInsuranceAndInterestField = value;
            }
        }
        
        public taxAmountType finalDeduction {
            get {
                return this.finalDeductionField;
            }
            set {
                this.finalDeductionField = value;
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
        public string privateHealthInsurance {
            get {
                return this.privateHealthInsuranceField;
            }
            set {
                this.privateHealthInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string privateAccidentInsurance {
            get {
                return this.privateAccidentInsuranceField;
            }
            set {
                this.privateAccidentInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string privateLifeAndPensionInsurance {
            get {
                return this.privateLifeAndPensionInsuranceField;
            }
            set {
                this.privateLifeAndPensionInsuranceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string interestSavings {
            get {
                return this.interestSavingsField;
            }
            set {
                this.interestSavingsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string subtotalAmount {
            get {
                return this.subtotalAmountField;
            }
            set {
                this.subtotalAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionsPremiumsReduction {
            get {
                return this.deductionsPremiumsReductionField;
            }
            set {
                this.deductionsPremiumsReductionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string paidInsuranceAndInterest {
            get {
                return this.paidInsuranceAndInterestField;
            }
            set {
                this.paidInsuranceAndInterestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string deductionChildNumber {
            get {
                return this.deductionChildNumberField;
            }
            set {
                this.deductionChildNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cantonalTaxDeductionSupportPersonNumber {
            get {
                return this.cantonalTaxDeductionSupportPersonNumberField;
            }
            set {
                this.cantonalTaxDeductionSupportPersonNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cantonalTaxDeductionSupportPersonAmount {
            get {
                return this.cantonalTaxDeductionSupportPersonAmountField;
            }
            set {
                this.cantonalTaxDeductionSupportPersonAmountField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTaxDeductionSupportPersonNumber {
            get {
                return this.federalTaxDeductionSupportPersonNumberField;
            }
            set {
                this.federalTaxDeductionSupportPersonNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string federalTaxDeductionSupportPersonAmount {
            get {
                return this.federalTaxDeductionSupportPersonAmountField;
            }
            set {
                this.federalTaxDeductionSupportPersonAmountField = value;
            }
        }
    }
}
