namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using jobExpensesTypeReasonPrivateMotorvehicle = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.jobExpensesTypeReasonPrivateMotorvehicle;

    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class jobExpensesType {
        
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
}
