using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ech.ch/xmlns/eCH-0119/2013/2")]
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
        
        [System.Xml.Serialization.XmlElementAttribute("movablePropertyLifeInsurances", IsNullable=false)]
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
}
