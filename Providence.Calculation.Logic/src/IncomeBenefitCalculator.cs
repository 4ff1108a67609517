/*
 * Produces one income Benefit for every income of every employment of a person, using the Income
 * pillar and provider and the settings' inflation index. The event type is derived once from the
 * category and shared by all benefits. Unlike asset benefits, incomes are not filtered by end
 * date.
 */
using System;
using System.Collections.Generic;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

using Providence.Calculation.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;

internal class IncomeBenefitCalculator : BenefitCalculatorBase {

   public List<Benefit> CalculateIncomeBenefits(EventCategoryType eventCategoryType, DateTime dateNow, DateTime effectiveDate, Family family, Person person, ProvidenceSettings settings) {
      DateTime benefitStartDate;
      DateTime? startDate, endDate;
      List<Benefit> benefits = new List<Benefit>();

      // A null person, a null employment list or settings that exclude income yield an empty list.
      if (person?.Employments == null) {
         return benefits;
      }

      if (!settings.AnalyseIncludingIncome) {
         return benefits;
      }

      // The Retirement flag stays in the event type for disability and death and is replaced only
      // in the retirement case.
      EventType eventType = EventType.Retirement;

      // Example: Disability yields Retirement | DisabilityIllness | DisabilityAccident. An
      // unsupported category throws before any income is read.
      switch (eventCategoryType) {
         case EventCategoryType.Disability:
            eventType |= EventType.DisabilityIllness;
            eventType |= EventType.DisabilityAccident;
            break;
         case EventCategoryType.Death:
            eventType |= EventType.DeathIllness;
            eventType |= EventType.DeathAccident;
            break;
         case EventCategoryType.Retirement:
            eventType = EventType.Retirement;
            break;
         default:
            throw new NotImplementedException($"Category '{eventCategoryType}' is not implemented");
      }

      foreach (Employment employment in person.Employments) {
         foreach (Income income in employment.Incomes) {
            startDate = income.StartDate;
            // An income without a start date is treated as starting at dateNow.
            benefitStartDate = startDate.GetValueOrDefault(dateNow);
            endDate = AgeLogic.GetBenefitEndDateNullable(income.EndDate);

            // Income benefits are always passed as non-capital.
            benefits.Add(CreateBenefit(eventType, dateNow, effectiveDate, PillarType.Income, ProviderType.Income, BenefitType.Income, employment.Description, income.YearlyNetIncome, false, benefitStartDate, endDate, settings.InflationIndex, person.Id, true));
         }
      }

      return benefits;
   }
}
