/*
 * Works out a yearly financial need for each year from the analysis date to the end date. For each
 * year it reads the person's need for the event category. If the settings include spouse benefits
 * and there is a spouse, it adds the spouse's retirement need. CalculateNeedPerPeriod picks the
 * need table and takes the latest entry whose year is not after the period's start year. For
 * retirement, it sets the amount to zero before retirement and prorates it in the year retirement
 * begins. It then grows the amount for inflation by the number of years since the analysis year.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;



namespace Providence.Calculation.Logic.Logic
{
    public static class NeedLogic
    {
        public static Dictionary<int, YearlyNeed> CalculateNeedByPeriodsYearly(ProvidenceSettings settings, 
            DateTime dateOfAnalysis,
            DateTime endDateOfAnalysis,
            Person person,
            Person spouse,
            EventCategoryType eventCategoryType,
            decimal inflationIndex)
        {
            var results = new Dictionary<int, YearlyNeed>();

            // The retirement dates are worked out once, before the loop, and are used in every
            // period.
            var retirementDateOfPerson = RetirementDateLogic.GetRetirementDateWithoutValidation(person.Gender, person.DateOfBirth, person.AgeOfRetirement, null, dateOfAnalysis.Year);
            DateTime? retirementDateOfSpouse = null;
            if (spouse != null)
                retirementDateOfSpouse = RetirementDateLogic.GetRetirementDateWithoutValidation(spouse.Gender, spouse.DateOfBirth, spouse.AgeOfRetirement, null, dateOfAnalysis.Year);

            foreach(var period in Periodicity.Yearly(dateOfAnalysis, dateOfAnalysis, endDateOfAnalysis))
            {
                (decimal inflationedAmount, decimal baseAmount) = CalculateNeedPerPeriod(settings, person, retirementDateOfPerson, eventCategoryType,
                                                                      period.PeriodStart, period.PeriodEnd, dateOfAnalysis, inflationIndex);
                (decimal inflationedAmountSpouse, decimal baseAmountSpouse) = (0, 0);
                // retirementDateOfSpouse.Value is read only when spouse is not null, and that is
                // also the only case in which it was set.
                if (settings.AnalyseIncludingSpouseBenefits && spouse != null)
                    (inflationedAmountSpouse, baseAmountSpouse) = CalculateNeedPerPeriod(settings, spouse, retirementDateOfSpouse.Value,
                                                                    EventCategoryType.Retirement, period.PeriodStart, period.PeriodEnd, dateOfAnalysis, inflationIndex);

                // The amounts are computed from PeriodStart and PeriodEnd, but the record takes
                // the period's analysis-relative dates.
                YearlyNeed newNeed = new YearlyNeed()
                {
                    StartDate = period.PeriodDateOfAnalysisStart,
                    EndDate = period.PeriodDateOfAnalysisEnd,
                    Amount = inflationedAmount + inflationedAmountSpouse,
                    BaseAmount = baseAmount + baseAmountSpouse
                };

                // Dictionary.Add throws if two periods have the same analysis-relative number.
                results.Add(period.PeriodNumberAccordingToDateOfAnalysis, newNeed);
            }

            return results;
        }

        private static (decimal inflationedAmount, decimal baseAmount) 
                CalculateNeedPerPeriod(ProvidenceSettings settings, Person person, DateTime retirementDate, 
                EventCategoryType eventCategoryType, DateTime periodStart, DateTime periodEnd, DateTime dateOfAnalysis, decimal inflationIndex)
        {
            DateTime benefitDate = periodStart;
            System.Collections.ObjectModel.Collection<Need> needs = null;
            switch (eventCategoryType)
            {
                case EventCategoryType.Death:
                    needs = person.Providence.YearlyNeedDeath;
                    break;
                case EventCategoryType.Disability:
                    // The short-term disability table applies while the period starts less than
                    // two years after the analysis date. From the two-year mark on, the long-term
                    // table is used.
                    if(dateOfAnalysis.AddYears(2) > benefitDate)
                        needs = person.Providence.YearlyNeedDisabilityShortTerm;
                    else
                        needs = person.Providence.YearlyNeedDisability;
                    break;
                case EventCategoryType.Retirement:
                    needs = person.Providence.YearlyNeedRetirement;
                    break;
            }

            // Example: there are entries for two years, and the period starts in a year between
            // them. The earlier entry is chosen and later entries are ignored. An unmatched
            // category leaves needs as null, and this, like having no entry on or before the year,
            // gives (0, 0).
            var need = needs?.Where(n => n.Year <= benefitDate.Year).OrderByDescending(n => n.Year).FirstOrDefault();

            if (need == null)
                return (0, 0);

            decimal amount = need.Amount, baseAmount = amount;

            if (eventCategoryType == EventCategoryType.Retirement)
            {
                // Retirement after the period's end makes both amounts zero. Retirement before the
                // period's start keeps the full amount.
                if(periodEnd < retirementDate)
                {
                    (amount, baseAmount) = (0, 0);
                }
                else if(benefitDate <= retirementDate)
                {
                    // Only the amount is prorated. The base amount keeps the full yearly value.
                    amount = ProrataCalculator.CalculateProrata(benefitDate, periodEnd, retirementDate, periodEnd, amount);
                }
            }

            // Example: with an inflation index of 0.02 and a period starting three calendar years
            // after the analysis year, the factor is 1.02^3 = 1.061208, so 10000 becomes 10612.08.
            // The power is computed in double, which can add small rounding errors.
            amount = amount * (decimal)Math.Pow((double)(1 + inflationIndex), benefitDate.Year - dateOfAnalysis.Year);
            // The base amount is grown for inflation as well, so it differs from the amount only
            // by the retirement proration.
            baseAmount = baseAmount * (decimal)Math.Pow((double)(1 + inflationIndex), benefitDate.Year - dateOfAnalysis.Year);

            return (amount, baseAmount);
        }
    }
}
