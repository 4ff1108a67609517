/*
 * Computes the "LU" canton's figures on top of CantonTaxBase: progressive income and asset scales,
 * pension capital payouts, legal-body profit and capital taxes, inheritance tax by relationship,
 * child deductions and caps on total tax. Scales are walked bracket by bracket from ScaleData.
 * Several methods build on each other: the scaled-amount methods take their rate from
 * CalculateAdditionalIncomeC, the capital tax calls the profit tax to credit it, and the municipal
 * and relief variants multiply or reweight the capital-tax result. The income and asset deduction
 * methods rewrite the results objects they receive, so they must run after the canton, municipal
 * and parish taxes are filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;

/// <summary>
/// The class holds no state of its own; every rate and limit is read through CantonParams,
/// ScaleData, DeductionData and CantonData, and TaxYear selects between rule sets.
/// </summary>
internal class LucerneTaxCalculator : CantonTaxBase
{
	/// <summary>
	/// Hands the canton code "LU" to the base constructor together with the year, data, flag and
	/// calculator, with no further setup.
	/// </summary>
	public LucerneTaxCalculator(int year, XElement data, bool flag, TaxCalculator calculator)
		: base("LU", year, data, flag, calculator)
	{
	}

	/// <summary>
	/// Progressive income tax. Each ScalePoint's X is a bracket width and Y is that bracket's rate.
	/// The reduced tariff selects the married scale and any other tariff selects the unmarried one;
	/// additionalParams, persons, option and period are not read. Example: brackets (10000, 0.01)
	/// and (20000, 0.02) with income 25000 give 10000 * 0.01 + 15000 * 0.02 = 400.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int persons, decimal income, int option, int period, bool asRate)
	{
		// Rounding comes first, so the zero check and every bracket see the rounded income.
		income = ApplyScaleRounding(income, EnmScaleType.Income);
		if (income <= 0m)
		{
			return 0m;
		}
		decimal remaining = income;
		BracketScale scale;
		if (tariff != EnmTariffIncomeAssets.Reduced)
		{
			scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
		}
		else
		{
			scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
		}
		decimal tax = 0m;
		foreach (ScalePoint point in scale.Brackets)
		{
			// A whole bracket fits into what is left, so its full width is taxed at its rate and
			// the walk moves on.
			if (remaining >= point.X && 0m < point.X)
			{
				tax += point.X * point.Y;
				remaining -= point.X;
				continue;
			}
			// A zero-width bracket acts as a flat rate: it replaces everything gathered so far
			// with the whole income times its rate.
			if (point.X == 0m)
			{
				tax = income * point.Y;
				break;
			}
			// What remains falls inside this bracket, so only that part is taxed and the walk
			// ends. If the brackets run out first, income beyond their total width adds nothing.
			tax += remaining * point.Y;
			break;
		}
		// Rate mode returns tax per unit of income to six decimals, e.g. 400 / 25000 = 0.016;
		// otherwise the amount is rounded to one decimal.
		if (asRate)
		{
			return Math.Round(tax / income, 6, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Profit tax for a legal body. Ideal-purpose bodies within the limit, and any non-positive
	/// profit, pay nothing. Most types pay the flat profit rate, holding companies pay zero,
	/// associations and similar bodies pay it only from a minimum profit, and collective capital
	/// investments use their own rate. taxableCapital, capital and reliefShare are not read.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal profit, decimal capital, decimal reductionFactor, decimal reliefShare, bool asRate)
	{
		decimal amount = taxableProfit;
		amount = ApplyScaleRounding(amount, EnmScaleType.Profit);
		profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
		// The exemption test uses the full rounded profit, not the taxable share.
		if (IsWithinLimit(parameters.IdealPurpose, profit))
		{
			return 0m;
		}
		if (amount <= 0m || profit <= 0m)
		{
			return decimal.Zero;
		}
		decimal tax;
		switch (legalBodyType)
		{
		case EnmLegalBodyType.LegalBodyAtSpecialRate:
			// Special-rate profit goes to CalculateWithPeriodFactor with a callback that applies
			// the plain profit rate.
			tax = CalculateWithPeriodFactor(amount, () => CalculateProfitTax(amount));
			break;
		case EnmLegalBodyType.CorporateEntity:
		case EnmLegalBodyType.Cooperative:
		case EnmLegalBodyType.InvestmentCompany:
		case EnmLegalBodyType.DomiciliaryCompany:
		case EnmLegalBodyType.ManagementCompany:
		case EnmLegalBodyType.HoldingRegular:
			tax = CalculateProfitTax(amount);
			break;
		case EnmLegalBodyType.HoldingCompany:
			tax = decimal.Zero;
			break;
		case EnmLegalBodyType.Association:
		case EnmLegalBodyType.Foundation:
		case EnmLegalBodyType.OtherLegalBody:
			// The minimum is checked against the full profit, while the rate applies to the
			// taxable amount.
			tax = (profit >= CantonParams.MinProfitAssociation) ? (amount * CantonParams.ProfitTaxRate) : decimal.Zero;
			break;
		case EnmLegalBodyType.CollectiveCapitalInvestments:
			tax = amount * CantonParams.ProfitTaxRateKkdg;
			break;
		default:
			tax = decimal.Zero;
			break;
		}
		// Rate mode returns tax per unit of taxable profit and skips the reduction. Otherwise
		// every type except the special rate keeps only 1 - reductionFactor of its tax, so a
		// factor of 0.3 leaves 70 %.
		if (asRate)
		{
			tax /= amount;
		}
		else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			tax *= decimal.One - reductionFactor;
		}
		return tax;
	}

	/// <summary>
	/// Flat profit rate shared by the special-rate and the ordinary company branches.
	/// </summary>
	private decimal CalculateProfitTax(decimal amount)
	{
		return amount * CantonParams.ProfitTaxRate;
	}

	/// <summary>
	/// Scales the single-person normal-tariff income rate for this amount by years. From 9 years
	/// the rate drops one point per year beyond 8, capped at 25 %. Under 6 years it rises unless
	/// noIncrement is set. The result is capped at 0.4. Example: rate 0.05 and 20 years give 0.05 *
	/// 0.88 = 0.044, so 100000 yields 4400. option, index, factor and secondFactor are not read.
	/// </summary>
	public override decimal CalculateScaledAmountWithFlag(decimal amount, int years, int option = 0, bool noIncrement = false, int index = 0, decimal factor = 1m, decimal secondFactor = 1m, bool asRate = false)
	{
		if (amount <= 0m)
		{
			return 0m;
		}
		decimal reduction;
		// Asking for a rate gives an average rate rounded to six decimals, not an amount.
		decimal rate = CalculateAdditionalIncomeC(null, EnmTariffIncomeAssets.Normal, 1, amount, 0, 0, true);
		if (years < 8)
		{
			reduction = 0m;
		}
		else
		{
			// The reduction is a share of the rate: 20 years gives 0.12, and from 33 years the cap
			// of 0.25 holds.
			reduction = (years - 8) * 0.01m;
			if (reduction > 0.25m)
			{
				reduction = 0.25m;
			}
		}
		// The increment is (6 - (years + 1)) * 0.1, so 2 years gives 0.3 and 5 years gives 0.
		decimal increment = ((years < 6) ? ((!noIncrement) ? ((6 - (years + 1)) * 0.1m) : 0m) : 0m);
		rate = rate * (decimal.One - reduction) * (decimal.One + increment);
		// The cap is applied after both the reduction and the increment.
		if (rate > 0.4m)
		{
			rate = 0.4m;
		}
		if (!asRate)
		{
			return rate * amount;
		}
		return rate;
	}

	/// <summary>
	/// Minimum tax by body type: corporate entities and investment companies get MinTaxCompany,
	/// cooperatives get MinTaxCooperative, and excluded bodies and all other types get zero.
	/// </summary>
	public override decimal GetLegalBodyAdjustment(EnmLegalBodyType legalBodyType, bool excluded)
	{
		if (excluded)
		{
			return decimal.Zero;
		}
		decimal result = 0m;
		if (legalBodyType == EnmLegalBodyType.CorporateEntity || legalBodyType == EnmLegalBodyType.InvestmentCompany)
		{
			result = CantonParams.MinTaxCompany;
		}
		if (legalBodyType == EnmLegalBodyType.Cooperative)
		{
			result = CantonParams.MinTaxCooperative;
		}
		return result;
	}

	/// <summary>
	/// Capital tax. The steps are rounding, the ideal-purpose exemption, a rate by type, an early
	/// return in rate mode, the relief reweight up to 2019 and proration by days. Then come scaling
	/// from full to taxable capital, the minimum tax, and an optional credit of the profit tax. The
	/// exemption test falls back to taxableCapital when capital is zero.
	/// </summary>
	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal specialRateProfit = 0m, decimal profit = 0m, decimal capital = 0m, decimal reductionFactor = 0m, decimal reliefShare = 0m, int days = -1, bool asRate = false)
	{
		taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
		capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
		if (IsWithinSecondLimit(parameters.IdealPurpose, (capital == 0m) ? taxableCapital : capital))
		{
			return 0m;
		}
		decimal minimumTax = 0m;
		decimal tax;
		switch (legalBodyType)
		{
		case EnmLegalBodyType.Cooperative:
		case EnmLegalBodyType.CorporateEntity:
		case EnmLegalBodyType.CollectiveCapitalInvestments:
		case EnmLegalBodyType.InvestmentCompany:
			// Two tiers: capital up to CapitalTaxLimit at CapitalTaxRate and the excess at
			// CapitalTaxRateHigh. With a limit of 1000000, rates 0.001 and 0.002 and capital
			// 1500000, that is 1000 + 1000 = 2000.
			tax = ((capital > CantonParams.CapitalTaxLimit) ? ((decimal)CantonParams.CapitalTaxLimit * CantonParams.CapitalTaxRate + (capital - (decimal)CantonParams.CapitalTaxLimit) * CantonParams.CapitalTaxRateHigh) : (capital * CantonParams.CapitalTaxRate));
			break;
		case EnmLegalBodyType.DomiciliaryCompany:
		case EnmLegalBodyType.HoldingCompany:
		case EnmLegalBodyType.ManagementCompany:
			// These types pay one flat mixed rate, with MinTaxCompany as their floor.
			tax = capital * CantonParams.CapitalTaxRateMixed;
			minimumTax = CantonParams.MinTaxCompany;
			break;
		case EnmLegalBodyType.Association:
		case EnmLegalBodyType.Foundation:
		case EnmLegalBodyType.OtherLegalBody:
			// Below MinCapitalAssociation nothing is due; above CapitalTaxLimit the whole capital,
			// not just the excess, takes the high rate.
			if (capital >= CantonParams.MinCapitalAssociation)
			{
				tax = ((capital > CantonParams.CapitalTaxLimit) ? (capital * CantonParams.CapitalTaxRateHigh) : (capital * CantonParams.CapitalTaxRate));
			}
			else
			{
				tax = 0m;
			}
			minimumTax = 0m;
			break;
		default:
			tax = 0m;
			minimumTax = 0m;
			break;
		}
		// Rate mode returns tax per unit of full capital before proration, minimum and credit;
		// zero capital gives zero.
		if (asRate)
		{
			if (capital != 0m)
			{
				tax /= capital;
			}
			else
			{
				tax = 0m;
			}
			return tax;
		}
		// Up to 2019 the relief share of the tax is cut by BaseRateValue: tax 1000, share 0.4 and
		// base 0.5 give 600 + 200 = 800.
		if (TaxYear <= 2019)
		{
			if (BaseRateValue > 0m)
			{
				tax = tax * (decimal.One - reliefShare) + tax * reliefShare * (decimal.One - BaseRateValue);
			}
		}
		// A non-negative day count prorates over the fiscal year; the default -1 keeps the
		// full-year tax. 1000 over 180 of 360 days gives 500.
		if (days >= 0)
		{
			tax = tax / (decimal)GetDaysInFiscalYear() * days;
		}
		// The profit tax for the credit is ordinary profit plus special-rate profit, each computed
		// as an amount, so the ordinary part already carries reductionFactor.
		decimal profitTax = CalculateLegalBodyTaxG(parameters, legalBodyType, taxableProfit, taxableCapital, profit, capital, reductionFactor, reliefShare, false);
		profitTax += CalculateLegalBodyTaxG(parameters, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, taxableCapital, specialRateProfit, capital, reductionFactor, reliefShare, false);
		// Converts tax on full capital into the taxable share: 2000 on 1500000 with 500000 taxable
		// gives about 666.67. Zero capital leaves the tax as it is.
		if (capital != 0m)
		{
			tax = tax / capital * taxableCapital;
		}
		// The minimum applies before the credit, so the credit can still lower the result below
		// it, down to zero.
		if (tax < minimumTax)
		{
			tax = minimumTax;
		}
		if (CantonParams.CreditProfitAgainstCapitalTax)
		{
			tax -= profitTax;
			if (tax < 0m)
			{
				tax = 0m;
			}
		}
		return tax;
	}

	/// <summary>
	/// Asset tax from one scale shared by all marital statuses; tariff, persons and option are not
	/// read. The walk matches the income scale, but rate mode rounds to seven decimals.
	/// </summary>
	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int persons, decimal assets, int option, bool asRate = false)
	{
		assets = ApplyScaleRounding(assets, EnmScaleType.Assets);
		if (assets <= 0m)
		{
			return 0m;
		}
		BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
		decimal remaining = assets;
		decimal tax = 0m;
		foreach (ScalePoint point in scale.Brackets)
		{
			if (remaining >= point.X && 0m < point.X)
			{
				tax += point.X * point.Y;
			}
			else if (point.X == 0m)
			{
				tax = assets * point.Y;
			}
			else
			{
				// The remainder falls in this bracket, so only it is taxed and the walk stops.
				tax += remaining * point.Y;
				break;
			}
			remaining -= point.X;
		}
		if (asRate)
		{
			return Math.Round(tax / assets, 7, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// Tax on a pension capital payout. The basis is the payment plus amounts parsed from
	/// payoutParams when cumulation is enabled, and for couples a second parsed amount. Before 2025
	/// the income-scale average rate on the basis is divided by three and floored at
	/// MinPensionRate. From 2025 the PensionCapital scale is used. Only this payment's share is
	/// taxed. Example: 100000 plus 50000 earlier gives basis 150000; a scale tax of 6000 gives 0.04
	/// / 3, about 0.013333, so roughly 1333.33.
	/// </summary>
	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int personCount, decimal capitalPayment, string payoutParams, bool asRate = false)
	{
		if (capitalPayment <= 0m)
		{
			return 0m;
		}
		decimal basis = capitalPayment;
		if (CantonParams.PensionCumulativeYears > 0)
		{
			basis += ParseAuszahlungsParam(payoutParams, Level.One, 1);
		}
		if (personCount == 2 && CantonParams.PensionCumulativeCouple)
		{
			basis += ParseAuszahlungsParam(payoutParams, Level.One, 2);
		}
		if (TaxYear < 2025)
		{
			BracketScale scale;
			if (tariff != EnmTariffIncomeAssets.Reduced)
			{
				scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
			}
			else
			{
				scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
			}
			decimal rate = 0m;
			decimal remaining = basis;
			foreach (ScalePoint point in scale.Brackets)
			{
				if (remaining >= point.X && 0m < point.X)
				{
					rate += point.X * point.Y;
					remaining -= point.X;
					continue;
				}
				// Unlike the income walk, a zero-width bracket lands here and taxes whatever
				// remains at its rate.
				rate += remaining * point.Y;
				break;
			}
			// The average rate over the combined basis is divided by three before the floor
			// applies.
			rate = rate / basis / 3.0m;
			if (rate < CantonParams.MinPensionRate)
			{
				rate = CantonParams.MinPensionRate;
			}
			if (!asRate)
			{
				return Math.Round(capitalPayment * rate, 2, MidpointRounding.AwayFromZero);
			}
			return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
		}
		BracketScale pensionScale = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.All, TaxYear, true);
		// The scale tax on the whole basis is split pro rata, so only the current payment's share
		// is charged.
		decimal tax = pensionScale.CalculateTax(basis, 1.0m, false) / basis * capitalPayment;
		if (!asRate)
		{
			return Math.Round(tax, 2, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax / capitalPayment, 6, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// The amount form of the scaled calculation, multiplied by PensionQuotient.
	/// </summary>
	public override decimal CalculateScaledAmount(decimal amount, int years, int option = 0, bool noIncrement = false, int index = 0, decimal factor = 1m, decimal secondFactor = 1m)
	{
		return CalculateScaledAmountWithFlag(amount, years, option, noIncrement, index, factor, secondFactor, false) * CantonParams.PensionQuotient;
	}

	/// <summary>
	/// From 2028 nothing is due, and foundations, associations and other bodies pay nothing.
	/// Otherwise the capital tax is multiplied by the factor CalculateLegalTaxByKind returns for
	/// the municipality and profits. With a positive BaseRateValue only the 1 - reliefShare part is
	/// kept.
	/// </summary>
	public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, string municipality, decimal specialRateProfit = 0m, decimal profit = 0m, decimal capital = 0m, decimal reductionFactor = 0m, decimal reliefShare = 0m, int days = -1)
	{
		if (TaxYear >= 2028)
		{
			return decimal.Zero;
		}
		if (legalBodyType == EnmLegalBodyType.Foundation || legalBodyType == EnmLegalBodyType.Association || legalBodyType == EnmLegalBodyType.OtherLegalBody)
		{
			return 0m;
		}
		decimal tax = CalculateLegalBodyTaxH(parameters, legalBodyType, taxableProfit, taxableCapital, specialRateProfit, profit, capital, reductionFactor, reliefShare, days, false) * CalculateLegalTaxByKind(municipality, EnmTaxKindLegal.Profits);
		if (BaseRateValue > 0m)
		{
			tax *= decimal.One - reliefShare;
		}
		return tax;
	}

	/// <summary>
	/// From 2020 with a positive BaseRateValue, the base result keeps only its non-relief share.
	/// The capital tax on the relief share of both capitals is then reduced by BaseRateValue and
	/// added back. Example: base 1000 with share 0.4 leaves 600; a relief capital tax of 400 at
	/// base 0.5 adds 200, giving 800. Before 2020 the base result is returned unchanged.
	/// </summary>
	public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal specialRateProfit = 0m, decimal profit = 0m, decimal capital = 0m, decimal reductionFactor = 0m, decimal reliefShare = 0m, int days = -1)
	{
		decimal reliefTax = default(decimal);
		decimal tax = base.CalculateLegalBodyTaxD(parameters, legalBodyType, taxableProfit, taxableCapital, specialRateProfit, profit, capital, reductionFactor, reliefShare, days);
		if (TaxYear < 2020)
		{
			return tax;
		}
		if (BaseRateValue > 0m)
		{
			tax *= decimal.One - reliefShare;
			reliefTax = CalculateLegalBodyTaxH(parameters, legalBodyType, taxableProfit, taxableCapital * reliefShare, specialRateProfit, profit, capital * reliefShare, reductionFactor, 0m, days, false) * (decimal.One - BaseRateValue);
			tax += reliefTax;
		}
		return tax;
	}

	/// <summary>
	/// From 2028 nothing is due; from 2020 with a positive BaseRateValue only the non-relief share
	/// of the base result is kept; earlier years return the base result as is.
	/// </summary>
	public override decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, string municipality, decimal specialRateProfit = 0m, decimal profit = 0m, decimal capital = 0m, decimal reductionFactor = 0m, decimal reliefShare = 0m, int days = -1)
	{
		if (TaxYear >= 2028)
		{
			return decimal.Zero;
		}
		decimal tax = base.CalculateLegalBodyTaxF(parameters, legalBodyType, taxableProfit, taxableCapital, municipality, specialRateProfit, profit, capital, reductionFactor, reliefShare, days);
		if (TaxYear < 2020)
		{
			return tax;
		}
		if (BaseRateValue > 0m)
		{
			tax *= decimal.One - reliefShare;
		}
		return tax;
	}

	/// <summary>
	/// Associations, foundations and other bodies get a capital tax rate factor of 1; every other
	/// case follows the base class.
	/// </summary>
	public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxKind, EnmLegalBodyType legalBodyType)
	{
		if (taxKind == EnmTaxKindLegal.Capital && (legalBodyType == EnmLegalBodyType.Foundation || legalBodyType == EnmLegalBodyType.Association || legalBodyType == EnmLegalBodyType.OtherLegalBody))
		{
			return 1m;
		}
		return base.GetLegalBodyTaxRate(taxKind, legalBodyType);
	}

	/// <summary>
	/// Builds the label from the CantonData entry found by name and the tax year; option is not
	/// read.
	/// </summary>
	public override string FormatText(string name, bool option = false)
	{
		return FormatCoefficientLabel(CantonData.FindByName(name), TaxYear);
	}

	/// <summary>
	/// Caps the total of canton, municipal and parish tax at a share of income. Any excess becomes
	/// negative reductions spread pro rata over the three taxes. Example: income 100000 at a rate
	/// of 0.3 caps at 30000; a total of 32000 gives -2000 and a factor of -0.0625, so a canton tax
	/// of 16000 drops by 1000.
	/// </summary>
	public override decimal CalculateIncomeDeduction(TaxesIncomeParams parameters, TaxesIncomeResults results, decimal additionalIncome)
	{
		// The reduced tariff uses MaxIncomeRatioRate, every other tariff MaxIncomeRate.
		decimal maximumRate = (parameters.Tariff == EnmTariffIncomeAssets.Reduced) ? CantonParams.MaxIncomeRatioRate : CantonParams.MaxIncomeRate;
		decimal deduction = default(decimal);
		// Fixed canton and municipal taxes are left out of the capped total; parish tax is
		// included.
		decimal totalTax = results.CantonTax - results.CantonFixTax + results.MunicipalityTax - results.MunicipalityFixTax + results.ParishTaxTotal;
		if (totalTax == 0m)
		{
			return decimal.Zero;
		}
		// Negative taxable income counts as zero, and additional income widens the cap.
		if (totalTax <= (Math.Max(0m, parameters.TaxableIncomeCanton) + additionalIncome) * maximumRate)
		{
			return deduction;
		}
		deduction = (Math.Max(0m, parameters.TaxableIncomeCanton) + additionalIncome) * maximumRate - totalTax;
		// Each tax is shrunk by the same share and rounded to one decimal before being written
		// back.
		decimal factor = deduction / totalTax;
		results.CantonReduction = Math.Round(results.CantonTax * factor, 1, MidpointRounding.AwayFromZero);
		results.CantonTax += results.CantonReduction;
		results.MunicipalityReduction = Math.Round(results.MunicipalityTax * factor, 1, MidpointRounding.AwayFromZero);
		results.MunicipalityTax += results.MunicipalityReduction;
		results.ParishReduction = Math.Round(results.ParishTaxTotal * factor, 1, MidpointRounding.AwayFromZero);
		results.ParishTaxTotal += results.ParishReduction;
		// The result is the sum of the rounded reductions, so it can differ slightly from the
		// unrounded excess.
		deduction = results.CantonReduction + results.MunicipalityReduction + results.ParishReduction;
		return deduction;
	}

	/// <summary>
	/// Same capping scheme as the income version, applied to assets with MaxWealthRate; there are
	/// no fixed taxes to leave out.
	/// </summary>
	public override decimal CalculateAssetsDeduction(TaxesAssetsParams parameters, TaxesAssetsResults results, decimal additionalAssets)
	{
		decimal deduction = 0m;
		decimal totalTax = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;
		if (totalTax == 0m)
		{
			return decimal.Zero;
		}
		if (totalTax <= (Math.Max(0m, parameters.TaxableAssets) + additionalAssets) * CantonParams.MaxWealthRate)
		{
			return deduction;
		}
		deduction = (Math.Max(0m, parameters.TaxableAssets) + additionalAssets) * CantonParams.MaxWealthRate - totalTax;
		decimal factor = deduction / totalTax;
		results.CantonReduction = Math.Round(results.CantonTax * factor, 1, MidpointRounding.AwayFromZero);
		results.CantonTax += results.CantonReduction;
		results.MunicipalityReduction = Math.Round(results.MunicipalityTax * factor, 1, MidpointRounding.AwayFromZero);
		results.MunicipalityTax += results.MunicipalityReduction;
		results.ParishReduction = Math.Round(results.ParishTaxTotal * factor, 1, MidpointRounding.AwayFromZero);
		results.ParishTaxTotal += results.ParishReduction;
		deduction = results.CantonReduction + results.MunicipalityReduction + results.ParishReduction;
		return deduction;
	}

	/// <summary>
	/// For capital, associations, foundations and other bodies get a rate of 0, while
	/// GetLegalBodyTaxRate gives them a factor of 1; all other cases follow the base.
	/// </summary>
	public override decimal GetLegalBodyRate(string municipality, EnmTaxKindLegal taxKind = EnmTaxKindLegal.Profits, EnmLegalBodyType legalBodyType = EnmLegalBodyType.CorporateEntity)
	{
		if (taxKind == EnmTaxKindLegal.Capital && (legalBodyType == EnmLegalBodyType.Foundation || legalBodyType == EnmLegalBodyType.Association || legalBodyType == EnmLegalBodyType.OtherLegalBody))
		{
			return 0m;
		}
		return base.GetLegalBodyRate(municipality, taxKind, legalBodyType);
	}

	/// <summary>
	/// Years before 2005 return -1 as a marker. Later years tax the payment for one person with an
	/// empty payout string, scaled by PensionQuotient.
	/// </summary>
	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal capitalPayment)
	{
		if (TaxYear < 2005)
		{
			return -1.0m;
		}
		return CalculateTariffByCode(tariff, 1, capitalPayment, string.Empty, false) * CantonParams.PensionQuotient;
	}

	/// <summary>
	/// Descendants get -100000; step, step-grand and foster children get 2000 before 2011 and
	/// -100000 from then on; life partners, stepparents, foster parents and employees get 2000;
	/// everyone else gets 0.
	/// </summary>
	public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degree, bool option = false)
	{
		switch (degree)
		{
		case EnmDegreeOfRelationship.Child:
		case EnmDegreeOfRelationship.Grandchild:
		case EnmDegreeOfRelationship.GreatGrandchild:
			return -100000.0m;
		case EnmDegreeOfRelationship.Stepchild:
		case EnmDegreeOfRelationship.StepGrandchild:
		case EnmDegreeOfRelationship.FosterChild:
			if (TaxYear < 2011)
			{
				return 2000.0m;
			}
			return -100000.0m;
		case EnmDegreeOfRelationship.LifePartner:
		case EnmDegreeOfRelationship.Stepparent:
		case EnmDegreeOfRelationship.FosterParent:
		case EnmDegreeOfRelationship.Employee:
			return 2000.0m;
		default:
			return 0m;
		}
	}

	/// <summary>
	/// Inheritance tax in percent, summed over the requested payees. The municipal part applies
	/// only to descendants, including step and foster children from 2011. The canton part sets a
	/// base rate by relationship and always scales it by amount. Example: rate 6 on 150000 becomes
	/// 6 * 1.6 = 9.6 %, which gives 14400. value is not read.
	/// </summary>
	public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string municipality, decimal amount, EnmDegreeOfRelationship degree, decimal value = 0m)
	{
		bool progressive = false;
		decimal tax = 0m;
		decimal rate = 0m;
		if (taxPayee.HasFlag(EnmTaxPayee.Municipality))
		{
			if (taxKind.HasFlag(EnmTaxKind.Heritage))
			{
				bool isDescendant;
				switch (degree)
				{
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
					isDescendant = true;
					break;
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.StepGrandchild:
				case EnmDegreeOfRelationship.FosterChild:
					isDescendant = TaxYear >= 2011;
					break;
				default:
					isDescendant = false;
					break;
				}
				if (isDescendant)
				{
					// A non-negative municipal EstateTax is used as a progressive rate; a negative
					// one is flipped to a flat rate.
					decimal descendantRate = CantonData.FindByName(municipality).TaxRates.EstateTax;
					if (descendantRate >= decimal.Zero)
					{
						rate = descendantRate;
						progressive = true;
					}
					else
					{
						rate = -descendantRate;
						progressive = false;
					}
				}
			}
			// Tiers compare strictly, so exactly 100000 gets 1.5 and 100001 gets 1.6; 10000 or
			// less keeps the base rate.
			if (progressive)
			{
				if (amount > 500000m)
				{
					rate *= 2.0m;
				}
				else if (amount > 400000m)
				{
					rate *= 1.9m;
				}
				else if (amount > 300000m)
				{
					rate *= 1.8m;
				}
				else if (amount > 200000m)
				{
					rate *= 1.7m;
				}
				else if (amount > 100000m)
				{
					rate *= 1.6m;
				}
				else if (amount > 50000m)
				{
					rate *= 1.5m;
				}
				else if (amount > 40000m)
				{
					rate *= 1.4m;
				}
				else if (amount > 30000m)
				{
					rate *= 1.3m;
				}
				else if (amount > 20000m)
				{
					rate *= 1.2m;
				}
				else if (amount > 10000m)
				{
					rate *= 1.1m;
				}
			}
			tax += amount * rate / 100m;
		}
		if (taxPayee.HasFlag(EnmTaxPayee.Canton))
		{
			if (taxKind.HasFlag(EnmTaxKind.Heritage))
			{
				// For inheritance the canton rate is scaled by amount whatever the relationship.
				progressive = true;
				switch (degree)
				{
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.RegisteredPartner:
					rate = 0m;
					break;
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
					rate = 0m;
					break;
				case EnmDegreeOfRelationship.Parent:
				case EnmDegreeOfRelationship.Sibling:
				case EnmDegreeOfRelationship.Nephew:
				case EnmDegreeOfRelationship.Grandnephew:
				case EnmDegreeOfRelationship.HalfSibling:
					rate = 6m;
					break;
				case EnmDegreeOfRelationship.Stepparent:
				case EnmDegreeOfRelationship.FosterParent:
					rate = 6m;
					break;
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.StepGrandchild:
				case EnmDegreeOfRelationship.FosterChild:
					rate = ((TaxYear < 2011) ? 6m : 0m);
					break;
				case EnmDegreeOfRelationship.Grandparent:
				case EnmDegreeOfRelationship.Uncle:
				case EnmDegreeOfRelationship.Cousin:
				case EnmDegreeOfRelationship.SmallCousin:
					rate = 15m;
					break;
				case EnmDegreeOfRelationship.LifePartner:
					rate = ((TaxYear < 2018) ? 6m : 0m);
					break;
				case EnmDegreeOfRelationship.Employee:
					rate = 6m;
					break;
				default:
					rate = 20m;
					break;
				}
			}
			if (progressive)
			{
				if (amount > 500000m)
				{
					rate *= 2.0m;
				}
				else if (amount > 400000m)
				{
					rate *= 1.9m;
				}
				else if (amount > 300000m)
				{
					rate *= 1.8m;
				}
				else if (amount > 200000m)
				{
					rate *= 1.7m;
				}
				else if (amount > 100000m)
				{
					rate *= 1.6m;
				}
				else if (amount > 50000m)
				{
					rate *= 1.5m;
				}
				else if (amount > 40000m)
				{
					rate *= 1.4m;
				}
				else if (amount > 30000m)
				{
					rate *= 1.3m;
				}
				else if (amount > 20000m)
				{
					rate *= 1.2m;
				}
				else if (amount > 10000m)
				{
					rate *= 1.1m;
				}
			}
			tax += amount * rate / 100m;
		}
		return tax;
	}

	public override ChildrenDeduction CalculateChildrenDeduction(DateTime referenceDate, int childCount, decimal defaultPart, IList<Child> children, decimal income)
	{
		ChildrenDeduction childrenDeduction = new ChildrenDeduction
		{
			DeductionChildList = new List<DeductionChild>()
		};
		if (children != null)
		{
			// A child list overrides childCount; without one, each counted child uses defaultPart
			// and age 0.
			childCount = children.Count;
		}
		for (int i = 0; i < childCount; i++)
		{
			Child child = null;
			if (children != null)
			{
				child = children[i];
			}
			DeductionChild deductionChild = null;
			int years = 0;
			int educationAge = 18;
			ChildrenHabitationType habitationType = ChildrenHabitationType.Home;
			decimal part = 1.0m;
			if (child == null)
			{
				part = defaultPart;
			}
			else
			{
				switch (child.ParentPart)
				{
				case ChildrenResponsibilityType.Half:
					part = 0.5m;
					break;
				case ChildrenResponsibilityType.None:
					part = decimal.Zero;
					break;
				}
			}
			if (child != null && child.DateOfBirth.HasValue)
			{
				// Age in completed years: born on 1 September 2010 and measured on 30 June 2024
				// gives 14, then 13, since the birthday comes later in the year.
				years = referenceDate.Year - child.DateOfBirth.Value.Year;
				if (child.DateOfBirth > referenceDate.AddYears(-years))
				{
					years--;
				}
				educationAge = child.EducationUntilAge;
				habitationType = child.HabitationType;
			}
			// A child qualifies while under the adult age or still in education, and only with a
			// positive part.
			if (years >= 0 && (years < TaxConstants.AdultAge || years < educationAge) && part > decimal.Zero)
			{
				// The standard amount applies when there are no age bands or no child record; a
				// StandardAge of zero means no age limit. Children older than Age3 get nothing.
				if (DeductionData.Children.Age1 == decimal.Zero || child == null)
				{
					if (years < DeductionData.Children.StandardAge || DeductionData.Children.StandardAge == decimal.Zero)
					{
						deductionChild = new DeductionChild
						{
							SocialDeduction = DeductionData.Children.Standard * part
						};
					}
				}
				else if (years < DeductionData.Children.Age1)
				{
					deductionChild = new DeductionChild
					{
						SocialDeduction = DeductionData.Children.Amount1 * part
					};
				}
				else if (years < DeductionData.Children.Age2)
				{
					deductionChild = new DeductionChild
					{
						SocialDeduction = DeductionData.Children.Amount2 * part
					};
				}
				else if (years < DeductionData.Children.Age3)
				{
					deductionChild = new DeductionChild
					{
						SocialDeduction = DeductionData.Children.Amount3 * part
					};
				}
				if (deductionChild != null)
				{
					deductionChild.Id = ((child == null) ? 0 : child.Id);
					deductionChild.DeductionPart = part;
					// Children living outside the home get ForeignDays in place of the band amount
					// and no extra-child supplements.
					if (habitationType == ChildrenHabitationType.External)
					{
						deductionChild.SocialDeduction = DeductionData.Children.ForeignDays * part;
					}
					else
					{
						// Supplements depend on how many children are already listed, so order
						// matters. The second and later children get Kind2, and the third and
						// later get Kind3 on top. With Kind3ForAll, adding the third child also
						// gives Kind3 to the first two, once.
						if (childrenDeduction.DeductionChildList.Count >= 1 && DeductionData.Children.Kind2Deduction > decimal.Zero)
						{
							deductionChild.SocialDeduction += DeductionData.Children.Kind2Deduction * part;
						}
						if (childrenDeduction.DeductionChildList.Count >= 2 && DeductionData.Children.Kind3Deduction > decimal.Zero)
						{
							deductionChild.SocialDeduction += DeductionData.Children.Kind3Deduction * part;
							if (DeductionData.Children.Kind3ForAll && childrenDeduction.DeductionChildList.Count == 2)
							{
								childrenDeduction.DeductionChildList[0].SocialDeduction += DeductionData.Children.Kind3Deduction * childrenDeduction.DeductionChildList[0].DeductionPart;
								childrenDeduction.DeductionChildList[1].SocialDeduction += DeductionData.Children.Kind3Deduction * childrenDeduction.DeductionChildList[1].DeductionPart;
							}
						}
					}
					// Childcare applies below ChildcareMaxAge when income is under the limit; a
					// zero limit means no limit.
					if (years < DeductionData.Children.ChildcareMaxAge && (income < DeductionData.Children.IncomeLimit || DeductionData.Children.IncomeLimit == decimal.Zero))
					{
						deductionChild.CareDeduction = DeductionData.Children.Childcare * part;
					}
					childrenDeduction.DeductionChildList.Add(deductionChild);
				}
			}
		}
		childrenDeduction.Total = childrenDeduction.DeductionChildList.Sum((DeductionChild d) => d.SocialDeduction + d.CareDeduction);
		return childrenDeduction;
	}

	/// <summary>
	/// From 2025, pays 14 % of the gap between income and a year-specific threshold. The threshold
	/// is higher for married or registered partners, or with a positive capital share. Example: a
	/// married couple in 2025 with income 60000 get 20000 * 0.14 = 2800. Years after 2026 use a
	/// threshold of zero. profit, assets, value and months are not read.
	/// </summary>
	public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal capitalShare, decimal profit, decimal income, decimal assets, decimal value = 0m, int months = 0)
	{
		if (TaxYear < 2025)
		{
			return decimal.Zero;
		}
		bool isPartnershipType = partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership;
		decimal threshold;
		switch (TaxYear)
		{
		case 2025:
			threshold = ((isPartnershipType || capitalShare > 0m) ? 80000m : 50000m);
			break;
		case 2026:
			threshold = ((isPartnershipType || capitalShare > 0m) ? 80700m : 50400m);
			break;
		default:
			threshold = default(decimal);
			break;
		}
		decimal difference = threshold - income;
		// Income above the threshold yields zero rather than a negative amount.
		if (difference < 0m)
		{
			return decimal.Zero;
		}
		return difference * 0.14m;
	}
}
