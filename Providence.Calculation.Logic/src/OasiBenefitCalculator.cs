/*
 * Works out, from a person's yearly first pillar account entries, which contribution years are
 * missing, which are filled from earlier years or credits, and the average amounts per age period.
 * The constructor does all the work up front, in a fixed order. It builds educational credits by
 * age first, because the entry results and both credit tallies read them. It then builds a tally
 * up to the current age and one up to the OASI retirement age. The contribution totals come last,
 * from the projected tally. The public getters only read these cached results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.DetailCalculations.FirstPillar;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Object for calculating first pillar individual accounts
/// </summary>
internal class OasiBenefitCalculator
{
	private readonly Collection<IndividualAccount> _firstPillarIndividualAccounts;

	private readonly Collection<IndividualAccount> _firstPillarCoupleIndividualAccounts;

	private readonly CreditTally _currentCredits;

	private readonly CreditTally _projectedCredits;

	private readonly ContributionTotals _contributionTotals;

	private readonly Collection<IndividualAccontEntryResult> _individualAccontEntryResults;

	/// <summary>
	/// Educational credits keyed by age; every lookup uses TryGetValue, so an age without an entry
	/// counts as 0.
	/// </summary>
	private readonly Dictionary<int, decimal> _accountEducationalCreditAccumulations;

	private readonly DateTime _firstPillarAgeDate;

	private readonly int _oasiRetirementAge;

	private readonly int _currentAge;

	/// <summary>
	/// Capped at the current age, or 99 when no actual retirement date is given.
	/// </summary>
	private readonly int _actualRetirementAge;

	private readonly int _contributionStartAge;

	/// <summary>
	/// Null when there is no couple parameter; IsJointEligibleAge then skips the couple entry
	/// condition.
	/// </summary>
	private readonly int? _coupleEntryAge;

	private readonly int _entryAge;

	/// <summary>
	/// Creates a new instance of the <see cref="OasiBenefitCalculator"/> class.
	/// </summary>
	/// <param name="param"> </param>
	/// <param name="coupleParam"> </param>
	/// <param name="firstPillarAgeDate"> </param>
	/// <param name="firstPillarStart"> </param>
	/// <param name="actualRetirementDate"> </param>
	/// <param name="children"> </param>
	/// <param name="currentProjectionDate"> </param>
	/// <param name="personGender"> </param>
	/// <param name="coupleGender"> </param>
	/// <param name="includeChildRules"> </param>
	public OasiBenefitCalculator(FirstPillarParameter param, FirstPillarParameter coupleParam,
		DateTime firstPillarAgeDate, DateTime firstPillarStart, DateTime? actualRetirementDate, IEnumerable<Child> children,
		DateTime currentProjectionDate, GenderType personGender, GenderType coupleGender, bool includeChildRules)
	{
		_firstPillarAgeDate = firstPillarAgeDate;
		// All ages in this class are year differences from firstPillarAgeDate.Year, so the
		// retirement age is counted the same way.
		_oasiRetirementAge = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(personGender, firstPillarAgeDate.Year,
			currentProjectionDate.Year, false, param.DesiredAgeOfRetirement);

		int? desiredMonthOfRetirement = param.DesiredMonthOfRetirement;
		int? spouseDesiredMonthOfRetirement = coupleParam?.DesiredMonthOfRetirement;

		_currentAge = AgeLogic.GetAgeInYear(currentProjectionDate, firstPillarAgeDate);
		// A plain difference of calendar years, e.g. entry year 2005 with reference year 1980
		// gives 25; the couple entry age below is measured against the same person's reference
		// year.
		_entryAge = param.OasiEntryYear - firstPillarAgeDate.Year;
		if (coupleParam != null)
		{
			_coupleEntryAge = coupleParam.OasiEntryYear - firstPillarAgeDate.Year;
		}

		// Age counting starts at the admission age plus the youth years valid in the projection
		// year.
		_contributionStartAge = ProvidenceDataProvider.Instance.GetOasiAdmissionAge(currentProjectionDate.Year)
			+ ProvidenceDataProvider.Instance.GetOasiNumYouthYears(currentProjectionDate.Year);

		if (actualRetirementDate.HasValue)
		{
			// A retirement date in the future is capped at the current age; e.g. reference year
			// 1960, retirement in 2030 and current age 60 give 60.
			_actualRetirementAge = Math.Min(actualRetirementDate.Value.Year - firstPillarAgeDate.Year, _currentAge);
		}
		else
		{
			// With 99, the checks "age > _actualRetirementAge" and "age >= _actualRetirementAge"
			// fail for every age below 99, so the couple rules stay off.
			_actualRetirementAge = 99;
		}

		_firstPillarIndividualAccounts = param.IndividualAccounts;
		_firstPillarCoupleIndividualAccounts = (coupleParam != null) ? coupleParam.IndividualAccounts : null;

		DateTime desiredOasiRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(personGender,
			firstPillarAgeDate, currentProjectionDate.Year, _oasiRetirementAge, desiredMonthOfRetirement);

		DateTime? spouseDesiredOasiRetirementDate = null;
		if (coupleParam != null)
		{
			int spouseOasiRetirementAge = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(coupleGender,
				firstPillarStart.Year, currentProjectionDate.Year, false, coupleParam.DesiredAgeOfRetirement);
			spouseDesiredOasiRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(coupleGender, firstPillarStart,
				currentProjectionDate.Year, spouseOasiRetirementAge, spouseDesiredMonthOfRetirement);
		}

		// With includeChildRules only the leading person's children count; otherwise only the
		// second person's children.
		var activeChildren =
			includeChildRules
				? children.Where(t => t.IsChildOfLeading)
				: children.Where(t => t.IsChildOfSecond);

		_accountEducationalCreditAccumulations = ChildAgeFactorCalculator.ComputeChildFactorsByAge(
			activeChildren.ToList(), param, coupleParam, desiredOasiRetirementDate, spouseDesiredOasiRetirementDate,
			firstPillarAgeDate, firstPillarStart, currentProjectionDate, includeChildRules, true, null);

		// Must run after the educational credits are set, since it reads them.
		_individualAccontEntryResults = CalculateAccountResultValues();

		// The projected tally runs up to the OASI retirement age and may use the retirement-year
		// amount; the current tally below stops at the current age.
		_projectedCredits = CalculateCreditTally(true, param.OasiEntryYear,
			(coupleParam != null) ? (int?)(coupleParam.OasiEntryYear) : null, currentProjectionDate.Year);

		_currentCredits = CalculateCreditTally(false, param.OasiEntryYear,
			(coupleParam != null) ? (int?)(coupleParam.OasiEntryYear) : null, currentProjectionDate.Year);

		// Totals are based only on the projected tally's filled credits and missing counts.
		_contributionTotals = CalculateContributionTotals(_projectedCredits);
	}

	/// <summary>
	/// Number of missing years before 1979
	/// </summary>
	public int GetEarlyCount(bool untilRetirement)
	{
		return GetCreditTally(untilRetirement).EarlyCount;
	}

	/// <summary>
	/// Number of missing years from 1979 on
	/// </summary>
	public int GetLateCount(bool untilRetirement)
	{
		return GetCreditTally(untilRetirement).LateCount;
	}

	/// <summary>
	/// Number of missing years in the first period
	/// </summary>
	public int GetJointEligibleCount()
	{
		return _projectedCredits.JointEligibleCount;
	}

	/// <summary>
	/// Counts the missing years between the given years (inclusive)
	/// </summary>
	public int CountYearsInRange(int fromYear, int toYear)
	{
		int count = 0;
		// CreditedYears gets one entry per zero-amount account, so a year with two such accounts
		// counts twice here.
		foreach (int year in _projectedCredits.CreditedYears)
		{
			if (year < fromYear)
			{
				continue;
			}

			if (year > toYear)
			{
				continue;
			}

			count++;
		}

		return count;
	}

	/// <summary>
	/// Number of missing years in the second period
	/// </summary>
	public int GetJointDeferredCount()
	{
		return _projectedCredits.JointDeferredCount;
	}

	/// <summary>
	/// Number of missing years in the third period
	/// </summary>
	public int GetTertiaryCount(bool untilRetirement)
	{
		return GetCreditTally(untilRetirement).TertiaryCount;
	}

	/// <summary>
	/// false selects the tally up to the current age, true the tally up to retirement.
	/// </summary>
	private CreditTally GetCreditTally(bool untilRetirement)
	{
		if (!untilRetirement)
		{
			return _currentCredits;
		}

		return _projectedCredits;
	}

	/// <summary>
	/// Average amount of the first period
	/// </summary>
	public decimal GetFirstTotal()
	{
		return _contributionTotals.FirstTotal;
	}

	/// <summary>
	/// Average amount of the second period
	/// </summary>
	public decimal GetSecondTotal()
	{
		return _contributionTotals.SecondTotal;
	}

	/// <summary>
	/// Average amount of the third period
	/// </summary>
	public decimal GetThirdTotal()
	{
		return _contributionTotals.ThirdTotal;
	}

	/// <summary>
	/// Amount of the retirement year
	/// </summary>
	public decimal GetFourthTotal()
	{
		return _contributionTotals.FourthTotal;
	}

	/// <summary>
	/// Individual account entry results
	/// </summary>
	public Collection<IndividualAccontEntryResult> GetEntryResults()
	{
		return _individualAccontEntryResults;
	}

	/// <summary>
	/// Sums the additional credits and reductions up to the given year
	/// </summary>
	public decimal SumContributions(int year)
	{
		// The lower bound is exclusive; e.g. reference year 1970 and start age 21 give 1991, so
		// additional credits count from 1992 through the given year.
		int lowerYear = _firstPillarAgeDate.Year + _contributionStartAge;
		int maxAge = AgeLogic.GetAgeInYear(year, _firstPillarAgeDate.Year);

		decimal additionalCredits = _firstPillarIndividualAccounts
			.Where(t => t.Year > lowerYear && !(t.Year > year))
			.Sum(t => t.AdditionalCredits);
		// Reductions are keyed by age, so the year is turned into an age (maxAge) before
		// filtering.
		decimal reductions = _projectedCredits.ReductionsByYear
			.Where(t => t.Key <= maxAge)
			.Sum(t => t.Value);

		return additionalCredits + reductions;
	}

	/// <summary>
	/// Determines the missing years and the years filled from earlier years
	/// </summary>
	private CreditTally CalculateCreditTally(bool untilRetirement, int entryYear, int? coupleEntryYear, int currentYear)
	{
		CreditTally results = new CreditTally();

		// With no accounts, all counts are zero and all collections are empty.
		if (!_firstPillarIndividualAccounts.Any())
		{
			return results;
		}

		int startAge = _contributionStartAge;
		// The next earlier age that may fill a gap; it moves below each age it uses, so each
		// earlier year fills at most one missing year.
		int reductionAge = startAge - 1;
		decimal? retirementYearAmount = null;

		// The retirement-year amount is kept only for the projected tally and only when its sum is
		// positive.
		if (untilRetirement)
		{
			List<IndividualAccount> retirementYearAccounts = _firstPillarIndividualAccounts
				.Where(o => o.Year == _firstPillarAgeDate.Year + _oasiRetirementAge).ToList();
			if (retirementYearAccounts.Any())
			{
				decimal amount = retirementYearAccounts.Sum(t => t.Amount);
				if (amount > 0)
				{
					retirementYearAmount = amount;
				}
			}
		}

		int endAge = untilRetirement ? _oasiRetirementAge : _currentAge;

		// First pass: finds the last age whose accounts sum to zero, ignoring credits; ages
		// without accounts are never candidates.
		int? lastZeroAge = null;
		for (int age = startAge; age < endAge; age++)
		{
			List<IndividualAccount> accounts = _firstPillarIndividualAccounts
				.Where(o => o.Year == _firstPillarAgeDate.Year + age).ToList();
			if (accounts.Any() && accounts.Sum(t => t.Amount) == 0)
			{
				lastZeroAge = age;
			}
		}

		for (int age = startAge; age < endAge; age++)
		{
			List<IndividualAccount> individualAccounts = _firstPillarIndividualAccounts
				.Where(o => o.Year == _firstPillarAgeDate.Year + age).ToList();
			// Ages with no account entry are neither missing nor filled.
			if (!individualAccounts.Any())
			{
				continue;
			}

			// A zero-amount year still counts as covered when educational credits plus additional
			// credits are nonzero.
			bool isMissingYear = individualAccounts.Sum(t => t.Amount) == 0;
			if (isMissingYear)
			{
				_accountEducationalCreditAccumulations.TryGetValue(age, out decimal educationalCredits);
				isMissingYear = educationalCredits + individualAccounts.Sum(t => t.AdditionalCredits) == 0;
			}

			// From the actual retirement age on, and once both partners have entered, a year is
			// missing only if the spouse's amounts for it also sum to zero; a null couple entry
			// year becomes 0, so the person's entry year decides.
			if (isMissingYear && _firstPillarCoupleIndividualAccounts != null && age >= _actualRetirementAge)
			{
				int latestEntryYear = Math.Max(coupleEntryYear.GetValueOrDefault(), entryYear);
				if (_firstPillarAgeDate.Year + age >= latestEntryYear)
				{
					isMissingYear = _firstPillarCoupleIndividualAccounts
						.Where(o => o.Year == _firstPillarAgeDate.Year + age).ToList()
						.Sum(t => t.Amount) == 0;
				}
			}

			if (isMissingYear)
			{
				// Searches downward from reductionAge to the projection year's admission age. The
				// first age with a positive amount or positive educational credits fills the gap;
				// e.g. reductionAge 20 with 5000 at age 20 gives CreditsByYear[30] = 5000 for
				// missing age 30 and moves reductionAge to 19.
				for (int earlierAge = reductionAge;
					earlierAge >= ProvidenceDataProvider.Instance.GetOasiAdmissionAge(currentYear);
					earlierAge--)
				{
					List<IndividualAccount> earlierAccounts = _firstPillarIndividualAccounts
						.Where(o => o.Year == _firstPillarAgeDate.Year + earlierAge).ToList();
					_accountEducationalCreditAccumulations.TryGetValue(earlierAge, out decimal credits);

					if (!(earlierAccounts.Sum(t => t.Amount) > 0) && !(credits > 0))
					{
						continue;
					}

					isMissingYear = false;
					reductionAge = earlierAge - 1;

					if (earlierAccounts.Sum(t => t.Amount) > 0)
					{
						// Each age is handled once per call, and only one of the three Add calls
						// can run for it, so no key is added twice.
						results.CreditsByYear.Add(age, earlierAccounts.Sum(t => t.Amount));
					}
					else
					{
						// Without an earlier amount, the reduction is that age's educational
						// credits plus its additional credits.
						results.ReductionsByYear.Add(age, credits + earlierAccounts.Sum(t => t.AdditionalCredits));
					}

					break;
				}
			}

			// A last zero year that is still missing takes the whole retirement-year amount; the
			// amount is then cleared, so this happens at most once.
			if (isMissingYear && retirementYearAmount.HasValue && lastZeroAge.HasValue && age == lastZeroAge.Value)
			{
				isMissingYear = false;
				results.CreditsByYear.Add(age, retirementYearAmount.Value);
				retirementYearAmount = null;
			}

			if (isMissingYear)
			{
				// The split depends on the calendar year, not the age.
				if (_firstPillarAgeDate.Year + age < 1979)
				{
					results.EarlyCount++;
				}
				else
				{
					results.LateCount++;
				}

				// The first two periods only cover ages below the current age and the third covers
				// the rest, so each missing year lands in exactly one period.
				if (IsJointEligibleAge(age))
				{
					results.JointEligibleCount++;
				}

				if (IsJointDeferredAge(age))
				{
					results.JointDeferredCount++;
				}

				if (IsTertiaryAge(age))
				{
					results.TertiaryCount++;
				}

				foreach (IndividualAccount account in _firstPillarIndividualAccounts
					.Where(o => o.Year == _firstPillarAgeDate.Year + age && o.Amount == 0).ToList())
				{
					results.CreditedYears.Add(account.Year);
				}
			}
		}

		return results;
	}

	/// <summary>
	/// Calculates the average amounts per period
	/// </summary>
	private ContributionTotals CalculateContributionTotals(CreditTally credits)
	{
		// With no accounts, all four totals stay zero.
		if (!_firstPillarIndividualAccounts.Any())
		{
			return new ContributionTotals();
		}

		decimal firstSum = 0;
		int firstCount = 0;
		decimal secondSum = 0;
		int secondCount = 0;
		decimal thirdSum = 0;
		int thirdCount = 0;
		// The loop stops before the retirement age; that year is reported on its own as
		// FourthTotal.
		int lastAge = _oasiRetirementAge - 1;

		for (int age = _contributionStartAge; age <= lastAge; age++)
		{
			List<IndividualAccount> individualAccounts = _firstPillarIndividualAccounts
				.Where(o => o.Year == _firstPillarAgeDate.Year + age).ToList();
			if (!individualAccounts.Any())
			{
				continue;
			}

			decimal amount = individualAccounts.Sum(t => t.Amount);
			// Amounts filled from earlier years raise the total of the age they fill.
			if (credits.CreditsByYear.TryGetValue(age, out decimal credit))
			{
				amount += credit;
			}

			if (IsJointEligibleAge(age))
			{
				firstSum += amount;
				firstCount++;
			}
			else if (IsJointDeferredAge(age))
			{
				secondSum += amount;
				secondCount++;
			}
			else if (IsTertiaryAge(age))
			{
				thirdSum += amount;
				thirdCount++;
			}
		}

		List<IndividualAccount> retirementYearAccounts = _firstPillarIndividualAccounts
			.Where(o => o.Year == _firstPillarAgeDate.Year + _oasiRetirementAge).ToList();
		decimal retirementYearAmount = 0;
		if (retirementYearAccounts.Any())
		{
			retirementYearAmount = retirementYearAccounts.Sum(t => t.Amount);
		}

		// Each average divides by the years seen in the period minus the missing years counted for
		// that period.
		return new ContributionTotals
		{
			FirstTotal = GetAverage(firstSum, firstCount, credits.JointEligibleCount),
			SecondTotal = GetAverage(secondSum, secondCount, credits.JointDeferredCount),
			ThirdTotal = GetAverage(thirdSum, thirdCount, credits.TertiaryCount),
			FourthTotal = retirementYearAmount
		};
	}

	private bool IsJointEligibleAge(int age)
	{
		// Below the current age, an age is in the first period unless it lies after the actual
		// retirement age and at or after any couple entry age; in that case it must also be before
		// the entry age. E.g. with current age 60, actual retirement 55 and entry 25, age 57 goes
		// to the second period and age 40 to the first.
		if (age < _currentAge)
		{
			if (age > _actualRetirementAge)
			{
				if (!_coupleEntryAge.HasValue || age >= _coupleEntryAge.Value)
				{
					return age < _entryAge;
				}
			}

			return true;
		}

		return false;
	}

	private bool IsJointDeferredAge(int age)
	{
		// The second period is the rest of the ages below the current age.
		return age < _currentAge && !IsJointEligibleAge(age);
	}

	private bool IsTertiaryAge(int age)
	{
		// Ages from the current age on are future years, so they go to the third period.
		return age >= _currentAge;
	}

	private decimal GetAverage(decimal sum, int count, int missingCount)
	{
		// A divisor of zero gives 0 instead of dividing.
		int divisor = count - missingCount;
		if (divisor == 0)
		{
			return 0;
		}

		// Rounded down to a whole unit; e.g. 100005 over 12 years with 2 missing gives 10000.5 and
		// then 10000.
		return Math.Floor(sum / divisor);
	}

	/// <summary>
	/// Calculate individual account results
	/// </summary>
	/// <returns></returns>
	private Collection<IndividualAccontEntryResult> CalculateAccountResultValues()
	{
		Collection<IndividualAccontEntryResult> results = new Collection<IndividualAccontEntryResult>();
		foreach (IndividualAccount account in _firstPillarIndividualAccounts)
		{
			// Age as of December 31 of the account year, used to look up that year's educational
			// credits.
			int age = AgeLogic.GetAge(new DateTime(account.Year, 12, 31), _firstPillarAgeDate);
			_accountEducationalCreditAccumulations.TryGetValue(age, out decimal accumulations);

			results.Add(new IndividualAccontEntryResult
			{
				Year = account.Year,
				Age = age,
				EducationalCredits = accumulations
			});
		}

		return results;
	}

	/// <summary>
	/// Missing years and credits found for the individual account
	/// </summary>
	internal class CreditTally
	{
		/// <summary>
		/// Missing years before 1979
		/// </summary>
		public int EarlyCount { get; set; }

		/// <summary>
		/// Missing years from 1979 on
		/// </summary>
		public int LateCount { get; set; }

		/// <summary>
		/// Missing years in the first period
		/// </summary>
		public int JointEligibleCount { get; set; }

		/// <summary>
		/// Missing years in the second period
		/// </summary>
		public int JointDeferredCount { get; set; }

		/// <summary>
		/// Missing years in the third period
		/// </summary>
		public int TertiaryCount { get; set; }

		/// <summary>
		/// Amounts filled in from earlier years, by age
		/// </summary>
		public Dictionary<int, decimal> CreditsByYear { get; } = new Dictionary<int, decimal>();

		/// <summary>
		/// Credits filled in from educational credits, by age
		/// </summary>
		public Dictionary<int, decimal> ReductionsByYear { get; } = new Dictionary<int, decimal>();

		/// <summary>
		/// Years without contributions
		/// </summary>
		public List<int> CreditedYears { get; set; } = new List<int>();
	}

	/// <summary>
	/// Average amounts per period
	/// </summary>
	internal class ContributionTotals
	{
		/// <summary>
		/// The first three totals are floored period averages; FourthTotal is the raw sum of the
		/// retirement-year amounts.
		/// </summary>
		public decimal FirstTotal { get; set; }

		public decimal SecondTotal { get; set; }

		public decimal ThirdTotal { get; set; }

		public decimal FourthTotal { get; set; }
	}
}
