namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/4")]
    public partial class carOrMotorbikeType {
        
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
}
