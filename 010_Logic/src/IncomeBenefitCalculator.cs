using System;
using System.Collections.Generic;

using Providence.BusinessObjects;
using Providence.BusinessObjects.Result;

using Providence.Calculation.Logic;
using Providence.BusinessObjects.Common;

internal class IncomeBenefitCalculator : BenefitCalculatorBase {

   /// <summary>
   /// Produces one Pillar 1 income benefit per income of every employment, with the person's
   /// inflation index applied.
   /// </summary>
   public List<Benefit> CalculateIncomeBenefits(EventCategoryType eventCategoryType, DateTime dateNow, DateTime effectiveDate, Family family, Person person, ProvidenceSettings settings) {
      DateTime benefitStartDate;
      DateTime? startDate, endDate;
      List<Benefit> benefits = new List<Benefit>();

      if (person?.Employments == null) {
         return benefits;
      }

      if (!settings.AnalyseIncludingIncome) {
         return benefits;
      }

      // The Retirement flag stays in the event type for divorce and marriage and is replaced only
      // in the retirement case.
      EventType eventType = EventType.Retirement;

      switch (eventCategoryType) {
         case EventCategoryType.Divorce:
            eventType |= EventType.AuxiliaryMale;
            eventType |= EventType.AuxiliaryFemale;
            break;
         case EventCategoryType.Marriage:
            eventType |= EventType.Survivor;
            eventType |= EventType.Disability;
            break;
         case EventCategoryType.Retirement:
            eventType = EventType.Retirement;
            break;
         default:
            // An unknown category throws before any benefit is built, even when there are no
            // incomes.
            throw new NotImplementedException($"Category '{eventCategoryType}' is not implemented");
      }

      foreach (Employment employment in person.Employments) {
         foreach (Income income in employment.Incomes) {
            startDate = income.StartDate;
            // An income without a start date is treated as starting on dateNow.
            benefitStartDate = startDate.GetValueOrDefault(dateNow);
            endDate = AgeLogic.GetBenefitEndDateNullable(income.EndDate);

            benefits.Add(CreateBenefit(eventType, dateNow, effectiveDate, PillarType.Pillar1, ProviderType.ThirdPartyProvider, BenefitType.Income, employment.Description, income.YearlyNetIncome, false, benefitStartDate, endDate, settings.InflationIndex, person.Id, true));
         }
      }

      return benefits;
   }
}
