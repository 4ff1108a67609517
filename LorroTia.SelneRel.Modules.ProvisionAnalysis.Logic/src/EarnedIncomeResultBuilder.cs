/*
 * Builds the earned income results for a provision analysis from the provision's employments.
 * BuildEarnedIncomeDetailResult calls BuildEmploymentResult once for each employment, and that
 * method fills in wage continuation days, daily allowance amounts, retirement ages and dates, and
 * a partial retirement schedule. Table values come from ProvidenceDataProvider.Instance, keyed by
 * the year of the analysis date. The other helpers total gross income, pick one employment type
 * for the provision, and map between two wage continuation scale enums. The class is static and
 * keeps no state between calls.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;
using Providence.Calculation.Logic;

internal static class EarnedIncomeResultBuilder
{
    #region Methods
    public static EarnedIncomeDetailResult BuildEarnedIncomeDetailResult(ProvisionVariant provisionVariant,
        Provision provision, Person person)
    {
        // With no earned income details the method returns null, not an empty result, so callers
        // must check for null.
        if (provision.EarnedIncomeDetails == null)
        {
            return null;
        }

        var result = new EarnedIncomeDetailResult {Id = provision.EarnedIncomeDetails.Id};

        foreach (var employment in provision.EarnedIncomeDetails.Employments)
        {
            var employmentResult = BuildEmploymentResult(provisionVariant, provision.PersonalSettings,
                                             person, employment);
            result.EmploymentResults.Add(employmentResult);
        }

        return result;
    }

    public static EmploymentResult BuildEmploymentResult(ProvisionVariant provisionVariant,
        ProvisionPersonalSettings personalSettings, Person person,
        Employment employment)
    {
        var result = new EmploymentResult {Id = employment.Id};

        // A day count set on the employment overrides the computed value.
        if (employment.WageContinuationDays != null)
            result.WageContinuationDays = employment.WageContinuationDays.Value;
        else
        {
            DateTime? employmentSince = employment.EmploymentSince;
            // With no start date, lawFromDate equals the analysis date, so the strict comparison
            // below fails and the days become 0. Otherwise it is the start date plus the minimum
            // months for the analysis year; for example, a 3 month minimum after a 1 March start
            // gives 1 June.
            DateTime lawFromDate = employmentSince == null
                ? provisionVariant.DateOfAnalysis
                : employmentSince.Value.AddMonths(ProvidenceDataProvider.Instance.GetWageContinuationEmploymentMinimumMonths(provisionVariant.DateOfAnalysis.Year));

            if (lawFromDate < provisionVariant.DateOfAnalysis
                && employmentSince != null)
            {
                WageContinuationScaleType scaleType = GetWageContinuationScaleType(employment.
                                                     ScaleWageContinuationType);
                // Only calendar years are compared and months are ignored, so a start in December
                // 2019 with an analysis in January 2020 counts as 1 year.
                int yearsFromAnalysis = provisionVariant.DateOfAnalysis.Year -
                                        employmentSince.Value.Year;
                result.WageContinuationDays =
                    ProvidenceDataProvider.Instance.GetWageContinuationDays(scaleType,
                                                                            yearsFromAnalysis);
            }
            else
                result.WageContinuationDays = 0;
        }

        // This runs after the day count is set, so it also clears a count taken from the
        // employment.
        if (employment.EmploymentType == EmploymentType.Unemployed)
            result.WageContinuationDays = 0;

        foreach (DailyAllowanceInsurance dailyAllowanceInsurance
            in employment.DailyAllowanceInsurances)
        {
            var  dailyAllowanceInsuranceResult
                = new DailyAllowanceInsuranceResult {Id = dailyAllowanceInsurance.Id};

            result.DailyAllowanceInsuranceResults.Add(dailyAllowanceInsuranceResult);
            // Each annual amount is gross income times the rate, and a missing rate falls back to
            // the default for the analysis year. For example, an income of 80000 at a rate of 0.8
            // gives 64000.
            dailyAllowanceInsuranceResult.DailyAllowanceInsuranceAnnualAmountIllness =
                (decimal) employment.GrossIncome *
                (decimal) (dailyAllowanceInsurance.DailyAllowanceInsuranceRateIllness ??
                           ProvidenceDataProvider.Instance.
                           GetDailyAllowanceRate(provisionVariant.DateOfAnalysis.Year));
            dailyAllowanceInsuranceResult.DailyAllowanceInsuranceAnnualAmountAccident =
                (decimal) employment.GrossIncome *
                (decimal) (dailyAllowanceInsurance.DailyAllowanceInsuranceRateAccident ??
                           ProvidenceDataProvider.Instance.
                           GetDailyAllowanceRate(provisionVariant.DateOfAnalysis.Year));
        }

        // The employment's own final age comes first, then the personal settings. Only when both
        // are null is the age from RetirementDateLogic used, together with its month.
        int? configuredRetirementAge = employment.FinalRetirementAge ??
                                       personalSettings.RetirementAge;
        // default joined person retirement age
        PensionAge oasiRetirementAge = RetirementDateLogic.GetOasiRetirementAge((GenderType) person.Gender,
            person.DateOfBirth.Value.Year, provisionVariant.DateOfAnalysis.Year);
        int retirementAge = configuredRetirementAge ?? oasiRetirementAge.Year;
        // A configured age always gets month 0, so only the computed age adds a month offset.
        int retirementMonth = configuredRetirementAge.HasValue ? 0 : oasiRetirementAge.Month;

        // set retirement age 
        result.FinalRetirementAge = retirementAge;
        // One day is subtracted, so the date stored is the day before the date RetirementDateLogic
        // returns.
        result.FinalRetirementDate = RetirementDateLogic.GetRetirementDateWithoutValidation((GenderType) person.Gender, (DateTime) person.DateOfBirth,
            retirementAge, retirementMonth, provisionVariant.DateOfAnalysis.Year).AddDays(-1);
        // A missing rate counts as full employment (1).
        result.EmploymentRate = employment.EmploymentRate ?? 1m;

        // Full employment ends at the earliest partial retirement start age, or at the final age
        // if there are no steps. With steps from 63 and 60, this gives 60.
        int endRetirementAge = employment.PartialRetirements.OrderBy(x => x.EmploymentFrom).FirstOrDefault()?.EmploymentFrom ?? retirementAge;
        result.RetirementAge = endRetirementAge;
        result.RetirementDate = RetirementDateLogic.GetRetirementDateWithoutValidation((GenderType)person.Gender, (DateTime)person.DateOfBirth,
            endRetirementAge, retirementMonth, provisionVariant.DateOfAnalysis.Year).AddDays(-1);

        int previousRetirementAge = retirementAge;
        // Steps run from the latest start age down, so each step ends one year before the step
        // after it begins. Example: final age 65, steps from 63 and 60 give results with ages 65
        // and 62.
        foreach (PartialRetirement partialRetirement in
            employment.PartialRetirements
                      .OrderByDescending(x => x.EmploymentFrom))
        {
            // The date is the last day of the birth month in the year of birth plus the age, not
            // the date from RetirementDateLogic used above. For example, a birth on 15 March 1960
            // at age 65 gives 31 March 2025. A missing rate becomes 0 here, not 1.
            result.PartialRetirementResults.Add(
                       new PartialRetirementResult
                           {
                               Id = partialRetirement.Id,
                               EmploymentRate = partialRetirement.EmploymentRate ?? 0,
                               RetirementAge = previousRetirementAge,
                               RetirementDate = new DateTime(person.DateOfBirth.Value.Year, person.DateOfBirth.Value.Month, 1).
                                       AddMonths(1).AddDays(-1).AddYears(previousRetirementAge)
                           });
            // The next, earlier step ends one year before this step begins.
            previousRetirementAge = partialRetirement.EmploymentFrom - 1;
        }

        return result;
    }

    public static decimal? GetTotalGrossIncome(Provision provision)
    {
        // The sum is null only when there are no details, and it is 0 when the employment list is
        // empty.
        decimal? employemntSum = provision.EarnedIncomeDetails?.Employments.Sum(x => x.GrossIncome)
            ?? null;
        // A total set on the provision takes precedence over the employment sum.
        return provision.GrossIncomeTotal ?? employemntSum;
        
    }

    public static EmploymentType GetEmploymentType(Provision provision)
    {
        var employmentTypes = provision.EarnedIncomeDetails?.
            Employments.Select(x => x.EmploymentType).Distinct().ToList();

        EmploymentType employmentType;
        // Two or more distinct types give Mixed and exactly one gives that type. No details or no
        // employments give the enum value 0.
        if ((employmentTypes != null) && (employmentTypes.Count > 1))
        {
            employmentType = EmploymentType.Mixed;
        }
        else if ((employmentTypes != null) && (employmentTypes.Count == 1))
        {
            employmentType = employmentTypes.Single();
        }
        else
        {
            employmentType = 0;
        }

        // A type set on the provision overrides whatever was derived from the employments.
        if (provision.EmploymentType != null)
            employmentType = (EmploymentType) provision.EmploymentType;
        return employmentType;
    }

    public static ScaleWageContinuationType ToScaleWageContinuationType(
        WageContinuationScaleType? scaleWageContinuationType)
    {
        if (scaleWageContinuationType != null)
            switch (scaleWageContinuationType.Value)
            {
                case WageContinuationScaleType.I:
                    return ScaleWageContinuationType.ContinuationBasel;
                case WageContinuationScaleType.II:
                    return ScaleWageContinuationType.ContinuationBern;
                default:
                    return ScaleWageContinuationType.ContinuationZurich;
            }
        return ScaleWageContinuationType.ContinuationZurich;
    }

    /// <summary>
    /// Reverses ToScaleWageContinuationType, and any value other than Basel or Bern, as well as
    /// null, maps to III. A round trip keeps I, II and III unchanged.
    /// </summary>
    private static Providence.Calculation.Data.BusinessObjects.WageContinuationScaleType GetWageContinuationScaleType(ScaleWageContinuationType? scaleWageContinuationType)
    {
        if (scaleWageContinuationType != null)
            switch (scaleWageContinuationType.Value)
            {
                case ScaleWageContinuationType.ContinuationBasel:
                    return Providence.Calculation.Data.BusinessObjects.WageContinuationScaleType.
                        I;
                case ScaleWageContinuationType.ContinuationBern:
                    return Providence.Calculation.Data.BusinessObjects.
                        WageContinuationScaleType.II;
                default:
                    return Providence.Calculation.Data.BusinessObjects.
                        WageContinuationScaleType.III;
            }
        return Providence.Calculation.Data.BusinessObjects.WageContinuationScaleType.
            III;
    }
    #endregion Methods
}
