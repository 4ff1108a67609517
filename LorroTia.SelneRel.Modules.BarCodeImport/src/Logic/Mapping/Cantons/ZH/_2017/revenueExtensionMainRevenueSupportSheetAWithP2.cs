using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2017
{
   [GeneratedCodeAttribute("xsd", "4.6.1055.0")]
   [SerializableAttribute()]
   [DebuggerStepThroughAttribute()]
   [DesignerCategoryAttribute("code")]
   [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.zh.ch/xmlns/zh-taxdeclaration-it/ech3-0/5")]
   public partial class revenueExtensionMainRevenueSupportSheetAWithP2
   {
      #region fields

      private string mainRevenueSourcePartner1Field;

      private string mainRevenueSourcePartner2Field;

      private string sidelineRevenueSourcePartner1Field;

      private string sidelineRevenueSourcePartner2Field;

      private string companyNameLine1Field;

      private string businessSectorField;

      private string fiscalYearStartDateField;

      private string fiscalYearEndDateField;

      private string grossTurnoverField;

      private string costsForMaterialGoods3rdServicesField;

      private string interestOnDebtIncomeStatementField;

      private string earningsNetProfitField;

      private string chargingCashPayoutField;

      private string chargingPersonalColumnsField;

      private string chargingFurtherChargingField;

      private string chargingInKindField;

      private string chargingFurtherCorrectionSignField;

      private string chargingFurtherCorrectionField;

      private string incomeSelfEmployedSubTotalAHVField;

      private string deductionPersonalAHVField;

      private string deductionGrossEarningsBusinessAssetsField;

      private string furtherDeductionsField;

      private string incomeSelfEmployedTotalField;

      private string underevaluationPercentageStartField;

      private string underevaluationPercentageEndField;

      private string writedownPercentageBusinessPropertyField;

      private string businessAssetsAccordingToBalanceSheetField;

      private string businessAssetsTotalAssetsField;

      private string businessAssetsTotalAssetsWithoutSecuritiesField;

      private string equityTotalBusinessAssetsWithoutSecuritiesField;

      private string equitySelfEmployedEquityWithoutSecuritiesField;

      private string equityAHVTotalBusinessAssetsField;

      private string equityAHVInvestedEquityField;

      private string supportSheetAWithSignatureField;

      private costOfProduction[] costOfProductionField;

      private declarationValue[] declarationValueField;

      private underevaluation[] underevaluationField;

      private valueFiscalYearStart[] valueFiscalYearStartField;

      private valueBeforeWritedown[] valueBeforeWritedownField;

      private bookedWritedown[] bookedWritedownField;

      private valueFiscalYearEnd[] valueFiscalYearEndField;

      #endregion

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

      public string grossTurnover
      {
         get
         {
            return this.grossTurnoverField;
         }
         set
         {
            this.grossTurnoverField = value;
         }
      }

      public string costsForMaterialGoods3rdServices
      {
         get
         {
            return this.costsForMaterialGoods3rdServicesField;
         }
         set
         {
            this.costsForMaterialGoods3rdServicesField = value;
         }
      }

      public string interestOnDebtIncomeStatement
      {
         get
         {
            return this.interestOnDebtIncomeStatementField;
         }
         set
         {
            this.interestOnDebtIncomeStatementField = value;
         }
      }

      public string earningsNetProfit
      {
         get
         {
            return this.earningsNetProfitField;
         }
         set
         {
            this.earningsNetProfitField = value;
         }
      }

      public string chargingCashPayout
      {
         get
         {
            return this.chargingCashPayoutField;
         }
         set
         {
            this.chargingCashPayoutField = value;
         }
      }

      public string chargingPersonalColumns
      {
         get
         {
            return this.chargingPersonalColumnsField;
         }
         set
         {
            this.chargingPersonalColumnsField = value;
         }
      }

      public string chargingFurtherCharging
      {
         get
         {
            return this.chargingFurtherChargingField;
         }
         set
         {
            this.chargingFurtherChargingField = value;
         }
      }

      public string chargingInKind
      {
         get
         {
            return this.chargingInKindField;
         }
         set
         {
            this.chargingInKindField = value;
         }
      }

      public string chargingFurtherCorrectionSign
      {
         get
         {
            return this.chargingFurtherCorrectionSignField;
         }
         set
         {
            this.chargingFurtherCorrectionSignField = value;
         }
      }

      public string chargingFurtherCorrection
      {
         get
         {
            return this.chargingFurtherCorrectionField;
         }
         set
         {
            this.chargingFurtherCorrectionField = value;
         }
      }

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

      public string businessAssetsAccordingToBalanceSheet
      {
         get
         {
            return this.businessAssetsAccordingToBalanceSheetField;
         }
         set
         {
            this.businessAssetsAccordingToBalanceSheetField = value;
         }
      }

      public string businessAssetsTotalAssets
      {
         get
         {
            return this.businessAssetsTotalAssetsField;
         }
         set
         {
            this.businessAssetsTotalAssetsField = value;
         }
      }

      public string businessAssetsTotalAssetsWithoutSecurities
      {
         get
         {
            return this.businessAssetsTotalAssetsWithoutSecuritiesField;
         }
         set
         {
            this.businessAssetsTotalAssetsWithoutSecuritiesField = value;
         }
      }

      public string equityTotalBusinessAssetsWithoutSecurities
      {
         get
         {
            return this.equityTotalBusinessAssetsWithoutSecuritiesField;
         }
         set
         {
            this.equityTotalBusinessAssetsWithoutSecuritiesField = value;
         }
      }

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

      public string equityAHVTotalBusinessAssets
      {
         get
         {
            return this.equityAHVTotalBusinessAssetsField;
         }
         set
         {
            this.equityAHVTotalBusinessAssetsField = value;
         }
      }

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

      public string supportSheetAWithSignature
      {
         get
         {
            return this.supportSheetAWithSignatureField;
         }
         set
         {
            this.supportSheetAWithSignatureField = value;
         }
      }

      [XmlElementAttribute("costOfProduction")]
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

      [XmlElementAttribute("declarationValue")]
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

      [XmlElementAttribute("underevaluation")]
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

      [XmlElementAttribute("valueFiscalYearStart")]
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

      [XmlElementAttribute("valueBeforeWritedown")]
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

      [XmlElementAttribute("bookedWritedown")]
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

      [XmlElementAttribute("valueFiscalYearEnd")]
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
   }
}
