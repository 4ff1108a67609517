namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3 {
    using cantonExtensionType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.cantonExtensionType;
    using jobExpensesTypeReasonPrivateMotorvehicle = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.jobExpensesTypeReasonPrivateMotorvehicle;

    using System.Xml.Serialization;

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
    public class jobExpensesFormType {
        
        private jobExpensesType jobExpensePartner1Field;
        
        private jobExpensesType jobExpensePartner2Field;
        
        private cantonExtensionType cantonExtensionField;
        
        public jobExpensesType jobExpensePartner1 {
            get {
                return this.jobExpensePartner1Field;
            }
            set {
                this.jobExpensePartner1Field = value;
            }
        }
        
        public jobExpensesType jobExpensePartner2 {
            get {
                return this.jobExpensePartner2Field;
            }
            set {
                this.jobExpensePartner2Field = value;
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
    public class assetPassiveListType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string descriptionField;
        
        private string amountField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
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
    public class qualifiedInvestmentsType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string originalCurrencyField;
        
        private string investmentRateField;
        
        private string detailedDescriptionInvestmentrightsField;
        
        private string grossRevenueField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string originalCurrency {
            get {
                return this.originalCurrencyField;
            }
            set {
                this.originalCurrencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
        public string investmentRate {
            get {
                return this.investmentRateField;
            }
            set {
                this.investmentRateField = value;
            }
        }
        
        public string detailedDescriptionInvestmentrights {
            get {
                return this.detailedDescriptionInvestmentrightsField;
            }
            set {
                this.detailedDescriptionInvestmentrightsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string grossRevenue {
            get {
                return this.grossRevenueField;
            }
            set {
                this.grossRevenueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class qualifiedInvestmentsPrivateType {
        
        private qualifiedInvestmentsType[] investmentsPrivateField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string totalGrossRevenuePrivateField;
        
        private string deductionPartialTaxationField;
        
        [System.Xml.Serialization.XmlElementAttribute("investmentsPrivate")]
        public qualifiedInvestmentsType[] investmentsPrivate {
            get {
                return this.investmentsPrivateField;
            }
            set {
                this.investmentsPrivateField = value;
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
        public string totalGrossRevenuePrivate {
            get {
                return this.totalGrossRevenuePrivateField;
            }
            set {
                this.totalGrossRevenuePrivateField = value;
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
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class liabilitiesListingType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string identificationField;
        
        private string liabilityField;
        
        private string liabilityInterestField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string identification {
            get {
                return this.identificationField;
            }
            set {
                this.identificationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string liability {
            get {
                return this.liabilityField;
            }
            set {
                this.liabilityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string liabilityInterest {
            get {
                return this.liabilityInterestField;
            }
            set {
                this.liabilityInterestField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class listOfLiabilitiesType {
        
        private liabilitiesListingType[] privateLiabilitiesField;
        
        private liabilitiesListingType[] businessLiabilitiesField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string totalPrivateLiabilitiesField;
        
        private string totalPrivateLiabilitiesInterestField;
        
        private string totalBusinessLiabilitiesField;
        
        private string totalBusinessLiabilitiesInterestField;
        
        private string totalAmountLiabilitiesField;
        
        private string totalAmountLiabilitiesInterestField;
        
        [System.Xml.Serialization.XmlElementAttribute("privateLiabilities")]
        public liabilitiesListingType[] privateLiabilities {
            get {
                return this.privateLiabilitiesField;
            }
            set {
                this.privateLiabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("businessLiabilities")]
        public liabilitiesListingType[] businessLiabilities {
            get {
                return this.businessLiabilitiesField;
            }
            set {
                this.businessLiabilitiesField = value;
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
        public string totalPrivateLiabilities {
            get {
                return this.totalPrivateLiabilitiesField;
            }
            set {
                this.totalPrivateLiabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalPrivateLiabilitiesInterest {
            get {
                return this.totalPrivateLiabilitiesInterestField;
            }
            set {
                this.totalPrivateLiabilitiesInterestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalBusinessLiabilities {
            get {
                return this.totalBusinessLiabilitiesField;
            }
            set {
                this.totalBusinessLiabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalBusinessLiabilitiesInterest {
            get {
                return this.totalBusinessLiabilitiesInterestField;
            }
            set {
                this.totalBusinessLiabilitiesInterestField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountLiabilities {
            get {
                return this.totalAmountLiabilitiesField;
            }
            set {
                this.totalAmountLiabilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountLiabilitiesInterest {
            get {
                return this.totalAmountLiabilitiesInterestField;
            }
            set {
                this.totalAmountLiabilitiesInterestField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class mutationJournalEntryType {
        
        private cantonExtensionType cantonExtensionField;
        
        private string xpathField;
        
        private string oldField;
        
        private string newField;
        
        private mutationJournalEntryTypeMutationType mutationTypeField;
        
        private mutationJournalEntryTypeMutationDescription mutationDescriptionField;
        
        private string mutationTextField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        public string xpath {
            get {
                return this.xpathField;
            }
            set {
                this.xpathField = value;
            }
        }
        
        public string old {
            get {
                return this.oldField;
            }
            set {
                this.oldField = value;
            }
        }
        
        public string @new {
            get {
                return this.newField;
            }
            set {
                this.newField = value;
            }
        }
        
        public mutationJournalEntryTypeMutationType mutationType {
            get {
                return this.mutationTypeField;
            }
            set {
                this.mutationTypeField = value;
            }
        }
        
        public mutationJournalEntryTypeMutationDescription mutationDescription {
            get {
                return this.mutationDescriptionField;
            }
            set {
                this.mutationDescriptionField = value;
            }
        }
        
        public string mutationText {
            get {
                return this.mutationTextField;
            }
            set {
                this.mutationTextField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/3")]
    public class eTaxStatementType {
        
        private cantonExtensionType cantonExtensionField;
        
        private mutationJournalEntryType[] mutationJournalField;
        
        private string idField;
        
        private taxAmountType taxValueEndOfYearField;
        
        private taxAmountType grossRevenueAField;
        
        private taxAmountType grossRevenueBField;
        
        public cantonExtensionType cantonExtension {
            get {
                return this.cantonExtensionField;
            }
            set {
                this.cantonExtensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("mutationJournal")]
        public mutationJournalEntryType[] mutationJournal {
            get {
                return this.mutationJournalField;
            }
            set {
                this.mutationJournalField = value;
            }
        }
        
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public taxAmountType taxValueEndOfYear {
            get {
                return this.taxValueEndOfYearField;
            }
            set {
                this.taxValueEndOfYearField = value;
            }
        }
        
        public taxAmountType grossRevenueA {
            get {
                return this.grossRevenueAField;
            }
            set {
                this.grossRevenueAField = value;
            }
        }
        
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
