/*
 * Computes canton-level tax amounts and rates for one tax year by overriding CantonTaxBase hooks:
 * income, assets, pension capital, property gains, legal-body profit and capital, church tax, gift
 * and inheritance tax, and several deductions. Most methods first pass the base amount through
 * ApplyScaleRounding, look up a bracket scale from ScaleData for TaxYear, and return either the
 * tax or, with returnRate, the tax divided by the base. Several methods build on each other:
 * CalculateAdditionalIncomeA and CalculateAdditionalIncomeFull scale the simple tax from
 * CalculateAdditionalIncomeC, CalculateTariffByCode derives a pension rate from it,
 * CalculatePensionCapitalSource builds on CalculateTariffByCode, and CalculateLegalBodyTaxH
 * offsets two CalculateLegalBodyTaxG results. All configuration is read from CantonParams, and
 * year and flags come from the base.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using LorroTia.EvriVia.Logging;

/// <summary>
/// Holds no state of its own besides the static logger; the year, parameters and legal-body flag
/// all live in CantonTaxBase.
/// </summary>
internal class NeuchatelCalculator : CantonTaxBase
{
	/// <summary>
	/// Forwards everything to the base together with the fixed canton code "NE".
	/// </summary>
	public NeuchatelCalculator(int year, XElement parameters, bool isLegalBody, TaxCalculator taxCalculator) : base("NE", year, parameters, isLegalBody, taxCalculator)
	{
	}
	/// <summary>
	/// Negative amounts become zero first, so the "&lt;= 0" checks in callers also catch them, and
	/// under a flat rate amounts pass through unchanged. Property gains go to
	/// DateMath.FloorToMultiple with step 100, profit and capital are returned as given, and every
	/// other scale type uses the base rounding.
	/// </summary>
	public override decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
	{
		if (amount < 0m)
		{
			return 0m;
		}
		if (IsFlatRate)
		{
			return amount;
		}
		switch (scaleType)
		{
			case EnmScaleType.PropertyGain:
			{
				return DateMath.FloorToMultiple(amount, 100);
			}
			case EnmScaleType.Profit:
			case EnmScaleType.Capital:
			{
				return amount;
			}
			default:
			{
				return base.ApplyScaleRounding(amount, scaleType);
			}
		}
	}
	/// <summary>
	/// The scale is applied to taxableIncome, which for the Reduced tariff is income times
	/// SplittingFactor, and the resulting average rate is then applied to the full rounded income.
	/// With income 100,000 and a SplittingFactor of 0.5, a scale tax T on 50,000 yields T / 50,000
	/// * 100,000, rounded to one decimal.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int maritalStatus, decimal income, int children, int supportedPersons, bool returnRate)
	{
		decimal taxableIncome = income;
		// The unsplit income is rounded separately because it is the figure the split rate is
		// multiplied by at the end.
		income = ApplyScaleRounding(income, EnmScaleType.Income);
		if (income <= 0m)
		{
			return 0.0m;
		}
		if (tariff == EnmTariffIncomeAssets.Reduced)
		{
			taxableIncome *= CantonParams.SplittingFactor;
		}
		// Rounding again after the split keeps the scale input on the same grid as an unsplit
		// income.
		taxableIncome = ApplyScaleRounding(taxableIncome, EnmScaleType.Income);
		if (taxableIncome <= 0m)
		{
			return 0.0m;
		}
		decimal tax = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(taxableIncome, 1.0m, false);
		if (!returnRate)
		{
			// Without the Reduced tariff taxableIncome equals income, so the scale tax is already
			// the result.
			if (tariff != EnmTariffIncomeAssets.Reduced || !(taxableIncome > 0m))
			{
				return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
			}
			return Math.Round(tax / taxableIncome * income, 1, MidpointRounding.AwayFromZero);
		}
		// The rate is relative to taxableIncome, rounded to six decimals.
		return Math.Round(tax / taxableIncome, 6, MidpointRounding.AwayFromZero);
	}
	/// <summary>
	/// Computes profit tax for a legal body. The ideal-purpose limit is checked against the
	/// unrounded rate-determining profit. Special-rate bodies go through CalculateWithPeriodFactor,
	/// the listed regular types use the progressive profit scale, collective capital investments
	/// pay a flat ProfitTaxRateKkdg on profit, and HoldingCompany and any other type pay nothing.
	/// Participation reduction is applied only to the amount, never to the rate: a tax of 10,000
	/// with participationReduction 0.3 gives 7,000.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal rateDeterminingProfit, decimal rateDeterminingCapital, decimal participationReduction, decimal capitalGainShare, bool returnRate)
	{
		if (IsWithinLimit(parameters.IdealPurpose, rateDeterminingProfit))
		{
			return 0.0m;
		}
		profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
		rateDeterminingProfit = ApplyScaleRounding(rateDeterminingProfit, EnmScaleType.Profit);
		if (profit <= 0m || rateDeterminingProfit <= 0m)
		{
			return 0.0m;
		}
		decimal tax = default(decimal);
		switch (legalBodyType)
		{
			case EnmLegalBodyType.LegalBodyAtSpecialRate:
			{
				// The lambda captures profit and rateDeterminingProfit after they have been
				// rounded above.
				tax = CalculateWithPeriodFactor(profit, () => this.CalculateProfitTax(profit, rateDeterminingProfit));
				break;
			}
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.HoldingRegular:
			{
				tax = CalculateProfitTax(profit, rateDeterminingProfit);
				break;
			}
			case EnmLegalBodyType.HoldingCompany:
			{
				tax = 0.0m;
				break;
			}
			case EnmLegalBodyType.CollectiveCapitalInvestments:
			{
				tax = profit * CantonParams.ProfitTaxRateKkdg;
				break;
			}
			default:
			{
				tax = 0.0m;
				break;
			}
		}
		if (returnRate)
		{
			// The rate is taken before any participation reduction.
			tax /= profit;
		}
		else
		{
			if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
			{
				tax *= (1 - participationReduction);
			}
		}
		return tax;
	}
	/// <summary>
	/// Takes the average rate of the scale at rateDeterminingProfit and applies it to profit:
	/// 20,000 tax on 200,000 is 10 percent, so a profit of 150,000 gives 15,000. Callers have
	/// already ensured rateDeterminingProfit is positive, so the division is safe.
	/// </summary>
	private decimal CalculateProfitTax(decimal profit, decimal rateDeterminingProfit)
	{
		return ScaleData.FindBracketScale(EnmScaleType.Profit, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(rateDeterminingProfit, 1.0m, false) / rateDeterminingProfit * profit;
	}
	/// <summary>
	/// Property gain tax: the floored gain sets an average rate, which is lowered by a reduction
	/// for holdings of five years or more and raised by an increment for holdings under four years.
	/// At exactly four years neither applies. A rate of 0.2 with a reduction of 0.1 becomes 0.18.
	/// </summary>
	public override decimal CalculateScaledAmountWithFlag(decimal gain, int yearsOfOwnership, int ownershipMonths = 0, bool isReinvestment = false, int saleYear = 0, decimal ownershipShare = 1m, decimal periodShare = 1m, bool returnRate = false)
	{
		decimal reduction;
		gain = ApplyScaleRounding(gain, EnmScaleType.PropertyGain);
		if (gain <= 0m)
		{
			return 0.0m;
		}
		decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(gain, 1.0m, false) / gain;
		if (yearsOfOwnership < 5)
		{
			reduction = 0.0m;
		}
		else
		{
			reduction = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(yearsOfOwnership);
		}
		decimal increment;
		if (yearsOfOwnership < 4)
		{
			increment = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(yearsOfOwnership);
		}
		else
		{
			increment = 0.0m;
		}
		rate = rate * (1 - reduction) * (1 + increment);
		// A resulting tax below 100 is dropped entirely, and the rate is zeroed as well so that
		// rate callers also see zero.
		if (rate * gain < 100)
		{
			rate = 0m;
		}
		if (returnRate)
		{
			return rate;
		}
		return rate * gain;
	}
	/// <summary>
	/// Computes capital tax, then offsets it against the profit tax from CalculateLegalBodyTaxG.
	/// The exemption check uses rateDeterminingCapital, falling back to capital when that is zero.
	/// The rate is chosen by body type and applied to rateDeterminingCapital. HoldingRegular and
	/// any type not listed, such as LegalBodyAtSpecialRate, get zero. Only the capital tax is
	/// returned; the profit tax is computed solely for crediting.
	/// </summary>
	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal specialRateProfit = 0m, decimal rateDeterminingProfit = 0m, decimal rateDeterminingCapital = 0m, decimal participationReduction = 0m, decimal capitalGainShare = 0m, int days = -1, bool returnRate = false)
	{
		if (IsWithinSecondLimit(parameters.IdealPurpose, (rateDeterminingCapital == 0m ? capital : rateDeterminingCapital)))
		{
			return 0.0m;
		}
		capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
		rateDeterminingCapital = ApplyScaleRounding(rateDeterminingCapital, EnmScaleType.Capital);
		decimal tax = default(decimal);
		switch (legalBodyType)
		{
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			{
				tax = rateDeterminingCapital * CantonParams.CapitalTaxRate;
				break;
			}
			case EnmLegalBodyType.HoldingCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
			{
				tax = rateDeterminingCapital * CantonParams.CapitalTaxRateHolding;
				break;
			}
			case EnmLegalBodyType.CollectiveCapitalInvestments:
			{
				tax = rateDeterminingCapital * CantonParams.CapitalTaxRateKkdg;
				break;
			}
			case EnmLegalBodyType.HoldingRegular:
			{
				tax = 0.0m;
				break;
			}
		}
		if (returnRate)
		{
			// A zero rate-determining base yields a zero rate instead of dividing by zero.
			if (rateDeterminingCapital != 0m)
			{
				tax /= rateDeterminingCapital;
			}
			else
			{
				tax = 0.0m;
			}
			return tax;
		}
		if (BaseRateValue > 0m)
		{
			// Only the capital-gain share is reduced by BaseRateValue: a tax of 1,000 with share
			// 0.4 and BaseRateValue 0.5 gives 600 + 200 = 800.
			tax = tax * (1 - capitalGainShare) + tax * capitalGainShare * (1 - BaseRateValue);
		}
		if (days >= 0)
		{
			// A negative days value means no proration; otherwise the tax is scaled by days over
			// GetDaysInFiscalYear().
			tax = tax / GetDaysInFiscalYear() * days;
		}
		if (rateDeterminingCapital != 0m)
		{
			// The rate found on the rate-determining capital is transferred to the actual capital.
			tax = (tax / rateDeterminingCapital) * capital;
		}
		decimal profitTax = CalculateLegalBodyTaxG(parameters, legalBodyType, profit, capital, rateDeterminingProfit, rateDeterminingCapital, participationReduction, capitalGainShare, false);
		// Special-rate profit is added as its own profit tax, using specialRateProfit as its
		// rate-determining base.
		profitTax += CalculateLegalBodyTaxG(parameters, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, capital, specialRateProfit, rateDeterminingCapital, participationReduction, capitalGainShare, false);
		// Profit tax is credited against capital tax except for holding, domiciliary, management
		// and collective investment bodies, and the credit cannot push the capital tax below zero.
		if (CantonParams.CreditProfitAgainstCapitalTax && (!(legalBodyType == EnmLegalBodyType.HoldingCompany ||
			legalBodyType == EnmLegalBodyType.DomiciliaryCompany ||
			legalBodyType == EnmLegalBodyType.ManagementCompany ||
			legalBodyType == EnmLegalBodyType.CollectiveCapitalInvestments)))
		{
			tax -= profitTax;
			if (tax < 0)
			{
				tax = 0;
			}
		}
		if (tax + profitTax < 0.0m)
		{
			tax = 0.0m - profitTax;
		}
		return tax;
	}
	/// <summary>
	/// Walks the asset brackets progressively: each ScalePoint X is a band width and Y its rate,
	/// and full bands are consumed while the remainder covers them. The first band that does not
	/// fit, or has a non-positive width, taxes the rest and ends the walk. Bands (100,000 at
	/// 0.001), (200,000 at 0.002) and (0 at 0.003) on 350,000 give 100 + 400 + 150 = 650.
	/// </summary>
	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int maritalStatus, decimal assets, int children, bool returnRate = false)
	{
		assets = ApplyScaleRounding(assets, EnmScaleType.Assets);
		decimal taxableAssets = assets;
		if (tariff == EnmTariffIncomeAssets.Reduced)
		{
			taxableAssets = ApplyScaleRounding(taxableAssets * CantonParams.SplittingFactor, EnmScaleType.Assets);
		}
		if (taxableAssets <= 0m)
		{
			return 0.0m;
		}
		decimal remaining = taxableAssets;
		decimal tax = 0.0m;
		foreach (ScalePoint point in ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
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
		if (!returnRate)
		{
			// For the Reduced tariff the split tax is scaled back to the real assets through its
			// average rate.
			return Math.Round(tax / taxableAssets * assets, 1, MidpointRounding.AwayFromZero);
		}
		return Math.Round(tax / taxableAssets, 7, MidpointRounding.AwayFromZero);
	}
	/// <summary>
	/// Derives a pension rate as a quarter of the average simple income tax on the cumulated total,
	/// floored at MinPensionRate, and applies it to the current amount only. A total of 200,000
	/// with income tax 20,000 gives 5,000 / 200,000 = 0.025, so an amount of 100,000 is taxed
	/// 2,500.
	/// </summary>
	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int maritalStatus, decimal amount, string payouts, bool returnRate = false)
	{
		if (amount <= 0m)
		{
			return 0.0m;
		}
		decimal total = amount;
		if (CantonParams.PensionCumulativeYears > 0)
		{
			// Earlier payouts parsed from the payouts string only raise the rate-determining
			// total.
			total += CantonTaxBase.ParseAuszahlungsParam(payouts, (Level)3, 1);
		}
		if (maritalStatus == 2 && CantonParams.PensionCumulativeCouple)
		{
			total += CantonTaxBase.ParseAuszahlungsParam(payouts, (Level)3, 2);
		}
		// Before 2016 the Normal tariff is used whatever tariff is passed in.
		decimal rate = CalculateAdditionalIncomeC(null, (TaxYear < 2016) ? EnmTariffIncomeAssets.Normal : tariff, maritalStatus, total, 0, 0, false) / 4 / total;
		if (rate < CantonParams.MinPensionRate)
		{
			rate = CantonParams.MinPensionRate;
		}
		if (returnRate)
		{
			return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
		}
		return Math.Round(amount * rate, 2, MidpointRounding.AwayFromZero);
	}
	/// <summary>
	/// Formats the natural- or legal-person multiplier, times 100 when RateInPercent is set,
	/// trimmed of trailing zeros in invariant culture. A single "*" marks an outdated rate and
	/// returns at once without "**". When the parameters are still valid for TaxYear, the star
	/// requires a positive RateValidUntil before TaxYear; otherwise any RateValidUntil before
	/// TaxYear, zero included, triggers it.
	/// </summary>
	public override string FormatDefaultText(bool forLegalBodies = false)
	{
		decimal d = ((!forLegalBodies) ? CantonParams.NaturalPersonRate : CantonParams.LegalPersonRate) * ((CantonParams.RateInPercent) ? 100.0m : 1.0m);
		string text = NumberStringExtensions.TrimTrailingZeros(d.ToString(CultureInfo.InvariantCulture));
		if (CantonParams.ValidToYear >= TaxYear)
		{
			if (CantonParams.RateValidUntil > 0 && CantonParams.RateValidUntil < TaxYear)
			{
				return text + "*";
			}
		}
		else if (CantonParams.RateValidUntil < TaxYear)
		{
			return text + "*";
		}
		if (CantonParams.ProvisionRateApplies)
		{
			text += "**";
		}
		return text;
	}
	/// <summary>
	/// Always zero for this canton, whatever the input.
	/// </summary>
	public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string municipality, decimal rateDeterminingProfit = 0m, decimal rateDeterminingCapital = 0m, decimal participationReduction = 0m, decimal capitalGainShare = 0m)
	{
		return 0.0m;
	}
	/// <summary>
	/// Always zero for this canton, whatever the input.
	/// </summary>
	public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string municipality, decimal rateDeterminingProfit = 0m, decimal rateDeterminingCapital = 0m, decimal participationReduction = 0m, decimal capitalGainShare = 0m, decimal specialRateProfit = 0m, int days = -1)
	{
		return 0.0m;
	}
	/// <summary>
	/// Multiplies the simple tax by NaturalPersonRate, optionally adds the fixed personal tax,
	/// subtracts ChildReduction per child, and floors the result at zero: 5,000 * 1.25 + 20 - 2 *
	/// 100 = 6,070.
	/// </summary>
	public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int maritalStatus, decimal income, string municipality, int children, int supportedPersons, bool includePersonalTax)
	{
		decimal simpleTax = CalculateAdditionalIncomeC(additionalParams, tariff, maritalStatus, income, children, supportedPersons, false);
		decimal multiplier = CantonParams.NaturalPersonRate;
		decimal personalTax = GetFixedTax(maritalStatus);
		decimal childReduction = children * CantonParams.ChildReduction;
		return Math.Max(simpleTax * multiplier + ((!includePersonalTax) ? 0 : personalTax) - childReduction, 0m);
	}
	/// <summary>
	/// Church tax is the simple tax times the denomination rate. For maritalStatus 2 the two
	/// partners' rates are averaged, and the fixed church tax is added only when the taxpayer's own
	/// rate is positive.
	/// </summary>
	public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int maritalStatus, decimal income, string municipality, EnmDenomination denomination, EnmDenomination partnerDenomination, int children, int supportedPersons, bool includeFixedAmount, bool option, string denominationParams = null, string partnerDenominationParams = null)
	{
		decimal tax;
		decimal churchRate = CalculateKindedAmount(municipality, denomination, denominationParams, EnmTaxKind.Income);
		if (maritalStatus == 2)
		{
			decimal partnerChurchRate = CalculateKindedAmount(municipality, partnerDenomination, partnerDenominationParams, EnmTaxKind.Income);
			tax = CalculateAdditionalIncomeC(additionalParams, tariff, maritalStatus, income, children, supportedPersons, false) * (churchRate + partnerChurchRate) / 2.0m;
		}
		else
		{
			tax = CalculateAdditionalIncomeC(additionalParams, tariff, maritalStatus, income, children, supportedPersons, false) * churchRate;
		}
		if (churchRate > 0.0m && includeFixedAmount)
		{
			tax += CantonParams.FixedChurchTax;
		}
		return tax;
	}
	/// <summary>
	/// The canton part is the pension tariff times PensionQuotient, computed with marital status 1,
	/// and with the Normal tariff before 2021. Before 2006 the "CH" calculator's result is swapped
	/// for half the averaged single and married asset-scale tax divided by five. When
	/// PensionTaxRate is set and the amount reaches MaxPensionSourceRateFrom, a flat rate replaces
	/// everything; from 2021 it is reduced by the "CH" part.
	/// </summary>
	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
	{
		decimal tax;
		CantonTaxBase federal = TaxCalculator.GetCantonData(TaxYear, "CH");
		if (TaxYear >= 2021)
		{
			tax = CalculateTariffByCode(tariff, 1, amount, string.Empty, false) * CantonParams.PensionQuotient;
		}
		else
		{
			tax = CalculateTariffByCode(EnmTariffIncomeAssets.Normal, 1, amount, string.Empty, false) * CantonParams.PensionQuotient;
		}
		if (TaxYear < 2006)
		{
			decimal singleTax = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, IsLegalBody).CalculateTax(amount);
			decimal marriedTax = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, IsLegalBody).CalculateTax(amount);
			decimal averageTax = Math.Round((singleTax + marriedTax) / 5.0m / 2.0m, 0, MidpointRounding.AwayFromZero);
			tax = tax - federal.CalculatePensionCapitalSource(tariff, amount) + averageTax;
		}
		if (CantonParams.PensionTaxRate > 0m)
		{
			if (amount >= CantonParams.MaxPensionSourceRateFrom)
			{
				if (TaxYear < 2021)
				{
					return amount * CantonParams.PensionTaxRate;
				}
				decimal federalTax = federal.CalculatePensionCapitalSource(tariff, amount);
				return amount * CantonParams.PensionTaxRate - federalTax;
			}
		}
		return tax;
	}
	/// <summary>
	/// Adds nothing to the base deduction.
	/// </summary>
	public override decimal CalculateDeductionAmount(EnmDeductionKind kind, EnmPartnership partnership, int maritalStatus, decimal amount, decimal income, decimal assets, decimal additionalAmount = 0m, decimal limit = 0m)
	{
		decimal deduction = base.CalculateDeductionAmount(kind, partnership, maritalStatus, amount, income, assets, additionalAmount, limit);
		return deduction;
	}
	/// <summary>
	/// For tax years 2008 to 2014 only, the social deduction shrinks by 100 per full 1,000 of
	/// income above 70,000 plus 10,000 per additional child, capped at 1,000 per child and split
	/// among children by DeductionPart. With two children and income 93,500: the limit is 80,000
	/// and the reduction 1,300, which is below the 2,000 cap.
	/// </summary>
	public override ChildrenDeduction CalculateChildrenDeduction(DateTime date, int maritalStatus, decimal amount, IList<Child> children, decimal income)
	{
		ChildrenDeduction deduction = base.CalculateChildrenDeduction(date, maritalStatus, amount, children, income);
		int childCount = deduction.DeductionChildList.Count;
		if (TaxYear < 2008 || TaxYear > 2014 || childCount <= 0)
		{
			return deduction;
		}
		int incomeLimit = 10000 * (childCount - 1) + 70000;
		if (income > incomeLimit)
		{
			decimal reduction = Math.Floor((income - incomeLimit) / 1000m) * 100m;
			if (reduction > 1000 * childCount)
			{
				reduction = 1000 * childCount;
			}
			foreach (DeductionChild child in deduction.DeductionChildList)
			{
				child.SocialDeduction -= reduction / childCount * child.DeductionPart;
			}
			// The total is rebuilt from every child's social and care deductions after the
			// adjustment.
			deduction.Total = deduction.DeductionChildList.Sum(child => child.SocialDeduction + child.CareDeduction);
		}
		return deduction;
	}
	/// <summary>
	/// The base deduction and income limit depend on the tax year and on whether partnership is 0,
	/// Divorced or Widowed. Above the limit the deduction drops by step times the floored thousands
	/// plus one: from 2008, an income of 50,000 against 48,000 gives 3 * 200, so 3,600 becomes
	/// 3,000. The result never goes below zero.
	/// </summary>
	public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal amount, decimal assets, decimal income, decimal netIncome, decimal additionalAmount = 0m, int count = 0)
	{
		decimal step;
		decimal limit;
		decimal baseDeduction;
		if (TaxYear >= 2008)
		{
			step = 200.0m;
			if (partnership == 0 || partnership == EnmPartnership.Divorced || partnership == EnmPartnership.Widowed)
			{
				baseDeduction = 3600.0m;
				limit = 48000.0m;
			}
			else
			{
				baseDeduction = 2000.0m;
				limit = 26000.0m;
			}
		}
		else
		{
			step = 100.0m;
			if (partnership == 0 || partnership == EnmPartnership.Divorced || partnership == EnmPartnership.Widowed)
			{
				baseDeduction = 2500.0m;
				limit = 40000.0m;
			}
			else
			{
				baseDeduction = 2000.0m;
				limit = 26000.0m;
			}
		}
		decimal result = baseDeduction + amount * 0.0m;
		if (income > limit)
		{
			result -= (Math.Floor((income - limit) / 1000.0m) + 1m) * step;
			if (result < 0m)
			{
				result = 0.0m;
			}
		}
		return result;
	}
	/// <summary>
	/// Returns 50,000 only for parents or children outside gifts; every other case, gifts included,
	/// returns -10,000.
	/// </summary>
	public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool isGift = false)
	{
		if (!isGift && (relationship == EnmDegreeOfRelationship.Parent || relationship == EnmDegreeOfRelationship.Child))
		{
			return 50000.0m;
		}
		return -10000.0m;
	}
	/// <summary>
	/// Gift and inheritance tax applies a flat proportion chosen by relationship to the whole
	/// amount, with 0.45 for any unlisted relationship. It is only computed when payee includes
	/// Canton and kind includes Gift or Heritage; otherwise zero is returned. A nephew's 100,000
	/// gives 18,000.
	/// </summary>
	public override decimal CalculatePayeeTax(EnmTaxKind kind, EnmTaxPayee payee, string municipality, decimal amount, EnmDegreeOfRelationship relationship, decimal additionalAmount = 0m)
	{
		decimal tax = 0.0m;
		if (payee.HasFlag(EnmTaxPayee.Canton))
		{
			if (kind.HasFlag(EnmTaxKind.Gift) || kind.HasFlag(EnmTaxKind.Heritage))
			{
				switch (relationship)
				{
					case EnmDegreeOfRelationship.Spouse:
					case EnmDegreeOfRelationship.RegisteredPartner:
					{
						tax += amount * 0.0m;
						break;
					}
					case EnmDegreeOfRelationship.LifePartner:
					{
						tax += amount * 0.20m;
						break;
					}
					case EnmDegreeOfRelationship.Child:
					case EnmDegreeOfRelationship.Grandchild:
					case EnmDegreeOfRelationship.GreatGrandchild:
					{
						tax += amount * 0.03m;
						break;
					}
					case EnmDegreeOfRelationship.Parent:
					case EnmDegreeOfRelationship.Grandparent:
					case EnmDegreeOfRelationship.GreatGrandparent:
					{
						tax += amount * 0.03m;
						break;
					}
					case EnmDegreeOfRelationship.Sibling:
					case EnmDegreeOfRelationship.HalfSibling:
					case EnmDegreeOfRelationship.ChildInLaw:
					case EnmDegreeOfRelationship.Stepchild:
					case EnmDegreeOfRelationship.Stepparent:
					{
						tax += amount * 0.15m;
						break;
					}
					case EnmDegreeOfRelationship.SiblingInLaw:
					case EnmDegreeOfRelationship.Stepsibling:
					{
						tax += amount * 0.31m;
						break;
					}
					case EnmDegreeOfRelationship.Nephew:
					{
						tax += amount * 0.18m;
						break;
					}
					case EnmDegreeOfRelationship.Grandnephew:
					{
						tax += amount * 0.21m;
						break;
					}
					case EnmDegreeOfRelationship.Uncle:
					{
						tax += amount * 0.20m;
						break;
					}
					case EnmDegreeOfRelationship.Cousin:
					{
						tax += amount * 0.23m;
						break;
					}
					case EnmDegreeOfRelationship.SmallCousin:
					{
						tax += amount * 0.26m;
						break;
					}
					default:
					{
						tax += amount * 0.45m;
						break;
					}
				}
			}
		}
		return tax;
	}
	/// <summary>
	/// Static logger named after the declaring type of the executing method, which is this class.
	/// </summary>
	private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
}
