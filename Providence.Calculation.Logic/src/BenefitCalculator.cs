/*
 * Builds the retirement benefits for one from/to window. GetBenefits turns first-pillar OASI
 * retirement and children pensions into Benefit objects. AddBenefitsForEvent hands that list to
 * the employment calculation, then adds second- and third-pillar, income and asset benefits
 * through AddBenefit and AddValidBenefits. Each source helper runs for the person and then the
 * partner. Pillar entries are taken only when their event flags include Retirement. Third-pillar
 * items that are not existing count only when Settings.AnalyseIncludingOffers is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;

/// <summary>
/// Retirement benefits for a person and, when present, their partner. Each helper is called once
/// per person and returns early on a null person, so a missing partner adds nothing.
/// </summary>
internal class BenefitCalculator(EventCategoryType eventCategoryType, EventType eventType, DateTime from, DateTime to, Family family, Person person, ProvidenceSettings settings) : BenefitEventCalculator(eventCategoryType, eventType, from, to, family, person, settings)
{
	protected override void AddBenefitsForEvent(EventType eventType, DateTime from, DateTime to, Family family, Person person, Person partner)
	{
		List<Benefit> benefits;
		// The first-pillar list is built once and ApplyPillar runs on it before either employment
		// call. Both the person's and the partner's employment calculations therefore receive the
		// same list.
		List<Benefit> partnershipIncomes = GetBenefits(from, to, family, person, partner);
		ApplyPillar(partnershipIncomes, EventType.Retirement, PillarType.FirstPillar);
		benefits = EmploymentBenefitCalculator.CalculateBenefits(eventType, from, to, family, person, partner, partnershipIncomes, EventCategoryType.Retirement, Settings);
		AddValidBenefits(benefits);
		// Only the partner's employment call is guarded here, because the helpers below do their
		// own null checks. In this call the roles are swapped, with the partner passed first and
		// the person second.
		if (partner != null)
		{
			AddValidBenefits(EmploymentBenefitCalculator.CalculateBenefits(eventType, from, to, family, partner, person, partnershipIncomes, EventCategoryType.Retirement, Settings));
		}
		AddVestedBenefitPolicyBenefits(from, to, person);
		AddVestedBenefitPolicyBenefits(from, to, partner);
		AddVestedBenefitAccountBenefits(from, to, person);
		AddVestedBenefitAccountBenefits(from, to, partner);
		AddBridgingPensionBenefits(from, to, person);
		AddBridgingPensionBenefits(from, to, partner);
		AddThirdPillarPolicyBenefits(person, from, to, Settings.AnalyseIncludingOffers);
		AddThirdPillarPolicyBenefits(partner, from, to, Settings.AnalyseIncludingOffers);
		AddThirdPillarBankAccountBenefits(person, from, to, Settings.AnalyseIncludingOffers);
		AddThirdPillarBankAccountBenefits(partner, from, to, Settings.AnalyseIncludingOffers);
		// Each call creates a fresh calculator. Like the employment results, these results pass
		// through AddValidBenefits, while the pillar helpers above add directly through
		// AddBenefit.
		AddValidBenefits(new IncomeBenefitCalculator().CalculateIncomeBenefits(EventCategoryType.Retirement, from, to, family, person, Settings));
		AddValidBenefits(new IncomeBenefitCalculator().CalculateIncomeBenefits(EventCategoryType.Retirement, from, to, family, partner, Settings));
		AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Retirement, from, to, Settings.AnalyseIncludingOffers, family, person, Settings, new EventType?(EventType.Retirement)));
		AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Retirement, from, to, Settings.AnalyseIncludingOffers, family, partner, Settings, new EventType?(EventType.Retirement)));
	}

	/// <summary>
	/// Returns early if any link from person down to BankAccounts is null. When includeOffers is
	/// false, accounts with IsExisting false are skipped. Otherwise they are added, and their
	/// IsExisting value is passed on in the last argument.
	/// </summary>
	private void AddThirdPillarBankAccountBenefits(Person person, DateTime from, DateTime to, bool includeOffers)
	{
		if (person?.Providence?.ThirdPillar?.BankAccounts == null)
		{
			return;
		}
		foreach (var bankAccount in person.Providence.ThirdPillar.BankAccounts)
		{
			if (!includeOffers && !bankAccount.IsExisting)
			{
				continue;
			}
			foreach (var benefit in bankAccount.Benefits)
			{
				// HasFlag means a benefit tagged for Retirement together with other events still
				// counts here.
				if (benefit.EventType.HasFlag(EventType.Retirement) && benefit.IncludeInAnalysis)
				{
					DateTime withdrawalDate = benefit.WithdrawalDate;
					decimal amount = benefit.AmountAtWithdrawalDate;
					// Recorded as capital (true) of the amount at withdrawal, starting on the
					// withdrawal date, with no end date and a zero index rate.
					AddBenefit(EventType.Retirement, from, to, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.RetirementCapital, bankAccount.Description, amount, true, withdrawalDate, null, decimal.Zero, person, bankAccount.IsExisting);
				}
			}
		}
	}

	/// <summary>
	/// Only person is null-checked. Providence, SecondPillar and PensionFund are dereferenced
	/// directly, so a non-null person must have them set. Filtering happens per policy on
	/// IncludeInAnalysis, and only capital benefits are taken.
	/// </summary>
	private void AddVestedBenefitPolicyBenefits(DateTime from, DateTime to, Person person)
	{
		if (person == null)
		{
			return;
		}
		foreach (var policy in person.Providence.SecondPillar.PensionFund.VestedBenefitPolicies.Where(x => x.IncludeInAnalysis))
		{
			foreach (var benefit in policy.VestedBenefitPolicyBenefits)
			{
				if (benefit.EventType.HasFlag(EventType.Retirement) && benefit.IsCapital)
				{
					AddBenefit(EventType.Retirement, from, to, PillarType.SecondPillar, ProviderType.Policy, BenefitType.DisabilityCapital, policy.Description, benefit.Amount, true, benefit.StartDate, benefit.EndDate, decimal.Zero, person, true);
				}
			}
		}
	}

	private void AddVestedBenefitAccountBenefits(DateTime from, DateTime to, Person person)
	{
		if (person == null)
		{
			return;
		}
		// Unlike vested policies, every account is visited, and IncludeInAnalysis is checked on
		// each benefit.
		foreach (var account in person.Providence.SecondPillar.PensionFund.VestedBenefitAccounts)
		{
			foreach (var benefit in account.Benefits)
			{
				if (benefit.IncludeInAnalysis && benefit.EventType.HasFlag(EventType.Retirement))
				{
					DateTime withdrawalDate = benefit.WithdrawalDate;
					decimal amount = benefit.AmountAtWithdrawalDate;
					// Second-pillar entries always pass true as the existing flag, whatever the
					// account holds.
					AddBenefit(EventType.Retirement, from, to, PillarType.SecondPillar, ProviderType.Bank, BenefitType.RetirementCapital, account.Description, amount, true, withdrawalDate, null, decimal.Zero, person, true);
				}
			}
		}
	}

	private void AddBridgingPensionBenefits(DateTime from, DateTime to, Person person)
	{
		if (person == null)
		{
			return;
		}
		// Bridging pensions have no IncludeInAnalysis check. They are added as non-capital (false)
		// with both start and end dates.
		foreach (var bridgingPension in person.Providence.SecondPillar.PensionFund.BridgingPensions)
		{
			foreach (var benefit in bridgingPension.Benefits)
			{
				if (benefit.EventType.HasFlag(EventType.Retirement))
				{
					AddBenefit(EventType.Retirement, from, to, PillarType.SecondPillar, ProviderType.BridgingPension, BenefitType.BridgingPension, bridgingPension.Description, benefit.Amount, false, benefit.StartDate, benefit.EndDate, decimal.Zero, person, true);
				}
			}
		}
	}

	protected override DateTime GetBenefitStartDate(DateTime from, DateTime to, Family family, Person person)
	{
		// The year argument comes from the window's start (from.Year). Desired age and month come
		// from the person's first-pillar settings.
		return RetirementDateLogic.GetDesiredOasiRetirementDate(person.Gender, person.DateOfBirth, from.Year, person.Providence.FirstPillar.DesiredAgeOfRetirement, person.Providence.FirstPillar.DesiredMonthOfRetirement);
	}

	/// <summary>
	/// Returns the list without adding it to the calculator. Entries marked ForSpouse are
	/// attributed to partner.Id, so those entries need a partner.
	/// </summary>
	public override List<Benefit> GetBenefits(DateTime from, DateTime to, Family family, Person person, Person partner)
	{
		List<Benefit> benefitList = new List<Benefit>();
		foreach (var retirementPension in person.Providence.FirstPillar?.RetirementPensions)
		{
			benefitList.Add(CreateBenefit(EventType.Retirement, from, to, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, retirementPension.Pension, false, retirementPension.StartDate, retirementPension.EndDate, decimal.Zero, new Guid?(retirementPension.ForSpouse ? partner.Id : person.Id), true));
		}
		// Grouping by StartDate pairs the own and spouse children-pension entries that begin
		// together. SingleOrDefault throws if a group holds two own or two spouse entries.
		var groups = person.Providence.FirstPillar?.RetirementChildrenPensions.GroupBy(x => x.StartDate);
		foreach (var current in groups)
		{
			var ownPension = current.SingleOrDefault(x => !x.ForSpouse);
			var spousePension = current.SingleOrDefault(x => x.ForSpouse);
			DateTime startDate = current.Key;
			// The end date comes from the own entry when present, otherwise from the spouse entry.
			// For example, a group holding only a spouse entry of 600 gives ownAmount 0,
			// spouseAmount 600, ownIncome 0 and that entry's end date.
			DateTime? endDate = ownPension?.EndDate ?? spousePension?.EndDate;
			decimal ownAmount = ownPension != null ? ownPension.Pension : decimal.Zero;
			decimal spouseAmount = spousePension != null ? spousePension.Pension : decimal.Zero;
			decimal ownIncome = ownPension != null ? ownPension.RelevantIncome : decimal.Zero;
			decimal spouseIncome = spousePension != null ? spousePension.RelevantIncome : decimal.Zero;
			// A missing partner or missing partner first-pillar data yields a partner risk base
			// pension of 0.
			decimal partnerRiskBasePension = (partner?.Providence?.FirstPillar?.RiskBasePension).GetValueOrDefault();
			benefitList.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Retirement, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, new BenefitType?(BenefitType.RetirementChildrenPension), from, to, family, person, partner, false, false, ownAmount, spouseAmount, startDate, endDate, new decimal?(ownIncome), new decimal?(spouseIncome), person.Providence.FirstPillar.RiskBasePension, partnerRiskBasePension, null, null, false));
		}
		return benefitList;
	}

	/// <summary>
	/// Same existence and offer rule as the bank accounts. Each retirement benefit goes to one of
	/// two branches: capital benefits are added with no end date and zero index, and pensions keep
	/// their end date and index rate.
	/// </summary>
	private void AddThirdPillarPolicyBenefits(Person person, DateTime from, DateTime to, bool includeOffers)
	{
		if (person?.Providence?.ThirdPillar?.Policies == null)
		{
			return;
		}
		foreach (var policy in person.Providence.ThirdPillar.Policies)
		{
			if (!includeOffers && !policy.IsExisting)
			{
				continue;
			}
			foreach (var benefit in policy.Benefits)
			{
				if (benefit.Events.HasFlag(EventType.Retirement) && benefit.IncludeInAnalysis)
				{
					if (benefit.IsCapital)
					{
						AddBenefit(EventType.Retirement, from, to, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.DisabilityCapital, policy.Description, benefit.Amount, true, benefit.StartDate, null, decimal.Zero, person, policy.IsExisting);
					}
					else
					{
						// A missing IndexRate counts as 0.
						AddBenefit(EventType.Retirement, from, to, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.RetirementPension, policy.Description, benefit.Amount, false, benefit.StartDate, benefit.EndDate, benefit.IndexRate ?? 0m, person, policy.IsExisting);
					}
				}
			}
		}
	}
}
