using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;

using System;
using System.Collections.Generic;
using System.Linq;

using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using ChildrenResponsibilityType = LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType;

/// <summary>
/// A class for providing the required informations and orientation for the age dependent calculations
/// </summary>
internal static class ChildAgeFactorCalculator
{
	/// <summary>
	/// A child counts for the supplement from the year after its birth year up to and including the
	/// birth year plus this age.
	/// </summary>
	private const int MAX_CHILD_AGE = 16;

	#region methods

	/// <summary>
	/// Gets all age relevant informations within an year
	/// </summary>
	/// <param name="children">the core relevant children</param>
	/// <param name="firstPillarParameter">the first pillar parameter</param>
	/// <param name="firstSecondFirstParameter">the first pillar parameter of the partner, set for a partnership pension</param>
	/// <param name="pensionDate">beginning of the entitlement, the years are calculated up to it</param>
	/// <param name="partnerPensionDate">beginning of the entitlement of the partner</param>
	/// <param name="requestDate">request date</param>
	/// <param name="leadingPersonReleaseDate">release date of the leading person</param>
	/// <param name="orderDate">order date</param>
	/// <param name="isInsured">indicator whether it is calculated for the insured parent or for the partner</param>
	/// <param name="isCaseOfIncome">indicator whether it is a case of income</param>
	/// <param name="isCaseOfDeath">indicator whether it is a case of death</param>
	/// <returns>dictionary with age and it's age related percentage</returns>
	internal static Dictionary<int, decimal> ComputeChildFactorsByAge(IList<Child> children, FirstPillarParameter firstPillarParameter,
															   FirstPillarParameter firstSecondFirstParameter, DateTime pensionDate, Nullable<DateTime> partnerPensionDate,
															   DateTime requestDate, DateTime leadingPersonReleaseDate, DateTime orderDate,
															   bool isInsured, bool isCaseOfIncome, Nullable<bool> isCaseOfDeath = null)
	{
		// Keyed by the age in each year; the years run upward, so each age appears once, and a
		// repeated age would make Add throw.
		Dictionary<int, decimal> dateAndPercentage = new Dictionary<int, decimal>();
		// Null or empty children give an empty result, which also keeps Min and Max below from
		// throwing on an empty list.
		if (children == null || !children.Any())
		{
			return dateAndPercentage;
		}

		bool isPartnershipPension = firstSecondFirstParameter != null;
		int oasiEntryYear = firstPillarParameter.OasiEntryYear;
		int zeroAgeProvidingYear = children.Min(child => child.DateOfBirth.Year);
		// Years up to the later of the entry year and the first birth year always get zero.
		int firstOasiEntryYear = oasiEntryYear > zeroAgeProvidingYear ? oasiEntryYear : zeroAgeProvidingYear;
		// Years after the youngest child's birth year plus 16 also get zero; e.g. born 2010 gives
		// a last eligible year of 2026.
		int maxAgeInBegennialFirstPillarPension = children.Max(child => child.DateOfBirth.Year) + MAX_CHILD_AGE;

		// The loop starts at the request year plus the admission age and the youth years for the
		// order year.
		int firstOasiEntryYearSecondFirst = requestDate.Year + ProvidenceDataProvider.Instance.GetOasiAdmissionAge(orderDate.Year) + ProvidenceDataProvider.Instance.GetOasiNumYouthYears(orderDate.Year);
		// Only used for a partnership pension; otherwise it stays 0 and is never read.
		int firstOasiEntryYearSecondFirstLeadingPension = isPartnershipPension ? leadingPersonReleaseDate.Year + ProvidenceDataProvider.Instance.GetOasiAdmissionAge(orderDate.Year) + ProvidenceDataProvider.Instance.GetOasiNumYouthYears(orderDate.Year) : default;

		// The pension year itself is excluded.
		for (int releaseYear = firstOasiEntryYearSecondFirst; releaseYear < pensionDate.Year; releaseYear++)
		{
			if (releaseYear > maxAgeInBegennialFirstPillarPension || releaseYear <= firstOasiEntryYear)
			{
				dateAndPercentage.Add(AgeLogic.GetAgeInYear(releaseYear, requestDate.Year), decimal.Zero);
				continue;
			}

			if (isPartnershipPension)
			{
				// Outside the partner's period the full factor of one applies, and no care share
				// is computed.
				bool isWithinPartnerPeriod = partnerPensionDate.HasValue && releaseYear < partnerPensionDate.Value.Year
					&& releaseYear > firstSecondFirstParameter.OasiEntryYear && releaseYear > firstOasiEntryYearSecondFirstLeadingPension;
				if (!isWithinPartnerPeriod)
				{
					dateAndPercentage.Add(AgeLogic.GetAgeInYear(releaseYear, requestDate.Year), decimal.One);
					continue;
				}
			}

			// Only children inside their eligible window for this year are passed on.
			decimal secondFirstPensionPercentage = GetCarePercentage(children
				.Where(child => child.DateOfBirth.Year < releaseYear && child.DateOfBirth.Year + MAX_CHILD_AGE >= releaseYear)
				.ToList(), isInsured, releaseYear, orderDate.Year, isCaseOfIncome, isCaseOfDeath);

			// The care share can exceed one, e.g. 0.5 shared plus 0.5 common and more, so it is
			// capped at one.
			if (secondFirstPensionPercentage > decimal.One)
			{
				secondFirstPensionPercentage = decimal.One;
			}

			dateAndPercentage.Add(AgeLogic.GetAgeInYear(releaseYear, requestDate.Year), secondFirstPensionPercentage);
		}
		return dateAndPercentage;
	}

	/// <summary>
	/// Calculates the percentage in which children responsibility of the insured person is in place and part.
	/// </summary>
	/// <param name="children">the children of the year</param>
	/// <param name="isInsured">Determines the option to calculate for the insured parent or for the insured partner of an partnership policy </param>
	/// <param name="year">the calculated year</param>
	/// <param name="requestYear">the year of the order</param>
	/// <param name="isCaseOfIncome">indicator whether it is a case of income</param>
	/// <param name="isCaseOfDeath">indicator whether it is a case of death</param>
	/// <returns>the care percentage</returns>
	private static decimal GetCarePercentage(ICollection<Child> children, bool isInsured, int year, int requestYear, bool isCaseOfIncome, bool? isCaseOfDeath = null)
	{
		// Income combined with a known death case never yields a care share.
		if (isCaseOfDeath.HasValue && isCaseOfDeath.Value && isCaseOfIncome)
		{
			return decimal.Zero;
		}

		decimal cumulativePercentage = default;
		foreach (Child child in children)
		{
			bool isParentOfAliveOfInsured = isInsured ? child.ParentLeadingPart == ChildrenResponsibilityType.Full && child.ParentSecondPart == ChildrenResponsibilityType.None :
												child.ParentLeadingPart == ChildrenResponsibilityType.None && child.ParentSecondPart == ChildrenResponsibilityType.Full;

			bool isParentOfDeathOfInsured = isInsured ? child.ParentLeadingPart == ChildrenResponsibilityType.Half && child.ParentSecondPart == ChildrenResponsibilityType.None :
											child.ParentLeadingPart == ChildrenResponsibilityType.None && child.ParentSecondPart == ChildrenResponsibilityType.Half;

			// In a death case that is not an income case, a common child gives the full share from
			// the request year on.
			if (isCaseOfDeath.HasValue && isCaseOfDeath.Value && !isCaseOfIncome && child.IsChildOfLeading && child.IsChildOfSecond)
			{
				if (year >= requestYear)
				{
					return decimal.One;
				}
			}

			// Sole responsibility of this parent for any child ends the search with a full share.
			if (isParentOfAliveOfInsured)
			{
				return decimal.One;
			}

			if (isParentOfDeathOfInsured)
			{
				// Assigned, not added: several shared children still count as 0.5 together.
				cumulativePercentage = 0.5m;
			}
		}

		// Any common child adds one 0.5 once, so the result is at most 1.
		foreach (Child child in children)
		{
			if (child.IsChildOfLeading && child.IsChildOfSecond)
			{
				cumulativePercentage = cumulativePercentage + 0.5m;
				return cumulativePercentage;
			}
		}

		return cumulativePercentage;
	}

	#endregion methods
}
