/*
 * Overrides CantonTaxBase's tax routines for one canton code: rounding to scale, income and asset
 * tariffs, legal-body profit and capital tax, property gains, pension capital, gift and
 * inheritance tax, a partnership amount, an asset-tax cap and a real-estate rate. Income, asset
 * and inheritance tariffs walk a BracketScale from ScaleData bracket by bracket, treating each
 * point's X as a bracket width and Y as its rate. Results depend on TaxYear, CantonParams and
 * ScaleData inherited from the base. Several methods build on others: CalculateLegalBodyTaxH calls
 * CalculateLegalBodyTaxG twice, CalculateTariffByCode derives a rate from
 * CalculateAdditionalIncomeC, and CalculateAssetsDeduction writes its reductions back into the
 * results object it receives.
 */
using System;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;

internal class TaxRuleSet : CantonTaxBase
{
	/// <summary>
	/// Passes the fixed canton code "TI" to the base; all other arguments are forwarded unchanged.
	/// </summary>
	public TaxRuleSet(int year, XElement rtzDoc, bool useIgnoreFeeding, TaxCalculator calc) : base("TI", year, rtzDoc, useIgnoreFeeding, calc)
	{
	}

	/// <summary>
	/// Negative amounts become 0. A flat rate returns the amount unchanged before any scale type is
	/// checked. Inheritance amounts are floored to a multiple of 100 through
	/// DateMath.FloorToMultiple. Capital and profit stay unrounded, and every other type uses the
	/// base rounding.
	/// </summary>
	public override decimal ApplyScaleRounding(decimal taxable, EnmScaleType scaleType)
	{
		if (taxable < 0) return 0;
		if (IsFlatRate) return taxable;
		if (scaleType == EnmScaleType.Inheritance) return DateMath.FloorToMultiple(taxable, 100);
		else if (scaleType == EnmScaleType.Capital || scaleType == EnmScaleType.Profit) return taxable;
		else return base.ApplyScaleRounding(taxable, scaleType);
	}

	/// <summary>
	/// Progressive income tax. The Reduced tariff selects the married income scale and every other
	/// tariff selects the unmarried one. The amount is first rounded as income, and a zero or
	/// negative result returns 0 before the scale is looked up.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams conditionParams, EnmTariffIncomeAssets tariff, int numPersons, decimal taxable,
	int numChildren, int numPersonWithDisabledChildren, bool calcPercent)
	{
		EnmScaleMaritalStatus scaleMaritalStatus;
		taxable = ApplyScaleRounding(taxable, EnmScaleType.Income);//Clean taxable to scale
		if (taxable <= 0) return 0.0M;
		decimal taxableIter = taxable;
		decimal taxableTMP = 0.0M;

		//Tarifart examinieren
		if (tariff == EnmTariffIncomeAssets.Reduced) scaleMaritalStatus = EnmScaleMaritalStatus.Married;
		else scaleMaritalStatus = EnmScaleMaritalStatus.Unmarried;

		//Skala holen
		BracketScale period = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, scaleMaritalStatus, TaxYear, true);
		// A bracket with positive X that the remaining amount fully covers adds X*Y and consumes
		// X. The first bracket not fully covered, or one with X of 0, taxes what remains at its Y
		// and ends the walk. Example: brackets (10000, 0.01), (20000, 0.02), (0, 0.05) with
		// taxable 35000 give 100 + 400 + 5000*0.05 = 750.
		foreach (ScalePoint split in period.Brackets)
		{
			if (taxableIter >= split.X && 0 < split.X)
			{
				taxableTMP += split.X * split.Y;
				taxableIter -= split.X;
			}
			else
			{
				taxableTMP += taxableIter * split.Y;
				break;
			}
		}

		//Tarifverlauf
		decimal taxMin = TaxYear >= 2025 ? CantonParams.MaxIncomeRate : 1;
		decimal taxVal = Math.Round(taxableTMP / taxable, 6, MidpointRounding.AwayFromZero);
		if (taxMin < taxVal) taxableTMP = taxable * taxMin;
		// Amounts are rounded to 0.1. Percent mode returns the average rate after the cap, rounded
		// to 6 decimals.
		if (!calcPercent) return Math.Round(taxableTMP, 1, MidpointRounding.AwayFromZero);
		else return Math.Round(taxableTMP / taxable, 6, MidpointRounding.AwayFromZero);   //Auswertung Prozentsätze
	}

	/// <summary>
	/// Profit tax of a legal body. An exemption test runs first, then rounding, then a rate chosen
	/// by legal body type. The amount may finally be reduced by the investment-company share.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams conditionParams, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital,
	decimal taxableProfitPeriod, decimal taxableCapitalPeriod, decimal shareTaxInvestmentCompanies, decimal reduction, bool calcPercent)
	{
		// The local function captures the variable taxableProfit, so it sees the value reassigned
		// on the rounding line below.
		decimal ComputeTaxableAmount() => taxableProfit * CantonParams.ProfitTaxRate;

		// The exemption test uses the period profit as passed in, before any rounding.
		if (IsWithinLimit(conditionParams.IdealPurpose, taxableProfitPeriod)) return 0.0M;
		taxableProfit = ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);//Clean taxable to scale
		taxableProfitPeriod = ApplyScaleRounding(taxableProfitPeriod, EnmScaleType.Profit);//Clean taxable to scale
		// Both the profit and the period profit must be positive. This also keeps the percent-mode
		// division below from dividing by zero.
		if (taxableProfit <= 0 || taxableProfitPeriod <= 0) return 0.0M;

		decimal profitTax;
		switch (legalBodyType)
		{
			case EnmLegalBodyType.LegalBodyAtSpecialRate:
				profitTax = CalculateWithPeriodFactor(taxableProfit, ComputeTaxableAmount);
				break;
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
			case EnmLegalBodyType.HoldingRegular:
				profitTax = ComputeTaxableAmount();
				break;
			// Holding companies pay no profit tax here; their capital tax is handled in
			// CalculateLegalBodyTaxH.
			case EnmLegalBodyType.HoldingCompany:
				profitTax = 0.0M;
				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
				// The threshold is tested against the period profit, but the rate is applied to
				// taxableProfit.
				if (taxableProfitPeriod >= CantonParams.MinProfitAssociation) profitTax = taxableProfit * CantonParams.ProfitTaxRateAssociation;
				else profitTax = 0.0M;
				break;
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// Before 2018 the rate applies whatever the period profit is; from 2018 the same
				// threshold as for associations applies.
				if (taxableProfitPeriod >= CantonParams.MinProfitAssociation || TaxYear < 2018) profitTax = taxableProfit * CantonParams.ProfitTaxRateKkdg;
				else profitTax = 0.0M;
				break;
			default:
				profitTax = 0.0M;
				break;
		}

		// Percent mode returns tax divided by profit without the share reduction. In amount mode,
		// every type except the special rate keeps only 1 - shareTaxInvestmentCompanies of the
		// tax. Example: a share of 0.25 keeps 75%.
		if (calcPercent)
		{
			profitTax /= taxableProfit;
		}
		else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			profitTax *= 1 - shareTaxInvestmentCompanies;
		}
		return profitTax;
	}

	public override decimal CalculateScaledAmountWithFlag(decimal taxable, int holdingYears, int holdingMonths = 0, bool flag = false, int numPersons = 0,
	decimal factorCanton = 1m, decimal factorMunicipality = 1m, bool returnRate = false)
	{
		if (taxable <= 0) return 0.0M;
		decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
		if (!returnRate) return rate * taxable;
		return rate;
	}

	public override decimal CalculateAdjustedAmount(decimal percentlTotal, bool isOwner, bool forMunLoss)
	{
		if (TaxYear < 2024) return base.CalculateAdjustedAmount(percentlTotal, isOwner, forMunLoss);
		return ScaleData.FindBracketScale(EnmScaleType.RealestateTransfer, "", EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(percentlTotal, 1.0M, false);
	}

	/// <summary>
	/// Capital tax of a legal body. It is computed on period capital, adjusted, rescaled to full
	/// capital, and then offset by a minimum tax and a profit-tax credit that use the profit tax
	/// from CalculateLegalBodyTaxG.
	/// </summary>
	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams conditionParams, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital,
	decimal taxableProfitSpecialRate = 0, decimal taxableProfitPeriod = 0, decimal taxableCapitalPeriod = 0, decimal shareTaxInvestmentCompanies = 0, decimal reduction = 0,
	int monthsDivider = -1, bool calcPercent = false)
	{
		decimal capitalTax;
		decimal minimumTax;

		// The exemption test uses the period capital, or the full capital when the period capital
		// is 0.
		if (IsWithinSecondLimit(conditionParams.IdealPurpose, taxableCapitalPeriod == 0 ? taxableCapital : taxableCapitalPeriod)) return 0.0M;
		taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);//Clean taxable to scale
		taxableCapitalPeriod = ApplyScaleRounding(taxableCapitalPeriod, EnmScaleType.Capital);//Clean taxable to scale

		switch (legalBodyType)
		{
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
				// Rates in this switch apply to the period capital; a later step rescales the tax
				// to the full capital.
				capitalTax = taxableCapitalPeriod * CantonParams.CapitalTaxRate;
				minimumTax = 0.0M;
				break;
			case EnmLegalBodyType.HoldingCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
				capitalTax = taxableCapitalPeriod * CantonParams.CapitalTaxRateHolding;
				// Only this group carries a nonzero minimum tax.
				minimumTax = CantonParams.MinTaxHolding;
				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				if (taxableCapitalPeriod >= CantonParams.MinCapitalAssociation) capitalTax = taxableCapitalPeriod * CantonParams.CapitalTaxRateAssociation;
				else capitalTax = 0.0M;
				minimumTax = 0.0M;
				break;
			default:
				capitalTax = 0.0M;
				minimumTax = 0.0M;
				break;
		}

		// Percent mode returns the rate on period capital, before any reduction, month scaling,
		// minimum tax or credit; zero period capital yields 0.
		if (calcPercent)
		{
			if (taxableCapitalPeriod != 0) capitalTax /= taxableCapitalPeriod;
			else capitalTax = 0.0M;
			return capitalTax;
		}

		// The share given by reduction is taxed at (1 - BaseRateValue). Example: tax 1000,
		// reduction 0.4 and BaseRateValue 0.5 give 600 + 200 = 800. The holding group always gets
		// this; corporate entities get it from 2020.
		if (BaseRateValue > 0)
		{
			if (legalBodyType == EnmLegalBodyType.HoldingCompany || legalBodyType == EnmLegalBodyType.DomiciliaryCompany || legalBodyType == EnmLegalBodyType.ManagementCompany)
			{
				capitalTax = capitalTax * (1 - reduction) + capitalTax * reduction * (1 - BaseRateValue);
			}
			if (TaxYear >= 2020 && legalBodyType == EnmLegalBodyType.CorporateEntity)
			{
				capitalTax = capitalTax * (1 - reduction) + capitalTax * reduction * (1 - BaseRateValue);
			}
		}

		//vollständige Monate auf Gesamtes Jahr anrechnen
		if (monthsDivider >= 0) capitalTax = capitalTax / (decimal)GetDaysInFiscalYear() * monthsDivider;

		// Regular profit tax plus special-rate profit tax, both in amount mode. The second call
		// passes taxableProfitSpecialRate as both profit and period profit, so a zero special-rate
		// profit adds 0.
		decimal profitTax = CalculateLegalBodyTaxG(conditionParams, legalBodyType, taxableProfit, taxableCapital, taxableProfitPeriod, taxableCapitalPeriod, shareTaxInvestmentCompanies, reduction, false);
		profitTax += CalculateLegalBodyTaxG(conditionParams, EnmLegalBodyType.LegalBodyAtSpecialRate, taxableProfitSpecialRate, taxableCapital, taxableProfitSpecialRate, taxableCapitalPeriod, shareTaxInvestmentCompanies, reduction, false);

		// Converts the tax from a period-capital basis to the full capital. Example: tax 1000 on
		// period capital 500000 with full capital 1000000 gives 2000.
		if (taxableCapitalPeriod != 0) capitalTax = capitalTax / taxableCapitalPeriod * taxableCapital;

		//Minimumbesteurung
		decimal plusTax;
		// When capital plus profit tax falls short of the minimum, the capital tax covers the gap
		// and the profit credit is skipped. Example: minimum 300, profit tax 100 and capital tax
		// 50 return 200.
		if (capitalTax + profitTax < minimumTax)
		{
			capitalTax = minimumTax - Math.Min(profitTax, minimumTax);
			return capitalTax;
		}
		// Outside the holding group, and only when CantonParams allows it, 10% of the profit tax
		// (16% from 2025) is deducted from the capital tax, floored at 0. Example for 2025: 1200 -
		// 5000*0.16 = 400.
		if (CantonParams.CreditProfitAgainstCapitalTax && legalBodyType != EnmLegalBodyType.HoldingCompany && legalBodyType != EnmLegalBodyType.DomiciliaryCompany && legalBodyType != EnmLegalBodyType.ManagementCompany)
		{
			plusTax = 0.1M;
			if (TaxYear >= 2025) plusTax = 0.16M;

			capitalTax -= profitTax * plusTax;
			if (capitalTax < 0) capitalTax = 0.0M;
		}
		return capitalTax;
	}

	/// <summary>
	/// Asset tax uses the same bracket walk as income, on the Assets scale with status All.
	/// </summary>
	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numPersons, decimal taxable, int numChildren, bool calcPercent = false)
	{
		taxable = ApplyScaleRounding(taxable, EnmScaleType.Assets);//Clean taxable to scale
		if (taxable <= 0) return 0.0M;
		decimal taxableIter = taxable;
		decimal taxableTMP = 0.0M;

		//Skala holen
		BracketScale period = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
		// The walk is the same as for income: fully covered brackets add X*Y, and the first
		// partial or open bracket taxes the remainder and stops.
		foreach (ScalePoint split in period.Brackets)
		{
			if (taxableIter >= split.X && 0 < split.X)
			{
				taxableTMP += split.X * split.Y;
				taxableIter -= split.X;
			}
			else
			{
				taxableTMP += taxableIter * split.Y;
				break;
			}
		}

		//Tarifverlauf
		if (!calcPercent) return Math.Round(taxableTMP, 1, MidpointRounding.AwayFromZero);
		else return Math.Round(taxableTMP / taxable, 7, MidpointRounding.AwayFromZero);   //Auswertung Prozentsätze
	}

	/// <summary>
	/// Pension-capital tax. An average income-tax rate is taken at an amount derived from the
	/// taxable value and then applied to the whole taxable value.
	/// </summary>
	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal taxable, string percentGainRule, bool calcPercent = false)
	{
		//Keinen Schritt ausrechnen Formel wie bei Versteuerung Einkommen
		if (taxable <= 0) return 0.0M;
		// The amount at which the rate is read comes from the pension deduction table named in
		// CantonParams, driven by percentGainRule; a result of 0 means no tax.
		decimal limit = PensionDeductionRegistry.FindYear(CantonParams.PensionRateTable).ComputeDeductionAmount(1, taxable, percentGainRule, 100.0M);
		if (limit == 0.0M) return 0.0M;

		// The average rate on limit is truncated, not rounded, to 6 decimals. Example: tax 1234.5
		// on 50000 gives 0.02469, times 1000000 is 24690 after the floor.
		decimal taxableTMP = Math.Floor(CalculateAdditionalIncomeC(null, tariff, numPersons, limit, 0, 0, false) / limit * 1000000);

		//MIN
		taxableTMP /= 1000000;
		// The minimum rate always applies; the maximum applies from 2024 and is checked only when
		// the minimum did not apply.
		if (taxableTMP < CantonParams.MinPensionRate)
		{
			taxableTMP = CantonParams.MinPensionRate;
		}
		else if (TaxYear >= 2024 && taxableTMP > CantonParams.MaxPensionRate)
		{
			taxableTMP = CantonParams.MaxPensionRate;
		}

		// The amount is the original taxable value times the rate, rounded to 2 decimals.
		if (!calcPercent) return Math.Round(taxable * taxableTMP, 2, MidpointRounding.AwayFromZero);
		else return Math.Round(taxableTMP, 6, MidpointRounding.AwayFromZero);    //Auswertung Prozentsätze
	}

	public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxtype, EnmLegalBodyType legalBodyType)
	{
		// Profit rate is the sum of the natural-person and legal-person rates; other kinds use the
		// base.
		if (taxtype == EnmTaxKindLegal.Profits)
		{
			return CantonParams.NaturalPersonRate + CantonParams.LegalPersonRate;
		}
		return base.GetLegalBodyTaxRate(taxtype, legalBodyType);
	}

	public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariff, int numPersons, decimal taxable, string percentGainRule, string marginalRate)
	{
		// The CalculateTariffByCode amount is scaled by NaturalPersonRate and IncomeFactor, with
		// marginalRate passed in the gain-rule position.
		return CalculateTariffByCode(tariff, numPersons, taxable, marginalRate, false) * CantonParams.NaturalPersonRate * CantonParams.IncomeFactor;
	}

	public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams conditionParams, EnmTariffIncomeAssets tariff, int numPersons, decimal taxable, string marginalRate, 
	int numChildren, int numPersonWithDisabledChildren, bool calcPercent)
	{
		// The amount-mode result of CalculateAdditionalIncomeC is scaled by NaturalPersonRate and
		// IncomeFactor.
		return CalculateAdditionalIncomeC(conditionParams, tariff, numPersons, taxable, numChildren, numPersonWithDisabledChildren, false) * CantonParams.NaturalPersonRate * CantonParams.IncomeFactor;
	}

	public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams conditionParams, EnmTariffIncomeAssets tariff, int numPersons, decimal taxable, string marginalRate,
	int numChildren, int numPersonWithDisabledChildren, bool calcPercent)
	{
		// In percent mode the base fixed tax is added through CalculateLookupAmount; in amount
		// mode nothing is added.
		return base.CalculateAdditionalIncomeB(conditionParams, tariff, numPersons, taxable, marginalRate, numChildren, numPersonWithDisabledChildren, false) + (calcPercent ? CalculateLookupAmount(marginalRate, numPersons) : 0);
	}

	public override decimal GetFixedTax(int numPersons)
	{
		// This override reports no fixed tax, so CalculateAssetsDeduction subtracts nothing from
		// given income taxes; the base fixed tax stays reachable through CalculateLookupAmount.
		return 0;
	}

	public override decimal CalculateLookupAmount(string marginalRate, int numPersons)
	{
		return base.GetFixedTax(numPersons);
	}

	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal taxable)
	{
		// One person and a fixed rule string feed CalculateTariffByCode, scaled by the sum of the
		// natural-person and pension-source rates.
		return CalculateTariffByCode(tariff, 1, taxable, "65,1,0;65,2,0", false) * (CantonParams.NaturalPersonRate + CantonParams.PensionSourceRate);
	}

	protected override decimal CalculatePensionCapitalFromCantonCh(EnmTariffIncomeAssets tariff, decimal taxable)
	{
		// A value from the shared WithholdingCalculator wins. Without one, the "CH" data's
		// pension-source tax is added to this canton's own.
		decimal? taxableNull = WithholdingCalculator.Instance.CalculateWithholding(TaxYear, CantonName, tariff, taxable);
		if (taxableNull == null)
		{
			decimal taxCh = TaxCalculator.GetCantonData(TaxYear, "CH").CalculatePensionCapitalSource(tariff, taxable);
			taxableNull = CalculatePensionCapitalSource(tariff, taxable);
			taxableNull = taxableNull + taxCh;
		}
		return (decimal)taxableNull;
	}

	/// <summary>
	/// Starts from 8000 and removes 1000 for each started step of 3000 above the threshold, floored
	/// at 0; a monthsDivider of 0 returns 0. Example: single with 25000 gives floor(4000/3000)+1 =
	/// 2 steps, so 6000. From 21000 above the threshold the result is 0.
	/// </summary>
	public override decimal CalculatePartnershipAmount(EnmPartnership partnerType, decimal taxTotal, decimal taxablePercent, decimal taxableAssets, decimal taxableSpecialRate,
	decimal taxableSpecialRatePeriod = 0, int monthsDivider = 0)
	{
		decimal maxDividenToLow = 0;
		if (monthsDivider == 0) return 0.0M;
		decimal taxableSpecialRateEver = taxableSpecialRate;
		if (partnerType == EnmPartnership.Married || partnerType == EnmPartnership.RegisteredPartnership || partnerType == EnmPartnership.SingleParent)
		{
			maxDividenToLow = 27000.0M;
		}
		else
		{
			maxDividenToLow = 21000.0M;
		}

		decimal taxdiv = 8000.0M + taxTotal * 0.0M;
		if (taxableSpecialRateEver > maxDividenToLow)
		{
			taxdiv -= (Math.Floor((taxableSpecialRateEver - maxDividenToLow) / 3000.0M) + 1) * 1000.0M;
			if (taxdiv < 0) taxdiv = 0.0M;
		}
		return taxdiv;
	}

	/// <summary>
	/// Only the canton payee with a gift or heritage kind gets tax; everything else returns 0.
	/// TaxPercent accumulates an amount, not a rate.
	/// </summary>
	public override decimal CalculatePayeeTax(EnmTaxKind type, EnmTaxPayee payee, string nameMunicipality, decimal taxable, EnmDegreeOfRelationship degreeOfRes, decimal portion = 0)
	{
		decimal TaxPercent = 0.0M;

		if (payee.HasFlag(EnmTaxPayee.Canton))
		{
			if (type.HasFlag(EnmTaxKind.Gift) || type.HasFlag(EnmTaxKind.Heritage))
			{
				// Inheritance rounding floors to a multiple of 100. An amount that becomes zero
				// stops here, so the rate divisions in the relationship step never divide by zero.
				taxable = ApplyScaleRounding(taxable, EnmScaleType.Inheritance); //Clean taxable to scale
				if (taxable <= 0) return 0.0M;
				decimal taxableIter = taxable;

				//Skala holen
				foreach (ScalePoint split in ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).Brackets)
				{
					// The bracket walk matches the income tariff; it reads the scale with
					// IsLegalBody instead of a fixed true.
					if (taxableIter >= split.X && split.X > 0.0M)
					{
						TaxPercent += split.X * split.Y;
						taxableIter -= split.X;
					}
					else
					{
						TaxPercent += taxableIter * split.Y;
						break;
					}
				}
				// The relationship factor and the rate cap turn the scale tax into the final tax.
				TaxPercent = getInheritanceTaxFactorTotal_andNaherungstarif(degreeOfRes, TaxPercent, taxable);
			}
		}
		return TaxPercent;
	}

	/// <summary>
	/// Scales the scale tax by a relationship factor and caps the resulting average rate per group.
	/// Groups, factors and caps differ before and from 2024. Example before 2024, default group:
	/// 5000 on 20000 becomes 15000, a rate of 0.75 above 0.41, so 8200. Exempt relations return 0.
	/// </summary>
	private decimal getInheritanceTaxFactorTotal_andNaherungstarif(EnmDegreeOfRelationship degreeOfRel, decimal TaxPercent, decimal taxable)
	{
		if (TaxYear < 2024)
		{
			switch (degreeOfRel)
			{
				case EnmDegreeOfRelationship.Parent:
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.RegisteredPartner:
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
				case EnmDegreeOfRelationship.Grandparent:
				case EnmDegreeOfRelationship.GreatGrandparent:
					TaxPercent = 0.0M;
					break;
				case EnmDegreeOfRelationship.Sibling:
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.HalfSibling:
					{
						TaxPercent *= 1;
						// A rate at or below the cap keeps the scaled tax; above it, the tax
						// becomes taxable times the cap.
						if ((TaxPercent / taxable) <= new decimal(0.155))
							break;
						TaxPercent = taxable * new decimal(0.155);
						break;
					}
				case EnmDegreeOfRelationship.Nephew:
				case EnmDegreeOfRelationship.Uncle:
				case EnmDegreeOfRelationship.Stepparent:
				case EnmDegreeOfRelationship.StepGrandchild:
					{
						TaxPercent *= new decimal(1.3);
						if ((TaxPercent / taxable) <= new decimal(0.185))
							break;
						TaxPercent = taxable * new decimal(0.185);
						break;
					}
				case EnmDegreeOfRelationship.ParentInLaw:
				case EnmDegreeOfRelationship.SiblingInLaw:
				case EnmDegreeOfRelationship.ChildInLaw:
				case EnmDegreeOfRelationship.Grandnephew:
				case EnmDegreeOfRelationship.Cousin:
				case EnmDegreeOfRelationship.GrandUncle:
				case EnmDegreeOfRelationship.Stepsibling:
					{
						TaxPercent *= new decimal(1.8);
						if ((TaxPercent / taxable) <= new decimal(0.270))
							break;
						TaxPercent = taxable * new decimal(0.270);
						break;
					}
				default:
					{
						TaxPercent *= new decimal(3.0);
						if ((TaxPercent / taxable) <= new decimal(0.410))
							break;
						TaxPercent = taxable * new decimal(0.410);
						break;
					}
			}
		}
		else
		{
			// From 2024 the in-law relations are exempt or in the first group, foster and life
			// partners join the first group, and the default cap is lower.
			switch (degreeOfRel)
			{
				case EnmDegreeOfRelationship.Parent:
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.ParentInLaw:
				case EnmDegreeOfRelationship.ChildInLaw:
				case EnmDegreeOfRelationship.RegisteredPartner:
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
				case EnmDegreeOfRelationship.Grandparent:
				case EnmDegreeOfRelationship.GreatGrandparent:
					TaxPercent = 0.0M;
					break;
				case EnmDegreeOfRelationship.Sibling:
				case EnmDegreeOfRelationship.SiblingInLaw:
				case EnmDegreeOfRelationship.LifePartner:
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.StepGrandchild:
				case EnmDegreeOfRelationship.FosterParent:
				case EnmDegreeOfRelationship.FosterChild:
				case EnmDegreeOfRelationship.HalfSibling:
					{
						TaxPercent *= 1;
						if ((TaxPercent / taxable) <= new decimal(0.155))
							break;
						TaxPercent = taxable * new decimal(0.155);
						break;
					}
				case EnmDegreeOfRelationship.Nephew:
				case EnmDegreeOfRelationship.Stepsibling:
					{
						TaxPercent *= new decimal(1.3);
						if ((TaxPercent / taxable) <= new decimal(0.185))
							break;
						TaxPercent = taxable * new decimal(0.185);
						break;
					}
				case EnmDegreeOfRelationship.Grandnephew:
				case EnmDegreeOfRelationship.Uncle:
				case EnmDegreeOfRelationship.Cousin:
				case EnmDegreeOfRelationship.Stepparent:
					{
						TaxPercent *= new decimal(1.8);
						if ((TaxPercent / taxable) <= new decimal(0.270))
							break;
						TaxPercent = taxable * new decimal(0.270);
						break;
					}
				default:
					{
						TaxPercent *= new decimal(3.0);
						if ((TaxPercent / taxable) <= new decimal(0.350))
							break;
						TaxPercent = taxable * new decimal(0.350);
						break;
					}
			}
		}
		return TaxPercent;
	}

	/// <summary>
	/// Caps the combined income and asset tax at 60% of income, with a minimum yield on assets
	/// imputed to income. The reduction is spread over the canton, municipality and parish amounts
	/// in results and returned as a value of zero or less.
	/// </summary>
	public override decimal CalculateAssetsDeduction(TaxesAssetsParams conditionParams, TaxesAssetsResults results, decimal additionalAssets)
	{
		decimal reduction = default(decimal);
		if (conditionParams.AdditionalParams == null) return reduction;
		// Requires a year of 2018 or later and both investment income and taxable income.
		if (TaxYear < 2018 || !conditionParams.AdditionalParams.InvestmentIncome.HasValue || !conditionParams.AdditionalParams.TaxableIncome.HasValue) return reduction;

		decimal assetTax = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;
		if (assetTax == 0) return reduction;

		decimal income = Math.Max(0, conditionParams.AdditionalParams.TaxableIncome.GetValueOrDefault());
		EnmPartnership partnership = conditionParams.NumPersons == 2 || conditionParams.NumChildren > 0 ? EnmPartnership.Married : EnmPartnership.Single;
		// The asset deduction from the base is added back; two persons or any child selects the
		// married deduction.
		decimal assets = conditionParams.TaxableAssets + additionalAssets + CalculateDeductionAmount(EnmDeductionKind.Assets, partnership, 0, conditionParams.NumChildren, 0, 0, 0, 0);
		// Investment income below MinIncomeFromWealth times assets is topped up in income by the
		// gap. Example: a rate of 0.01 on 1000000 with 4000 earned adds 6000.
		if (Math.Max(0, conditionParams.AdditionalParams.InvestmentIncome.Value) < CantonParams.MinIncomeFromWealth * assets)
		{
			income = income + (CantonParams.MinIncomeFromWealth * assets - conditionParams.AdditionalParams.InvestmentIncome.Value);
		}

		decimal incomeTax = default(decimal);
		// Given income taxes are used first, otherwise income tax is computed from RatedefIncome,
		// otherwise 0.
		if (conditionParams.AdditionalParams.IncomeTaxes.HasValue)
		{
			incomeTax = conditionParams.AdditionalParams.IncomeTaxes.Value - GetFixedTax(conditionParams.NumPersons);
		}
		else if (conditionParams.AdditionalParams.RatedefIncome.HasValue)
		{
			TaxesIncomeParams incomeParams = new TaxesIncomeParams(conditionParams.Year, conditionParams.ShortnameCanton, conditionParams.NameMunicipality, conditionParams.NumPersons,
				conditionParams.Tariff, conditionParams.Tariff, 0, conditionParams.AdditionalParams.TaxableIncome.GetValueOrDefault(), conditionParams.NumChildrenHalf,
				conditionParams.Denomination, conditionParams.DenominationSpouse, conditionParams.NameParish, conditionParams.NameParishSpouse, conditionParams.NumChildren,
				0.0M, null, false, 0, conditionParams.AdditionalParams.RatedefIncome.GetValueOrDefault(), 0, 0, true, null, true, true, false, false, EnmTaxPayee.All);
			incomeTax = TaxCalculator.TaxesIncome(incomeParams).CantonMunicipalityParishTaxTotal;
		}

		// Example: income 100000, income tax 45000 and asset tax 20000 give 60000 - 65000 = -5000.
		if (incomeTax + assetTax > income * 0.6M)
		{
			reduction = income * 0.6M - incomeTax - assetTax;
		}
		// Without an excess the reduction stays 0, so the factor is 0 and zero reductions are
		// still written to results.
		if (reduction > 0) return 0;

		// Example: -5000 / 20000 = -0.25, so a canton tax of 12000 gets -3000.
		decimal factor = reduction / assetTax;
		results.CantonReduction = Math.Round(factor * results.CantonTax, 1, MidpointRounding.AwayFromZero);
		// Math.Max keeps each tax from dropping below zero, while the stored reduction keeps its
		// rounded value.
		results.CantonTax += Math.Max(-results.CantonTax, results.CantonReduction);
		results.MunicipalityReduction = Math.Round(factor * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
		results.MunicipalityTax += Math.Max(-results.MunicipalityTax, results.MunicipalityReduction);
		results.ParishReduction = Math.Round(factor * results.ParishTaxTotal, 1, MidpointRounding.AwayFromZero);
		results.ParishTaxTotal += Math.Max(-results.ParishTaxTotal, results.ParishReduction);
		reduction = results.CantonReduction + results.MunicipalityReduction + results.ParishReduction;
		return reduction;
	}

	internal override decimal GetRealEstateEntryRate(TaxableEntityType entityType, RealEstateUsageType usageType, MunicipalityData municipality, bool IsPersonallyUsedProperty)
	{
		// Only property that is not personally used gets the natural-person municipal rate, and
		// when the CantonParams flag is set, only investment property.
		if (!IsPersonallyUsedProperty && (!CantonParams.LgsOnlyCapitalInvestment || usageType.Equals(RealEstateUsageType.InvestmentProperty)))
			return CantonParams.LgsMunicipalRateNatural;
		else
			return 0;
	}
}
