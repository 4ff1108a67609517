/*
 * Holds bank and insurance settings for third pillar calculations as plain decimals: stamp duties,
 * fees, interest values, a starting tax value and yields. It is marked Serializable and
 * DataModelClass, the latter from the fault-tolerant XML serializer attributes. Unlike the
 * business objects it has no Id and does not implement IBusinessObject. Every member is a
 * non-nullable decimal, so an unset value reads as 0.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings
{
     [Serializable]
     [DataModelClass]
     public class BankAndInsurance
     {
          [ExportableValue("stampDutyBankInvestment")]
          public decimal StampDutyBankInvestment { get; set; }

          /// <summary>
          /// The export key 'stampDutyBankInsurance' differs from the property name, so searching
          /// exported data by the property name won't find it.
          /// </summary>
          [ExportableValue("stampDutyBankInsurance")]
          public decimal StampDutyInsurance { get; set; }

          [ExportableValue("brokerageFees")]
          public decimal BrokerageFees { get; set; }

          [ExportableValue("saveCustodyFee")]
          public decimal SaveCustodyFee { get; set; }

          [ExportableValue("startingTaxValueForSinglePremium")]
          public decimal StartingTaxValueForSinglePremium { get; set; }

          [ExportableValue("couponBondInterest")]
          public decimal CouponBondInterest { get; set; }

          [ExportableValue("interestOnReinvestedCapitalFromTax")]
          public decimal InterestOnReinvestedCapitalFromTax { get; set; }

          [ExportableValue("mortgageWithALoan")]
          public decimal MortgageWithALoan { get; set; }

          [ExportableValue("creditInterestBankLoan")]
          public decimal CreditInterestBankLoan { get; set; }

          [ExportableValue("mortgageInterest")]
          public decimal MortgageInterest { get; set; }

          [ExportableValue("lossOfInterestOnOwnResources")]
          public decimal LossOfInterestOnOwnResources { get; set; }

          /// <summary>
          /// The two yield settings are stored as given; this class applies no range or unit.
          /// </summary>
          [ExportableValue("expectedYieldOfTheWithdrawalPlan")]
          public decimal ExpectedYieldOfTheWithdrawalPlan { get; set; }

          [ExportableValue("middleLongTermExpectedCaptitalYield")]
          public decimal MiddleLongTermExpectedCapitalYield { get; set; }
     }
}
