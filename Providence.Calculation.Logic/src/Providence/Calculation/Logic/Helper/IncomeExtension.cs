using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Providence.Calculation.Logic;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Providence.Calculation.Logic.Helper
{
	/// <summary>
	/// a class with extensions for determining the incomes valid at a date
	/// </summary>
	public static class IncomeExtension
	{
		/// <summary>
		/// The predicate, if given, limits which employments are summed; null when no employment
		/// has a valid income.
		/// </summary>
		public static Nullable<decimal> GetIncomeAtSpecifiedDate(this Person person, DateTime date, Func<Employment, bool> predicate = null)
		{
			IList<Employment> employments = person.Employments;
			if (predicate != null)
			{
				employments = employments.Where(predicate).ToList();
			}

			var incomes = employments.Select(employment => employment.GetIncomeAtSpecifiedDate(date)).Where(income => income.HasValue).Select(income => income.Value).ToList();

			if (!incomes.Any())
			{
				return null;
			}

			return incomes.Sum();
		}

		/// <summary>
		/// Calculates the sum of the yearly net incomes valid at the specified date.
		/// </summary>
		/// <param name="employment">the employment</param>
		/// <param name="date">the date</param>
		/// <returns>the sum of the incomes or null if no income is valid at the date</returns>
		public static Nullable<decimal> GetIncomeAtSpecifiedDate(this Employment employment, DateTime date)
		{
			// An income with no start or no end is open on that side; both bounds are inclusive.
			// Ordering does not change the sum.
			var incomesInSpecifiedDate = employment.Incomes.OrderByDescending(income => income.StartDate ?? DateTime.MinValue)
				.Where(income => (!income.StartDate.HasValue || income.StartDate.Value <= date) && (!income.EndDate.HasValue || income.EndDate.Value >= date)).ToList();
			if (!incomesInSpecifiedDate.Any())
			{
				return null;
			}

			return incomesInSpecifiedDate.Sum(income => income.YearlyNetIncome);
		}
	}
}
