namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class jobExpensesType {
        
        private partnerAmountType ticketCostPublicTransportField;
        
        private partnerAmountType bicycleOrSmallMotorbikeField;
        
        private carOrMotorbikeType[] detailsMotorvehiclePartner1Field;
        
        private carOrMotorbikeType[] detailsMotorvehiclePartner2Field;
        
        private partnerAmountType amountMotorvehicleField;
        
        private partnerAmountType cateringSubsidizedField;
        
        private partnerAmountType cateringNonSubsidizedField;
        
        private partnerAmountType cateringShiftWorkField;
        
        private partnerAmountType remainingJobCostFlatrateField;
        
        private partnerAmountType remainingJobCostEffectiveField;
        
        private partnerAmountType weekdayStayField;
        
        private partnerAmountType furtherEducationFlatrateField;
        
        private partnerAmountType furtherEducationEffectiveField;
        
        private partnerAmountType sidelineFlatrateField;
        
        private partnerAmountType sidelineEffectiveField;
        
        private partnerAmountType totalAmountJobExpensesField;
        
        private cantonExtensionType cantonExtensionField;

        private yesNoType vehicleTypeCarPartner1Field;

        private bool vehicleTypeCarPartner1FieldSpecified;

        private yesNoType vehicleTypeCarPartner2Field;

        private bool vehicleTypeCarPartner2FieldSpecified;

        private yesNoType vehicleTypeMotorbikePartner1Field;

        private bool vehicleTypeMotorbikePartner1FieldSpecified;

        private yesNoType vehicleTypeMotorbikePartner2Field;

        private bool vehicleTypeMotorbikePartner2FieldSpecified;

        private yesNoType vehicleLeasedPartner1Field;

        private bool vehicleLeasedPartner1FieldSpecified;

        private yesNoType vehicleLeasedPartner2Field;

        private bool vehicleLeasedPartner2FieldSpecified;
        
        private string placeOfWorkPartner1Field;
        
        private string placeOfWorkPartner2Field;
        
        private string cateringShiftWorkNumberOfDaysPartner1Field;
        
        private string cateringShiftWorkNumberOfDaysPartner2Field;
        
        private jobExpensesTypeReasonPrivateMotorvehiclePartner1[] reasonPrivateMotorvehiclePartner1Field;
        
        private jobExpensesTypeReasonPrivateMotorvehiclePartner2[] reasonPrivateMotorvehiclePartner2Field;
        
        public partnerAmountType ticketCostPublicTransport {
            get {
                return this.ticketCostPublicTransportField;
            }
            set {
                this.ticketCostPublicTransportField = value;
            }
        }
        
        public partnerAmountType bicycleOrSmallMotorbike {
            get {
                return this.bicycleOrSmallMotorbikeField;
            }
            set {
                this.bicycleOrSmallMotorbikeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("detailsMotorvehiclePartner1")]
        public carOrMotorbikeType[] detailsMotorvehiclePartner1 {
            get {
                return this.detailsMotorvehiclePartner1Field;
            }
            set {
                this.detailsMotorvehiclePartner1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("detailsMotorvehiclePartner2")]
        public carOrMotorbikeType[] detailsMotorvehiclePartner2 {
            get {
                return this.detailsMotorvehiclePartner2Field;
            }
            set {
                this.detailsMotorvehiclePartner2Field = value;
            }
        }
        
        public partnerAmountType amountMotorvehicle {
            get {
                return this.amountMotorvehicleField;
            }
            set {
                this.amountMotorvehicleField = value;
            }
        }
        
        public partnerAmountType cateringSubsidized {
            get {
                return this.cateringSubsidizedField;
            }
            set {
                this.cateringSubsidizedField = value;
            }
        }
        
        public partnerAmountType cateringNonSubsidized {
            get {
                return this.cateringNonSubsidizedField;
            }
            set {
                this.cateringNonSubsidizedField = value;
            }
        }
        
        public partnerAmountType cateringShiftWork {
            get {
                return this.cateringShiftWorkField;
            }
            set {
                this.cateringShiftWorkField = value;
            }
        }
        
        public partnerAmountType remainingJobCostFlatrate {
            get {
                return this.remainingJobCostFlatrateField;
            }
            set {
                this.remainingJobCostFlatrateField = value;
            }
        }
        
        public partnerAmountType remainingJobCostEffective {
            get {
                return this.remainingJobCostEffectiveField;
            }
            set {
                this.remainingJobCostEffectiveField = value;
            }
        }
        
        public partnerAmountType weekdayStay {
            get {
                return this.weekdayStayField;
            }
            set {
                this.weekdayStayField = value;
            }
        }
        
        public partnerAmountType furtherEducationFlatrate {
            get {
                return this.furtherEducationFlatrateField;
            }
            set {
                this.furtherEducationFlatrateField = value;
            }
        }
        
        public partnerAmountType furtherEducationEffective {
            get {
                return this.furtherEducationEffectiveField;
            }
            set {
                this.furtherEducationEffectiveField = value;
            }
        }
        
        public partnerAmountType sidelineFlatrate {
            get {
                return this.sidelineFlatrateField;
            }
            set {
                this.sidelineFlatrateField = value;
            }
        }
        
        public partnerAmountType sidelineEffective {
            get {
                return this.sidelineEffectiveField;
            }
            set {
                this.sidelineEffectiveField = value;
            }
        }
        
        public partnerAmountType totalAmountJobExpenses {
            get {
                return this.totalAmountJobExpensesField;
            }
            set {
                this.totalAmountJobExpensesField = value;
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
        
        public yesNoType vehicleTypeCarPartner1 {
            get {
                return this.vehicleTypeCarPartner1Field;
            }
            set {
                this.vehicleTypeCarPartner1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeCarPartner1Specified {
            get {
                return this.vehicleTypeCarPartner1FieldSpecified;
            }
            set {
                this.vehicleTypeCarPartner1FieldSpecified = value;
            }
        }

        public yesNoType vehicleTypeCarPartner2 {
            get {
                return this.vehicleTypeCarPartner2Field;
            }
            set {
                this.vehicleTypeCarPartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeCarPartner2Specified {
            get {
                return this.vehicleTypeCarPartner2FieldSpecified;
            }
            set {
                this.vehicleTypeCarPartner2FieldSpecified = value;
            }
        }

        public yesNoType vehicleTypeMotorbikePartner1 {
            get {
                return this.vehicleTypeMotorbikePartner1Field;
            }
            set {
                this.vehicleTypeMotorbikePartner1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeMotorbikePartner1Specified {
            get {
                return this.vehicleTypeMotorbikePartner1FieldSpecified;
            }
            set {
                this.vehicleTypeMotorbikePartner1FieldSpecified = value;
            }
        }

        public yesNoType vehicleTypeMotorbikePartner2 {
            get {
                return this.vehicleTypeMotorbikePartner2Field;
            }
            set {
                this.vehicleTypeMotorbikePartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleTypeMotorbikePartner2Specified {
            get {
                return this.vehicleTypeMotorbikePartner2FieldSpecified;
            }
            set {
                this.vehicleTypeMotorbikePartner2FieldSpecified = value;
            }
        }

        public yesNoType vehicleLeasedPartner1 {
            get {
                return this.vehicleLeasedPartner1Field;
            }
            set {
                this.vehicleLeasedPartner1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleLeasedPartner1Specified {
            get {
                return this.vehicleLeasedPartner1FieldSpecified;
            }
            set {
                this.vehicleLeasedPartner1FieldSpecified = value;
            }
        }

        public yesNoType vehicleLeasedPartner2 {
            get {
                return this.vehicleLeasedPartner2Field;
            }
            set {
                this.vehicleLeasedPartner2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vehicleLeasedPartner2Specified {
            get {
                return this.vehicleLeasedPartner2FieldSpecified;
            }
            set {
                this.vehicleLeasedPartner2FieldSpecified = value;
            }
        }
        
        public string placeOfWorkPartner1 {
            get {
                return this.placeOfWorkPartner1Field;
            }
            set {
                this.placeOfWorkPartner1Field = value;
            }
        }
        
        public string placeOfWorkPartner2 {
            get {
                return this.placeOfWorkPartner2Field;
            }
            set {
                this.placeOfWorkPartner2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cateringShiftWorkNumberOfDaysPartner1 {
            get {
                return this.cateringShiftWorkNumberOfDaysPartner1Field;
            }
            set {
                this.cateringShiftWorkNumberOfDaysPartner1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string cateringShiftWorkNumberOfDaysPartner2 {
            get {
                return this.cateringShiftWorkNumberOfDaysPartner2Field;
            }
            set {
                this.cateringShiftWorkNumberOfDaysPartner2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reasonPrivateMotorvehiclePartner1")]
        public jobExpensesTypeReasonPrivateMotorvehiclePartner1[] reasonPrivateMotorvehiclePartner1 {
            get {
                return this.reasonPrivateMotorvehiclePartner1Field;
            }
            set {
                this.reasonPrivateMotorvehiclePartner1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("reasonPrivateMotorvehiclePartner2")]
        public jobExpensesTypeReasonPrivateMotorvehiclePartner2[] reasonPrivateMotorvehiclePartner2 {
            get {
                return this.reasonPrivateMotorvehiclePartner2Field;
            }
            set {
                this.reasonPrivateMotorvehiclePartner2Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
    public class diseaseAndAccidentExpensesType {
        
        private concernedPersonType[] concernedPersonField;
        
        private taxAmountType calculationTotalAmountExpensesField;
        
        private taxAmountType calculationPercentageShareField;
        
        private taxAmountType calculationDeductionField;
        
        private cantonExtensionType cantonExtensionField;
        
        private string expenseFranchiseField;
        
        private string expenseDoctorField;
        
        private string expenseDentistField;
        
        private string expenseNursingStaffField;
        
        private string expenseHospitalField;
        
        private string expenseTherapyField;
        
        private string expenseFreeTextField;
        
        private string expenseFreeTextAmountField;
        
        private string expenseTotalAmount1Field;
        
        private string allowanceInsuranceField;
        
        private string allowanceCostOfLivingField;
        
        private string allowanceFreeTextField;
        
        private string allowanceFreeTextAmountField;
        
        private string allowanceTotalAmount1Field;
        
        private string expenseTotalAmount2Field;
        
        private string allowanceTotalAmount2Field;
        
        private string totalAmountExpensesField;
        
        private string totalAmountExpensesFlatrateField;
        
        [System.Xml.Serialization.XmlElementAttribute("concernedPerson")]
        public concernedPersonType[] concernedPerson {
            get {
                return this.concernedPersonField;
            }
            set {
                this.concernedPersonField = value;
            }
        }
        
        public taxAmountType calculationTotalAmountExpenses {
            get {
                return this.calculationTotalAmountExpensesField;
            }
            set {
                this.calculationTotalAmountExpensesField = value;
            }
        }
        
        public taxAmountType calculationPercentageShare {
            get {
                return this.calculationPercentageShareField;
            }
            set {
                this.calculationPercentageShareField = value;
            }
        }
        
        public taxAmountType calculationDeduction {
            get {
                return this.calculationDeductionField;
            }
            set {
                this.calculationDeductionField = value;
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
        public string expenseFranchise {
            get {
                return this.expenseFranchiseField;
            }
            set {
                this.expenseFranchiseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDoctor {
            get {
                return this.expenseDoctorField;
            }
            set {
                this.expenseDoctorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseDentist {
            get {
                return this.expenseDentistField;
            }
            set {
                this.expenseDentistField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseNursingStaff {
            get {
                return this.expenseNursingStaffField;
            }
            set {
                this.expenseNursingStaffField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseHospital {
            get {
                return this.expenseHospitalField;
            }
            set {
                this.expenseHospitalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string expenseTherapy {
            get {
                return this.expenseTherapyField;
            }
            set {
                this.expenseTherapyField = value;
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
        public string totalAmountExpenses {
            get {
                return this.totalAmountExpensesField;
            }
            set {
                this.totalAmountExpensesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string totalAmountExpensesFlatrate {
            get {
                return this.totalAmountExpensesFlatrateField;
            }
            set {
                this.totalAmountExpensesFlatrateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
        
        public string officialName {
            get {
                return this.officialNameField;
            }
            set {
                this.officialNameField = value;
            }
        }
        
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
}
