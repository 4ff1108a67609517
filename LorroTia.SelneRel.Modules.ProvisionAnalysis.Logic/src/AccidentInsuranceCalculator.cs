/*
 * Computes accident insurance figures for one provision and year. BuildDetailResult makes one
 * result per accident insurance entry, holding its insured salary and supplementary values split
 * at the year's maximal insured salary. SumInsuredSalary then totals the insured salaries by
 * looking each entry up by Id in that detail result, so it needs the result built from the same
 * provision. SumSupplementaryInsuredSalary reads the provision directly.
 */
using System;
using System.Linq;

using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;

using Providence.Calculation.Data;

internal static class AccidentInsuranceCalculator
{
  public static AccidentInsuranceDetailResult BuildDetailResult(LorroTia.SelneRel.BusinessObjects.Provision.Provision provision, int year)
  {
    // Returns null without details. SumInsuredSalary checks the same condition first and never
    // reads detailResult in that case, so this null can be passed on to it.
    if (provision.AccidentInsuranceDetails == null)
    {
      return null;
    }

    var result = new AccidentInsuranceDetailResult
    {
      Id = provision.AccidentInsuranceDetails.Id
    };

    foreach (var details in provision.AccidentInsuranceDetails.AccidentInsurances)
    {

      var aiResult = CalculateAccidentInsuranceDetailResult(details, provision, year);

      result.AccidentInsuranceResults.Add(aiResult);
    }

    return result;
  }

  public static decimal? SumInsuredSalary(LorroTia.SelneRel.BusinessObjects.Provision.Provision provision, AccidentInsuranceDetailResult detailResult, decimal medicareSalary, bool retired, int year)
  {
    // Retired persons get 0, not null, before the details are looked at.
    if (retired)
    {
      return 0;
    }

    if (provision.AccidentInsuranceDetails == null)
    {
      // Without details, the medicare salary is used, capped at the yearly maximum.
      return Math.Min(medicareSalary, ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year));
    }

    decimal? result = null;

    // Only entries flagged HasAccidentInsurance count; if there are none, result stays null and
    // the method returns null rather than 0.
    foreach (var insurance in provision.AccidentInsuranceDetails.AccidentInsurances.Where(x => x.HasAccidentInsurance))
    {
      // Single throws unless the detail result holds exactly one result with this Id.
      var aiResult = detailResult.AccidentInsuranceResults.Single(x => x.Id == insurance.Id);

      result = (result ?? 0) + (aiResult.AccidentInsuranceInsuredSalary ?? 0);
    }

    if (result != null)
    {
      // The cap applies to the total, not to each entry: with a maximum of 100,000, salaries of
      // 80,000 and 70,000 sum to 150,000 and yield 100,000.
      return Math.Min(result.Value, ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year));
    }

    return null;
  }

  public static decimal? SumSupplementaryInsuredSalary(LorroTia.SelneRel.BusinessObjects.Provision.Provision provision)
  {
    if (provision.AccidentInsuranceDetails == null)
    {
      return null;
    }

    // A flagged entry with no salary counts as 0, and null is returned only when no entry is
    // flagged, which keeps "none" apart from "zero".
    var insurances = provision.AccidentInsuranceDetails.AccidentInsurances.Where(x => x.HasAccidentInsuranceSupplementary).ToList();

    if (insurances.Any())
    {
      return insurances.Sum(x => x.AccidentInsuranceSupplementaryInsuredSalary ?? 0);
    }

    return null;
  }

  private static AccidentInsuranceResult CalculateAccidentInsuranceDetailResult(LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance.AccidentInsurance x, LorroTia.SelneRel.BusinessObjects.Provision.Provision provision, int year)
  {
    AccidentInsuranceResult result = null;

    result = new AccidentInsuranceResult
    {
      Id = x.Id
    };

    // Without the flag, the insured salary is left unset on the result.
    if (x.HasAccidentInsurance)
    {
      // A missing insured salary is derived from the linked employment's gross income; Single
      // throws if EmploymentId matches no employment or several.
      if (x.AccidentInsuranceInsuredSalary == null)
      {
        var employment = provision.EarnedIncomeDetails.Employments.Single(y => y.Id == x.EmploymentId);

        result.AccidentInsuranceInsuredSalary = Math.Min(employment.GrossIncome, ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year));
      }
      else
      {
        result.AccidentInsuranceInsuredSalary = x.AccidentInsuranceInsuredSalary.Value;
      }
    }

    // The supplementary values depend only on a supplementary salary being present.
    if (x.AccidentInsuranceSupplementaryInsuredSalary != null)
    {
      decimal bellowMaxSalary;
      decimal overMaxSalary;

      decimal tempMaximalInsuredSalary = ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year);

      // Splits the supplementary salary at the yearly maximum: with a maximum of 100,000, a salary
      // of 150,000 gives 100,000 below and 50,000 over; a salary of 80,000 gives 80,000 below and
      // 0 over.
      if (x.AccidentInsuranceSupplementaryInsuredSalary <= tempMaximalInsuredSalary)
      {
        bellowMaxSalary = x.AccidentInsuranceSupplementaryInsuredSalary.Value;
        overMaxSalary = 0;
      }
      else
      {
        bellowMaxSalary = ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year);
        overMaxSalary = x.AccidentInsuranceSupplementaryInsuredSalary.Value - bellowMaxSalary;
      }

      // Each value is its factor times the matching part of the salary; a missing factor yields 0.
      result.DeathCapitalAccidentInsuranceSupplementaryValueBelowMax = x.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax.GetValueOrDefault() * bellowMaxSalary;
      result.DeathCapitalAccidentInsuranceSupplementaryValueOverMax = x.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax.GetValueOrDefault() * overMaxSalary;

      result.DisabilityCapitalAccidentInsuranceSupplementaryValueBelowMax = x.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax.GetValueOrDefault() * bellowMaxSalary;
      result.DisabilityCapitalAccidentInsuranceSupplementaryValueOverMax = x.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax.GetValueOrDefault() * overMaxSalary;

      result.SurvivorsPensionAccidentInsuranceSupplementaryValueBelowMax = x.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax.GetValueOrDefault() * bellowMaxSalary;
      result.SurvivorsPensionAccidentInsuranceSupplementaryValueOverMax = x.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax.GetValueOrDefault() * overMaxSalary;

      result.DisabilityPensionAccidentInsuranceSupplementaryValueBelowMax = x.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax.GetValueOrDefault() * bellowMaxSalary;
      result.DisabilityPensionAccidentInsuranceSupplementaryValueOverMax = x.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax.GetValueOrDefault() * overMaxSalary;

      result.DailyAllowanceAccidentInsuranceSupplementaryValueBelowMax = x.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax.GetValueOrDefault() * bellowMaxSalary;
      result.DailyAllowanceAccidentInsuranceSupplementaryValueOverMax = x.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax.GetValueOrDefault() * overMaxSalary;
    }

    return result;
  }
}
