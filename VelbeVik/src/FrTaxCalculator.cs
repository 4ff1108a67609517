/*
 * Overrides the canton calculations for the code "FR". It covers participation assets, scale
 * rounding, income rates, profit and capital tax of legal bodies, real estate gains, wealth and
 * pension capital tariffs, church multipliers, rate texts, deductions and gift and inheritance
 * tax. Most methods read scales from ScaleData, parameters from CantonParams and municipality data
 * from CantonData, and pick hardcoded rates by TaxYear. Cases a method does not handle go to
 * CantonTaxBase. Amounts pass through ApplyScaleRounding before a scale is read. The capital tax
 * calls the profit tax so that profit tax can be credited against it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;

/// <summary>
/// Keeps no state of its own; all inputs come from the base class and the call arguments.
/// </summary>
internal class FrTaxCalculator : CantonTaxBase
{
	/// <summary>
	/// Passes the fixed code "FR" to the base, with every other argument unchanged.
	/// </summary>
	public FrTaxCalculator(int taxYear, XElement configuration, bool isLegalBody, TaxCalculator taxCalculator) : base("FR", taxYear, configuration, isLegalBody, taxCalculator)
	{
	}

	#region Partizipationen

	/// <summary>
	/// From 2022, a non-business holding keeps its full amount as the reduced asset and is flagged
	/// for partial taxation. Every other holding, and every business holding, gets a reduced asset
	/// of zero. Tax years before 2022 use the base rule.
	/// </summary>
	public override ParticipationAssetResult CalculateParticipationAsset(ParticipationParams parameters)
	{
		if (this.TaxYear < 2022)
		{
			return base.CalculateParticipationAsset(parameters);
		}

		// Example: a private holding with IsPartialTaxation true and IsCh false fails this test
		// and takes the zero-reduction result below.
		if (!parameters.IsBusiness && (!this.IsPartialTaxation || parameters.IsCh))
		{
			return new ParticipationAssetResult
			{
				Asset = parameters.AssetAmount,
				AssetReduced = parameters.AssetAmount,
				PartialTaxation = true
			};
		}

		return new ParticipationAssetResult
		{
			Asset = parameters.AssetAmount,
			AssetReduced = decimal.Zero,
			PartialTaxation = false
		};
	}

	#endregion

	#region Scale correction

	/// <summary>
	/// Negative amounts become zero before the flat-rate check, so even flat-rate amounts never
	/// come back negative. Assets go to DateMath.FloorToMultiple with 100. Capital and profit stay
	/// as they are. Every other scale type, including income, uses the base rounding.
	/// </summary>
	public override decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
	{
		if (amount < decimal.Zero)
		{
			return decimal.Zero;
		}

		if (this.IsFlatRate)
		{
			return amount;
		}

		switch (scaleType)
		{
			case EnmScaleType.Assets:
				return DateMath.FloorToMultiple(amount, 100);

			case EnmScaleType.Capital:
			case EnmScaleType.Profit:
				return amount;
		}

		return base.ApplyScaleRounding(amount, scaleType);
	}

	#endregion

	#region Income

	/// <summary>
	/// The rate comes from rateIncome, which is income multiplied by SplittingFactor under the
	/// reduced tariff. The tax applies that rate to the rounded income. With returnRate the raw
	/// interpolated rate is returned, before the MinTax floor.
	/// </summary>
	public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int personCount, decimal income, int periodStart, int periodEnd, bool returnRate)
	{
		StepScale scale = this.ScaleData.FindStepScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.All, this.TaxYear, true);
		decimal rateIncome = income;

		if (tariff == EnmTariffIncomeAssets.Reduced)
		{
			rateIncome = this.ApplyScaleRounding(rateIncome * this.CantonParams.SplittingFactor, EnmScaleType.Income);
			if (rateIncome <= 0.0m)
			{
				return 0.0m;
			}

			// First throws when no step has a positive Y1, so the income scale must contain at
			// least one taxed step.
			decimal firstTaxedStep = scale.Steps.First(point => point.Y1 > decimal.Zero).X;
			// Splitting must not push a taxable income below the first taxed step. Example: first
			// taxed step 10'000, income 15'000, split income 7'500; rateIncome is lifted to
			// 10'000.
			if (rateIncome < firstTaxedStep && income >= firstTaxedStep)
			{
				rateIncome = firstTaxedStep;
			}
		}

		// Only the taxed income is rounded here. Under the normal tariff, rateIncome keeps the
		// unrounded income.
		income = this.ApplyScaleRounding(income, EnmScaleType.Income);
		if (income <= 0.0m)
		{
			return 0.0m;
		}

		decimal rate = 0.0m;
		// Walks the steps from the top down and stops at the highest step whose X is at or below
		// rateIncome. Steps with X zero are skipped, so below the first nonzero X the rate stays
		// 0. The last step applies its Y1 flat.
		for (int index = scale.Steps.Count - 1; index >= 0; index--)
		{
			TwoRateScalePoint point = scale.Steps[index];
			if (point.X == decimal.Zero || rateIncome < point.X)
			{
				continue;
			}

			if (index == scale.Steps.Count - 1)
			{
				rate = point.Y1;
				break;
			}

			// Interpolates linearly from Y1 to Y2 across the step. The step ends 100 below the
			// next step's X. Example: X 50'000, Y1 0.05, Y2 0.06, next X 60'100 gives a span of
			// 10'000. A rateIncome of 55'000 then gives 0.055.
			decimal rateSpan = point.Y2 - point.Y1;
			decimal incomeSpan = scale.Steps[index + 1].X - point.X - 100m;
			rate = Math.Round(point.Y1 + rateSpan / incomeSpan * (rateIncome - point.X), 6, MidpointRounding.AwayFromZero);
			break;
		}

		if (returnRate)
		{
			return rate;
		}

		// Rounded to one decimal; a positive income taxed below MinTax pays MinTax.
		decimal tax = Math.Round(income * rate, 1, MidpointRounding.AwayFromZero);
		if (tax < this.CantonParams.MinTax)
		{
			tax = this.CantonParams.MinTax;
		}

		return tax;
	}

	#endregion

	#region Legal bodies profit tax

	/// <summary>
	/// Returns zero for bodies inside the ideal-purpose limit and for a non-positive profit.
	/// Otherwise it picks the rates for the tax year and the formula for the body type. It then
	/// either turns the tax into a rate or applies the participation reduction.
	/// </summary>
	public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal rateDeterminingProfit, decimal taxableCapital, decimal participationReduction, decimal reliefShare, bool returnRate)
	{
		if (this.IsWithinLimit(parameters.IdealPurpose, rateDeterminingProfit))
		{
			return 0.0m;
		}

		profit = this.ApplyScaleRounding(profit, EnmScaleType.Profit);
		rateDeterminingProfit = this.ApplyScaleRounding(rateDeterminingProfit, EnmScaleType.Profit);
		if (profit <= 0.0m || rateDeterminingProfit <= 0.0m)
		{
			return 0.0m;
		}

		decimal topRate;
		decimal lowRate;
		decimal middleRate;
		// Three hardcoded year bands apply before 2020. From 2020 all three rates equal
		// ProfitTaxRate, so the progressive formula reduces to profit times that rate. The only
		// exception is the zero case for small associations, foundations and other legal bodies.
		if (this.TaxYear < 2010)
		{
			lowRate = 0.05m;
			topRate = 0.1m;
			middleRate = 0.15m;
		}
		else if (this.TaxYear < 2011)
		{
			lowRate = 0.0475m;
			topRate = 0.095m;
			middleRate = 0.1425m;
		}
		else if (this.TaxYear < 2020)
		{
			lowRate = 0.042m;
			topRate = 0.085m;
			middleRate = 0.128m;
		}
		else
		{
			lowRate = this.CantonParams.ProfitTaxRate;
			middleRate = this.CantonParams.ProfitTaxRate;
			topRate = this.CantonParams.ProfitTaxRate;
		}

		decimal tax;
		switch (bodyType)
		{
			case EnmLegalBodyType.LegalBodyAtSpecialRate:
				// Hands the progressive calculation to CalculateWithPeriodFactor as a deferred
				// call, together with the profit.
				tax = this.CalculateWithPeriodFactor(profit, () => this.CalculateProgressiveTax(bodyType, profit, rateDeterminingProfit, topRate, lowRate, middleRate));
				break;

			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.HoldingRegular:
				tax = this.CalculateProgressiveTax(bodyType, profit, rateDeterminingProfit, topRate, lowRate, middleRate);
				break;

			case EnmLegalBodyType.HoldingCompany:
				tax = 0.0m;
				break;

			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// Taxed flat on profit, with no progression and no rate-determining profit.
				tax = profit * this.CantonParams.ProfitTaxRateKkdg;
				break;

			default:
				tax = 0.0m;
				break;
		}

		// The rate is tax divided by profit, which is positive here, and is taken before the
		// participation reduction. Otherwise, example: a participation reduction of 0.3 leaves 70
		// % of the tax. Special-rate profit is never reduced.
		if (returnRate)
		{
			tax /= profit;
		}
		else if (bodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			tax *= decimal.One - participationReduction;
		}

		return tax;
	}

	/// <summary>
	/// The rate-determining amount picks the band and the blended rate; that rate is then applied
	/// to amount. Example with the pre-2010 rates and 40'000 rate-determining: (25'000 × 0.05 +
	/// 15'000 × 0.15) / 40'000 = 0.0875. An amount of 30'000 then pays 2'625. Exactly 50'000 falls
	/// in the blended band and exactly 25'000 in the low band.
	/// </summary>
	private decimal CalculateProgressiveTax(EnmLegalBodyType bodyType, decimal amount, decimal rateDeterminingAmount, decimal topRate, decimal lowRate, decimal middleRate)
	{
		if (rateDeterminingAmount > 50000m)
		{
			return amount * topRate;
		}

		if (rateDeterminingAmount > 25000m)
		{
			return (25000m * lowRate + (rateDeterminingAmount - 25000m) * middleRate) / rateDeterminingAmount * amount;
		}

		// Below 5'000, only associations, foundations and other legal bodies pay nothing; every
		// other type pays the low rate.
		if (rateDeterminingAmount < 5000m
			&& (bodyType == EnmLegalBodyType.Association || bodyType == EnmLegalBodyType.Foundation || bodyType == EnmLegalBodyType.OtherLegalBody))
		{
			return 0.0m;
		}

		return amount * lowRate;
	}

	#endregion

	#region Real estate gains

	/// <summary>
	/// The rate comes from the property-gain bracket scale, looked up by holding years. For
	/// holdings under five years and gains above 400'000, the part above 400'000 is taxed at 1.4
	/// times the rate and the result is blended. Example: rate 0.2 and gain 500'000 give (80'000 +
	/// 28'000) / 500'000 = 0.216, a tax of 108'000.
	/// </summary>
	public override decimal CalculateScaledAmountWithFlag(decimal gain, int holdingYears, int additionalPeriod = 0, bool flag = false, int period = 0, decimal share = 1m, decimal factor = 1m, bool returnRate = false)
	{
		if (gain <= 0.0m)
		{
			return 0.0m;
		}

		decimal rate = this.ScaleData.FindBracketScale(EnmScaleType.PropertyGain, null, EnmScaleMaritalStatus.All, this.TaxYear, true).FindRate((decimal)holdingYears);
		if (holdingYears < 5 && gain > 400000m)
		{
			rate = (400000m * rate + (gain - 400000m) * rate * 1.4m) / gain;
		}

		if (!returnRate)
		{
			return rate * gain;
		}

		return rate;
	}

	/// <summary>
	/// Takes 60 % of the full gain tax, so 108'000 becomes 64'800.
	/// </summary>
	public override decimal CalculatePeriodAmount(string municipalityName, decimal gain, int holdingYears, int additionalPeriod = 0, bool flag = false, int period = 0, decimal share = 1m, decimal factor = 1m)
	{
		return this.CalculateScaledAmountWithFlag(gain, holdingYears, additionalPeriod, flag, period, share, factor, false) * 0.6m;
	}

	#endregion

	#region Municipal rate

	/// <summary>
	/// Works out the adjusted amount first, then multiplies it by the municipality's MainShare
	/// times 100. An unknown municipality yields zero.
	/// </summary>
	public override decimal CalculateNamedAmount(string municipalityName, decimal amount, bool firstOption, bool secondOption)
	{
		decimal adjustedAmount = this.CalculateAdjustedAmount(amount, firstOption, secondOption);
		MunicipalityData municipality = this.CantonData.FindByName(municipalityName);
		if (municipality == null)
		{
			return 0.0m;
		}

		return adjustedAmount * municipality.TaxRates.MainShare * 100m;
	}

	#endregion

	#region Legal body tax on capital

	/// <summary>
	/// Capital tax. The exemption check uses taxableCapital, or capital when taxableCapital is
	/// zero. Year-banded holding rates and the body type give the base tax. With returnRate, that
	/// tax divided by taxableCapital is returned at once. Otherwise the tax goes through relief,
	/// day proration and scaling to capital, then the minimum, then the optional credit of profit
	/// tax.
	/// </summary>
	public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal specialRateProfit = 0m, decimal rateDeterminingProfit = 0m, decimal taxableCapital = 0m, decimal participationReduction = 0m, decimal reliefShare = 0m, int days = -1, bool returnRate = false)
	{
		if (this.IsWithinSecondLimit(parameters.IdealPurpose, taxableCapital == decimal.Zero ? capital : taxableCapital))
		{
			return 0.0m;
		}

		capital = this.ApplyScaleRounding(capital, EnmScaleType.Capital);
		taxableCapital = this.ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);

		decimal holdingRate;
		decimal holdingRateAboveLimit;
		if (this.TaxYear < 2010)
		{
			holdingRate = 0.0002m;
			holdingRateAboveLimit = 0.0001m;
		}
		else if (this.TaxYear < 2011)
		{
			holdingRate = 0.00019m;
			holdingRateAboveLimit = 0.00009m;
		}
		else
		{
			holdingRate = 0.00017m;
			holdingRateAboveLimit = 0.00008m;
		}

		decimal tax;
		decimal minimumTax;
		switch (bodyType)
		{
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
				tax = taxableCapital * this.CantonParams.CapitalTaxRate;
				minimumTax = 0.0m;
				break;

			case EnmLegalBodyType.HoldingCompany:
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
				// Above 500 million, the excess is taxed at the lower rate. Example from 2011: 600
				// million gives 85'000 + 8'000 = 93'000.
				if (taxableCapital > 500000000m)
				{
					tax = (500000000m * holdingRate + (taxableCapital - 500000000m) * holdingRateAboveLimit) / (taxableCapital + 0.0001m) * (taxableCapital + 0.0001m);
				}
				else
				{
					tax = taxableCapital * holdingRate;
				}

				minimumTax = this.CantonParams.MinTaxHolding;
				break;

			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// Below MinCapitalAssociation these bodies pay no capital tax at all.
				if (taxableCapital >= this.CantonParams.MinCapitalAssociation)
				{
					tax = taxableCapital * this.CantonParams.CapitalTaxRateAssociation;
				}
				else
				{
					tax = 0.0m;
				}

				minimumTax = 0.0m;
				break;

			default:
				tax = 0.0m;
				minimumTax = 0.0m;
				break;
		}

		if (returnRate)
		{
			if (taxableCapital != decimal.Zero)
			{
				tax /= taxableCapital;
			}
			else
			{
				tax = decimal.Zero;
			}

			return tax;
		}

		if (this.BaseRateValue > decimal.Zero)
		{
			// Only the relief share of the tax is reduced by BaseRateValue. Example: tax 1'000,
			// relief share 0.4, BaseRateValue 0.5 gives 600 + 200 = 800.
			tax = tax * (decimal.One - reliefShare) + tax * reliefShare * (decimal.One - this.BaseRateValue);
		}

		// The default of -1 means a full year. Otherwise tax and minimum are both prorated by days
		// over the days of the fiscal year. Example: 73 of 365 days leaves one fifth.
		if (days >= 0)
		{
			tax = tax / (decimal)this.GetDaysInFiscalYear() * (decimal)days;
			minimumTax = minimumTax / (decimal)this.GetDaysInFiscalYear() * (decimal)days;
		}

		// The tax was computed on taxableCapital and is rescaled to capital by their ratio.
		// Example: taxable 800'000, capital 1'000'000, tax 1'600 gives 2'000.
		if (taxableCapital != decimal.Zero)
		{
			tax = tax / taxableCapital * capital;
		}

		// Adds the tax on regular profit to the tax on special-rate profit. The special-rate
		// profit is also its own rate-determining amount, and with the default of zero it adds
		// nothing.
		decimal profitTax = this.CalculateLegalBodyTaxG(parameters, bodyType, profit, capital, rateDeterminingProfit, taxableCapital, participationReduction, reliefShare, false);
		profitTax += this.CalculateLegalBodyTaxG(parameters, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, capital, specialRateProfit, taxableCapital, participationReduction, reliefShare, false);

		// The minimum is applied before the credit, so crediting profit tax can still bring the
		// result below the minimum.
		if (tax < minimumTax)
		{
			tax = minimumTax;
		}

		// When configured, profit tax is deducted from capital tax, and the result is floored at
		// zero.
		if (this.CantonParams.CreditProfitAgainstCapitalTax)
		{
			tax -= profitTax;
			if (tax < decimal.Zero)
			{
				tax = 0.0m;
			}
		}

		return tax;
	}

	/// <summary>
	/// Only capital tax in tax year 2007 uses WealthTaxRateAlt; every other case uses the base
	/// rate.
	/// </summary>
	public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxKind, EnmLegalBodyType bodyType)
	{
		if (this.TaxYear == 2007 && taxKind == EnmTaxKindLegal.Capital)
		{
			return this.CantonParams.WealthTaxRateAlt;
		}

		return base.GetLegalBodyTaxRate(taxKind, bodyType);
	}

	#endregion

	#region Assets

	/// <summary>
	/// Under the reduced tariff, the exemption limit is checked on the unrounded amount. The tax
	/// then comes from the asset bracket scale with factor 1, applied to the rounded amount. The
	/// rate is that tax divided by the rounded amount, rounded to seven decimals.
	/// </summary>
	public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int personCount, decimal amount, int option, bool returnRate = false)
	{
		if (tariff == EnmTariffIncomeAssets.Reduced && amount < this.CantonParams.WealthExemptionLimit)
		{
			return 0.0m;
		}

		amount = this.ApplyScaleRounding(amount, EnmScaleType.Assets);
		if (amount <= decimal.Zero)
		{
			return 0.0m;
		}

		decimal tax = this.ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, this.TaxYear, true).CalculateTax(amount, 1.0m, false);
		if (!returnRate)
		{
			return tax;
		}

		return Math.Round(tax / amount, 7, MidpointRounding.AwayFromZero);
	}

	public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tariff, int personCount, decimal amount, string municipalityName, int option)
	{
		// Multiplies the wealth tax base by WealthTaxRateAlt.
		return this.CalculateTariffWithOption(tariff, personCount, amount, option, false) * this.CantonParams.WealthTaxRateAlt;
	}

	/// <summary>
	/// A single person pays the base tax times their own church multiplier. For two persons the
	/// partner's multiplier is also read and the two are averaged. Example: 0.1 and 0.2 give 0.15.
	/// </summary>
	public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tariff, int personCount, decimal amount, string municipalityName, EnmDenomination denomination, EnmDenomination partnerDenomination, int option, string churchName = null, string partnerChurchName = null)
	{
		decimal rate = this.GetDenominationRate(municipalityName, denomination, churchName);
		if (personCount != 2)
		{
			return this.CalculateTariffWithOption(tariff, personCount, amount, option, false) * rate;
		}

		decimal partnerRate = this.GetDenominationRate(municipalityName, partnerDenomination, partnerChurchName);
		return this.CalculateTariffWithOption(tariff, personCount, amount, option, false) * (rate + partnerRate) / 2.0m;
	}

	#endregion

	#region Pension capital

	/// <summary>
	/// Pension capital tax is computed on the combined total, and amount receives its proportional
	/// share. Under the reduced tariff from 2010, a total at or below the allowance of 5'000
	/// (10'000 from 2023) pays nothing. Otherwise amount loses its share of the allowance. Example:
	/// amount 60'000, total 80'000, allowance 10'000 gives amount 52'500 and total 70'000.
	/// </summary>
	public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int personCount, decimal amount, string payoutParameters, bool returnRate = false)
	{
		decimal total = amount;
		if (this.CantonParams.PensionCumulativeYears > 0)
		{
			// Adds the first earlier payout parsed from payoutParameters to the total.
			total += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, (Level)3, 1);
		}

		if (personCount == 2 && this.CantonParams.PensionCumulativeCouple)
		{
			// For couples, adds the second earlier payout as well.
			total += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, (Level)3, 2);
		}

		int allowance = this.TaxYear >= 2023 ? 10000 : 5000;
		if (tariff == EnmTariffIncomeAssets.Reduced && this.TaxYear >= 2010)
		{
			if (total <= (decimal)allowance)
			{
				return 0.0m;
			}

			amount -= (decimal)allowance / total * amount;
			total -= (decimal)allowance;
			if (total <= decimal.Zero)
			{
				return 0.0m;
			}
		}

		if (amount <= decimal.Zero)
		{
			return 0.0m;
		}

		decimal remaining = total;
		decimal tax = 0.0m;
		// Each bracket's X is the width of a band and Y is the band's rate. Full bands are used up
		// in order. The first band with X at or below zero, or wider than what remains, taxes the
		// rest and ends the loop. Example: bands (20'000, 0.01), (30'000, 0.02), (0, 0.03) and a
		// total of 70'000 give 200 + 600 + 600 = 1'400.
		foreach (ScalePoint point in this.ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.All, this.TaxYear, true).Brackets)
		{
			if (remaining >= point.X && decimal.Zero < point.X)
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
			// Gives the current payout's share. Continuing the example: 1'400 / 70'000 × 52'500 =
			// 1'050.
			return Math.Round(tax / total * amount, 2, MidpointRounding.AwayFromZero);
		}

		return Math.Round(tax / total, 6, MidpointRounding.AwayFromZero);
	}

	public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariff, int personCount, decimal amount, string municipalityName, string payoutParameters)
	{
		return this.CalculateTariffByCode(tariff, personCount, amount, payoutParameters, false);
	}

	/// <summary>
	/// Multiplies the pension capital tax by the income church multiplier that
	/// CalculateKindedAmount returns for the first person's denomination.
	/// </summary>
	public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets tariff, int personCount, decimal amount, string municipalityName, EnmDenomination denomination, EnmDenomination partnerDenomination, string payoutParameters, string churchName = null, string partnerChurchName = null)
	{
		decimal rate = this.CalculateKindedAmount(municipalityName, denomination, churchName, EnmTaxKind.Income);
		return this.CalculateTariffByCode(tariff, personCount, amount, payoutParameters, false) * rate;
	}

	/// <summary>
	/// Source tax on pension capital, with the same reduced-tariff allowance as the regular tariff,
	/// taken from the PensionCapitalSource bracket scale. This lookup passes string.Empty and
	/// IsLegalBody, where the other lookups pass null and true.
	/// </summary>
	public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
	{
		if (amount <= 0.0m)
		{
			return 0.0m;
		}

		decimal taxableAmount = amount;
		if (tariff == EnmTariffIncomeAssets.Reduced && this.TaxYear >= 2010)
		{
			int allowance = this.TaxYear >= 2023 ? 10000 : 5000;
			taxableAmount = amount - (decimal)allowance;
		}

		return this.ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.All, this.TaxYear, this.IsLegalBody).CalculateTax(taxableAmount, 1.0m, false);
	}

	protected override decimal CalculatePensionCapitalFromCantonCh(EnmTariffIncomeAssets tariff, decimal amount)
	{
		// A value from WithholdingCalculator takes precedence. Only without one is the sum of this
		// canton's source tax and the "CH" calculator's source tax for the same year used.
		decimal? result = WithholdingCalculator.Instance.CalculateWithholding(this.TaxYear, this.CantonName, tariff, amount);
		if (!result.HasValue)
		{
			decimal federalTax = this.TaxCalculator.GetCantonData(this.TaxYear, "CH").CalculatePensionCapitalSource(tariff, amount);
			result = this.CalculatePensionCapitalSource(tariff, amount) + federalTax;
		}

		return result.Value;
	}

	#endregion

	#region Tax multipliers

	/// <summary>
	/// Formats the municipal multiplier: the profit rate when alternative is set, otherwise the
	/// income rate. It is multiplied by 100 when RateInPercent is set and written in invariant
	/// culture without trailing zeros. "**" marks provisional rates and wins over "*", which marks
	/// rates valid only to an earlier year. An unknown municipality yields an empty string.
	/// </summary>
	public override string FormatText(string municipalityName, bool alternative = false)
	{
		MunicipalityData municipality = this.CantonData.FindByName(municipalityName);
		if (municipality == null)
		{
			return string.Empty;
		}

		decimal factor = this.CantonParams.RateInPercent ? 100.0m : 1.0m;

		decimal value;
		if (alternative)
		{
			value = municipality.TaxRates.ProfitRate * factor;
		}
		else
		{
			value = municipality.TaxRates.IncomeRate * factor;
		}

		string text = NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));
		if (municipality.TaxRates.IsProvisional)
		{
			text += "**";
		}
		else if (municipality.TaxRates.ToYear < this.TaxYear)
		{
			text += "*";
		}

		return text;
	}

	/// <summary>
	/// Formats the canton's default rate for legal or natural persons the same way. "*" is added
	/// when both validity years lie before the tax year, or when RateValidUntil is set and before
	/// it. Those cases return early, so "**" for a provision rate appears only otherwise.
	/// </summary>
	public override string FormatDefaultText(bool alternative = false)
	{
		decimal value = (alternative ? this.CantonParams.LegalPersonRate : this.CantonParams.NaturalPersonRate) * (this.CantonParams.RateInPercent ? 100.0m : 1.0m);
		string text = NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));

		if (this.CantonParams.ValidToYear < this.TaxYear && this.CantonParams.RateValidUntil < this.TaxYear)
		{
			return text + "*";
		}

		if (this.CantonParams.RateValidUntil > 0 && this.CantonParams.RateValidUntil < this.TaxYear)
		{
			return text + "*";
		}

		if (this.CantonParams.ProvisionRateApplies)
		{
			text += "**";
		}

		return text;
	}

	#endregion

	#region Deductions

	/// <summary>
	/// For insurance premiums the deduction is the adult allowance, doubled for married and
	/// registered partners, plus the under-18 allowance per dependent. Example: 2'000 adult, 700
	/// child, married, two dependents gives 5'400. Every other kind goes to the base.
	/// </summary>
	public override decimal CalculateDeductionAmount(EnmDeductionKind deductionKind, EnmPartnership partnership, int childCount, decimal dependents, decimal income, decimal amount, decimal firstExtra = 0m, decimal secondExtra = 0m)
	{
		if (deductionKind == EnmDeductionKind.InsurancePrimes)
		{
			decimal deduction = this.DeductionData.Insurance.ChildCareAdult;
			if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
			{
				deduction *= 2m;
			}

			if (dependents > decimal.Zero)
			{
				deduction += dependents * this.DeductionData.Insurance.ChildCareUpTo18;
			}

			return deduction;
		}

		return base.CalculateDeductionAmount(deductionKind, partnership, childCount, dependents, income, amount, firstExtra, secondExtra);
	}

	public override DeductionInsurance CalculateInsuranceDeduction(EnmPartnership partnership, EnmWithSecondPillar secondPillar, bool unlimitedInterest, decimal primes3B, decimal healthPremiums, decimal otherPremiums, decimal premiumReduction, decimal savingsInterest, decimal secondAdults, decimal adults, decimal children, decimal youngAdults, decimal otherAdults)
	{
		DeductionInsurance result = new DeductionInsurance();
		// The health part sums per-person allowances by category and subtracts any premium
		// reduction. It is floored at zero, so a large reduction cannot make the deduction
		// negative.
		decimal healthDeduction = adults * this.DeductionData.Insurance.ChildCareAdult;
		healthDeduction += secondAdults * this.DeductionData.Insurance.ChildCareAdult;
		healthDeduction += children * this.DeductionData.Insurance.ChildCareUpTo18;
		healthDeduction += youngAdults * this.DeductionData.Insurance.ChildCareUpTo25;
		healthDeduction += otherAdults * this.DeductionData.Insurance.ChildCareAdult;
		if (premiumReduction > decimal.Zero)
		{
			healthDeduction -= premiumReduction;
		}

		result.PrimesHealthInsurance = Math.Max(decimal.Zero, healthDeduction);

		decimal interestDeduction = this.DeductionData.Insurance.MaxSavingsInterest;
		if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
		{
			interestDeduction *= 2m;
		}

		// With unlimitedInterest the full cap is granted, whatever interest was actually earned;
		// otherwise the cap limits the earned interest.
		if (!unlimitedInterest)
		{
			interestDeduction = Math.Min(interestDeduction, savingsInterest);
		}

		result.InterestsOnSavings = interestDeduction;

		decimal primes3BDeduction = this.DeductionData.Insurance.Max3b;
		if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
		{
			primes3BDeduction *= 2m;
		}

		// The 3b premiums are always capped, at double the maximum for couples.
		primes3BDeduction = Math.Min(primes3BDeduction, primes3B);
		result.Primes3B = primes3BDeduction;
		return result;
	}

	#endregion

	#region Child tax reduction

	/// <summary>
	/// Returns a fixed amount chosen by income band, in three tax-year eras. Marriage, registered
	/// partnership or any child selects the joint bands. Band limits are exclusive: before 2009, a
	/// joint income of exactly 140'000 still gets 20'000.
	/// </summary>
	public override decimal CalculateChildrenDeductionTotal(DateTime date, EnmPartnership partnership, int childCount, decimal amount, IList<Child> children, decimal deduction, decimal income)
	{
		bool isJointTariff = partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership || childCount > 0;

		if (this.TaxYear < 2009)
		{
			if (isJointTariff)
			{
				if (income > 140000m)
				{
					return 0m;
				}

				if (income > 120000m)
				{
					return 20000m;
				}

				if (income > 100000m)
				{
					return 40000m;
				}

				return 60000m;
			}

			if (income > 100000m)
			{
				return 0m;
			}

			if (income > 85000m)
			{
				return 10000m;
			}

			if (income > 70000m)
			{
				return 20000m;
			}

			return 30000m;
		}

		// From 2009 to 2020 the joint bands step by 35'000 and the single bands by 25'000.
		if (this.TaxYear < 2021)
		{
			if (isJointTariff)
			{
				if (income > 230000m)
				{
					return 0m;
				}

				if (income > 195000m)
				{
					return 10000m;
				}

				if (income > 160000m)
				{
					return 30000m;
				}

				if (income > 125000m)
				{
					return 50000m;
				}

				return 70000m;
			}

			if (income > 150000m)
			{
				return 0m;
			}

			if (income > 125000m)
			{
				return 5000m;
			}

			if (income > 100000m)
			{
				return 15000m;
			}

			if (income > 75000m)
			{
				return 25000m;
			}

			return 35000m;
		}

		// From 2021 the bands extend to 300'000 for joint and 200'000 for single filers. Example:
		// a single income of 110'000 gives 35'000.
		if (isJointTariff)
		{
			if (income > 300000m)
			{
				return 0m;
			}

			if (income > 265000m)
			{
				return 5000m;
			}

			if (income > 230000m)
			{
				return 25000m;
			}

			if (income > 195000m)
			{
				return 45000m;
			}

			if (income > 160000m)
			{
				return 65000m;
			}

			if (income > 125000m)
			{
				return 85000m;
			}

			return 105000m;
		}

		if (income > 200000m)
		{
			return 0m;
		}

		if (income > 175000m)
		{
			return 5000m;
		}

		if (income > 150000m)
		{
			return 15000m;
		}

		if (income > 125000m)
		{
			return 25000m;
		}

		if (income > 100000m)
		{
			return 35000m;
		}

		if (income > 75000m)
		{
			return 45000m;
		}

		return 55000m;
	}

	#endregion

	#region Children deduction

	public override ChildrenDeduction CalculateChildrenDeduction(DateTime date, int childCount, decimal amount, IList<Child> children, decimal income)
	{
		// childCount is replaced by the size of the base's child list, so the argument passed in
		// only matters to the base.
		ChildrenDeduction childrenDeduction = base.CalculateChildrenDeduction(date, childCount, amount, children, income);
		childCount = childrenDeduction.DeductionChildList.Count;

		if (childCount <= 0 || this.TaxYear < 2006)
		{
			return childrenDeduction;
		}

		if (!(income > this.DeductionData.Children.IncomeLimit + (decimal)childCount * this.DeductionData.Children.IncomeLimitPerChild))
		{
			return childrenDeduction;
		}

		// Each started 1'000 above the limit costs 100 per child, capped at 1'500. The added 0.1
		// makes an exact multiple start the next step. Example: limit 120'000 and income 123'500
		// give ceil(3.5001) × 100 = 400; exactly 1'000 over gives 200.
		decimal reduction = Math.Ceiling((income - this.DeductionData.Children.IncomeLimit - (decimal)childCount * this.DeductionData.Children.IncomeLimitPerChild + 0.1m) / 1000.0m) * 100.0m;
		if (reduction > 1500.0m)
		{
			reduction = 1500.0m;
		}

		foreach (DeductionChild deductionChild in childrenDeduction.DeductionChildList)
		{
			// The reduction is weighted by each child's DeductionPart, so a half share loses half.
			// The total is then rebuilt from social and care deductions.
			deductionChild.SocialDeduction -= reduction * deductionChild.DeductionPart;
		}

		childrenDeduction.Total = childrenDeduction.DeductionChildList.Sum(child => child.SocialDeduction + child.CareDeduction);
		return childrenDeduction;
	}

	#endregion

	#region Premium reduction

	public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal amount, decimal firstValue, decimal secondValue, decimal income, decimal extra = 0m, int childCount = 0)
	{
		// Unlike the child reduction, single parents count as joint here, and children are judged
		// by childCount.
		bool isJointTariff = partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership || partnership == EnmPartnership.SingleParent;
		decimal baseAmount;
		decimal incomeLimit;
		decimal step;

		if (this.TaxYear < 2009)
		{
			if (childCount > 0)
			{
				if (isJointTariff)
				{
					baseAmount = 9900.0m;
					incomeLimit = 25000.0m;
					step = 375.0m;
				}
				else
				{
					baseAmount = 7700.0m;
					incomeLimit = 20600.0m;
					step = 280.0m;
				}
			}
			else if (isJointTariff)
			{
				baseAmount = 4400.0m;
				incomeLimit = 20600.0m;
				step = 185.0m;
			}
			else
			{
				baseAmount = 2200.0m;
				incomeLimit = 10300.0m;
				step = 185.0m;
			}
		}
		else if (this.TaxYear < 2021)
		{
			if (childCount > 0)
			{
				if (isJointTariff)
				{
					baseAmount = 11000.0m;
					incomeLimit = 30000.0m;
					step = 400.0m;
				}
				else
				{
					baseAmount = 9000.0m;
					incomeLimit = 24000.0m;
					step = 300.0m;
				}
			}
			else if (isJointTariff)
			{
				baseAmount = 5000.0m;
				incomeLimit = 24000.0m;
				step = 200.0m;
			}
			else
			{
				baseAmount = 2500.0m;
				incomeLimit = 12000.0m;
				step = 200.0m;
			}
		}
		else if (this.TaxYear < 2023)
		{
			if (childCount > 0)
			{
				if (isJointTariff)
				{
					baseAmount = 11000.0m;
					incomeLimit = 30000.0m;
					step = 400.0m;
				}
				else
				{
					baseAmount = 9000.0m;
					incomeLimit = 24000.0m;
					step = 300.0m;
				}
			}
			else if (isJointTariff)
			{
				baseAmount = 5000.0m;
				incomeLimit = 24000.0m;
				step = 200.0m;
			}
			else
			{
				baseAmount = 4000.0m;
				incomeLimit = 20000.0m;
				step = 200.0m;
			}
		}
		else if (childCount > 0)
		{
			if (isJointTariff)
			{
				baseAmount = 11100.0m;
				incomeLimit = 30300.0m;
				step = 400.0m;
			}
			else
			{
				baseAmount = 9100.0m;
				incomeLimit = 24300.0m;
				step = 300.0m;
			}
		}
		else if (isJointTariff)
		{
			baseAmount = 5100.0m;
			incomeLimit = 24300.0m;
			step = 200.0m;
		}
		else
		{
			baseAmount = 4100.0m;
			incomeLimit = 20300.0m;
			step = 200.0m;
		}

		// The base amount falls by one step for each started 1'000 above the limit, including the
		// first, and never goes below zero. Example from 2023, single without children: income
		// 23'000 is 2'700 over, so three steps of 200 leave 3'500.
		decimal result = baseAmount;
		if (income > incomeLimit)
		{
			result = Math.Max(result - (Math.Floor((income - incomeLimit) / 1000.0m) + decimal.One) * step, decimal.Zero);
		}

		return result;
	}

	#endregion

	#region Inheritance and gift tax

	/// <summary>
	/// The rate is a percentage picked by relationship and era. The factor sums the municipal
	/// EstateTax multiplier and a cantonal multiplier, each only when that payee flag is set and
	/// the kind includes gift or heritage. Without any factor the result is zero. Example from
	/// 2009: sibling 5.25 % on 100'000 with the canton only gives 5'250.
	/// </summary>
	public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string municipalityName, decimal amount, EnmDegreeOfRelationship relationship, decimal extra = 0m)
	{
		decimal rate;
		decimal factor = 0.0m;
		bool isGiftOrHeritage = taxKind.HasFlag(EnmTaxKind.Gift) || taxKind.HasFlag(EnmTaxKind.Heritage);

		if (this.TaxYear < 2008)
		{
			switch (relationship)
			{
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship.RegisteredPartner:
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship.GreatGrandchild:
				case EnmDegreeOfRelationship.Parent:
				case EnmDegreeOfRelationship.Grandparent:
				case EnmDegreeOfRelationship.GreatGrandparent:
					rate = 0.0m;
					break;

				case EnmDegreeOfRelationship.Sibling:
				case EnmDegreeOfRelationship.HalfSibling:
					rate = 4.0m;
					break;

				case EnmDegreeOfRelationship.Nephew:
				case EnmDegreeOfRelationship.Uncle:
				case EnmDegreeOfRelationship.Stepchild:
				case EnmDegreeOfRelationship.StepGrandchild:
				case EnmDegreeOfRelationship.FosterChild:
					rate = 6.0m;
					break;

				case EnmDegreeOfRelationship.Grandnephew:
					rate = 7.5m;
					break;

				case EnmDegreeOfRelationship.GreatGrandnephew:
				case EnmDegreeOfRelationship.Cousin:
				case EnmDegreeOfRelationship.GrandUncle:
					rate = 9.0m;
					break;

				case EnmDegreeOfRelationship.SmallCousin:
					rate = 12.0m;
					break;

				// These relationships get 15 % only before 2008; from 2008 they have no case of
				// their own and take the default of 22 %.
				case EnmDegreeOfRelationship.Relationship14:
				case EnmDegreeOfRelationship.Relationship15:
				case EnmDegreeOfRelationship.Relationship16:
				case EnmDegreeOfRelationship.Relationship17:
				case EnmDegreeOfRelationship.Relationship18:
				case EnmDegreeOfRelationship.Relationship26:
				case EnmDegreeOfRelationship.Relationship27:
				case EnmDegreeOfRelationship.Relationship28:
				case EnmDegreeOfRelationship.Relationship35:
				case EnmDegreeOfRelationship.Relationship36:
				case EnmDegreeOfRelationship.Relationship37:
				case EnmDegreeOfRelationship.Relationship38:
				case EnmDegreeOfRelationship.SecondCousin:
				case EnmDegreeOfRelationship.Relationship44:
				case EnmDegreeOfRelationship.Relationship45:
				case EnmDegreeOfRelationship.Relationship46:
				case EnmDegreeOfRelationship.Relationship47:
				case EnmDegreeOfRelationship.Relationship48:
					rate = 15.0m;
					break;

				case EnmDegreeOfRelationship.LifePartner:
				case EnmDegreeOfRelationship.Employee:
					rate = 6.0m;
					break;

				default:
					rate = 20.0m;
					break;
			}

			// The municipal multiplier is added to the factor; the cantonal one below adds 1.5 in
			// this era.
			if (taxPayee.HasFlag(EnmTaxPayee.Municipality) && isGiftOrHeritage)
			{
				MunicipalityData municipality = this.CantonData.FindByName(municipalityName);
				factor += municipality.TaxRates.EstateTax;
			}

			if (taxPayee.HasFlag(EnmTaxPayee.Canton) && isGiftOrHeritage)
			{
				factor += 1.5m;
			}

			return amount * rate / 100m * factor;
		}

		switch (relationship)
		{
			case EnmDegreeOfRelationship.Spouse:
			case EnmDegreeOfRelationship.RegisteredPartner:
			case EnmDegreeOfRelationship.Child:
			case EnmDegreeOfRelationship.Grandchild:
			case EnmDegreeOfRelationship.GreatGrandchild:
			case EnmDegreeOfRelationship.Parent:
			case EnmDegreeOfRelationship.Grandparent:
			case EnmDegreeOfRelationship.GreatGrandparent:
				rate = 0.0m;
				break;

			case EnmDegreeOfRelationship.Sibling:
			case EnmDegreeOfRelationship.HalfSibling:
				rate = 5.25m;
				break;

			case EnmDegreeOfRelationship.Nephew:
			case EnmDegreeOfRelationship.Uncle:
				rate = 8.25m;
				break;

			case EnmDegreeOfRelationship.Stepchild:
			case EnmDegreeOfRelationship.StepGrandchild:
			case EnmDegreeOfRelationship.FosterChild:
				rate = 7.75m;
				break;

			case EnmDegreeOfRelationship.Grandnephew:
				rate = 10.5m;
				break;

			case EnmDegreeOfRelationship.GreatGrandnephew:
			case EnmDegreeOfRelationship.Cousin:
			case EnmDegreeOfRelationship.GrandUncle:
				rate = 12.75m;
				break;

			case EnmDegreeOfRelationship.SmallCousin:
				rate = 17.25m;
				break;

			case EnmDegreeOfRelationship.LifePartner:
			case EnmDegreeOfRelationship.Employee:
				rate = 8.25m;
				break;

			default:
				rate = 22.0m;
				break;
		}

		if (taxPayee.HasFlag(EnmTaxPayee.Municipality) && isGiftOrHeritage)
		{
			MunicipalityData municipality = this.CantonData.FindByName(municipalityName);
			// In tax year 2008 only 70 % of the municipal multiplier counts.
			factor += municipality.TaxRates.EstateTax * (this.TaxYear == 2008 ? 0.7m : 1.0m);
		}

		if (taxPayee.HasFlag(EnmTaxPayee.Canton) && isGiftOrHeritage)
		{
			factor += 1.0m;
		}

		return amount * rate / 100m * factor;
	}

	#endregion

	#region Helper

	/// <summary>
	/// Picks the church period for the tax year and legal status; no period gives zero. A single
	/// entry is used directly when no church name is given; otherwise the entry is searched by
	/// church and municipality name. The result is the entry's wealth multiplier.
	/// </summary>
	private decimal GetDenominationRate(string municipalityName, EnmDenomination denomination, string churchName)
	{
		ReligiousPeriod period = this.CantonData.FindByName(municipalityName).ChurchFor(denomination).FindPeriod(this.TaxYear, this.IsLegalBody);
		if (period == null)
		{
			return 0.0m;
		}

		ChurchEntry entry;
		if (period.Entries.Count() == 1 && string.IsNullOrEmpty(churchName))
		{
			entry = period.Entries.First();
		}
		else
		{
			entry = period.Entries.FindEntry(churchName, municipalityName);
		}

		return entry.Wealth;
	}

	#endregion
}
