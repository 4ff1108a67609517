/*
 * Builds and reads age-indexed income schedules, in which each IncomeFromAge holds from its age
 * until the next higher age in the set. A single current income is extrapolated backwards with the
 * growth rates in ProvisionConstants.ConversionRateTable, and that schedule can be averaged over
 * calendar years. An employment and its results can also yield a schedule, and any schedule can
 * become consecutive dated Income periods. Readers sort or search by age, so a schedule may be
 * stored in any order.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Employment = LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome.Employment;
using Person = LorroTia.SelneRel.BusinessObjects.Person;

internal static class IncomeProjection
{
    /// <summary>
    /// Return the incomes by age, beginning with the current age and removing the growth of each previous age
    /// down to the OASI admission age.
    /// </summary>
    /// <param name="amount">The current income.</param>
    /// <param name="estate">The date of the estates computation.</param>
    /// <param name="birthday">The birthday.</param>
    /// <param name="validFromDate">The date of the provision project computation.</param>
    /// <returns>Collection with the ages and the gross income</returns>
    public static ICollection<IncomeFromAge> BuildIncomeSchedule(decimal amount, DateTime estate, DateTime birthday, DateTime validFromDate)
    {
        List<IncomeFromAge> ages = new List<IncomeFromAge>();
        // A zero income yields an empty schedule, which ComputeAverageIncome turns into null.
        if (amount == decimal.Zero)
        {
            return ages;
        }
        var actAge = amount;
        var currentAge = AgeLogic.GetAge(estate, birthday);
        var oasAdmissionAge = ProvidenceDataProvider.Instance.GetOasiAdmissionAge(validFromDate.Year);
        // The current age keeps the amount unchanged; if it is already at or below the OASI
        // admission age, this stays the only entry.
        ages.Add(new IncomeFromAge(currentAge, amount));
        //Calculate the income until oas admission age
        for (int age = currentAge - 1; age >= oasAdmissionAge; age--)
        {
            // Each earlier age removes its own rate: if the rate found for 44 is 0.02 and the
            // income at 45 is 50000, age 44 gets 50000 / 1.02 = 49019.61.
            var growth = GetIncomeGrowth(age);
            actAge /= (decimal.One + growth);
            ages.Add(new IncomeFromAge(age, actAge));
        }

        actAge = amount;

        for (int age = currentAge + 1; age <= AgeLogic.GetAge(estate, birthday); age++)
        {
            var growth = GetIncomeGrowth(age);
            actAge *= (decimal.One + growth);
            ages.Add(new IncomeFromAge(age, actAge));
        }
        return ages;
    }

    public static ICollection<IncomeFromAge> CreateInitialIncome(decimal amount)
    {
        // A single entry from age 0 makes GetLatestIncome return amount for every age that is not
        // negative.
        return new List<IncomeFromAge>
                   {
                       new IncomeFromAge(0, amount)
                   };
    }

    public static decimal? ComputeAverageIncome(decimal amount, DateTime estate, DateTime birthday, DateTime validFromDate, int yearFrom, int yearTo)
    {
        var ages = BuildIncomeSchedule(amount, estate, birthday, validFromDate);
        if (ages == null || !ages.Any())
        {
            return null;
        }
        // The range covers whole calendar years, and each yearly period is looked up at its end
        // date.
        var start = new DateTime(yearFrom, 1, 1);
        var end = new DateTime(yearTo, 12, 31);
        var retVal = new List<decimal>();
        foreach (var x in Periodicity.Yearly(start, start, end))
        {
            var value = GetLatestIncome(ages, birthday, x.PeriodEnd);
            retVal.Add(value);
        }
        if (!retVal.Any())
        {
            return null;
        }
        // Plain mean of the per-period incomes, e.g. 49019.61 and 50000 give 49509.80.
        return retVal.Average();
    }

    public static decimal GetLatestIncome(ICollection<IncomeFromAge> incomeFromAges, DateTime birthday, DateTime estate)
    {
        var startFirstRetirementMonth = birthday.AddMonths(1);
        // Age counts from the first day of the month after the birthday, so a birthday on the 15th
        // moves the age change to the 1st of the next month.
        var startRetirementDate = new DateTime(startFirstRetirementMonth.Year, startFirstRetirementMonth.Month, 1);
        var currentAge = AgeLogic.GetAge(estate, startRetirementDate);
        // Takes the entry with the highest FromAge not above the age; among equal FromAge values
        // the earlier entry wins, as OrderByDescending is stable. Ages below every entry give
        // zero.
        var income = incomeFromAges.OrderByDescending(x => x.FromAge).FirstOrDefault(x => x.FromAge <= currentAge);
        if (income == null)
        {
            return decimal.Zero;
        }
        return income.Income;
    }

    private static decimal GetIncomeGrowth(int age)
    {
        // The table is read as steps: the rate of the highest key not above age applies, and ages
        // below all keys grow by zero.
        var rates = ProvisionConstants.ConversionRateTable.Where(x => x.Key <= age).ToList();
        if (!rates.Any())
        {
            return decimal.Zero;
        }
        return rates.OrderByDescending(x => x.Key).First().Value;
    }

    public static ICollection<IncomeFromAge> BuildEmploymentIncomes(Person person, Employment employment, EmploymentResult employmentResult, DateTime estate, bool noLagging)
    {
        var incomeFromAges = new Collection<IncomeFromAge>();
        if (employment is DummyEmployment dummy)
        {
            incomeFromAges.AddRange(dummy.IncomeAges.Select(x => new IncomeFromAge(x.FromAge, x.Income)));
        }
        else
        {
            // Without EmploymentSince the gross income applies from age 0; DateOfBirth must have a
            // value or .Value throws.
            var ifa = new IncomeFromAge(employment.EmploymentSince.HasValue ? AgeLogic.GetAge(employment.EmploymentSince.Value, person.DateOfBirth.Value) : 0, employment.GrossIncome);
            incomeFromAges.Add(ifa);
            if (noLagging)
            {
                foreach (var prt in employment.PartialRetirements.OrderBy(x => x.EmploymentFrom))
                {
                    IncomeFromAge grossIncomeFromAge;
                    // Single throws unless exactly one result has this Id, so results must cover
                    // each partial retirement once.
                    var partialRetirementResult = employmentResult.PartialRetirementResults.Single(x => x.Id == prt.Id);
                    // EmploymentFrom serves as the age from which the reduced income holds, e.g.
                    // gross 80000 at rate 0.6 gives 48000.
                    grossIncomeFromAge = new IncomeFromAge(prt.EmploymentFrom, employment.GrossIncome * partialRetirementResult.EmploymentRate);
                    incomeFromAges.Add(grossIncomeFromAge);
                }
            }
        }
        if (noLagging)
        {
            // A zero entry at the final retirement age ends the income, since readers take each
            // entry as holding until the next age.
            var retirementIncome = new IncomeFromAge(employmentResult.FinalRetirementAge, decimal.Zero);
            incomeFromAges.Add(retirementIncome);
        }
        return incomeFromAges;

    }

    public static IEnumerable<Income> ToBenefitIncomes(this IEnumerable<IncomeFromAge> incomeFromAges, DateTime validFrom, DateTime birthday, DateTime dossierFrom)
    {
        var ret = new Collection<Income>();
        // Sorting by age is needed because each period is closed by the start of the next one.
        var ifas = incomeFromAges.OrderBy(x => x.FromAge).ToList();
        Income lastIncome = null;
        foreach (var ifa in ifas)
        {
            DateTime startDate;
            Income income;
            startDate = AgeLogic.GetBenefitStartDate(birthday.AddYears(ifa.FromAge));
            income = new Income()
            {
                StartDate = startDate,
                YearlyNetIncome = ifa.Income
            };
            if (lastIncome != null)
            {
                // Ending the previous period the day before this start keeps periods contiguous
                // without overlap.
                lastIncome.EndDate = startDate.AddDays(-1);
            }
            ret.Add(income);
            lastIncome = income;
        }
        if (lastIncome != null)
        {
            // The last period has no following entry, so it is cut at validFrom.
            lastIncome.EndDate = validFrom;
        }
        return ret;
    }
}
