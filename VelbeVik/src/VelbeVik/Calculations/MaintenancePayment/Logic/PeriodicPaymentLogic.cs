/*
 * Prorates monthly maintenance amounts over a tax year. Payments are first filtered to those
 * overlapping the year. Each is then clamped to a phase inside the year by GetPhaseStartInYear and
 * GetPotentialEndOfPhase. RatioOfTimePeriodInYear turns that phase into a fractional month count,
 * which multiplies the monthly amount. Child payments are also split at the end of the month in
 * which the child reaches TaxConstants.AdultAge.
 */
namespace VelbeVik.Calculations.MaintenancePayment.Logic
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using VelbeVik.Calculations.IncomeAsset;
  using VelbeVik.Models.MaintenancePayments.V1;
  using VelbeVik.Models.MaintenancePayments.V1.Dto;
  using VelbeVik.Models.MaintenancePayments.V1.Result;

  public static class PeriodicPaymentLogic
  {
    public static List<PeriodicPaymentChild> GetRelevantChildrenPayments(int taxYear, List<ChildDto> children)
    {
      if (children == null)
      {
        throw new ArgumentNullException(paramName: "children");
      }

      var result = new List<PeriodicPaymentChild>();
      foreach (var child in children)
      {
        var childBecomeAnAdult = child.DateOfBirth.AddYears(TaxConstants.AdultAge);
        // The split point is the last day of the adult month, e.g. an adult date of 2023-04-10
        // gives 2023-04-30.
        var today = new DateTime(childBecomeAnAdult.Year, childBecomeAnAdult.Month, 1).AddMonths(1).AddDays(-1);
        var childMaintenances = GetRelevantMaintenances(taxYear, child.MaintenancePaymentChildren);

        foreach (var childMaintenance in childMaintenances)
        {
          if (today.Year == taxYear)
          {
            var phaseStart = GetPhaseStartInYear(taxYear, childMaintenance.StartDate);
            // The minor phase ends at the maintenance end or the adult month end, whichever is
            // earlier; a null EndDate compares false, so today is used. If StartDate lies after
            // today, the end precedes the start and the amount is zero, but the entry is still
            // added.
            var phaseEnd = GetPotentialEndOfPhase(taxYear, childMaintenance.EndDate < today ? childMaintenance.EndDate : (DateTime?)today);
            var amount = CalculatePeriodAmountInYear(taxYear, phaseStart, phaseEnd, childMaintenance.MonthlyAmount);
            result.Add(new PeriodicPaymentChild(child, childMaintenance, phaseStart, phaseEnd, amount, true));
            // A second, adult phase (flag false) exists only when the payment continues past
            // today.
            if (childMaintenance.EndDate == null || childMaintenance.EndDate > today)
            {
              phaseStart = childMaintenance.StartDate > today ? childMaintenance.StartDate : today.AddDays(1); // Because today is the end of the previous phase
              // Skipped when the adult month is December, since today plus one day then falls in
              // the next year.
              if (phaseStart.Year == taxYear)
              {
                phaseEnd = GetPotentialEndOfPhase(taxYear, childMaintenance.EndDate);
                amount = CalculatePeriodAmountInYear(taxYear, phaseStart, phaseEnd, childMaintenance.MonthlyAmount);
                result.Add(new PeriodicPaymentChild(child, childMaintenance, phaseStart, phaseEnd, amount, false));
              }
            }
          }
          else
          {
            var phaseStart = GetPhaseStartInYear(taxYear, childMaintenance.StartDate);
            var phaseEnd = GetPotentialEndOfPhase(taxYear, childMaintenance.EndDate);
            var amount = CalculatePeriodAmountInYear(taxYear, phaseStart, phaseEnd, childMaintenance.MonthlyAmount);
            // The flag is true only when the child turns adult in a later year, i.e. stays a minor
            // through the whole tax year.
            result.Add(new PeriodicPaymentChild(child, childMaintenance, phaseStart, phaseEnd, amount, childBecomeAnAdult.Year > taxYear));
          }
        }
      }

      return result;
    }

    public static IList<PeriodicPaymentPerson> GetRelevantPersonPayments(int taxYear, List<MaintenancePaymentPersonDto> maintenancePayments)
    {
      var maintenances = GetRelevantMaintenances(taxYear, maintenancePayments);
      var result = new List<PeriodicPaymentPerson>();
      foreach (var maintenancePayment in maintenances)
      {
        var phaseStart = GetPhaseStartInYear(taxYear, maintenancePayment.StartDate);
        var phaseEnd = GetPotentialEndOfPhase(taxYear, maintenancePayment.EndDate);
        var totalPayed = CalculatePeriodAmountInYear(taxYear, phaseStart, phaseEnd, maintenancePayment.MonthlyAmount);
        // Net income is prorated over the same phase as the payment.
        var totalIncome = CalculatePeriodAmountInYear(taxYear, phaseStart, phaseEnd, maintenancePayment.NetIncome);
        result.Add(new PeriodicPaymentPerson(maintenancePayment, phaseStart, phaseEnd, totalPayed, totalIncome));
      }

      return result;
    }

    /// <summary>
    /// Keeps payments that start in or before the tax year and have no end or end in or after it;
    /// null input yields an empty list.
    /// </summary>
    private static List<T> GetRelevantMaintenances<T>(int taxYear, IList<T> maintenancePayments) where T : MaintenancePaymentDto
    {
      if (maintenancePayments == null)
      {
        return new List<T>();
      }

      return maintenancePayments.Where(m => m.StartDate.Year <= taxYear && (m.EndDate == null || m.EndDate.Value.Year >= taxYear)).ToList();
    }

    public static decimal CalculatePeriodAmountInYear(int year, DateTime startDate, DateTime endDate, decimal monthlyAmount)
    {
      return monthlyAmount * RatioOfTimePeriodInYear(year, startDate, endDate);
    }

    public static decimal RatioOfTimePeriodInYear(int year, DateTime start, DateTime end)
    {
      var start2year = GetPhaseStartInYear(year, start);
      var end2year = GetPotentialEndOfPhase(year, end);
      // A phase that ends before it starts, as in the child split, counts as zero.
      if (end2year < start2year)
      {
        return decimal.Zero;
      }

      // Example: 2023-03-15 to 2023-06-10 gives 17/31 + 2 + 10/30, about 2.88. Within one month
      // fullMonths is -1, which removes the double count: 2023-03-10 to 2023-03-20 gives 22/31 +
      // 20/31 - 1 = 11/31, the 11 days covered. A whole year gives 1 + 10 + 1 = 12.
      var fullMonths = end2year.Month - start2year.Month - 1;
      var firstMonth = ((decimal)(DateTime.DaysInMonth(start2year.Year, start2year.Month) - start2year.Day + 1) / DateTime.DaysInMonth(start2year.Year, start2year.Month));
      var lastMonth = (decimal)end2year.Day / DateTime.DaysInMonth(end2year.Year, end2year.Month);

      return firstMonth + fullMonths + lastMonth;
    }

    private static DateTime GetPhaseStartInYear(int year, DateTime phaseStart)
    {
      if (phaseStart.Year == year)
      {
        return phaseStart;
      }

      // A start in an earlier year clamps to January 1; a start in a later year stays unchanged.
      return new DateTime(Math.Max(new DateTime(year, 1, 1).Ticks, phaseStart.Ticks));
    }

    private static DateTime GetPotentialEndOfPhase(int year, DateTime? phaseEnd)
    {
      if (phaseEnd != null && phaseEnd.Value.Year == year)
      {
        return phaseEnd.Value;
      }

      // A null end means open-ended and clamps to December 31, as does a later-year end; an
      // earlier-year end stays unchanged.
      return new DateTime(Math.Min(new DateTime(year, 12, 31).Ticks, phaseEnd?.Ticks ?? long.MaxValue));
    }
  }
}
