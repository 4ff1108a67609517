/*
 * Computes per-period reduction rates that cap event, employment and survivor benefit claims
 * against income-based limits, then splits the claims by period using those rates. Each public
 * method merges its claims with the rehabilitation benefits and has BenefitPeriodSplitter build
 * numbered periods. It then computes a LimitTables pair, an accident pass and an illness pass, and
 * passes claims, periods and limits to SplitBenefitsByPeriod. Both passes run the same code; the
 * accident flag only chooses between AmountAccident and AmountIllness. Within a period, claim
 * groups are rated in a fixed order against a running existingAmount that each earlier step raises
 * by what it pays, so reordering the steps changes the results. The limits come from yearly
 * multipliers that ProvidenceDataProvider supplies for the event year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using Providence.Calculation.Logic.Logic;

static class BenefitLimitCalculator
{
	public static List<EmploymentBenefit> CalculateEventBenefits(
		EventType eventType,
		EventCategoryType eventCategoryType,
		Person person,
		Employment employment,
		decimal incomeBeforeEvent,
		decimal accidentInsuranceInjuryPercentage,
		DateTime dateOfEvent,
		DateTime retirementDate,
		DateTime startDate,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> dailyInsuranceAllowanceClaims,
		List<EmploymentBenefit> oasiPreliminaryBenefitClaims,
		List<EmploymentBenefit> incapacityForWorkClaimsFromOiv,
		List<EmploymentBenefit> temporalPension)
	{
		// Union drops entries that compare equal under EmploymentBenefit's default equality, so a
		// claim present in two lists is counted once.
		var economicBenefits = incapacityForWorkClaims.Union(dailyInsuranceAllowanceClaims)
			.Union(oasiPreliminaryBenefitClaims)
			.Union(incapacityForWorkClaimsFromOiv)
			.ToList();

		// The claims' own Benefit objects are merged with the rehabilitation periods, so their
		// dates also shape the period boundaries.
		var rehabilitationBenefits = rehabilitationPeriods
			.Union(economicBenefits.Select(e => e.Benefit))
			.ToList();

		var periods = BenefitPeriodSplitter.BuildPeriods(person, rehabilitationBenefits, dateOfEvent, retirementDate, startDate);

		// Retirement events return the claims unchanged, with no limits applied.
		if (eventCategoryType == EventCategoryType.Retirement)
		{
			return economicBenefits.Union(temporalPension).ToList();
		}

		// The temporal pension joins the claims that are split, but CalculateEventLimits rates it
		// only in the accident pass.
		var allBenefits = economicBenefits.Union(temporalPension).ToList();
		var limits = CalculateEventLimits(eventType, dateOfEvent, person, eventCategoryType, incomeBeforeEvent, accidentInsuranceInjuryPercentage,
			rehabilitationPeriods, incapacityForWorkClaims, dailyInsuranceAllowanceClaims, oasiPreliminaryBenefitClaims, incapacityForWorkClaimsFromOiv,
			temporalPension, periods);
		var splitBenefits = BenefitPeriodSplitter.SplitBenefitsByPeriod(allBenefits, periods, limits);

		// The result holds both the original claims and the split pieces produced from them.
		return allBenefits.Union(splitBenefits).ToList();
	}

	public static List<EmploymentBenefit> CalculateEmploymentBenefits(
		EventType eventType,
		EventCategoryType eventCategoryType,
		Person person,
		Employment employment,
		decimal accidentInsuranceInjuryPercentage,
		DateTime dateOfEvent,
		DateTime retirementDate,
		DateTime startDate,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> pensionClaims)
	{
		var economicBenefits = incapacityForWorkClaims.Union(pensionClaims).ToList();

		var rehabilitationBenefits = rehabilitationPeriods
			.Union(economicBenefits.Select(e => e.Benefit))
			.ToList();

		var periods = BenefitPeriodSplitter.BuildPeriods(person, rehabilitationBenefits, dateOfEvent, retirementDate, startDate);

		// Retirement events return only the pension claims, unsplit.
		if (eventCategoryType == EventCategoryType.Retirement)
		{
			// The caller's own pensionClaims list instance is returned; incapacity claims are left
			// out of the result.
			return pensionClaims;
		}

		var limits = CalculateEmploymentLimits(dateOfEvent, employment, accidentInsuranceInjuryPercentage, rehabilitationPeriods,
			incapacityForWorkClaims, pensionClaims, periods);
		var splitBenefits = BenefitPeriodSplitter.SplitBenefitsByPeriod(economicBenefits, periods, limits);

		// Incapacity claims come back only in split form, while pension claims appear both unsplit
		// and split.
		return pensionClaims.Union(splitBenefits).ToList();
	}

	public static List<EmploymentBenefit> CalculateFamilyBenefits(
		EventType eventType,
		Family family,
		Person deceased,
		decimal incomeBeforeEvent,
		DateTime dateOfEvent,
		DateTime startTime,
		DateTime deathDate,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> survivorPensionClaims)
	{
		var rehabilitationBenefits = rehabilitationPeriods
			.Union(survivorPensionClaims.Select(e => e.Benefit))
			.ToList();

		var periods = BenefitPeriodSplitter.BuildPeriods(deceased, rehabilitationBenefits, dateOfEvent, startTime, deathDate);
		var limits = CalculateFamilyLimits(dateOfEvent, family, deceased, incomeBeforeEvent, eventType, rehabilitationPeriods, survivorPensionClaims, periods);

		return BenefitPeriodSplitter.SplitBenefitsByPeriod(survivorPensionClaims, periods, limits).ToList();
	}

	static LimitTables CalculateEventLimits(
		EventType eventType,
		DateTime dateOfEvent,
		Person person,
		EventCategoryType eventCategoryType,
		decimal incomeBeforeEvent,
		decimal accidentInsuranceInjuryPercentage,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> dailyInsuranceAllowanceClaims,
		List<EmploymentBenefit> oasiPreliminaryBenefitClaims,
		List<EmploymentBenefit> incapacityForWorkClaimsFromOiv,
		List<EmploymentBenefit> temporalPension,
		NumberedPeriodContainer periods)
	{
		// The cap is the pre-event income times the event year's multiplier, computed once and
		// shared by both passes.
		decimal maximalBenefits = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalBenefitsInclOasiMultiplier(dateOfEvent.Year);

		var accidentLimits = CalculateEventPeriodLimits(eventType, dateOfEvent, person, eventCategoryType, incomeBeforeEvent, accidentInsuranceInjuryPercentage, true,
			rehabilitationPeriods, incapacityForWorkClaims, dailyInsuranceAllowanceClaims, oasiPreliminaryBenefitClaims, incapacityForWorkClaimsFromOiv,
			temporalPension, periods, maximalBenefits);

		// The parameter is replaced only locally, so the caller's list is untouched and the
		// illness pass counts no temporal pension.
		temporalPension = new List<EmploymentBenefit>();

		var illnessLimits = CalculateEventPeriodLimits(eventType, dateOfEvent, person, eventCategoryType, incomeBeforeEvent, accidentInsuranceInjuryPercentage, false,
			rehabilitationPeriods, incapacityForWorkClaims, dailyInsuranceAllowanceClaims, oasiPreliminaryBenefitClaims, incapacityForWorkClaimsFromOiv,
			temporalPension, periods, maximalBenefits);

		return new LimitTables(accidentLimits, illnessLimits);
	}

	static LimitTables CalculateEmploymentLimits(
		DateTime dateOfEvent,
		Employment employment,
		decimal accidentInsuranceInjuryPercentage,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> pensionClaims,
		NumberedPeriodContainer periods)
	{
		// If no income is found for the date, income is 0. Both limits then become 0, and any
		// positive lob or executive-plan claim gets rate 0.
		decimal? incomeAtDateOfEvent = IncomeExtension.GetIncomeAtSpecifiedDate(employment, dateOfEvent);
		decimal income = incomeAtDateOfEvent.GetValueOrDefault();
		// Floor rounds down to a whole amount: a multiplier of 0.9 on income 85,555 gives
		// 76,999.5, stored as 76,999.
		decimal lobLimit = Math.Floor(ProvidenceDataProvider.Instance.GetBenefitLimitsIncludingLobMultiplier(dateOfEvent.Year) * income);
		decimal executivePlanLimit = Math.Floor(ProvidenceDataProvider.Instance.GetBenefitLimitsIncludingExecutivePlanMultiplier(dateOfEvent.Year) * income);

		var accidentLimits = CalculateEmploymentPeriodLimits(accidentInsuranceInjuryPercentage, true, rehabilitationPeriods, incapacityForWorkClaims, pensionClaims,
			periods, lobLimit, executivePlanLimit);
		var illnessLimits = CalculateEmploymentPeriodLimits(accidentInsuranceInjuryPercentage, false, rehabilitationPeriods, incapacityForWorkClaims, pensionClaims,
			periods, lobLimit, executivePlanLimit);

		return new LimitTables(accidentLimits, illnessLimits);
	}

	static LimitTables CalculateFamilyLimits(
		DateTime dateOfEvent,
		Family family,
		Person deceased,
		decimal incomeBeforeEvent,
		EventType eventType,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> survivorPensionClaims,
		NumberedPeriodContainer periods)
	{
		var accidentLimits = CalculateFamilyPeriodLimits(dateOfEvent, family, deceased, incomeBeforeEvent, eventType, true, rehabilitationPeriods, survivorPensionClaims, periods);
		var illnessLimits = CalculateFamilyPeriodLimits(dateOfEvent, family, deceased, incomeBeforeEvent, eventType, false, rehabilitationPeriods, survivorPensionClaims, periods);

		return new LimitTables(accidentLimits, illnessLimits);
	}

	static Dictionary<int, PeriodLimits> CalculateFamilyPeriodLimits(
		DateTime dateOfEvent,
		Family family,
		Person deceased,
		decimal incomeBeforeEvent,
		EventType eventType,
		bool accident,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> survivorPensionClaims,
		NumberedPeriodContainer periods)
	{
		// Every limit is the pre-event income times a yearly multiplier for the event year.
		decimal disabilityPensionLimit = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceDisabilityPensionMultiplier(dateOfEvent.Year);
		decimal maximalBenefits = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalBenefitsInclOasiMultiplier(dateOfEvent.Year);
		decimal survivorPensionLimit = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceSurvivorPensionMultiplier(dateOfEvent.Year);
		decimal maximalSurvivorPensionLimit = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalSurvivorPensionMultiplier(dateOfEvent.Year);
		decimal childPensionLimit = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceChildrenPensionMultiplier(dateOfEvent.Year);
		decimal childDoublePensionLimit = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceChildrenDoublePensionMultiplier(dateOfEvent.Year);

		var spouseClaims = survivorPensionClaims.Where(e => e.Benefit.BenefitType == BenefitType.SurvivorPension).ToList();
		var orphanClaims = survivorPensionClaims.Where(e => e.Benefit.BenefitType == BenefitType.OrphanPension).ToList();
		var result = new Dictionary<int, PeriodLimits>();

		// Dictionary.Add throws if two periods share a PeriodNumber.
		foreach (var period in periods.NumberedPeriods)
		{
			var limits = new PeriodLimits(period.PeriodStart, period.PeriodEnd);
			result.Add(period.PeriodNumber, limits);

			// Unlike the event and employment passes, existing benefits here are not scaled by an
			// injury percentage.
			decimal existingAmount = SumBenefits(period, rehabilitationPeriods, accident);
			decimal claimAmount = SumEmploymentBenefits(period, survivorPensionClaims, accident);
			decimal claimRate = 1M;

			// HasFlag lets both the death and the disability-accident caps apply to the same
			// event, death first.
			if (eventType.HasFlag(EventType.Death) && claimAmount > 0)
			{
				decimal spouseAmount = SumEmploymentBenefits(period, spouseClaims, accident);
				decimal spouseRate = 1M;
				if (spouseAmount > 0)
				{
					// The spouse rate scales the spouse claims down to the survivor pension limit:
					// a limit of 300 on 600 claimed gives 0.5.
					spouseRate = Math.Max(0M, Math.Min(1M, survivorPensionLimit / spouseAmount));
				}
				limits.RateLumpSum = spouseRate;

				bool isPersonLeading = deceased.Id == family.PersonLeading.Id;
				// Item1 children count at the single child limit and Item2 children at the double
				// limit when building the orphan cap.
				var childCounts = ChildrenHelper.CountChildrenByResponsibility(family.Children, isPersonLeading, period.PeriodStart, dateOfEvent.Year);
				decimal orphanAmount = SumEmploymentBenefits(period, orphanClaims, accident);
				decimal orphanRate = 1M;
				if (orphanAmount > 0)
				{
					decimal childrenLimit = childCounts.Item1 * childPensionLimit;
					childrenLimit += childCounts.Item2 * childDoublePensionLimit;
					orphanRate = Math.Max(0M, Math.Min(1M, childrenLimit / orphanAmount));
					// RateBenefitEight is set only when orphan claims exist; otherwise it keeps
					// the value PeriodLimits starts with.
					limits.RateBenefitEight = orphanRate;
				}

				// The spouse and orphan shares are swapped for their reduced amounts. With claim
				// 1000, spouse 600 at rate 0.5 and orphans 400 at rate 0.5, the new total is 1000
				// - 600 - 400 + 300 + 200 = 500.
				claimAmount = claimAmount - spouseAmount - orphanAmount + spouseRate * spouseAmount + orphanRate * orphanAmount;
				decimal survivorRate = 1M;
				if (claimAmount > 0)
				{
					// The reduced total is then capped by the overall survivor maximum: a cap of
					// 400 on 500 gives rate 0.8, leaving 400.
					survivorRate = Math.Max(0M, Math.Min(1M, maximalSurvivorPensionLimit / claimAmount));
				}
				claimAmount *= survivorRate;
				// Only RateDefault later carries claimRate; the lump-sum and orphan rates keep
				// their own spouse and orphan caps.
				claimRate *= survivorRate;
			}

			if (eventType.HasFlag(EventType.DisabilityAccident) && claimAmount > 0)
			{
				// This cap acts on the claim amount already reduced by the death step, if that
				// step ran.
				decimal disabilityRate = Math.Max(0M, Math.Min(1M, disabilityPensionLimit / claimAmount));
				claimAmount *= disabilityRate;
				claimRate *= disabilityRate;
			}

			// The final cap counts the existing benefits plus the reduced claim against the
			// overall maximum, and scales all three rates.
			decimal limitRate = CalculateLimitRate(maximalBenefits, claimAmount, existingAmount);
			limits.RateDefault = limitRate * claimRate;
			limits.RateLumpSum *= limitRate;
			limits.RateBenefitEight *= limitRate;
		}

		return result;
	}

	static Dictionary<int, PeriodLimits> CalculateEventPeriodLimits(
		EventType eventType,
		DateTime dateOfEvent,
		Person person,
		EventCategoryType eventCategoryType,
		decimal incomeBeforeEvent,
		decimal accidentInsuranceInjuryPercentage,
		bool accident,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> dailyInsuranceAllowanceClaims,
		List<EmploymentBenefit> oasiPreliminaryBenefitClaims,
		List<EmploymentBenefit> incapacityForWorkClaimsFromOiv,
		List<EmploymentBenefit> temporalPension,
		NumberedPeriodContainer periods,
		decimal maximalBenefits)
	{
		int age = AgeLogic.GetAge(dateOfEvent, person.DateOfBirth);
		// Each year of age above the yearly threshold from the data provider removes 2%. If the
		// threshold were 45, age 50 would give 1 - 5 × 0.02 = 0.9.
		decimal ageReduction = 1M - Math.Max(0M, (decimal)age - ProvidenceDataProvider.Instance.GetAccidenceInsuranceMinAgeSurvivorPensionForChildlessWidows(dateOfEvent.Year)) * 0.02M;
		DateTime lobRetirementDate = RetirementDateLogic.GetLobRetirementDate(person.Gender, person.DateOfBirth, dateOfEvent.Year, null);
		var result = new Dictionary<int, PeriodLimits>();

		foreach (var period in periods.NumberedPeriods)
		{
			var limits = new PeriodLimits(period.PeriodStart, period.PeriodEnd);
			result.Add(period.PeriodNumber, limits);

			decimal existingAmount = SumBenefits(period, rehabilitationPeriods, accident);
			// Existing benefits count only at the injury percentage before they are compared with
			// the limits.
			existingAmount *= accidentInsuranceInjuryPercentage;
			decimal claimAmount = SumEmploymentBenefits(period, incapacityForWorkClaims, accident);
			decimal survivorRate = 1M;

			if (eventCategoryType == EventCategoryType.Death && claimAmount > 0)
			{
				decimal maximalSurvivorPension = incomeBeforeEvent * ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalSurvivorPensionMultiplier(dateOfEvent.Year);
				survivorRate = Math.Max(0M, Math.Min(1M, maximalSurvivorPension / claimAmount));
				claimAmount *= survivorRate;
			}

			// The overall cap is checked on the claim amount already reduced by the survivor cap.
			decimal claimRate = CalculateLimitRate(maximalBenefits, claimAmount, existingAmount);
			decimal rate = claimRate * survivorRate;
			limits.RateDefault = rate;
			limits.RateBenefitEight = rate;
			limits.RateLumpSum = rate;
			// Only the amount actually paid is added, so the later remainder rates see the real
			// running total.
			existingAmount += claimAmount * claimRate;

			// The age reduction touches only RateDefault, only in the accident pass, and only for
			// periods starting on or after the lob retirement date.
			if (eventType.HasFlag(EventType.DisabilityAccident) & accident)
			{
				if (period.PeriodStart >= lobRetirementDate)
				{
					limits.RateDefault *= ageReduction;
				}
			}

			decimal dailyAllowanceAmount = SumEmploymentBenefits(period, dailyInsuranceAllowanceClaims, accident);
			// The daily allowance keeps only the part exceeding what is already paid. With 100
			// claimed and 30 existing, the rate is 0.7.
			decimal dailyAllowanceRate = CalculateRemainderRate(dailyAllowanceAmount, existingAmount);
			limits.RatePillar2Type20 = dailyAllowanceRate;
			existingAmount += dailyAllowanceAmount * dailyAllowanceRate;

			decimal oivAmount = SumEmploymentBenefits(period, incapacityForWorkClaimsFromOiv, accident);
			decimal oivRate = CalculateRemainderRate(oivAmount, existingAmount);
			limits.RateProvider30 = oivRate;
			existingAmount += oivAmount * oivRate;

			decimal temporalPensionAmount = SumEmploymentBenefits(period, temporalPension, accident);
			// The temporal pension is added in full, without a rate, before the OASI preliminary
			// benefit is rated.
			existingAmount += temporalPensionAmount;

			// The OASI preliminary benefit is rated last, and its amount is not added to the
			// running total.
			limits.RatePillar2Type10 = CalculateRemainderRate(SumEmploymentBenefits(period, oasiPreliminaryBenefitClaims, accident), existingAmount);
		}

		return result;
	}

	static Dictionary<int, PeriodLimits> CalculateEmploymentPeriodLimits(
		decimal accidentInsuranceInjuryPercentage,
		bool accident,
		List<Benefit> rehabilitationPeriods,
		List<EmploymentBenefit> incapacityForWorkClaims,
		List<EmploymentBenefit> pensionClaims,
		NumberedPeriodContainer periods,
		decimal lobLimit,
		decimal executivePlanLimit)
	{
		// Only the three provider types filtered here get a rate; pension claims from other
		// providers are ignored by this calculation.
		var lobClaims = pensionClaims.Where(e => e.Benefit.ProviderType == ProviderType.Lob).ToList();
		var executivePlanClaims = pensionClaims.Where(e => e.Benefit.ProviderType == ProviderType.LobCadre).ToList();
		var executivePlanSupplementClaims = pensionClaims.Where(e => e.Benefit.ProviderType == ProviderType.LobEnclosing).ToList();
		var result = new Dictionary<int, PeriodLimits>();

		foreach (var period in periods.NumberedPeriods)
		{
			var limits = new PeriodLimits(period.PeriodStart, period.PeriodEnd);
			result.Add(period.PeriodNumber, limits);

			decimal existingAmount = SumBenefits(period, rehabilitationPeriods, accident);
			existingAmount *= accidentInsuranceInjuryPercentage;
			decimal incapacityForWorkAmount = SumEmploymentBenefits(period, incapacityForWorkClaims, accident);
			// Incapacity claims count in full as existing income before any pension is limited.
			existingAmount += incapacityForWorkAmount;

			decimal lobAmount = SumEmploymentBenefits(period, lobClaims, accident);
			decimal lobRate = CalculateLimitRate(lobLimit, lobAmount, existingAmount);
			limits.RateProvider40 = lobRate;
			existingAmount += lobAmount * lobRate;

			decimal executivePlanAmount = SumEmploymentBenefits(period, executivePlanClaims, accident);
			// The executive-plan cap counts the lob pension after its own reduction.
			decimal executivePlanRate = CalculateLimitRate(executivePlanLimit, executivePlanAmount, existingAmount);
			limits.RateProvider50 = executivePlanRate;
			existingAmount += executivePlanAmount * executivePlanRate;

			decimal supplementAmount = SumEmploymentBenefits(period, executivePlanSupplementClaims, accident);
			// The supplement shares executivePlanLimit with the executive plan, so together they
			// cannot exceed it.
			decimal supplementRate = CalculateLimitRate(executivePlanLimit, supplementAmount, existingAmount);
			limits.RateProvider130 = supplementRate;
		}

		return result;
	}

	/// <summary>
	/// Returns the share of amount that fits under the limit on top of existingAmount. With limit
	/// 100, existing 60 and amount 80, the total of 140 exceeds the limit by 40, giving 1 - 40/80 =
	/// 0.5. If existing already reaches the limit the rate is 0; a zero amount gives 1.
	/// </summary>
	static decimal CalculateLimitRate(decimal limit, decimal amount, decimal existingAmount)
	{
		decimal rate = 1M;

		if (amount > 0)
		{
			decimal totalAmount = existingAmount + amount;
			rate = Math.Max(0M, Math.Min(1M, 1M - (totalAmount - limit) / amount));
		}

		return rate;
	}

	/// <summary>
	/// Returns the share of amount left after subtracting what is already paid, with no limit
	/// involved. A zero amount gives 1, and existing ≥ amount gives 0.
	/// </summary>
	static decimal CalculateRemainderRate(decimal amount, decimal existingAmount)
	{
		decimal rate = 1M;

		if (amount > 0)
		{
			rate = Math.Max(0M, Math.Min(1M, (amount - existingAmount) / amount));
		}

		return rate;
	}

	static decimal SumEmploymentBenefits(NumberedPeriod period, List<EmploymentBenefit> benefits, bool accident)
	{
		return SumBenefits(period, benefits.Select(e => e.Benefit).ToList(), accident);
	}

	/// <summary>
	/// A benefit counts toward a period if it is not capital, starts strictly before the period
	/// end, and is open-ended or ends on or after the period start. Its full amount is added, not
	/// prorated.
	/// </summary>
	static decimal SumBenefits(NumberedPeriod period, List<Benefit> benefits, bool accident)
	{
		var periodBenefits = benefits
			.Where(e => !e.IsCapital && e.StartDate < period.PeriodEnd && (!e.EndDate.HasValue || e.EndDate.Value >= period.PeriodStart))
			.ToList();

		decimal sum = 0M;

		foreach (var benefit in periodBenefits)
		{
			decimal amount = accident ? benefit.AmountAccident : benefit.AmountIllness;
			// Negative amounts count as zero, so they cannot offset other benefits.
			sum += Math.Max(0M, amount);
		}

		return sum;
	}
}
