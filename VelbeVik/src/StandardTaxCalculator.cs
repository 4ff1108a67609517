/*
 * Computes one canton's taxes for the canton code given to the base class: income and pension
 * tariffs, wealth tax, legal-body profit and capital tax, child deductions, and gift and
 * inheritance tax. Progressive tariffs walk a BracketScale from ScaleData, where each point's X is
 * a bracket width and its Y is the rate for that slice. Most inputs first pass through
 * ApplyScaleRounding. Many methods return a rounded amount, but return the average rate when their
 * half-year flag is set. CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG for the profit tax it
 * may credit, and CalculateTariffByCode derives a rate through CalculateAdditionalIncomeC.
 */
using System;
using System.Collections.Generic;
using VelbeVik;
using VelbeVik.Models;

internal class StandardTaxCalculator : CantonTaxBase
{
	public StandardTaxCalculator(int year, System.Xml.Linq.XElement xcInst, bool noCalculateKind, TaxCalculator calculator)
		: base("TG", year, xcInst, noCalculateKind, calculator)
	{
	}

	/// <summary>
	/// Negative inputs become zero. Flat-rate mode, profit and capital values pass through
	/// unrounded, and every other scale type uses the base rounding.
	/// </summary>
	public override decimal ApplyScaleRounding(decimal dec, EnmScaleType et)
	{
		if (dec < 0m)
		{
			return 0m;
		}
		if (IsFlatRate)
		{
			return dec;
		}
		if (et == EnmScaleType.Profit || et == EnmScaleType.Capital)
		{
			return dec;
		}
		return base.ApplyScaleRounding(dec, et);
	}

	/// <summary>
	/// With the half-year flag, returns the average rate of the scale rather than a tax amount.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams itp, EnmTariffIncomeAssets tia, int month, decimal price, int noOfPersons, int noOfChildren, bool isHalfYearDivide)
	{
		decimal rateBase = 0m;
		price = ApplyScaleRounding(price, EnmScaleType.Income);
		if (price <= 0m)
		{
			return 0m;
		}
		BracketScale list;
		// For the Reduced tariff, years before 2005 use the married scale on the full price. Later
		// years use the common scale on the price divided by SplittingDivisor, so with a divisor
		// of 2 a price of 100000 is rated as 50000.
		if (tia == EnmTariffIncomeAssets.Reduced)
		{
			if (TaxYear < 2005)
			{
				list = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
				rateBase = price;
			}
			else
			{
				list = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
				rateBase = ApplyScaleRounding(price / CantonParams.SplittingDivisor, EnmScaleType.Income);
			}
		}
		else
		{
			if (TaxYear < 2005)
			{
				list = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
			}
			else
			{
				list = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
			}
			rateBase = price;
		}
		// Dividing and rounding can bring a small positive price down to zero, so this check
		// guards the later division by rateBase.
		if (rateBase <= 0m)
		{
			return 0m;
		}
		decimal result = default(decimal);
		decimal remaining = rateBase;
		// Each point taxes a slice of width X at rate Y. A point with X of zero or less, or one
		// wider than the remainder, taxes the whole remainder and stops. For example, the points
		// (10000, 0), (5000, 0.01) and (0, 0.02) on 18000 give 0 + 50 + 3000 * 0.02 = 110. If the
		// list runs out first, any remainder goes untaxed.
		System.Collections.Generic.List<ScalePoint>.Enumerator enumerator = list.Brackets.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ScalePoint current = enumerator.Current;
				if (remaining < current.X || current.X <= 0m)
				{
					result += remaining * current.Y;
					break;
				}
				result += current.X * current.Y;
				remaining -= current.X;
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		if (isHalfYearDivide)
		{
			return System.Math.Round(result / rateBase, 6, System.MidpointRounding.AwayFromZero);
		}
		if (tia == EnmTariffIncomeAssets.Reduced && rateBase > 0m)
		{
			// The average rate of the divided amount times the undivided price gives the splitting
			// result. Before 2005, rateBase equals price, so this reduces to the plain result.
			return System.Math.Round(result / rateBase * price, 1, System.MidpointRounding.AwayFromZero);
		}
		return System.Math.Round(result, 1, System.MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Returns zero when IsWithinLimit reports true for the ideal-purpose flag and
	/// investitionalCost. Otherwise both price and investitionalCost must still be positive after
	/// rounding.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams ttlb, EnmLegalBodyType elbt, decimal price, decimal capital, decimal investitionalCost, decimal costs, decimal indemnity, decimal rawPrice, bool isHalfYearDivide)
	{
		if (IsWithinLimit(ttlb.IdealPurpose, investitionalCost))
		{
			return 0m;
		}
		price = ApplyScaleRounding(price, EnmScaleType.Profit);
		investitionalCost = ApplyScaleRounding(investitionalCost, EnmScaleType.Profit);
		if (price <= 0m || investitionalCost <= 0m)
		{
			return 0m;
		}
		decimal result;
		switch (elbt)
		{
		case EnmLegalBodyType.LegalBodyAtSpecialRate:
			// The local ComputeAmount captures the rounded price, so the special rate and the
			// regular rate both use the same base.
			result = CalculateWithPeriodFactor(price, ComputeAmount);
			break;
		case EnmLegalBodyType.CorporateEntity:
		case EnmLegalBodyType.Cooperative:
		case EnmLegalBodyType.InvestmentCompany:
		case EnmLegalBodyType.DomiciliaryCompany:
		case EnmLegalBodyType.ManagementCompany:
		case EnmLegalBodyType.HoldingRegular:
			result = ComputeAmount();
			break;
		case EnmLegalBodyType.HoldingCompany:
			result = 0m;
			break;
		case EnmLegalBodyType.Association:
		case EnmLegalBodyType.Foundation:
		case EnmLegalBodyType.OtherLegalBody:
		case EnmLegalBodyType.CollectiveCapitalInvestments:
			// These types pay a flat association rate on price, but only once investitionalCost
			// reaches MinProfitAssociation.
			result = ((investitionalCost < CantonParams.MinProfitAssociation) ? 0m : (price * CantonParams.ProfitTaxRateAssociation));
			break;
		default:
			result = 0m;
			break;
		}
		// With the half-year flag, the amount is turned into a rate per unit of price, which is
		// nonzero here. Otherwise indemnity scales the amount down proportionally for every type
		// except the special-rate one.
		if (isHalfYearDivide)
		{
			result /= price;
		}
		else if (elbt != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			result *= 1m - indemnity;
		}
		return result;
		decimal ComputeAmount()
		{
			return price * CantonParams.ProfitTaxRate;
		}
	}

	public override decimal CalculateScaledAmountWithFlag(decimal price, int age, int month = 0, bool isForLegalBody = false, int persons = 0, decimal lineRatioForPersons = 1m, decimal profitRatio = 1m, bool halfYearDivide = false)
	{
		if (price <= 0m)
		{
			return 0m;
		}
		decimal factor = 0.4m;
		decimal ageReduction = default(decimal);
		// Beyond age 5 the factor drops 4% per year. For example, age 10 gives ageReduction = 0.2 and a
		// factor of 0.32. Once ageReduction exceeds 0.75, it is set to 0.72.
		if (age > 5)
		{
			ageReduction = (decimal)(age - 5) * 0.04m;
			if (ageReduction > 0.75m)
			{
				ageReduction = 72m / 100m;
			}
		}
		else
		{
			ageReduction = 0m;
		}
		decimal surcharge;
		// Children under 3 get a surcharge of one percent per remaining month. For example, age 1
		// and month 4 give (36 - 12 - 4) * 0.01 = 0.2, so the factor becomes 0.4 * 1 * 1.2 = 0.48.
		if (age < 3)
		{
			surcharge = (decimal)(36 - age * 12 - month) * 0.01m;
		}
		else
		{
			surcharge = 0m;
		}
		factor = factor * (1m - ageReduction) * (1m + surcharge);
		if (!halfYearDivide)
		{
			return factor * price;
		}
		// With halfYearDivide set, only the factor is returned and price is not used beyond the
		// positivity check.
		return factor;
	}

	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams ttlb, EnmLegalBodyType elbt, decimal price, decimal capital, decimal taxRate = 0m, decimal investitionalCost = 0m, decimal costs = 0m, decimal indemnity = 0m, decimal taxCorporateEntity = 0m, int lineRatio = -1, bool halfYearDivide = false)
	{
		// The second limit is tested against costs, or against capital when costs is zero.
		if (IsWithinSecondLimit(ttlb.IdealPurpose, (costs == 0m) ? capital : costs))
		{
			return 0m;
		}
		capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
		costs = ApplyScaleRounding(costs, EnmScaleType.Capital);
		decimal capitalTax;
		decimal minimumTax;
		switch (elbt)
		{
		case EnmLegalBodyType.CorporateEntity:
		case EnmLegalBodyType.Cooperative:
		case EnmLegalBodyType.InvestmentCompany:
			// Capital tax is first computed on the rounded costs. Further down, that rate is
			// carried over to capital.
			capitalTax = costs * CantonParams.CapitalTaxRate;
			minimumTax = ((!ttlb.IdealPurpose) ? CantonParams.MinTaxCompany : 0);
			break;
		case EnmLegalBodyType.HoldingCompany:
		case EnmLegalBodyType.DomiciliaryCompany:
		case EnmLegalBodyType.ManagementCompany:
			capitalTax = costs * CantonParams.CapitalTaxRateHolding;
			minimumTax = ((!ttlb.IdealPurpose) ? CantonParams.MinTaxHolding : 0);
			break;
		case EnmLegalBodyType.Association:
		case EnmLegalBodyType.Foundation:
		case EnmLegalBodyType.OtherLegalBody:
		case EnmLegalBodyType.CollectiveCapitalInvestments:
			capitalTax = ((costs < CantonParams.MinCapitalAssociation) ? 0m : (costs * CantonParams.CapitalTaxRateAssociation));
			minimumTax = 0m;
			break;
		case EnmLegalBodyType.HoldingRegular:
		case EnmLegalBodyType.LegalBodyAtSpecialRate:
			capitalTax = 0m;
			minimumTax = 0m;
			break;
		default:
			capitalTax = 0m;
			minimumTax = 0m;
			break;
		}
		if (halfYearDivide)
		{
			return (costs != 0m) ? (capitalTax / costs) : 0m;
		}
		// Only the share taxCorporateEntity is reduced by BaseRateValue. For example, 1000 with a
		// share of 0.4 and a BaseRateValue of 0.5 gives 600 + 400 * 0.5 = 800.
		if (BaseRateValue > 0m)
		{
			capitalTax = capitalTax * (1m - taxCorporateEntity) + capitalTax * taxCorporateEntity * (1m - BaseRateValue);
		}
		// A lineRatio of zero or more prorates both the tax and the minimum by days in the fiscal
		// year: 1000 over 365 days with lineRatio 73 gives 200. The default of -1 skips this.
		if (lineRatio >= 0)
		{
			decimal taxBeforeProration = capitalTax;
			decimal minimumTaxBeforeProration = minimumTax;
			decimal daysInFiscalYear = GetDaysInFiscalYear();
			capitalTax = taxBeforeProration / daysInFiscalYear * (decimal)lineRatio;
			minimumTax = minimumTaxBeforeProration / daysInFiscalYear * (decimal)lineRatio;
		}
		// Profit tax is the regular-type result plus a special-rate result computed on taxRate. It
		// is only used for the credit below.
		decimal profitTax = CalculateLegalBodyTaxG(ttlb, elbt, price, capital, investitionalCost, costs, indemnity, taxCorporateEntity, false);
		profitTax += CalculateLegalBodyTaxG(ttlb, EnmLegalBodyType.LegalBodyAtSpecialRate, taxRate, capital, taxRate, costs, indemnity, taxCorporateEntity, false);
		// The rate derived from the rounded costs is applied to capital. When costs is zero, capitalTax
		// is already zero.
		if (costs != 0m)
		{
			capitalTax = capitalTax / costs * capital;
		}
		// The minimum applies before the profit credit, so the credit can still bring the final
		// amount below the minimum, down to zero.
		if (capitalTax < minimumTax)
		{
			capitalTax = minimumTax;
		}
		if (CantonParams.CreditProfitAgainstCapitalTax)
		{
			capitalTax -= profitTax;
			if (capitalTax < 0m)
			{
				capitalTax = 0m;
			}
		}
		return capitalTax;
	}

	public override decimal CalculateLegalBodyAmount(decimal amount, string municipality, EnmLegalBodyType legalBodyType)
	{
		CantonTaxBase taxBase = TaxCalculator.GetCantonData(TaxYear, "TG");
		// The base amount is multiplied by the sum of the canton profit rate for the given type,
		// the municipal rate looked up as CorporateEntity, and the kind-based legal tax.
		return base.CalculateLegalBodyAmount(amount, municipality, legalBodyType) * (taxBase.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, legalBodyType) + GetLegalBodyRate(municipality, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) + CalculateLegalTaxByKind(municipality, EnmTaxKindLegal.Profits));
	}

	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tia, int month, decimal price, int noOfPersons, bool isHalfYearDivide = false)
	{
		decimal result = default(decimal);
		price = ApplyScaleRounding(price, EnmScaleType.Assets);
		if (price <= 0m)
		{
			return 0m;
		}
		// Before 2008, assets above WealthExemptionLimit pay one flat rate on the whole amount.
		// All other cases use the bracket walk described for income.
		if (price > CantonParams.WealthExemptionLimit && TaxYear < 2008)
		{
			result = price * CantonParams.WealthTaxRateAlt;
		}
		else
		{
			BracketScale source = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
			decimal remaining = price;
			result = 0m;
			using (List<ScalePoint>.Enumerator enumerator = source.Brackets.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ScalePoint current = enumerator.Current;
					if (remaining < current.X || current.X <= 0m)
					{
						result += remaining * current.Y;
						break;
					}
					result += current.X * current.Y;
					remaining -= current.X;
				}
			}
		}
		if (!isHalfYearDivide)
		{
			return System.Math.Round(result, 1, System.MidpointRounding.AwayFromZero);
		}
		// The price is positive here, so the average rate, rounded to seven places, is always
		// defined.
		return System.Math.Round(result / price, 7, System.MidpointRounding.AwayFromZero);
	}

	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tia, int personCount, decimal tariff, string age, bool halfYear = false)
	{
		decimal rate = default(decimal);
		if (tariff <= 0m)
		{
			return 0m;
		}
		decimal cumulatedIncome;
		// Before 2008, the tariff plus amounts parsed from age is divided by SplittingDivisor. Its
		// average scale rate is then floored at the minimum rate for Reduced or Normal. From 2008
		// on, only those minimum rates apply.
		if (TaxYear < 2008)
		{
			cumulatedIncome = tariff;
			if (CantonParams.PensionCumulativeYears > 0)
			{
				cumulatedIncome += ParseAuszahlungsParam(age, Level.Three, 1);
			}
			if (personCount == 2 && CantonParams.PensionCumulativeCouple)
			{
				cumulatedIncome += ParseAuszahlungsParam(age, Level.Three, 2);
			}
			rate = ApplyScaleRounding(cumulatedIncome / CantonParams.SplittingDivisor, EnmScaleType.Income);
			rate = ((rate > 0m) ? (CalculateAdditionalIncomeC(null, tia, personCount, rate, 0, 0, false) / rate) : 0m);
			if (tia == EnmTariffIncomeAssets.Reduced && rate < CantonParams.MinPensionRate)
			{
				rate = CantonParams.MinPensionRate;
			}
			if (tia == EnmTariffIncomeAssets.Normal && rate < CantonParams.MinPensionRateSingle)
			{
				rate = CantonParams.MinPensionRateSingle;
			}
		}
		else
		{
			rate = ((tia == EnmTariffIncomeAssets.Reduced) ? CantonParams.MinPensionRate : CantonParams.MinPensionRateSingle);
		}
		// Normally returns tariff times rate to two places. With halfYear set, it returns the rate
		// itself to six places.
		if (!halfYear)
		{
			return System.Math.Round(tariff * rate, 2, System.MidpointRounding.AwayFromZero);
		}
		return System.Math.Round(rate, 6, System.MidpointRounding.AwayFromZero);
	}

	public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams itp, EnmTariffIncomeAssets tia, int month, decimal price, string tariffType, int noOfChildren, int noOfPersons, bool isHalfYearDivide)
	{
		// ChildReduction per child is subtracted from the base result, and the amount never goes
		// below zero.
		decimal amount = base.CalculateAdditionalIncomeA(itp, tia, month, price, tariffType, noOfChildren, noOfPersons, isHalfYearDivide);
		amount -= (decimal)(noOfChildren * CantonParams.ChildReduction);
		if (amount < 0m)
		{
			amount = 0m;
		}
		return amount;
	}

	/// <summary>
	/// A flat PensionTaxRate applies regardless of tia.
	/// </summary>
	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tia, decimal price)
	{
		return price * CantonParams.PensionTaxRate;
	}

	public override string FormatText(string methodKey, bool hasDedications = false)
	{
		return FormatCoefficientLabel(CantonData.FindByName(methodKey), TaxYear);
	}

	/// <summary>
	/// Without children the deduction is zero. Before 2013 it is a flat 4000 whatever the child
	/// count; later years multiply a per-child amount by the number of children.
	/// </summary>
	public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal grossIncome, decimal assets, decimal netIncome, decimal deductions, decimal additionalAmount = 0m, int numberOfChildren = 0)
	{
		decimal childDeduction = 0m;
		if (numberOfChildren == 0)
		{
			return 0m;
		}
		decimal net = netIncome;
		if (TaxYear < 2013)
		{
			childDeduction = 4000m;
		}
		else if (TaxYear < 2023)
		{
			childDeduction = (decimal)numberOfChildren * 4000m;
		}
		else if (TaxYear < 2024)
		{
			childDeduction = (decimal)numberOfChildren * 4100m;
		}
		else
		{
			childDeduction = (decimal)numberOfChildren * 4200m;
		}
		decimal incomeThreshold = GetIncomeThreshold(partnership);
		decimal deduction = childDeduction;
		// Every full 1000 of net income above the threshold removes 200. For example, in 2024 with
		// two children and married status, 8400 minus 6 * 200 for net 30600 gives 7200. The result
		// never goes below zero.
		if (net > incomeThreshold)
		{
			deduction = Math.Max(deduction - Math.Floor((net - incomeThreshold) / 1000m) * 200m, 0m);
		}
		return deduction;
	}

	public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool isGift = false)
	{
		// Parents get 20000, and every other relationship gets -5000.
		if (relationship != EnmDegreeOfRelationship.Parent)
		{
			return -5000m;
		}
		return 20000m;
	}

	public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee payee, string municipality, decimal amount, EnmDegreeOfRelationship relationship, decimal previousAmount = 0m)
	{
		decimal tax = 0m;
		// Only cantonal gift or inheritance tax is computed; any other payee or tax kind yields
		// zero.
		if (!payee.HasFlag(EnmTaxPayee.Canton))
		{
			return tax;
		}
		if (!taxKind.HasFlag(EnmTaxKind.Gift) && !taxKind.HasFlag(EnmTaxKind.Heritage))
		{
			return tax;
		}
		decimal rate;
		switch (relationship)
		{
		case EnmDegreeOfRelationship.Spouse:
		case EnmDegreeOfRelationship.RegisteredPartner:
		case EnmDegreeOfRelationship.Child:
		case EnmDegreeOfRelationship.Grandchild:
		case EnmDegreeOfRelationship.GreatGrandchild:
		case EnmDegreeOfRelationship.Stepchild:
			rate = 0m;
			break;
		case EnmDegreeOfRelationship.Parent:
			rate = 0.02m;
			break;
		case EnmDegreeOfRelationship.ChildInLaw:
		case EnmDegreeOfRelationship.Sibling:
		case EnmDegreeOfRelationship.Grandparent:
		case EnmDegreeOfRelationship.HalfSibling:
		case EnmDegreeOfRelationship.FosterChild:
			rate = 0.04m;
			break;
		case EnmDegreeOfRelationship.Nephew:
		case EnmDegreeOfRelationship.Grandnephew:
		case EnmDegreeOfRelationship.Uncle:
			rate = 0.06m;
			break;
		default:
			rate = 0.08m;
			break;
		}
		// Below 500000 the base rate rises by 0.5% for each full 1000 of amount + 1. For example,
		// a parent with 100000 gets 0.02 * 1.5 = 0.03, so the tax is 3000. At 499999 the
		// multiplier reaches 3.5, which matches the fixed multiplier from 500000 up.
		if (amount >= 500000m)
		{
			rate *= 3.5m;
		}
		else
		{
			decimal rateIncrease = Math.Floor((amount + 1m) / 1000m) * 0.005m;
			rate *= 1m + rateIncrease;
		}
		tax += amount * rate;
		return tax;
	}

	/// <summary>
	/// Married and registered partners get the higher threshold, and each year range uses its own
	/// pair.
	/// </summary>
	private decimal GetIncomeThreshold(EnmPartnership partnership)
	{
		if (TaxYear < 2023)
		{
			if (partnership != EnmPartnership.Married && partnership != EnmPartnership.RegisteredPartnership)
			{
				return 16000m;
			}
			return 23000m;
		}
		if (TaxYear < 2024)
		{
			if (partnership != EnmPartnership.Married && partnership != EnmPartnership.RegisteredPartnership)
			{
				return 16400m;
			}
			return 23600m;
		}
		return (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership) ? 24600m : 17400m;
	}
}
