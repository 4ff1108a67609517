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
   public partial class revenueExtensionSidelineRevenueSupportSheetAWithP1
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

      private string incomeSelfEmployedSubTotalAHVField;

      private string incomeSelfEmployedTotalField;

      private string businessAssetsAccordingToBalanceSheetField;

      private string businessAssetsTotalAssetsField;

      private string businessAssetsTotalAssetsWithoutSecuritiesField;

      private string equityTotalBusinessAssetsWithoutSecuritiesField;

      private string equitySelfEmployedEquityWithoutSecuritiesField;

      private string equityAHVTotalBusinessAssetsField;

      private string equityAHVInvestedEquityField;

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
   }
}
