/*
 * Holds housing settings for third pillar calculations: mortgage and loan values, financing
 * limits, notional rental values, utilities, renovation and a feasibility limit. Like
 * BankAndInsurance it has no Id, and all its values are non-nullable decimals. It is reached
 * through Options.HouseAndLive, which exports it as 'residence'.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
     [Serializable]
     [DataModelClass]
     public class HouseAndLive
     {
          [ExportableValue("firstMortgageCurrent")]
          public decimal FirstMortgageCurrent { get; set; }

          [ExportableValue("firstMortgageAverage")]
          public decimal FirstMortgageAverage { get; set; }

          [ExportableValue("secondMortgageCurrent")]
          public decimal SecondMortgageCurrent { get; set; }

          [ExportableValue("secondMortgageAverage")]
          public decimal SecondMortgageAverage { get; set; }

          [ExportableValue("loanSecondThirdPillarCurrent")]
          public decimal LoanSecondThirdPillarCurrent { get; set; }

          [ExportableValue("loanSecondThirdPillarAverage")]
          public decimal LoanSecondThirdPillarAverage { get; set; }

          /// <summary>
          /// Exported as 'opportunityAverage', while the property name drops 'Average'.
          /// </summary>
          [ExportableValue("opportunityAverage")]
          public decimal Opportunity { get; set; }

          [ExportableValue("maxFinancingFirstMortgageAverage")]
          public decimal MaxFinancingFirstMortgageAverage { get; set; }

          [ExportableValue("maxFinancingMortgageTotalAverage")]
          public decimal MaxFinancingMortgageTotalAverage { get; set; }

          /// <summary>
          /// These two keys do not follow the property names: the Ratio property exports as
          /// 'notionalRentalValueCurrent' and the Base property as 'notionalRentalValueAverage'.
          /// </summary>
          [ExportableValue("notionalRentalValueCurrent")]
          public decimal NotionalRentalValueRatio { get; set; }

          [ExportableValue("notionalRentalValueAverage")]
          public decimal NotionalRentalValueBase { get; set; }

          /// <summary>
          /// Exported as 'utilitiesAverage'; the property itself is just Utilities.
          /// </summary>
          [ExportableValue("utilitiesAverage")]
          public decimal Utilities { get; set; }

          [ExportableValue("renovationAndMaintenance")]
          public decimal RenovationAndMaintenance { get; set; }

          /// <summary>
          /// Exported under the key 'limitForFeasibiltyAverage', whose spelling differs from the
          /// property name.
          /// </summary>
          [ExportableValue("limitForFeasibiltyAverage")]
          public decimal LimitForFeasibility { get; set; }
     }
}
