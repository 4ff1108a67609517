using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithoutP1
    {

        private string mainRevenueSourcePartner1Field;

        private string mainRevenueSourcePartner2Field;

        private string sidelineRevenueSourcePartner1Field;

        private string sidelineRevenueSourcePartner2Field;

        private string companyNameLine1Field;

        private string businessSectorField;

        private string fiscalYearStartDateField;

        private string fiscalYearEndDateField;

        private string accountingApproachField;

        private string underevaluationPercentageStartField;

        private string underevaluationPercentageEndField;

        private string writedownPercentageBusinessPropertyField;

        private string writedownPercentageVehiclesField;

        private string writedownPercentageToolsField;

        private string writedownPercentageFacilitiesField;

        private string writedownPercentageMovableGoodsField;

        private string writedownPercentageFreeOptionField;

        private string textFreeOptionField;

        private string totalBusinessLiabilitiesField;

        private string totalBusinessLiabilitiesInterestField;

        private string businessVolumeGoodsCashField;

        private string businessVolumeGoodsBankField;

        private string businessVolumeGoodsReturnServiceField;

        private string businessVolumeInKindField;

        private string businessVolumeCostumersAssetsEndOfYearField;

        private string businessVolumeSubTotalField;

        private string businessVolumeCustomersAssetsBeginningOfYearField;

        private string businessVolumeDebtsVATField;

        private string businessVolumeTotalField;

        private string goodsExpenseStockBeginningOfYearField;

        private string goodsExpensePaymentsField;

        private string goodsExpenseDebtsEndOfYearField;

        private string goodsExpenseSubTotalField;

        private string goodsExpenseStockEndOfYearField;

        private string goodsExpenseDebtsBeginningOfYearField;

        private string goodsExpenseTotal1Field;

        private string goodsExpenseTotal2Field;

        private string grossMarginField;

        private string otherEarningsFlatField;

        private string otherEarningsGrossEarningsBusinessAssetsField;

        private string otherEarningsProvisionsField;

        private string otherEarningsCapitalGainField;

        private string otherEarningsCapitalGainTextField;

        private string otherEarningsAdditionalEarningsField;

        private string otherEarningsAdditionalEarningsTextField;

        private string subTotalPage2Field;

        private string subTotalPage3Field;

        private string businessExpenseEmployeesField;

        private string businessExpensePersonalAHVAndFinancialSecurityField;

        private string businessExpenseRentBusinessField;

        private string businessExpenseRentPrivateField;

        private string businessExpenseVehicleField;

        private string businessExpenseVehiclePrivatePartField;

        private string businessExpenseVehiclePrivatePartSubTotalField;

        private string businessExpenseVehicleModelField;

        private string businessExpenseVehiclePriceField;

        private string businessExpenseTotalBusinessLiabilitiesInterestField;

        private string businessExpenseOverheadField;

        private string businessExpenseOverheadPrivateField;

        private string businessExpenseOverheadPrivateSubTotalField;

        private string businessExpenseWritedownField;

        private string businessExpenseTotal1Field;

        private string businessExpenseTotal2Field;

        private string incomeSelfEmployedSubTotalAHVField;

        private string deductionPersonalAHVField;

        private string deductionGrossEarningsBusinessAssetsField;

        private string furtherDeductionsTextField;

        private string furtherDeductionsField;

        private string incomeSelfEmployedTotalField;

        private string businessAssetsCashField;

        private string businessAssetsBankField;

        private string businessAssetsCustomerAssetsField;

        private string businessAssetsContingencyReservesField;

        private string businessAssetsStockField;

        private string businessAssetsOtherAssetsField;

        private string businessAssetsSecuritiesField;

        private string businessAssetsToolsField;

        private string businessAssetsFacilitiesField;

        private string businessAssetsMovableGoodsField;

        private string businessAssetsVehiclesField;

        private string businessAssetsFreeOptionField;

        private string businessAssetsTotalAssetsWithoutPropertiesField;

        private string equityTotalAssetsWithoutPropertiesField;

        private string equityBusinessSecuritiesField;

        private string equityTotalBusinessLiabilitiesField;

        private string equitySelfEmployedEquityWithoutSecuritiesField;

        private string equityAHVTotalAssetsWithoutPropertiesField;

        private string equityAHVTotalBusinessLiabilitiesField;

        private string equityAHVRepartitionValueBusinessPropertiesField;

        private string equityAHVInvestedEquityField;

        private string buyInContributionProprietorPensionPlanField;

        private string supportSheetAWithoutSignatureField;

        private costOfProduction[] costOfProductionField;

        private declarationValue[] declarationValueField;

        private underevaluation[] underevaluationField;

        private valueFiscalYearStart[] valueFiscalYearStartField;

        private revenueExtensionMainRevenueSupportSheetAWithoutP1Entry[] entryField;

        private revenueExtensionMainRevenueSupportSheetAWithoutP1DebitEntry[] debitEntryField;

        private valueBeforeWritedown[] valueBeforeWritedownField;

        private bookedWritedown[] bookedWritedownField;

        private valueFiscalYearEnd[] valueFiscalYearEndField;

        private revenueExtensionMainRevenueSupportSheetAWithoutP1BusinessLiabilities[] businessLiabilitiesField;

        /// <remarks/>
        public string mainRevenueSourcePartner1
        {
            get
            {
                return this.mainRevenueSourcePartner1Field;
            }
            set
            {
                this.mainRevenueSourcePartner1Field = value;
            }
        }

        /// <remarks/>
        public string mainRevenueSourcePartner2
        {
            get
            {
                return this.mainRevenueSourcePartner2Field;
            }
            set
            {
                this.mainRevenueSourcePartner2Field = value;
            }
        }

        /// <remarks/>
        public string sidelineRevenueSourcePartner1
        {
            get
            {
                return this.sidelineRevenueSourcePartner1Field;
            }
            set
            {
                this.sidelineRevenueSourcePartner1Field = value;
            }
        }

        /// <remarks/>
        public string sidelineRevenueSourcePartner2
        {
            get
            {
                return this.sidelineRevenueSourcePartner2Field;
            }
            set
            {
                this.sidelineRevenueSourcePartner2Field = value;
            }
        }

        /// <remarks/>
        public string companyNameLine1
        {
            get
            {
                return this.companyNameLine1Field;
            }
            set
            {
                this.companyNameLine1Field = value;
            }
        }

        /// <remarks/>
        public string businessSector
        {
            get
            {
                return this.businessSectorField;
            }
            set
            {
                this.businessSectorField = value;
            }
        }

        /// <remarks/>
        public string fiscalYearStartDate
        {
            get
            {
                return this.fiscalYearStartDateField;
            }
            set
            {
                this.fiscalYearStartDateField = value;
            }
        }

        /// <remarks/>
        public string fiscalYearEndDate
        {
            get
            {
                return this.fiscalYearEndDateField;
            }
            set
            {
                this.fiscalYearEndDateField = value;
            }
        }

        /// <remarks/>
        public string accountingApproach
        {
            get
            {
                return this.accountingApproachField;
            }
            set
            {
                this.accountingApproachField = value;
            }
        }

        /// <remarks/>
        public string underevaluationPercentageStart
        {
            get
            {
                return this.underevaluationPercentageStartField;
            }
            set
            {
                this.underevaluationPercentageStartField = value;
            }
        }

        /// <remarks/>
        public string underevaluationPercentageEnd
        {
            get
            {
                return this.underevaluationPercentageEndField;
            }
            set
            {
                this.underevaluationPercentageEndField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageBusinessProperty
        {
            get
            {
                return this.writedownPercentageBusinessPropertyField;
            }
            set
            {
                this.writedownPercentageBusinessPropertyField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageVehicles
        {
            get
            {
                return this.writedownPercentageVehiclesField;
            }
            set
            {
                this.writedownPercentageVehiclesField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageTools
        {
            get
            {
                return this.writedownPercentageToolsField;
            }
            set
            {
                this.writedownPercentageToolsField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageFacilities
        {
            get
            {
                return this.writedownPercentageFacilitiesField;
            }
            set
            {
                this.writedownPercentageFacilitiesField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageMovableGoods
        {
            get
            {
                return this.writedownPercentageMovableGoodsField;
            }
            set
            {
                this.writedownPercentageMovableGoodsField = value;
            }
        }

        /// <remarks/>
        public string writedownPercentageFreeOption
        {
            get
            {
                return this.writedownPercentageFreeOptionField;
            }
            set
            {
                this.writedownPercentageFreeOptionField = value;
            }
        }

        /// <remarks/>
        public string textFreeOption
        {
            get
            {
                return this.textFreeOptionField;
            }
            set
            {
                this.textFreeOptionField = value;
            }
        }

        /// <remarks/>
        public string totalBusinessLiabilities
        {
            get
            {
                return this.totalBusinessLiabilitiesField;
            }
            set
            {
                this.totalBusinessLiabilitiesField = value;
            }
        }

        /// <remarks/>
        public string totalBusinessLiabilitiesInterest
        {
            get
            {
                return this.totalBusinessLiabilitiesInterestField;
            }
            set
            {
                this.totalBusinessLiabilitiesInterestField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeGoodsCash
        {
            get
            {
                return this.businessVolumeGoodsCashField;
            }
            set
            {
                this.businessVolumeGoodsCashField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeGoodsBank
        {
            get
            {
                return this.businessVolumeGoodsBankField;
            }
            set
            {
                this.businessVolumeGoodsBankField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeGoodsReturnService
        {
            get
            {
                return this.businessVolumeGoodsReturnServiceField;
            }
            set
            {
                this.businessVolumeGoodsReturnServiceField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeInKind
        {
            get
            {
                return this.businessVolumeInKindField;
            }
            set
            {
                this.businessVolumeInKindField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeCostumersAssetsEndOfYear
        {
            get
            {
                return this.businessVolumeCostumersAssetsEndOfYearField;
            }
            set
            {
                this.businessVolumeCostumersAssetsEndOfYearField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeSubTotal
        {
            get
            {
                return this.businessVolumeSubTotalField;
            }
            set
            {
                this.businessVolumeSubTotalField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeCustomersAssetsBeginningOfYear
        {
            get
            {
                return this.businessVolumeCustomersAssetsBeginningOfYearField;
            }
            set
            {
                this.businessVolumeCustomersAssetsBeginningOfYearField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeDebtsVAT
        {
            get
            {
                return this.businessVolumeDebtsVATField;
            }
            set
            {
                this.businessVolumeDebtsVATField = value;
            }
        }

        /// <remarks/>
        public string businessVolumeTotal
        {
            get
            {
                return this.businessVolumeTotalField;
            }
            set
            {
                this.businessVolumeTotalField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseStockBeginningOfYear
        {
            get
            {
                return this.goodsExpenseStockBeginningOfYearField;
            }
            set
            {
                this.goodsExpenseStockBeginningOfYearField = value;
            }
        }

        /// <remarks/>
        public string goodsExpensePayments
        {
            get
            {
                return this.goodsExpensePaymentsField;
            }
            set
            {
                this.goodsExpensePaymentsField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseDebtsEndOfYear
        {
            get
            {
                return this.goodsExpenseDebtsEndOfYearField;
            }
            set
            {
                this.goodsExpenseDebtsEndOfYearField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseSubTotal
        {
            get
            {
                return this.goodsExpenseSubTotalField;
            }
            set
            {
                this.goodsExpenseSubTotalField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseStockEndOfYear
        {
            get
            {
                return this.goodsExpenseStockEndOfYearField;
            }
            set
            {
                this.goodsExpenseStockEndOfYearField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseDebtsBeginningOfYear
        {
            get
            {
                return this.goodsExpenseDebtsBeginningOfYearField;
            }
            set
            {
                this.goodsExpenseDebtsBeginningOfYearField = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseTotal1
        {
            get
            {
                return this.goodsExpenseTotal1Field;
            }
            set
            {
                this.goodsExpenseTotal1Field = value;
            }
        }

        /// <remarks/>
        public string goodsExpenseTotal2
        {
            get
            {
                return this.goodsExpenseTotal2Field;
            }
            set
            {
                this.goodsExpenseTotal2Field = value;
            }
        }

        /// <remarks/>
        public string grossMargin
        {
            get
            {
                return this.grossMarginField;
            }
            set
            {
                this.grossMarginField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsFlat
        {
            get
            {
                return this.otherEarningsFlatField;
            }
            set
            {
                this.otherEarningsFlatField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsGrossEarningsBusinessAssets
        {
            get
            {
                return this.otherEarningsGrossEarningsBusinessAssetsField;
            }
            set
            {
                this.otherEarningsGrossEarningsBusinessAssetsField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsProvisions
        {
            get
            {
                return this.otherEarningsProvisionsField;
            }
            set
            {
                this.otherEarningsProvisionsField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsCapitalGain
        {
            get
            {
                return this.otherEarningsCapitalGainField;
            }
            set
            {
                this.otherEarningsCapitalGainField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsCapitalGainText
        {
            get
            {
                return this.otherEarningsCapitalGainTextField;
            }
            set
            {
                this.otherEarningsCapitalGainTextField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsAdditionalEarnings
        {
            get
            {
                return this.otherEarningsAdditionalEarningsField;
            }
            set
            {
                this.otherEarningsAdditionalEarningsField = value;
            }
        }

        /// <remarks/>
        public string otherEarningsAdditionalEarningsText
        {
            get
            {
                return this.otherEarningsAdditionalEarningsTextField;
            }
            set
            {
                this.otherEarningsAdditionalEarningsTextField = value;
            }
        }

        /// <remarks/>
        public string subTotalPage2
        {
            get
            {
                return this.subTotalPage2Field;
            }
            set
            {
                this.subTotalPage2Field = value;
            }
        }

        /// <remarks/>
        public string subTotalPage3
        {
            get
            {
                return this.subTotalPage3Field;
            }
            set
            {
                this.subTotalPage3Field = value;
            }
        }

        /// <remarks/>
        public string businessExpenseEmployees
        {
            get
            {
                return this.businessExpenseEmployeesField;
            }
            set
            {
                this.businessExpenseEmployeesField = value;
            }
        }

        /// <remarks/>
        public string businessExpensePersonalAHVAndFinancialSecurity
        {
            get
            {
                return this.businessExpensePersonalAHVAndFinancialSecurityField;
            }
            set
            {
                this.businessExpensePersonalAHVAndFinancialSecurityField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseRentBusiness
        {
            get
            {
                return this.businessExpenseRentBusinessField;
            }
            set
            {
                this.businessExpenseRentBusinessField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseRentPrivate
        {
            get
            {
                return this.businessExpenseRentPrivateField;
            }
            set
            {
                this.businessExpenseRentPrivateField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseVehicle
        {
            get
            {
                return this.businessExpenseVehicleField;
            }
            set
            {
                this.businessExpenseVehicleField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseVehiclePrivatePart
        {
            get
            {
                return this.businessExpenseVehiclePrivatePartField;
            }
            set
            {
                this.businessExpenseVehiclePrivatePartField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseVehiclePrivatePartSubTotal
        {
            get
            {
                return this.businessExpenseVehiclePrivatePartSubTotalField;
            }
            set
            {
                this.businessExpenseVehiclePrivatePartSubTotalField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseVehicleModel
        {
            get
            {
                return this.businessExpenseVehicleModelField;
            }
            set
            {
                this.businessExpenseVehicleModelField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseVehiclePrice
        {
            get
            {
                return this.businessExpenseVehiclePriceField;
            }
            set
            {
                this.businessExpenseVehiclePriceField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseTotalBusinessLiabilitiesInterest
        {
            get
            {
                return this.businessExpenseTotalBusinessLiabilitiesInterestField;
            }
            set
            {
                this.businessExpenseTotalBusinessLiabilitiesInterestField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseOverhead
        {
            get
            {
                return this.businessExpenseOverheadField;
            }
            set
            {
                this.businessExpenseOverheadField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseOverheadPrivate
        {
            get
            {
                return this.businessExpenseOverheadPrivateField;
            }
            set
            {
                this.businessExpenseOverheadPrivateField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseOverheadPrivateSubTotal
        {
            get
            {
                return this.businessExpenseOverheadPrivateSubTotalField;
            }
            set
            {
                this.businessExpenseOverheadPrivateSubTotalField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseWritedown
        {
            get
            {
                return this.businessExpenseWritedownField;
            }
            set
            {
                this.businessExpenseWritedownField = value;
            }
        }

        /// <remarks/>
        public string businessExpenseTotal1
        {
            get
            {
                return this.businessExpenseTotal1Field;
            }
            set
            {
                this.businessExpenseTotal1Field = value;
            }
        }

        /// <remarks/>
        public string businessExpenseTotal2
        {
            get
            {
                return this.businessExpenseTotal2Field;
            }
            set
            {
                this.businessExpenseTotal2Field = value;
            }
        }

        /// <remarks/>
        public string incomeSelfEmployedSubTotalAHV
        {
            get
            {
                return this.incomeSelfEmployedSubTotalAHVField;
            }
            set
            {
                this.incomeSelfEmployedSubTotalAHVField = value;
            }
        }

        /// <remarks/>
        public string deductionPersonalAHV
        {
            get
            {
                return this.deductionPersonalAHVField;
            }
            set
            {
                this.deductionPersonalAHVField = value;
            }
        }

        /// <remarks/>
        public string deductionGrossEarningsBusinessAssets
        {
            get
            {
                return this.deductionGrossEarningsBusinessAssetsField;
            }
            set
            {
                this.deductionGrossEarningsBusinessAssetsField = value;
            }
        }

        /// <remarks/>
        public string furtherDeductionsText
        {
            get
            {
                return this.furtherDeductionsTextField;
            }
            set
            {
                this.furtherDeductionsTextField = value;
            }
        }

        /// <remarks/>
        public string furtherDeductions
        {
            get
            {
                return this.furtherDeductionsField;
            }
            set
            {
                this.furtherDeductionsField = value;
            }
        }

        /// <remarks/>
        public string incomeSelfEmployedTotal
        {
            get
            {
                return this.incomeSelfEmployedTotalField;
            }
            set
            {
                this.incomeSelfEmployedTotalField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsCash
        {
            get
            {
                return this.businessAssetsCashField;
            }
            set
            {
                this.businessAssetsCashField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsBank
        {
            get
            {
                return this.businessAssetsBankField;
            }
            set
            {
                this.businessAssetsBankField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsCustomerAssets
        {
            get
            {
                return this.businessAssetsCustomerAssetsField;
            }
            set
            {
                this.businessAssetsCustomerAssetsField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsContingencyReserves
        {
            get
            {
                return this.businessAssetsContingencyReservesField;
            }
            set
            {
                this.businessAssetsContingencyReservesField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsStock
        {
            get
            {
                return this.businessAssetsStockField;
            }
            set
            {
                this.businessAssetsStockField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsOtherAssets
        {
            get
            {
                return this.businessAssetsOtherAssetsField;
            }
            set
            {
                this.businessAssetsOtherAssetsField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsSecurities
        {
            get
            {
                return this.businessAssetsSecuritiesField;
            }
            set
            {
                this.businessAssetsSecuritiesField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsTools
        {
            get
            {
                return this.businessAssetsToolsField;
            }
            set
            {
                this.businessAssetsToolsField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsFacilities
        {
            get
            {
                return this.businessAssetsFacilitiesField;
            }
            set
            {
                this.businessAssetsFacilitiesField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsMovableGoods
        {
            get
            {
                return this.businessAssetsMovableGoodsField;
            }
            set
            {
                this.businessAssetsMovableGoodsField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsVehicles
        {
            get
            {
                return this.businessAssetsVehiclesField;
            }
            set
            {
                this.businessAssetsVehiclesField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsFreeOption
        {
            get
            {
                return this.businessAssetsFreeOptionField;
            }
            set
            {
                this.businessAssetsFreeOptionField = value;
            }
        }

        /// <remarks/>
        public string businessAssetsTotalAssetsWithoutProperties
        {
            get
            {
                return this.businessAssetsTotalAssetsWithoutPropertiesField;
            }
            set
            {
                this.businessAssetsTotalAssetsWithoutPropertiesField = value;
            }
        }

        /// <remarks/>
        public string equityTotalAssetsWithoutProperties
        {
            get
            {
                return this.equityTotalAssetsWithoutPropertiesField;
            }
            set
            {
                this.equityTotalAssetsWithoutPropertiesField = value;
            }
        }

        /// <remarks/>
        public string equityBusinessSecurities
        {
            get
            {
                return this.equityBusinessSecuritiesField;
            }
            set
            {
                this.equityBusinessSecuritiesField = value;
            }
        }

        /// <remarks/>
        public string equityTotalBusinessLiabilities
        {
            get
            {
                return this.equityTotalBusinessLiabilitiesField;
            }
            set
            {
                this.equityTotalBusinessLiabilitiesField = value;
            }
        }

        /// <remarks/>
        public string equitySelfEmployedEquityWithoutSecurities
        {
            get
            {
                return this.equitySelfEmployedEquityWithoutSecuritiesField;
            }
            set
            {
                this.equitySelfEmployedEquityWithoutSecuritiesField = value;
            }
        }

        /// <remarks/>
        public string equityAHVTotalAssetsWithoutProperties
        {
            get
            {
                return this.equityAHVTotalAssetsWithoutPropertiesField;
            }
            set
            {
                this.equityAHVTotalAssetsWithoutPropertiesField = value;
            }
        }

        /// <remarks/>
        public string equityAHVTotalBusinessLiabilities
        {
            get
            {
                return this.equityAHVTotalBusinessLiabilitiesField;
            }
            set
            {
                this.equityAHVTotalBusinessLiabilitiesField = value;
            }
        }

        /// <remarks/>
        public string equityAHVRepartitionValueBusinessProperties
        {
            get
            {
                return this.equityAHVRepartitionValueBusinessPropertiesField;
            }
            set
            {
                this.equityAHVRepartitionValueBusinessPropertiesField = value;
            }
        }

        /// <remarks/>
        public string equityAHVInvestedEquity
        {
            get
            {
                return this.equityAHVInvestedEquityField;
            }
            set
            {
                this.equityAHVInvestedEquityField = value;
            }
        }

        /// <remarks/>
        public string buyInContributionProprietorPensionPlan
        {
            get
            {
                return this.buyInContributionProprietorPensionPlanField;
            }
            set
            {
                this.buyInContributionProprietorPensionPlanField = value;
            }
        }

        /// <remarks/>
        public string supportSheetAWithoutSignature
        {
            get
            {
                return this.supportSheetAWithoutSignatureField;
            }
            set
            {
                this.supportSheetAWithoutSignatureField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("costOfProduction")]
        public costOfProduction[] costOfProduction
        {
            get
            {
                return this.costOfProductionField;
            }
            set
            {
                this.costOfProductionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("declarationValue")]
        public declarationValue[] declarationValue
        {
            get
            {
                return this.declarationValueField;
            }
            set
            {
                this.declarationValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("underevaluation")]
        public underevaluation[] underevaluation
        {
            get
            {
                return this.underevaluationField;
            }
            set
            {
                this.underevaluationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearStart")]
        public valueFiscalYearStart[] valueFiscalYearStart
        {
            get
            {
                return this.valueFiscalYearStartField;
            }
            set
            {
                this.valueFiscalYearStartField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("entry")]
        public revenueExtensionMainRevenueSupportSheetAWithoutP1Entry[] entry
        {
            get
            {
                return this.entryField;
            }
            set
            {
                this.entryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("debitEntry")]
        public revenueExtensionMainRevenueSupportSheetAWithoutP1DebitEntry[] debitEntry
        {
            get
            {
                return this.debitEntryField;
            }
            set
            {
                this.debitEntryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("valueBeforeWritedown")]
        public valueBeforeWritedown[] valueBeforeWritedown
        {
            get
            {
                return this.valueBeforeWritedownField;
            }
            set
            {
                this.valueBeforeWritedownField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("bookedWritedown")]
        public bookedWritedown[] bookedWritedown
        {
            get
            {
                return this.bookedWritedownField;
            }
            set
            {
                this.bookedWritedownField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("valueFiscalYearEnd")]
        public valueFiscalYearEnd[] valueFiscalYearEnd
        {
            get
            {
                return this.valueFiscalYearEndField;
            }
            set
            {
                this.valueFiscalYearEndField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("businessLiabilities")]
        public revenueExtensionMainRevenueSupportSheetAWithoutP1BusinessLiabilities[] businessLiabilities
        {
            get
            {
                return this.businessLiabilitiesField;
            }
            set
            {
                this.businessLiabilitiesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithoutP1Entry
    {

        private string businessPropertyField;

        private string vehiclesField;

        private string toolsField;

        private string facilitiesField;

        private string movableGoodsField;

        private string freeOptionField;

        /// <remarks/>
        public string businessProperty
        {
            get
            {
                return this.businessPropertyField;
            }
            set
            {
                this.businessPropertyField = value;
            }
        }

        /// <remarks/>
        public string vehicles
        {
            get
            {
                return this.vehiclesField;
            }
            set
            {
                this.vehiclesField = value;
            }
        }

        /// <remarks/>
        public string tools
        {
            get
            {
                return this.toolsField;
            }
            set
            {
                this.toolsField = value;
            }
        }

        /// <remarks/>
        public string facilities
        {
            get
            {
                return this.facilitiesField;
            }
            set
            {
                this.facilitiesField = value;
            }
        }

        /// <remarks/>
        public string movableGoods
        {
            get
            {
                return this.movableGoodsField;
            }
            set
            {
                this.movableGoodsField = value;
            }
        }

        /// <remarks/>
        public string freeOption
        {
            get
            {
                return this.freeOptionField;
            }
            set
            {
                this.freeOptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithoutP1DebitEntry
    {

        private string businessPropertyField;

        private string vehiclesField;

        private string toolsField;

        private string facilitiesField;

        private string movableGoodsField;

        private string freeOptionField;

        /// <remarks/>
        public string businessProperty
        {
            get
            {
                return this.businessPropertyField;
            }
            set
            {
                this.businessPropertyField = value;
            }
        }

        /// <remarks/>
        public string vehicles
        {
            get
            {
                return this.vehiclesField;
            }
            set
            {
                this.vehiclesField = value;
            }
        }

        /// <remarks/>
        public string tools
        {
            get
            {
                return this.toolsField;
            }
            set
            {
                this.toolsField = value;
            }
        }

        /// <remarks/>
        public string facilities
        {
            get
            {
                return this.facilitiesField;
            }
            set
            {
                this.facilitiesField = value;
            }
        }

        /// <remarks/>
        public string movableGoods
        {
            get
            {
                return this.movableGoodsField;
            }
            set
            {
                this.movableGoodsField = value;
            }
        }

        /// <remarks/>
        public string freeOption
        {
            get
            {
                return this.freeOptionField;
            }
            set
            {
                this.freeOptionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
    public partial class revenueExtensionMainRevenueSupportSheetAWithoutP1BusinessLiabilities
    {

        private string identificationField;

        private string liabilityField;

        private string liabilityInterestField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        public string identification
        {
            get
            {
                return this.identificationField;
            }
            set
            {
                this.identificationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        public string liability
        {
            get
            {
                return this.liabilityField;
            }
            set
            {
                this.liabilityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.ech.ch/xmlns/eCH-0119/3")]
        public string liabilityInterest
        {
            get
            {
                return this.liabilityInterestField;
            }
            set
            {
                this.liabilityInterestField = value;
            }
        }
    }
}
