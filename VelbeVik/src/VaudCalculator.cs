/*
 * Computes Vaud cantonal taxes as overrides of CantonTaxBase: income and wealth tax, profit and
 * capital tax of legal bodies, capital payouts, inheritance and gift tax, deductions and
 * real-estate tax. CalculateAdditionalIncomeC is the core income routine: it derives a quotient
 * from the income, taxes the quotient by progressive brackets and applies the resulting average
 * rate to the full income. CalculateAdditionalIncomeB, CalculateTariffByCode and
 * CalculatePensionCapitalSource reuse that routine. The capital tax in CalculateLegalBodyTaxH
 * calls the profit tax CalculateLegalBodyTaxG twice so it can credit profit tax against capital
 * tax. All year-dependent figures come from the base's ScaleData, CantonParams and DeductionData,
 * plus the per-year quotientReductionLimit chosen in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;

/// <summary>
/// Each instance is tied to the tax year and legal-body flag given at construction, because every
/// lookup below passes TaxYear or IsLegalBody to the shared scale and parameter tables.
/// </summary>
internal class VaudCalculator : CantonTaxBase
{
	/// <summary>
	/// Base ceiling on the quotient reduction that extra child units may bring under the reduced
	/// tariff. CalculateAdditionalIncomeC raises it once per child after the first.
	/// </summary>
	private readonly decimal quotientReductionLimit;

	public VaudCalculator(int taxYear, XElement definition, bool isLegalBody, TaxCalculator calculator)
		: base("VD", taxYear, definition, isLegalBody, calculator)
	{
		// Years 2005 to 2010 have their own figure. 2011 to 2019 share one value, and 2020 onward
		// share another. Any year before 2005 takes the last else branch. Example: TaxYear 2015
		// misses every case, passes the first default test and gets 200900.
		switch (TaxYear)
		{
			case 2005:
				quotientReductionLimit = 188400m;
				break;
			case 2006:
				quotientReductionLimit = 189900m;
				break;
			case 2007:
				quotientReductionLimit = 192300m;
				break;
			case 2008:
				quotientReductionLimit = 194300m;
				break;
			case 2009:
				quotientReductionLimit = 195600m;
				break;
			case 2010:
				quotientReductionLimit = 200400m;
				break;
			default:
				if (TaxYear > 2010 && TaxYear < 2020)
				{
					quotientReductionLimit = 200900m;
				}
				else if (TaxYear >= 2020)
				{
					quotientReductionLimit = 201100m;
				}
				else
				{
					quotientReductionLimit = 187300m;
				}
				break;
		}
	}

	public override decimal ApplyScaleRounding(decimal value, EnmScaleType scaleType)
	{
		// Negative values become zero before any other branch, so callers can simply test for <= 0
		// after rounding.
		if (value < 0m)
		{
			return 0m;
		}
		// Under a flat rate the value passes through unchanged, whatever the scale type.
		if (IsFlatRate)
		{
			return value;
		}
		if (scaleType == EnmScaleType.Inheritance)
		{
			return DateMath.FloorToMultiple(value, 1000);
		}
		// Capital and profit amounts are left unrounded here. Every other scale type falls through
		// to the base rounding.
		if (scaleType == EnmScaleType.Capital || scaleType == EnmScaleType.Profit)
		{
			return value;
		}
		return base.ApplyScaleRounding(value, scaleType);
	}

	/// <summary>
	/// Returns either the average rate, rounded to 7 places, or the tax on the full income, rounded
	/// to one decimal. The tax is computed on a quotient rather than on the income itself. The
	/// quotient differs from the income only under the reduced tariff.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal income, int numChildren, int numChildrenHalf, bool returnRate)
	{
		income = ApplyScaleRounding(income, EnmScaleType.Income);
		if (income <= 0m)
		{
			return 0.0m;
		}
		decimal quotientIncome = income;
		if (tariff == EnmTariffIncomeAssets.Reduced)
		{
			// Under the reduced tariff the income is divided by 1.8. From 2011, a one-person
			// household divides by 1.3 instead.
			decimal divisor = 1.8m;
			if (numPersons == 1 && TaxYear >= 2011)
			{
				divisor = 1.3m;
			}
			// Example: income 90000 with divisor 1.8 gives 90000.01 / 1.8 = 50000.0055…, which
			// rounds to 50000.
			quotientIncome = Math.Round((income + 0.01m) / divisor, 0, MidpointRounding.AwayFromZero);
			int halfChildren = numChildrenHalf;
			// Half children are counted inside numChildren, so full children are the remainder,
			// never below zero. Example: 3 children of which 1 is half gives 2 full children and 1
			// half child.
			int fullChildren = Math.Max(0, numChildren - halfChildren);
			if (fullChildren > 0 || halfChildren > 0)
			{
				decimal extraUnits = 0m;
				// Step added to the limit for each further child: the limit divided by 900,
				// floored, then times 100. Example: 200900 / 9 / 100 = 223.22, floored to 223,
				// giving a step of 22300.
				decimal childStep = Math.Floor(quotientReductionLimit / 9m / 100m) * 100m;
				decimal reductionLimit = quotientReductionLimit;
				// The first child, whether full or half, adds units but leaves the limit alone.
				// Each later child also raises the limit. Example for 2015 with 2 full children:
				// extraUnits is 1.0 and the limit is 200900 + 22300 = 223200.
				bool first = true;
				for (int i = 0; i < fullChildren; i++)
				{
					extraUnits += 0.5m;
					if (!first)
					{
						reductionLimit += childStep;
					}
					first = false;
				}
				for (int i = 0; i < halfChildren; i++)
				{
					// Before 2022 a half child weighs as much as a full one. From 2022 it adds
					// 0.25 units and only half the step, floored.
					extraUnits += (TaxYear < 2022) ? 0.5m : 0.25m;
					if (!first)
					{
						reductionLimit += (TaxYear < 2022) ? childStep : Math.Floor(childStep / 2m);
					}
					first = false;
				}
				// The gain from the extra units is capped by LimitQuotientReduction before it
				// lowers the quotient.
				decimal reduction = LimitQuotientReduction(divisor, quotientIncome, income, extraUnits, reductionLimit);
				quotientIncome -= reduction;
			}
		}
		// The quotient is rounded again because the reduction can leave a value off the income
		// rounding grid.
		quotientIncome = ApplyScaleRounding(quotientIncome, EnmScaleType.Income);
		if (quotientIncome <= 0m)
		{
			return 0.0m;
		}
		decimal remaining = quotientIncome;
		decimal tax = 0.0m;
		// Each point is a bracket of width X taxed at rate Y. Full brackets are taxed whole. The
		// remainder is taxed at the rate of the first bracket it does not fill, and a point with X
		// of zero or less takes the whole remainder. Example with points (1000, 0.01), (2000,
		// 0.02), (0, 0.05) and quotient 4000: 10 + 40 + 1000 × 0.05 = 100.
		foreach (ScalePoint point in ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
		{
			if (remaining >= point.X && 0m < point.X)
			{
				tax += point.X * point.Y;
				remaining -= point.X;
				continue;
			}
			tax += remaining * point.Y;
			break;
		}
		// The rate from the quotient is applied to the unsplit income, which is how the split
		// lowers the tax. Example: tax 2500 on quotient 50000 gives 0.05. With income 90000 that
		// yields 4500.
		decimal rate = Math.Round(tax / quotientIncome, 7, MidpointRounding.AwayFromZero);
		if (!returnRate)
		{
			return Math.Round(rate * income, 1, MidpointRounding.AwayFromZero);
		}
		return rate;
	}

	/// <summary>
	/// The reduction is the quotient from the base divisor minus the rounded quotient from divisor
	/// + extraUnits. It is capped by the same difference computed on the limit, and the smaller
	/// value is returned. Example: limit 223200, divisor 1.8, extra 1.0 gives 124000 - 79714.29 =
	/// 44285.71, so the cap is 44286. Math.Round without a mode rounds midpoints to even.
	/// </summary>
	private decimal LimitQuotientReduction(decimal divisor, decimal quotientIncome, decimal income, decimal extraUnits, decimal limit)
	{
		decimal value = quotientIncome - ApplyScaleRounding(income / (divisor + extraUnits), EnmScaleType.Income);
		decimal maximum = Math.Round(limit / divisor - limit / (divisor + extraUnits), 0);
		if (!(value > maximum))
		{
			return value;
		}
		return maximum;
	}

	/// <summary>
	/// Profit tax. Before 2025 it uses flat rates from CantonParams. From 2025 most types use the
	/// profit scale. Holding companies pay nothing. Associations and similar bodies pay only once
	/// the rate-determining profit reaches MinProfitAssociation. Bodies meeting the IdealPurpose
	/// limit return zero before any rounding.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal rateDeterminingProfit, decimal rateDeterminingCapital, decimal reductionShare, decimal participationShare, bool returnRate)
	{
		if (IsWithinLimit(parameters.IdealPurpose, rateDeterminingProfit))
		{
			return 0.0m;
		}
		taxableProfit = ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);
		rateDeterminingProfit = ApplyScaleRounding(rateDeterminingProfit, EnmScaleType.Profit);
		// Both profits must be positive, which also keeps the later divisions by taxableProfit and
		// by rateDeterminingProfit away from zero.
		if (taxableProfit <= 0m || rateDeterminingProfit <= 0m)
		{
			return 0.0m;
		}
		decimal tax;
		switch (legalBodyType)
		{
			case EnmLegalBodyType.LegalBodyAtSpecialRate:
				if (TaxYear < 2025)
				{
					// Special-rate profit is the only type run through CalculateWithPeriodFactor.
					// Its computation is passed as a delegate.
					tax = CalculateWithPeriodFactor(taxableProfit, () => taxableProfit * CantonParams.ProfitTaxRateHolding);
				}
				else
				{
					tax = CalculateWithPeriodFactor(taxableProfit, () => CalculateProfitTaxFromScale(taxableProfit, rateDeterminingProfit));
				}
				break;
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
				if (TaxYear < 2025)
				{
					tax = taxableProfit * CantonParams.ProfitTaxRate;
				}
				else
				{
					tax = CalculateProfitTaxFromScale(taxableProfit, rateDeterminingProfit);
				}
				break;
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
			case EnmLegalBodyType.HoldingRegular:
				if (TaxYear < 2025)
				{
					tax = taxableProfit * CantonParams.ProfitTaxRateHolding;
				}
				else
				{
					tax = CalculateProfitTaxFromScale(taxableProfit, rateDeterminingProfit);
				}
				break;
			case EnmLegalBodyType.HoldingCompany:
				tax = 0.0m;
				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				if (rateDeterminingProfit >= CantonParams.MinProfitAssociation)
				{
					tax = taxableProfit * CantonParams.ProfitTaxRateAssociation;
				}
				else
				{
					tax = 0.0m;
				}
				break;
			default:
				tax = 0.0m;
				break;
		}
		// In rate mode the tax is divided by the taxable profit and reductionShare is not applied.
		// Otherwise reductionShare removes that fraction of the tax, except for special-rate
		// profit. Example: share 0.4 keeps 60 %.
		if (returnRate)
		{
			tax /= taxableProfit;
		}
		else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			tax *= 1m - reductionShare;
		}
		return tax;
	}

	/// <summary>
	/// The average rate of the scale at the rate-determining profit is applied to the taxable
	/// profit. Example: scale tax 50000 on 1000000 is 5 %, which gives 20000 on a taxable 400000.
	/// </summary>
	private decimal CalculateProfitTaxFromScale(decimal taxableProfit, decimal rateDeterminingProfit)
	{
		return ScaleData.FindBracketScale(EnmScaleType.Profit, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(rateDeterminingProfit, 1.0m, false) / rateDeterminingProfit * taxableProfit;
	}

	/// <summary>
	/// Property-gain rate looked up by holding years. Double-counted years are capped at the
	/// holding years and then counted twice. Example: 5 holding years and 7 double-counted years
	/// become 5 + 5 = 10.
	/// </summary>
	public override decimal CalculateScaledAmountWithFlag(decimal amount, int holdingYears, int startYear = 0, bool option = false, int doubleCountedYears = 0, decimal quota = 1m, decimal factor = 1m, bool returnRate = false)
	{
		if (amount <= 0m)
		{
			return 0.0m;
		}
		if (doubleCountedYears > 0)
		{
			if (doubleCountedYears > holdingYears)
			{
				doubleCountedYears = holdingYears;
			}
			holdingYears = holdingYears - doubleCountedYears + doubleCountedYears * 2;
		}
		decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
		if (!returnRate)
		{
			return rate * amount;
		}
		return rate;
	}

	/// <summary>
	/// Capital tax. It picks a rate by legal-body type and can return that rate early. It then
	/// adjusts for participations and days, apportions to taxable capital, enforces a minimum and
	/// may credit the profit tax. A body meeting the IdealPurpose limit, tested on the
	/// rate-determining capital or on the taxable capital when that is zero, pays nothing.
	/// </summary>
	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal specialRateProfit = default(decimal), decimal rateDeterminingProfit = default(decimal), decimal rateDeterminingCapital = default(decimal), decimal reductionShare = default(decimal), decimal participationShare = default(decimal), int days = -1, bool returnRate = false)
	{
		if (IsWithinSecondLimit(parameters.IdealPurpose, (rateDeterminingCapital == 0m) ? taxableCapital : rateDeterminingCapital))
		{
			return 0.0m;
		}
		taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
		rateDeterminingCapital = ApplyScaleRounding(rateDeterminingCapital, EnmScaleType.Capital);
		decimal result;
		decimal minimum;
		switch (legalBodyType)
		{
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
				result = rateDeterminingCapital * CantonParams.CapitalTaxRate;
				minimum = 0.0m;
				break;
			case EnmLegalBodyType.HoldingCompany:
				result = rateDeterminingCapital * CantonParams.CapitalTaxRateHolding;
				minimum = 0.0m;
				break;
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
				result = rateDeterminingCapital * CantonParams.CapitalTaxRateDomicile;
				minimum = CantonParams.MinTaxHolding;
				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// Associations and similar bodies above MinCapitalAssociation are taxed like a
				// single person's wealth through CalculateTariffWithOption.
				result = (rateDeterminingCapital >= CantonParams.MinCapitalAssociation) ? CalculateTariffWithOption(EnmTariffIncomeAssets.Normal, 1, rateDeterminingCapital, 0, false) : 0.0m;
				minimum = 0.0m;
				break;
			default:
				result = 0.0m;
				minimum = 0.0m;
				break;
		}
		// Rate mode returns before participations, days, apportionment, the minimum and the
		// credit. A zero rate-determining capital yields rate 0 instead of a division by zero.
		if (returnRate)
		{
			if (rateDeterminingCapital != 0m)
			{
				result /= rateDeterminingCapital;
			}
			else
			{
				result = default(decimal);
			}
			return result;
		}
		if (BaseRateValue > 0m)
		{
			// The participation share of the tax is reduced by BaseRateValue. Example: tax 1000,
			// share 0.25, BaseRateValue 0.4 gives 750 + 250 × 0.6 = 900.
			result = result * (1m - participationShare) + result * participationShare * (1m - BaseRateValue);
		}
		if (days >= 0)
		{
			// The default of -1 skips pro-rating. Zero or more days scale the tax by days over the
			// length of the fiscal year.
			result = result / GetDaysInFiscalYear() * days;
		}
		// Profit tax on the regular profit plus profit tax on specialRateProfit, which serves as
		// both taxable and rate-determining profit there. The sum is used only for the credit
		// below.
		decimal profitTax = CalculateLegalBodyTaxG(parameters, legalBodyType, taxableProfit, taxableCapital, rateDeterminingProfit, rateDeterminingCapital, reductionShare, participationShare, false);
		profitTax += CalculateLegalBodyTaxG(parameters, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, taxableCapital, specialRateProfit, rateDeterminingCapital, reductionShare, participationShare, false);
		if (rateDeterminingCapital != 0m)
		{
			// The tax is scaled from rate-determining to taxable capital. Example: 3000 on 1000000
			// with 600000 taxable gives 1800.
			result = result / rateDeterminingCapital * taxableCapital;
		}
		// The minimum applies before the credit, so a credited result can still drop below it,
		// down to zero.
		if (result < minimum)
		{
			result = minimum;
		}
		// Only the five listed types receive the credit. Holding companies and associations keep
		// their full capital tax.
		if (CantonParams.CreditProfitAgainstCapitalTax)
		{
			switch (legalBodyType)
			{
				case EnmLegalBodyType.CorporateEntity:
				case EnmLegalBodyType.Cooperative:
				case EnmLegalBodyType.InvestmentCompany:
				case EnmLegalBodyType.DomiciliaryCompany:
				case EnmLegalBodyType.ManagementCompany:
					result -= profitTax;
					if (result < 0m)
					{
						result = 0.0m;
					}
					break;
			}
		}
		return result;
	}

	public override decimal CalculateThreePartTotal(decimal first, decimal second, decimal third, decimal fourth)
	{
		return base.CalculateThreePartTotal(first, second, third, fourth);
	}

	/// <summary>
	/// Wealth tax. Assets below WealthExemptionLimit, or twice that for two persons, pay nothing at
	/// all rather than tax on the excess. From 2006 the bracket scale is used. Earlier years use a
	/// step scale.
	/// </summary>
	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, int numChildren, bool returnRate = false)
	{
		if (assets <= 0m)
		{
			return 0.0m;
		}
		if (numPersons == 2)
		{
			if (assets < CantonParams.WealthExemptionLimit * 2)
			{
				return 0.0m;
			}
		}
		else if (assets < CantonParams.WealthExemptionLimit)
		{
			return 0.0m;
		}
		decimal roundedAssets = ApplyScaleRounding(assets, EnmScaleType.Assets);
		decimal tax = 0.0m;
		if (TaxYear >= 2006)
		{
			tax = Math.Round(ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(roundedAssets, 1.0m, false), 1, MidpointRounding.AwayFromZero);
		}
		else
		{
			StepScale scale = ScaleData.FindStepScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
			// The search runs from the highest step down to the first step whose threshold X the
			// assets reach. The tax is that step's base Y1 plus Y2 per full or partial 1000 above
			// X. Example: X 100000, Y1 200, Y2 1.5 and assets 150000 give 200 + 50 × 1.5 = 275.
			// Assets below every step leave the tax at zero.
			for (int index = scale.Steps.Count - 1; index >= 0; index--)
			{
				TwoRateScalePoint step = scale.Steps[index];
				if (roundedAssets >= step.X)
				{
					tax = step.Y1 + (roundedAssets - step.X) / 1000m * step.Y2;
					break;
				}
			}
			tax = Math.Round(tax, 1, MidpointRounding.AwayFromZero);
		}
		if (!returnRate)
		{
			return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax / roundedAssets, 7, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Tax on payouts. The rate is set on the amount plus earlier payouts parsed from payoutParams.
	/// The income tax on that total, divided by 3 before 2022 or by 5 from 2022, is then
	/// apportioned to the amount. Example: amount 100000 with 50000 earlier gives 150000. Tax 15000
	/// / 5 = 3000, and 3000 / 150000 × 100000 = 2000.
	/// </summary>
	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string payoutParams, bool returnRate = false)
	{
		if (amount <= 0m)
		{
			return 0.0m;
		}
		decimal rateAmount = amount;
		if (CantonParams.PensionCumulativeYears > 0)
		{
			// The earlier payout of the person is added only when cumulative years are configured.
			// The spouse's payout is added only for two persons when the couple flag is set.
			rateAmount += ParseAuszahlungsParam(payoutParams, Level.Two, 1);
		}
		if (numPersons == 2 && CantonParams.PensionCumulativeCouple)
		{
			rateAmount += ParseAuszahlungsParam(payoutParams, Level.Two, 2);
		}
		decimal divisor = (TaxYear < 2022) ? 3m : 5m;
		// No children are passed, so the rate never includes child units.
		decimal tax = CalculateAdditionalIncomeC(null, tariff, numPersons, rateAmount, 0, 0, false) / divisor / rateAmount * amount;
		if (!returnRate)
		{
			return Math.Round(tax, 2, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax / amount, 6, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// The base amount is multiplied by the canton's profit rate for this legal-body type plus the
	/// municipality's profit rate. The municipal rate is always taken for CorporateEntity. The
	/// canton data is fetched from TaxCalculator for the same year under "VD".
	/// </summary>
	public override decimal CalculateLegalBodyAmount(decimal amount, string municipalityName, EnmLegalBodyType legalBodyType)
	{
		CantonTaxBase cantonCalculator = TaxCalculator.GetCantonData(TaxYear, "VD");
		return base.CalculateLegalBodyAmount(amount, municipalityName, legalBodyType) * (cantonCalculator.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, legalBodyType) + GetLegalBodyRate(municipalityName, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity));
	}

	public override decimal CalculateKindedAmount(string municipalityName, EnmDenomination denomination, string parishName, EnmTaxKind taxKind = EnmTaxKind.Income)
	{
		return 0.0m;
	}

	public override string FormatText(string municipalityName, bool option = false)
	{
		return FormatCoefficientLabel(CantonData.FindByName(municipalityName), TaxYear);
	}

	public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipalityName, EnmDenomination denomination, EnmDenomination denominationSpouse, string parishName, string parishNameSpouse = null, string payoutParams = null)
	{
		return 0.0m;
	}

	/// <summary>
	/// Municipal income tax is the cantonal base tax times the municipality's income coefficient.
	/// It adds the municipality's fixed amount when includeSurcharge is set. An unknown
	/// municipality yields zero.
	/// </summary>
	public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal income, string municipalityName, int numChildren, int numChildrenHalf, bool includeSurcharge)
	{
		if (income <= 0.0m)
		{
			return 0.0m;
		}
		MunicipalityData municipality = CantonData.FindByName(municipalityName);
		if (municipality == null)
		{
			return 0.0m;
		}
		return CalculateAdditionalIncomeC(additionalParams, tariff, numPersons, income, numChildren, numChildrenHalf, false) * CalculateTaxByKind(municipalityName, EnmTaxKind.Income) + (includeSurcharge ? municipality.TaxRates.FixedAmount : decimal.Zero);
	}

	/// <summary>
	/// Parts A and B together may not exceed 30 % of the amount. When they do, each part keeps its
	/// proportional share of that cap. Example: amount 100000, B 20000, A 15000 gives 35000 &gt;
	/// 30000, so B becomes 20000 / 35000 × 30000 = 17142.86.
	/// </summary>
	public override decimal CalculateIncomeTariffB(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipalityName, int numChildren)
	{
		decimal tariffB = base.CalculateIncomeTariffB(tariff, numPersons, amount, municipalityName, numChildren);
		decimal tariffA = base.CalculateIncomeTariffA(tariff, numPersons, amount, municipalityName, numChildren);
		if (!(tariffB + tariffA > 0.3m * amount))
		{
			return tariffB;
		}
		return tariffB / (tariffB + tariffA) * 0.3m * amount;
	}

	public override decimal CalculateIncomeTariffA(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipalityName, int numChildren)
	{
		// Both parts are recomputed from the base so that this method and CalculateIncomeTariffB
		// split the same cap consistently.
		decimal tariffB = base.CalculateIncomeTariffB(tariff, numPersons, amount, municipalityName, numChildren);
		decimal tariffA = base.CalculateIncomeTariffA(tariff, numPersons, amount, municipalityName, numChildren);
		if (!(tariffB + tariffA > 0.3m * amount))
		{
			return tariffA;
		}
		return tariffA / (tariffB + tariffA) * 0.3m * amount;
	}

	/// <summary>
	/// Applies the 30 % cap to the computed canton and municipality income taxes, writing into
	/// results. The reduction is negative, split in proportion and rounded to one decimal per part.
	/// It returns the sum of the rounded parts. Example: income 100000 with taxes 20000 and 15000
	/// gives a factor of -5000 / 35000, so -2857.1 and -2142.9.
	/// </summary>
	public override decimal CalculateIncomeDeduction(TaxesIncomeParams parameters, TaxesIncomeResults results, decimal additionalIncome)
	{
		decimal factor = default(decimal);
		decimal reduction = default(decimal);
		decimal total = results.CantonTax + results.MunicipalityTax;
		if (total == 0m)
		{
			return reduction;
		}
		if (total > (parameters.TaxableIncomeCanton + additionalIncome) * 0.3m)
		{
			reduction = (parameters.TaxableIncomeCanton + additionalIncome) * 0.3m - total;
			factor = reduction / total;
			results.CantonReduction = Math.Round(factor * results.CantonTax, 1, MidpointRounding.AwayFromZero);
			results.CantonTax += results.CantonReduction;
			results.MunicipalityReduction = Math.Round(factor * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
			results.MunicipalityTax += results.MunicipalityReduction;
			reduction = results.CantonReduction + results.MunicipalityReduction;
		}
		return reduction;
	}

	public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal income, string municipalityName, EnmDenomination denomination, EnmDenomination denominationSpouse, int numChildren, int numChildrenHalf, bool option1, bool option2, string parishName = null, string parishNameSpouse = null)
	{
		return 0.0m;
	}

	/// <summary>
	/// Wealth-tax relief, applied only from 2009 and only when investment and net income are both
	/// given. First the tax is capped at 1 % of the assets. Then the combined income and wealth tax
	/// is capped at 60 % of net income. From 2018 the wealth tax is kept at no less than 0.3 % of
	/// assets. The total includes parish tax, but only canton and municipality tax are reduced.
	/// </summary>
	public override decimal CalculateAssetsDeduction(TaxesAssetsParams parameters, TaxesAssetsResults results, decimal additionalAssets)
	{
		decimal factor = default(decimal);
		decimal reduction = default(decimal);
		if (TaxYear < 2009 || parameters.AdditionalParams == null || !parameters.AdditionalParams.InvestmentIncome.HasValue || !parameters.AdditionalParams.NetIncomeDeducted.HasValue)
		{
			return reduction;
		}
		// The total is taken before the 1 % step changes the taxes, and the later factor is
		// computed from this same total.
		decimal total = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;
		if (total == 0m)
		{
			return decimal.Zero;
		}
		if (total > (parameters.TaxableAssets + additionalAssets) * 0.01m)
		{
			reduction = (parameters.TaxableAssets + additionalAssets) * 0.01m - total;
			factor = reduction / total;
			results.CantonReduction = Math.Round(factor * results.CantonTax, 1, MidpointRounding.AwayFromZero);
			results.CantonTax += results.CantonReduction;
			results.MunicipalityReduction = Math.Round(factor * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
			results.MunicipalityTax += results.MunicipalityReduction;
		}
		decimal incomeShieldReduction = default(decimal);
		decimal netIncome = parameters.AdditionalParams.NetIncomeDeducted.GetValueOrDefault();
		// Investment income below MinIncomeFromWealth times the rate-determining assets raises net
		// income by the shortfall. A negative investment income counts as zero in the comparison,
		// but its raw value is used in the addition.
		if (Math.Max(decimal.Zero, parameters.AdditionalParams.InvestmentIncome.Value) < CantonParams.MinIncomeFromWealth * (parameters.RatedefAssets + additionalAssets))
		{
			netIncome = netIncome + (CantonParams.MinIncomeFromWealth * (parameters.RatedefAssets + additionalAssets) - parameters.AdditionalParams.InvestmentIncome.Value);
		}
		// Rate-determining income is preferred, then taxable income, then zero.
		decimal rateIncome = parameters.AdditionalParams.RatedefIncome ?? parameters.AdditionalParams.TaxableIncome.GetValueOrDefault();
		// A separate income computation for the same year, canton, municipality, persons, tariff,
		// children and denominations, driven by rateIncome with no additional parameters.
		TaxesIncomeParams incomeParams = new TaxesIncomeParams(parameters.Year, parameters.ShortnameCanton, parameters.NameMunicipality, parameters.NumPersons, parameters.Tariff, parameters.Tariff, decimal.Zero, rateIncome, parameters.NumChildrenHalf, parameters.Denomination, parameters.DenominationSpouse, parameters.NameParish, parameters.NameParishSpouse, parameters.NumChildren, 0.0m, (TaxesIncomeAdditionalParams)null, false, decimal.Zero, rateIncome, decimal.Zero, decimal.Zero, true, null, false, false, false, false, EnmTaxPayee.All);
		decimal incomeTax = TaxCalculator.TaxesIncome(incomeParams).CantonMunicipalityParishTaxTotal;
		// A clone keeps the caller's parameters intact. With AdditionalParams set to null, a
		// nested call reaching this method returns at the opening guard.
		TaxesAssetsParams assetsParams = LorroTia.EvriVia.UtilitiesStandard.Extensions.Cloneable.Clone<TaxesAssetsParams>(parameters);
		assetsParams.TaxableAssets = parameters.RatedefAssets;
		assetsParams.AdditionalParams = null;
		decimal assetsTax = TaxCalculator.TaxesAssets(assetsParams).CantonMunicipalityParishTaxTotal;
		if (incomeTax + assetsTax > netIncome * 0.6m)
		{
			incomeShieldReduction = Math.Min(decimal.Zero, netIncome * 0.6m - incomeTax - assetsTax);
		}
		decimal share = decimal.One;
		// The shield reduction is scaled to the taxed part of the assets. Example: 800000 taxable
		// of 1000000 rate-determining gives a share of 0.8.
		if (parameters.RatedefAssets > 0m)
		{
			share = parameters.TaxableAssets / parameters.RatedefAssets;
		}
		incomeShieldReduction *= share;
		// From 2018, if the reduction would push the total below 0.3 % of the assets, the
		// reduction is replaced so the total lands on that floor, never turning positive.
		if (TaxYear >= 2018 && total + incomeShieldReduction < (parameters.TaxableAssets + additionalAssets) * 0.003m)
		{
			incomeShieldReduction = Math.Min(decimal.Zero, (parameters.TaxableAssets + additionalAssets) * 0.003m - total);
		}
		factor = incomeShieldReduction / total;
		results.CantonReduction = Math.Round(factor * results.CantonTax, 1, MidpointRounding.AwayFromZero);
		// The reduction fields are overwritten here, so the return value reflects this step alone,
		// while the taxes carry both steps. Max keeps each tax at or above zero, while the fields
		// keep the unclamped rounded values.
		results.CantonTax += Math.Max(-results.CantonTax, results.CantonReduction);
		results.MunicipalityReduction = Math.Round(factor * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
		results.MunicipalityTax += Math.Max(-results.MunicipalityTax, results.MunicipalityReduction);
		return results.CantonReduction + results.MunicipalityReduction;
	}

	/// <summary>
	/// Wealth tax times the canton coefficient. WealthTaxRateAlt is used when positive, otherwise
	/// NaturalPersonRate.
	/// </summary>
	public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, string municipalityName, int numChildren)
	{
		decimal rate = ((CantonParams.WealthTaxRateAlt > 0m) ? CantonParams.WealthTaxRateAlt : CantonParams.NaturalPersonRate);
		return CalculateTariffWithOption(tariff, numPersons, assets, numChildren, false) * rate;
	}

	public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipalityName, EnmDenomination denomination, EnmDenomination denominationSpouse, int numChildren, string parishName = null, string parishNameSpouse = null)
	{
		return 0.0m;
	}

	/// <summary>
	/// Source tax on capital payouts. The income-tax rate at a rate amount derived from the payout,
	/// capped at 900001, is multiplied by PensionSourceRate and rounded to 5 places. A reduced
	/// tariff counts as two persons. From 2006 that rate alone applies. Earlier years add a rate
	/// from the PensionCapitalSource scale and subtract the federal source tax on the same amount.
	/// </summary>
	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
	{
		CantonTaxBase federalCalculator = TaxCalculator.GetCantonData(TaxYear, "CH");
		decimal rateAmount = DateMath.FloorToMultiple(amount - 1m, 1000) + 500m;
		if (rateAmount > 900001m)
		{
			rateAmount = 900001m;
		}
		if (rateAmount <= 0m)
		{
			return 0.0m;
		}
		decimal rate = CalculateAdditionalIncomeC(null, tariff, (tariff == EnmTariffIncomeAssets.Reduced) ? 2 : 1, rateAmount, 0, 0, true) * CantonParams.PensionSourceRate;
		rate = Math.Round(rate, 5, MidpointRounding.AwayFromZero);
		if (TaxYear >= 2006)
		{
			return amount * rate;
		}
		if (amount <= 0m)
		{
			return 0.0m;
		}
		decimal remaining = rateAmount;
		decimal tax;
		if (remaining < 1000m)
		{
			tax = 0.0m;
		}
		else
		{
			BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
			tax = 0.0m;
			// This is the same bracket walk as the income tax, except that a point with X of zero
			// replaces the accumulated tax with the whole amount at that point's rate.
			foreach (ScalePoint point in scale.Brackets)
			{
				if (remaining >= point.X && point.X > 0.0m)
				{
					tax += point.X * point.Y;
					remaining -= point.X;
					continue;
				}
				if (point.X == 0.0m)
				{
					tax = amount * point.Y;
					break;
				}
				tax += remaining * point.Y;
				break;
			}
		}
		rate += Math.Round(tax / rateAmount, 5, MidpointRounding.AwayFromZero);
		return amount * rate - federalCalculator.CalculatePensionCapitalSource(tariff, amount);
	}

	/// <summary>
	/// From 2009 the personal deduction shrinks by 100 per full step of income above IncomeLimit1.
	/// The step is 2000, or 2100 from 2023. Above IncomeLimit2 the band between the limits counts
	/// unfloored, plus 100 per full 1000 beyond. Example with limits 50000 and 70000 in 2020 and
	/// income 75500: 1000 + 500 = 1500. The result never falls below zero.
	/// </summary>
	public override decimal CalculateDeductionAmount(EnmDeductionKind kind, EnmPartnership partnership, int count, decimal amount1, decimal amount2, decimal amount3, decimal income = default(decimal), decimal amount5 = default(decimal))
	{
		decimal deduction = base.CalculateDeductionAmount(kind, partnership, count, amount1, amount2, amount3, income, amount5);
		if (kind == EnmDeductionKind.Personal && TaxYear >= 2009)
		{
			decimal step = (TaxYear >= 2023) ? 2100m : 2000m;
			decimal upperStep = 1000m;
			decimal reduction;
			if (income > DeductionData.Personal.IncomeLimit2)
			{
				reduction = (DeductionData.Personal.IncomeLimit2 - DeductionData.Personal.IncomeLimit1) / step * 100.0m;
				reduction += Math.Floor((income - DeductionData.Personal.IncomeLimit2) / upperStep) * 100.0m;
			}
			else if (income > DeductionData.Personal.IncomeLimit1)
			{
				reduction = Math.Floor((income - DeductionData.Personal.IncomeLimit1) / step) * 100.0m;
			}
			else
			{
				reduction = 0.0m;
			}
			deduction -= reduction;
			if (deduction < 0m)
			{
				deduction = default(decimal);
			}
		}
		return deduction;
	}

	public override DeductionInsurance CalculateInsuranceDeduction(EnmPartnership partnership, EnmWithSecondPillar secondPillar, bool unlimited, decimal amount1, decimal amount2, decimal amount3, decimal amount4, decimal interestsLimit, decimal amount6, decimal amount7, decimal count1, decimal count2, decimal count3)
	{
		// The base is called with an interests limit of zero, and its savings-interest figure is
		// then replaced.
		DeductionInsurance result = base.CalculateInsuranceDeduction(partnership, secondPillar, unlimited, amount1, amount2, amount3, amount4, decimal.Zero, amount6, amount7, count1, count2, count3);
		decimal interests = DeductionData.Insurance.MaxSavingsInterest;
		if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
		{
			interests = DeductionData.Insurance.MaxSavingsInterestMarried;
		}
		// The married or single maximum is raised by the per-child amount for all three child
		// counts. It is capped by interestsLimit unless unlimited is set.
		interests += (count1 + count2 + count3) * DeductionData.Insurance.MaxSavingsInterestPerChild;
		if (!unlimited)
		{
			interests = Math.Min(interests, interestsLimit);
		}
		result.InterestsOnSavings = interests;
		return result;
	}

	/// <summary>
	/// Deduction for modest incomes. The base is raised by a supplement for couples and for single
	/// parents, plus an amount per child. Each started 200 of income above the limit (base + 99 +
	/// children) removes 100. Example: base 15000, no children, income 15400 gives an excess of
	/// 301, so 2 × 100 off, leaving 14800. The result is never negative.
	/// </summary>
	public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal numChildren, decimal amount2, decimal amount3, decimal income, decimal amount5 = default(decimal), int mode = 0)
	{
		decimal baseAmount = DeductionData.Personal.Modest;
		decimal amountPerChild = DeductionData.Personal.ModestPerChild;
		decimal coupleSupplement = DeductionData.Personal.ModestPartnerSupplement;
		decimal singleParentSupplement = DeductionData.Personal.ModestSingleParentSupplement;
		if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
		{
			baseAmount += coupleSupplement;
		}
		if (partnership == EnmPartnership.SingleParent)
		{
			baseAmount += singleParentSupplement;
		}
		decimal incomeLimit = baseAmount + 99.0m;
		decimal childrenAmount = numChildren * amountPerChild;
		decimal result = baseAmount + childrenAmount;
		incomeLimit += childrenAmount;
		if (income > incomeLimit)
		{
			result = Math.Max(result - Math.Ceiling((income - incomeLimit) / 200.0m) * 100.0m, decimal.Zero);
		}
		return result;
	}

	/// <summary>
	/// Returned as a negative amount. From 2005, a child with childDeduction gets the inheritance
	/// allowance, spouses, partners and other children get zero, and everyone else gets 10000.
	/// Before 2005 it is always zero.
	/// </summary>
	public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool childDeduction = false)
	{
		if (TaxYear >= 2005)
		{
			if (childDeduction && relationship == EnmDegreeOfRelationship.Child)
			{
				return CantonParams.InheritanceAllowance * decimal.MinusOne;
			}
			if (relationship == EnmDegreeOfRelationship.Spouse || relationship == EnmDegreeOfRelationship.RegisteredPartner || relationship == EnmDegreeOfRelationship.Child)
			{
				return 0.0m;
			}
			return -10000.0m;
		}
		return 0.0m;
	}

	/// <summary>
	/// Inheritance and gift tax. A base scale is chosen by relationship, and the tax is multiplied
	/// by a relationship factor. The effective rate is truncated to 5 decimals and capped per
	/// relationship, and tax = amount × rate is rounded to whole units. The canton payee adds that
	/// tax, and the municipality payee adds it times a relationship-specific coefficient. Spouses
	/// and partners always end at zero.
	/// </summary>
	public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee payee, string municipalityName, decimal amount, EnmDegreeOfRelationship relationship, decimal additionalAmount = default(decimal))
	{
		decimal tax = 0.0m;
		decimal total = 0.0m;
		if (taxKind.HasFlag(EnmTaxKind.EstateOfInheritance))
		{
			total += 0.0m;
		}
		if (taxKind.HasFlag(EnmTaxKind.Gift) || taxKind.HasFlag(EnmTaxKind.Heritage))
		{
			BracketScale scale;
			switch (relationship)
			{
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.RegisteredPartner:
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
					scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, "2", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
					// From 2025, direct-line inheritances under 1001000 are free. Up to 1100000
					// the rate is the average rate of scale "1" at 1100000 times (amount -
					// 1000000) / 100000, computed on the unrounded amount. Nulling the scale keeps
					// this tax. Example: 1050000 pays half that average rate.
					if (taxKind.HasFlag(EnmTaxKind.Heritage) && TaxYear >= 2025)
					{
						if (amount < 1001000m)
						{
							return 0.0m;
						}
						scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, "1", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
						if (amount < 1100000m)
						{
							decimal transitionRate = scale.CalculateTax(1100000m, 1.0m, false) / 1100000m / 100000m * (amount - 1000000m);
							tax = amount * transitionRate;
							scale = null;
						}
					}
					break;
				default:
					scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, "1", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
					break;
			}
			// Gifts always use scale "1", replacing any choice made by relationship.
			if (taxKind.HasFlag(EnmTaxKind.Gift))
			{
				scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, "1", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
			}
			amount = ApplyScaleRounding(amount, EnmScaleType.Inheritance);
			if (amount <= 0.0m)
			{
				return 0.0m;
			}
			tax = (scale != null) ? scale.CalculateTax(amount, 1.0m, false) : tax;
			decimal maximumRate;
			switch (relationship)
			{
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.RegisteredPartner:
					tax = 0.0m;
					maximumRate = 0.0m;
					break;
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
					tax = 1.0m * tax;
					maximumRate = 0.035m;
					break;
				case EnmDegreeOfRelationship.ParentInLaw:
				case EnmDegreeOfRelationship.Parent:
				case EnmDegreeOfRelationship.Grandparent:
				case EnmDegreeOfRelationship.GreatGrandparent:
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.StepGrandchild:
					tax = 2.2m * tax;
					maximumRate = 0.075m;
					break;
				case EnmDegreeOfRelationship.SiblingInLaw:
				case EnmDegreeOfRelationship.ChildInLaw:
				case EnmDegreeOfRelationship.Sibling:
				case EnmDegreeOfRelationship.HalfSibling:
					tax = 4.4m * tax;
					maximumRate = 0.125m;
					break;
				case EnmDegreeOfRelationship.Nephew:
				case EnmDegreeOfRelationship.Uncle:
					tax = 6.6m * tax;
					maximumRate = 0.165m;
					break;
				case EnmDegreeOfRelationship.Grandnephew:
				case EnmDegreeOfRelationship.GreatGrandnephew:
				case EnmDegreeOfRelationship.Cousin:
				case EnmDegreeOfRelationship.SmallCousin:
				case EnmDegreeOfRelationship.GrandUncle:
					tax = 10.266666666666666666666666667m * tax;
					maximumRate = 0.20m;
					break;
				default:
					tax = 13.2m * tax;
					maximumRate = 0.25m;
					break;
			}
			// Truncates the effective rate to 5 decimal places. Example: tax 1234.56 on 100000
			// gives 0.0123456, which becomes 0.01234.
			decimal rate = Math.Floor(tax / amount * 100.0m * 1000.0m) / 100000.00m;
			if (rate > maximumRate)
			{
				rate = maximumRate;
			}
			tax = Math.Round(amount * rate, 0, MidpointRounding.AwayFromZero);
		}
		if (payee.HasFlag(EnmTaxPayee.Canton))
		{
			total += tax;
		}
		if (payee.HasFlag(EnmTaxPayee.Municipality))
		{
			decimal coefficient;
			// Only gift and inheritance carry a municipal share. For other tax kinds the
			// coefficient is zero and the tax stays zero.
			if (taxKind.HasFlag(EnmTaxKind.Gift) || taxKind.HasFlag(EnmTaxKind.Heritage))
			{
				MunicipalityData municipality = CantonData.FindByName(municipalityName);
				switch (relationship)
				{
					case EnmDegreeOfRelationship.Spouse:
					case EnmDegreeOfRelationship.RegisteredPartner:
						coefficient = 0.0m;
						break;
					case EnmDegreeOfRelationship.Child:
					case EnmDegreeOfRelationship.Grandchild:
					case EnmDegreeOfRelationship.GreatGrandchild:
						coefficient = municipality.TaxRates.LandesTax;
						break;
					case EnmDegreeOfRelationship.ParentInLaw:
					case EnmDegreeOfRelationship.Parent:
					case EnmDegreeOfRelationship.Grandparent:
					case EnmDegreeOfRelationship.GreatGrandparent:
					case EnmDegreeOfRelationship.Stepchild:
					case EnmDegreeOfRelationship.StepGrandchild:
						coefficient = municipality.TaxRates.SurchargeTax;
						break;
					case EnmDegreeOfRelationship.SiblingInLaw:
					case EnmDegreeOfRelationship.ChildInLaw:
					case EnmDegreeOfRelationship.Sibling:
						coefficient = municipality.TaxRates.CollectiveTax;
						break;
					case EnmDegreeOfRelationship.Nephew:
					case EnmDegreeOfRelationship.Uncle:
						coefficient = municipality.TaxRates.CollectiveTax;
						break;
					case EnmDegreeOfRelationship.Grandnephew:
					case EnmDegreeOfRelationship.GreatGrandnephew:
					case EnmDegreeOfRelationship.Cousin:
					case EnmDegreeOfRelationship.SmallCousin:
					case EnmDegreeOfRelationship.GrandUncle:
						coefficient = municipality.TaxRates.CollectiveTax;
						break;
					default:
						coefficient = municipality.TaxRates.NetIncomeTax;
						break;
				}
			}
			else
			{
				coefficient = 0.0m;
			}
			total += tax * coefficient;
		}
		return total;
	}

	/// <summary>
	/// The base-adjusted amount times the municipality's MainShare. An unknown municipality yields
	/// zero.
	/// </summary>
	public override decimal CalculateNamedAmount(string municipalityName, decimal amount, bool option1, bool option2)
	{
		decimal adjustedAmount = CalculateAdjustedAmount(amount, option1, option2);
		MunicipalityData municipality = CantonData.FindByName(municipalityName);
		if (municipality == null)
		{
			return 0.0m;
		}
		return adjustedAmount * municipality.TaxRates.MainShare;
	}

	public override string FormatDefaultText(bool plain = false)
	{
		string text = base.FormatDefaultText(plain);
		if (plain)
		{
			return text;
		}
		// Trailing asterisks from the base text are removed so this method can append its own
		// markers.
		text = text.TrimEnd("*".ToCharArray());
		if (CantonParams.WealthTaxRateAlt > 0m)
		{
			// The alternative wealth rate is appended after a slash, scaled to percent when
			// RateInPercent is set and formatted with the invariant culture.
			decimal value = CantonParams.WealthTaxRateAlt * (CantonParams.RateInPercent ? 100.0m : 1.0m);
			text = text + "/" + NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));
		}
		// A single "*" marks a rate whose validity ended before the tax year, whether through a
		// positive RateValidUntil or because ValidToYear also lies before it. Otherwise "**" marks
		// a provisional rate. Example: year 2024 with RateValidUntil 2023 gives "*".
		if (CantonParams.RateValidUntil < TaxYear && (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0))
		{
			text += "*";
		}
		else if (CantonParams.ProvisionRateApplies)
		{
			text += "**";
		}
		return text;
	}

	/// <summary>
	/// For entry, only corporate entities have a rate, and commercial or production property still
	/// gets zero. Outside entry, natural persons use RealEstateRate, and other entities use
	/// RealEstateRateLegal unless it is zero.
	/// </summary>
	internal override decimal GetRealEstateEntryRate(TaxableEntityType entityType, RealEstateUsageType usageType, MunicipalityData municipality, bool isEntry)
	{
		if (isEntry && entityType.Equals(TaxableEntityType.CorporateEntity))
		{
			if (usageType == RealEstateUsageType.CommercialProperty || usageType == RealEstateUsageType.ProductionProperty)
			{
				return 0m;
			}
			return municipality.TaxRates.PayrollSurcharge * CantonParams.LgsRateCombined;
		}
		if (isEntry)
		{
			return 0m;
		}
		if (entityType.Equals(TaxableEntityType.NaturalPerson))
		{
			return municipality.TaxRates.RealEstateRate;
		}
		if (municipality.TaxRates.RealEstateRateLegal != 0m)
		{
			return municipality.TaxRates.RealEstateRateLegal;
		}
		return municipality.TaxRates.RealEstateRate;
	}

	/// <summary>
	/// Returns the tax together with the rate used. A zero taxable value returns zeros without a
	/// rate lookup. For entry only corporate entities are taxed, and any other entity gets zeros.
	/// </summary>
	internal override AmountRange CalculateRealEstateTaxForEntryInternal(MunicipalityData municipality, TaxableEntityType entityType, RealEstateUsageType usageType, decimal value, decimal share, bool isEntry)
	{
		decimal taxableValue = GetTaxableValue(value, share);
		if (taxableValue.Equals(decimal.Zero))
		{
			return new AmountRange(decimal.Zero, decimal.Zero);
		}
		decimal rate = GetRealEstateEntryRate(entityType, usageType, municipality, isEntry);
		if (isEntry)
		{
			if (entityType.Equals(TaxableEntityType.CorporateEntity))
			{
				return new AmountRange(taxableValue * rate, rate);
			}
		}
		if (isEntry)
		{
			return new AmountRange(decimal.Zero, decimal.Zero);
		}
		return new AmountRange(taxableValue * rate, rate);
	}
}
