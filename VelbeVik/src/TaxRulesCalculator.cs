/*
 * Computes canton tax amounts for the canton whose code the constructor passes to the base class.
 * It covers income and assets tariffs, pension capital, profit and capital tax of legal bodies,
 * partnership amounts and gift or inheritance tax. Most methods first round the base with
 * ApplyScaleRounding and return zero for a non-positive base. They then return either a rounded
 * amount or, when anteilig, Satz or steuerpflichtig is set, the tax divided by the base as a rate.
 * CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG to get the profit tax it needs for minimum
 * tax and crediting. CalculateTariffByCode builds on CalculateAdditionalIncomeC. All methods read
 * TaxYear, CantonParams and ScaleData from the base class.
 */
using System;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Models;

class TaxRulesCalculator : CantonTaxBase
{
	/// <summary>
	/// Passes the fixed canton code "ZG" with the year, XML root, abgeschlossen flag and calculator
	/// straight to the base constructor.
	/// </summary>
	public
	TaxRulesCalculator
	      (int year, XElement root, bool abgeschlossen,
	       TaxCalculator calculator)
	    : base ("ZG", year, root, abgeschlossen,
	            calculator)
	{ }

	public override decimal CalculateAdditionalIncomeC
	      (TaxesIncomeAdditionalParams add,
	       EnmTariffIncomeAssets eta,
	       int art, decimal Zwischen, int bj,
	       int bj_Periode, bool anteilig)
	{
		// Rounding comes before the zero check, so an amount that rounds to zero returns 0, and
		// the later division by Zwischen in the proportional branch never sees zero.
		Zwischen = ApplyScaleRounding (Zwischen, EnmScaleType.Income);
		if (Zwischen <= 0) { return 0.0m; }

		BracketScale dkvst;
		// The Reduced tariff takes the married income scale and every other tariff takes the
		// unmarried one; add, art, bj and bj_Periode are not read.
		if (eta == EnmTariffIncomeAssets.Reduced)
		{
			dkvst = ScaleData.FindBracketScale
			                  (EnmScaleType.Income, String.Empty,
			                   EnmScaleMaritalStatus.Married,
			                   TaxYear, true);
		}
		else
		{
			dkvst = ScaleData.FindBracketScale
			                  (EnmScaleType.Income, String.Empty,
			                   EnmScaleMaritalStatus.Unmarried,
			                   TaxYear, true);
		}

		decimal rueck = dkvst.CalculateTax (Zwischen, 1.0m, false);

		// The full amount is rounded to one decimal, and the proportional result is a rate to six
		// decimals, e.g. a tax of 1234.56 on 20000 gives 0.061728.
		if (!anteilig)
		{
			return Math.Round
			             (rueck, 1, MidpointRounding.AwayFromZero);
		}

		return Math.Round
		             (rueck / Zwischen, 6, MidpointRounding.AwayFromZero);
	}


	public override decimal CalculateLegalBodyTaxG
	      (TaxesLegalBodiesParams pi, EnmLegalBodyType kt,
	       decimal ab, decimal aa,
	       decimal vt, decimal sz, decimal zh, decimal pf,
	       bool anteilig)
	{
		decimal quE;

		// Bodies within the ideal-purpose limit pay nothing; the check runs on vt before it is
		// rounded.
		if (IsWithinLimit (pi.IdealPurpose, vt)) { return 0.0m; }

		ab = ApplyScaleRounding (ab, EnmScaleType.Profit);
		vt = ApplyScaleRounding (vt, EnmScaleType.Profit);

		// Both values must be positive, which also keeps ab nonzero for the division in the
		// anteilig branch.
		if (ab <= 0 || vt <= 0) { return 0.0m; }

		switch (kt)
		{
			// The lambda captures ab and vt after rounding, so CalculateWithPeriodFactor sees the
			// same rounded values.
			case EnmLegalBodyType
			     .LegalBodyAtSpecialRate:
				quE = CalculateWithPeriodFactor
				      (ab, () => CalculateProfitTax (ab, vt));
				break;
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
			case EnmLegalBodyType.HoldingRegular:
				quE = CalculateProfitTax (ab, vt);
				break;
			case EnmLegalBodyType.DomiciliaryCompany:
			case EnmLegalBodyType.ManagementCompany:
				// A flat high rate on all of ab, with no limit step.
				quE = ab * CantonParams.ProfitTaxRateHigh;
				break;
			case EnmLegalBodyType.HoldingCompany:
				quE = 0.0m;
				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// The whole of ab is taxed at the association rate once vt reaches the minimum,
				// not just the part above it; below the minimum the tax is zero.
				if (vt >= CantonParams.MinProfitAssociation)
				{
					quE = ab * CantonParams.ProfitTaxRateAssociation;
				}
				else
				{
					quE = 0.0m;
				}

				break;
			default:
				quE = 0.0m;
				break;
		}

		// When anteilig is set, the method returns tax per unit of ab. Otherwise every type except
		// the special rate keeps the share 1 - zh, e.g. zh 0.3 keeps 70%.
		if (anteilig)
		{
			//Aufteilung wird gewünscht
			quE /= ab;
		}
		else if (kt != EnmLegalBodyType.LegalBodyAtSpecialRate)
		{
			quE *= 1m - zh;
		}

		return quE;
	}

	/// <summary>
	/// Two-tier profit tax: aa (callers pass vt here) sets the effective rate, and that rate is
	/// applied to ab. Example with limit 100000, rates 0.05/0.08, aa 150000 and ab 120000: (5000 +
	/// 4000) / 150000 = 0.06, times 120000 = 7200.
	/// </summary>
	private decimal CalculateProfitTax
	      (decimal ab, decimal aa)
	{
		decimal quE;
		if (aa <= CantonParams.ProfitTaxLimit)
		{
			quE = ab * CantonParams.ProfitTaxRate;
		}
		else
		{
			quE = (decimal) CantonParams.ProfitTaxLimit * CantonParams.ProfitTaxRate +
			      (aa - (decimal) CantonParams.ProfitTaxLimit) * CantonParams.ProfitTaxRateHigh;
			quE = quE / aa * ab;
		}

		return quE;

	}


	/// <summary>
	/// Derives a rate from bj spread over periods and worked months, bounded to [0.1, theta], where
	/// theta falls as anz grows. It returns the rate when Satz is set and rate times bj otherwise;
	/// vorausjahr1 and bjEnde are not read.
	/// </summary>
	public override decimal CalculateScaledAmountWithFlag
	      (decimal bj, int anz, int bjBeginn = 0,
	       bool vorausjahr1 = false,
	       int bjEnde = 0,
	       decimal workMonth = 1m,
	       decimal workMonthA = 1m, bool Satz = false)
	{
		if (bj <= 0) { return 0.0m; }

		decimal kt;
		// When the summed months are not positive, kt is set to 1.0 instead of dividing, and the
		// theta cap below then applies.
		if (workMonth + workMonthA <= 0.0m)
		{
			kt = 1.0m;
		}
		else if (anz < 5)
		{
			// Below five periods the divisor counts months (anz*12 + bjBeginn + 1) and the result
			// is scaled to twelve. Example: bj 2, anz 2, bjBeginn 3 gives 2/28*12 ≈ 0.857, then
			// divided by 2 months ≈ 0.429.
			kt = bj / (decimal) (anz * 12 + bjBeginn
			                    + 1) * 12;
			kt /= workMonth + workMonthA;
		}
		else
		{
			kt = bj / (decimal) (anz + 1);
			kt /= workMonth + workMonthA;
		}

		// The floor is applied before the cap, and theta is never below 0.25, so kt always ends
		// between 0.1 and theta.
		if (kt < 0.1m) { kt = 0.1m; }

		decimal theta = 0.6m;

		// theta is 0.6 below 12 periods, falls by 0.025 per period from 12 on (anz 20 gives 0.375)
		// and is 0.25 from 25 on.
		if (anz >= 25)
		{
			theta = 0.25m;
		}
		else if (anz >= 12)
		{
			theta -=
			      (decimal) (anz - 11) *
			      0.025m;
		}

		if (kt > theta) { kt = theta; }

		if (!Satz) { return kt * bj; }

		return kt;
	}


	public override decimal CalculateLegalBodyTaxH
	      (TaxesLegalBodiesParams add, EnmLegalBodyType art,
	       decimal ab, decimal az, decimal wpers = 0m,
	       decimal vermög = 0m,
	       decimal finanz = 0m, decimal pfibetr = 0m,
	       decimal staat = 0m, int ausschj = -1,
	       bool steuerpflichtig = false)
	{
		// The limit is checked against finanz, or against az when finanz is zero, before either is
		// rounded.
		if (IsWithinSecondLimit (add.IdealPurpose, finanz == 0m ? az : finanz))
		{
			return 0.0m;
		}

		az = ApplyScaleRounding (az, EnmScaleType.Capital);

		finanz = ApplyScaleRounding (finanz, EnmScaleType.Capital);

		decimal betrag1;


		decimal betrag2;
		decimal betrag3;

		// betrag1 is the capital tax on finanz and betrag3 the minimum tax, which is zero for
		// ideal-purpose bodies.
		switch (art)
		{
			case EnmLegalBodyType.CorporateEntity:
			case EnmLegalBodyType.Cooperative:
			case EnmLegalBodyType.InvestmentCompany:
				betrag1 = finanz * CantonParams.CapitalTaxRate;
				betrag3 = add.IdealPurpose ?
				          0m :
				          (decimal) CantonParams.MinTaxCompany;
				break;
			case EnmLegalBodyType.HoldingCompany:
				betrag1 = finanz * CantonParams.CapitalTaxRateHolding;

				betrag3 = add.IdealPurpose ?
				          0m :
				          (decimal) CantonParams.MinTaxHolding;

				break;
			case EnmLegalBodyType.ManagementCompany:
				betrag1 = finanz * CantonParams.CapitalTaxRateMixed;

				betrag3 = add.IdealPurpose ?
				          0m :
				          (decimal) CantonParams.MinTaxHolding;

				break;
			case EnmLegalBodyType.DomiciliaryCompany:
				betrag1 = finanz * CantonParams.CapitalTaxRateDomicile;

				betrag3 = add.IdealPurpose ?
				          0m :
				          (decimal) CantonParams.MinTaxHolding;

				break;
			case EnmLegalBodyType.Association:
			case EnmLegalBodyType.Foundation:
			case EnmLegalBodyType.OtherLegalBody:
			case EnmLegalBodyType.CollectiveCapitalInvestments:
				// Unlike the profit branch, only the capital above MinCapitalAssociation is taxed;
				// among these types only Foundation carries a minimum tax.
				if (finanz >= CantonParams.MinCapitalAssociation)
				{
					betrag1 = (finanz - (decimal) CantonParams.MinCapitalAssociation) *
					          CantonParams.CapitalTaxRateAssociation;
				}
				else
				{
					betrag1 = 0.0m;
				}

				betrag3 = add.IdealPurpose ?
				          0m :
				          art == EnmLegalBodyType.Foundation ?
				          CantonParams.MinTaxCompany :
				          0.0m;

				break;
			case EnmLegalBodyType.HoldingRegular:
				betrag1 = 0.0m;
				betrag3 = 0.0m;
				break;
			default:
				betrag1 = 0.0m;
				betrag3 = 0.0m;
				break;
		}


		// Returns the rate of betrag1 on finanz before any base-rate, day or minimum adjustment; a
		// zero finanz yields 0.
		if (steuerpflichtig)
		{
			//Aufteilung wird gewünscht

			if (finanz != 0.0m) { betrag1 /= finanz; }
			else { betrag1 = 0.0m; }

			return betrag1;
		}


		// The staat share of the tax is reduced by BaseRateValue, e.g. 1000 with staat 0.4 and
		// BaseRateValue 0.25 gives 600 + 300 = 900.
		if (BaseRateValue > 0m)
		{
			betrag1 = betrag1 * (1m - staat) +
			          betrag1 * staat *
			          (1m - BaseRateValue);
		}

		// A non-negative ausschj prorates both capital and minimum tax by days over
		// GetDaysInFiscalYear.
		if (ausschj >= 0)
		{
			betrag1 = betrag1 / GetDaysInFiscalYear () *
			          ausschj;
			betrag3 = betrag3 / GetDaysInFiscalYear () *
			          ausschj;
		}

		// Positionally, vermög fills vt and pfibetr fills zh, so with vermög at its default of 0
		// the first call returns 0. The second call taxes wpers at the special rate.
		betrag2 = CalculateLegalBodyTaxG
		(add, art, ab, az, vermög, finanz, pfibetr, staat, false);
		betrag2 += CalculateLegalBodyTaxG
		(add, EnmLegalBodyType.LegalBodyAtSpecialRate,
		 wpers,
		 az, wpers, finanz, pfibetr, staat, false);


		// Rescales the capital tax from the finanz base to the az base; a zero finanz leaves it as
		// is.
		if (finanz != 0m)
		{
			betrag1 = betrag1 / finanz * az;
		}

		// If capital plus profit tax stays under the minimum, the shortfall is returned so that
		// the total reaches it, e.g. 300 + 200 against 1000 returns 800.
		if (betrag1 + betrag2 < betrag3)
		{
			return betrag3 - betrag2;
		}

		// When crediting is enabled, the profit tax is subtracted from the capital tax, and the
		// result is floored at zero.
		if (CantonParams.CreditProfitAgainstCapitalTax)
		{
			betrag1 -= betrag2;
			if (betrag1 < 0m) { betrag1 = 0.0m; }
		}

		return betrag1;
	}

	public override decimal CalculateTariffWithOption
	      (EnmTariffIncomeAssets etav, int zeil, decimal betr,
	       int bjampe, bool anteilig = false)
	{
		betr = ApplyScaleRounding (betr, EnmScaleType.Assets);
		if (betr <= 0m) { return 0.0m; }

		BracketScale dkvst = ScaleData.FindBracketScale
		                     (EnmScaleType.Assets,
		                      string.Empty,
		                      EnmScaleMaritalStatus.All,
		                      TaxYear, true);
		decimal rest = betr;

		decimal kt = 0.0m;
		// Each ScalePoint is a bracket of width X at rate Y. Full brackets are used up while rest
		// covers them; the remainder, or all of rest at a point with X ≤ 0, takes that rate.
		// Example: (100000, 0.001), (200000, 0.002) on 250000 gives 100 + 300 = 400, or 0.0016 as
		// a rate.
		foreach (ScalePoint dquv in dkvst.Brackets)
		{
			if (rest >= dquv.X && 0m < dquv.X)
			{
				kt += dquv.X * dquv.Y;
				rest -= dquv.X;
				continue;
			}

			kt += rest * dquv.Y;
			break;
		}

		if (!anteilig)
		{
			return Math.Round
			             (kt, 1, MidpointRounding.AwayFromZero);
		}

		return Math.Round
		             (kt / betr, 7,
		              MidpointRounding.AwayFromZero);
	}

	public override decimal
	      CalculateTariffByCode
	            (EnmTariffIncomeAssets tariftp, int arb, decimal netto,
	             string steuca, bool anteilig = false)
	{
		decimal rueck;

		if (netto <= 0m) { return 0.0m; }

		decimal kt = netto;
		// The taxed base kt adds values that ParseAuszahlungsParam reads from steuca to netto, the
		// second one only for arb 2 when couples are cumulated.
		if (CantonParams.PensionCumulativeYears > 0)
		{
			kt += ParseAuszahlungsParam (steuca,
			                             (Level) 3, 1);
		}

		if (arb == 2)
		{
			if (CantonParams.PensionCumulativeCouple)
			{
				kt += ParseAuszahlungsParam
				      (steuca,
				       (Level) 3, 2);
			}
		}

		decimal fz, quE;

		// The threshold fz is chosen by TaxYear range.
		int ob = TaxYear;

		if (ob < 2010)
		{
			fz = 200000m;
		}
		else if (ob < 2012)
		{
			fz = 216000m;
		}
		else if (ob < 2023)
		{
			fz = 218200m;
		}
		else if (ob < 2024)
		{
			fz = 223200m;
		}
		else if (ob < 2025)
		{
			fz = 227400m;
		}
		else
		{
			fz = 230400m;
		}

		rueck = CalculateAdditionalIncomeC
		(null, tariftp, arb, kt, 0, 0, false);


		// Up to fz the tax is 30% of the income tax on kt. Above fz, 30% of the tax on fz plus 40%
		// of the excess tax, each rounded to whole units. Example: 10000 total and 8000 on fz
		// gives 2400 + 800 = 3200.
		if (kt <= fz)
		{
			quE = rueck * 0.3m;
		}
		else
		{
			decimal jf =
			      CalculateAdditionalIncomeC
			      (null, tariftp, arb, fz, 0, 0, false);

			quE = Math.Round
			      (jf * 0.3m, 0,
			       MidpointRounding.AwayFromZero) +
			      Math.Round
			      ((rueck - jf) * 0.4m, 0,
			       MidpointRounding.AwayFromZero);
		}

		// Turns the tax into a rate on kt, floored at MinPensionRate, and applies it only to
		// netto. Example: 3200 / 250000 = 0.0128, so netto 200000 gives 2560.
		quE /= kt;
		if (quE < CantonParams.MinPensionRate)
		{
			quE = CantonParams.MinPensionRate;
		}

		if (anteilig == false)
		{
			return Math.Round
			             (netto * quE, 2,
			              MidpointRounding.AwayFromZero);
		}

		return Math.Round
		             (quE, 6,
		              MidpointRounding.AwayFromZero);
	}

	public override decimal CalculatePensionCapitalSource
	      (EnmTariffIncomeAssets etav, decimal betr)
	{
		// A flat rate with no rounding; etav is not read.
		return betr * CantonParams.PensionSourceRate;
	}

	public override decimal CalculatePeriodAmount
	      (string kode, decimal ab, int anz,
	       int bj = 0, bool vorausjahr1 = false, int bjBeginn = 0,
	       decimal workMonth = 1m,
	       decimal staat = 1m)
	{
		// Arguments go in by position: bj fills bjBeginn, bjBeginn fills bjEnde and staat fills
		// workMonthA. With defaults, the month divisor is therefore workMonth + 1.
		return CalculateScaledAmountWithFlag
		(ab, anz, bj, vorausjahr1, bjBeginn, workMonth, staat, false);
	}

	public override decimal CalculateScaledAmount
	      (decimal beufrVermSummG, int anz, int bj = 0,
	       bool vorausjahr1 = false,
	       int bjBeginn = 0,
	       decimal workMonth = 1m,
	       decimal workMonthA = 1m)
	{
		return 0.0m;
	}

	public override TaxCoefficientsRealestateGain BuildRealestateGainCoefficients
	      (string OK_LK,
	       EnmDenomination? denomination = null,
	       string
	             vorsif = "")
	{
		TaxCoefficientsRealestateGain
		      cmuta = base.BuildRealestateGainCoefficients (OK_LK, denomination,
		                                                    vorsif);
		// Keeps the base coefficients but zeroes the canton factor, so only the municipality share
		// counts.
		cmuta.Canton.Factor = 0m;
		cmuta.Municipality.Factor = 1m;
		return cmuta;
	}

	public override string FormatText
	      (
	      string OK_LK, bool schiffednegativplus = false)
	{
		// Builds the label from the canton data entry found by the name OK_LK and from TaxYear;
		// schiffednegativplus is not read.
		return FormatCoefficientLabel
		(CantonData.FindByName
		          (OK_LK),
		 TaxYear);
	}

	public override decimal CalculatePartnershipAmount
	      (EnmPartnership fa, decimal WP1, decimal WP2,
	       decimal WP3, decimal WP4, decimal WP42 = 0m, int ep = 0)
	{
		decimal GSchu, Freibe, BetragKlein, BetragGross, Grenze;

		// A zero ep returns nothing; otherwise the TaxYear range picks the thresholds and amounts
		// below.
		if (ep == 0) { return 0.0m; }

		if (TaxYear < 2006)
		{
			GSchu = 30000.0m;
			Freibe = 50000.0m;
			BetragKlein = 1500.0m;
			BetragGross = 3000.0m;
			Grenze = 250000.0m;
		}
		else if (TaxYear < 2009)
		{
			GSchu = 31000.0m;
			BetragKlein = 1600.0m;
			BetragGross = 3100.0m;
			Grenze = 259000.0m;
			Freibe = 52000.0m;
		}
		else if (TaxYear <= 2022)
		{
			GSchu = 33000.0m;
			BetragKlein = 1600.0m;
			BetragGross = 3300.0m;
			Grenze = 273000.0m;
			Freibe = 55000.0m;
		}
		else if (TaxYear <= 2023)
		{
			GSchu = 33400.0m;
			BetragKlein = 1700.0m;
			BetragGross = 3400.0m;
			Grenze = 279000.0m;
			Freibe = 55700.0m;
		}
		else if (TaxYear <= 2024)
		{
			GSchu = 34000.0m;
			BetragKlein = 1700.0m;
			BetragGross = 3400.0m;
			Grenze = 283000.0m;
			Freibe = 56700.0m;
		}
		else if (TaxYear <= 2025)
		{
			GSchu = 34400.0m;
			BetragKlein = 1700.0m;
			BetragGross = 3400.0m;
			Grenze = 287000.0m;
			Freibe = 57400.0m;
		}
		else
		{
			GSchu = 60000.0m;
			BetragKlein = 0.0m;
			BetragGross = 6000.0m;
			Grenze = 400000.0m;
			Freibe = 120000.0m;
		}

		// The amount applies only while WP42 plus the assets deduction for fa and WP1 stays within
		// Grenze.
		if (WP42 + CalculateDeductionAmount
		          (EnmDeductionKind.Assets, fa, 0, WP1, 0m, 0m, 0m, 0m) <= Grenze)
		{
			// Through 2025 there are two steps, e.g. in 2024 a WP3 of 40000 is above 34000 and
			// within 56700, which gives 1700. Later years have one amount, whose limit is Freibe
			// for single, married or WP1 > 0 and GSchu otherwise.
			if (TaxYear <= 2025)
			{
				if (WP3 <= GSchu) { return BetragGross; }

				if (WP3 <= Freibe) { return BetragKlein; }
			}
			else
			{
				if (
				      fa == EnmPartnership.Single ||
				      fa == EnmPartnership.Married ||
				      WP1 > 0m)
				{
					if (WP3 <= Freibe) { return BetragGross; }
				}
				else
				{
					if (WP3 <= GSchu) { return BetragGross; }
				}
			}
		}

		return 0.0m;
	}

	public override decimal CalculateRelationshipDeduction
	      (EnmDegreeOfRelationship vernis, bool hoeh = false)
	{
		// Returns a negative deduction: 10000 for foster child, employee or godchild, and 5000 for
		// any other relationship; hoeh is not read.
		return vernis == EnmDegreeOfRelationship.FosterChild
		       || vernis == EnmDegreeOfRelationship.Employee
		       || vernis == EnmDegreeOfRelationship.Godchild ?
		       -10000.0m :
		       -5000.0m;
	}

	public override
	      decimal
	      CalculatePayeeTax
	            (EnmTaxKind art, EnmTaxPayee empf, string steuc,
	             decimal netto,
	             EnmDegreeOfRelationship verw,
	             decimal kftueberj = 0m)
	{
		decimal steuer = 0.0m;

		// Tax arises only when the payee includes the canton and the kind includes gift or
		// heritage; otherwise steuer stays 0.
		if (((System.Enum)empf).HasFlag (EnmTaxPayee.Canton) &&
		    (((System.Enum)art).HasFlag (EnmTaxKind.Gift) ||
		     ((System.Enum)art).HasFlag (EnmTaxKind.Heritage)))
		{
			decimal tarif;
			decimal ket = 0.0m;
			decimal raus = netto;

			// Walks the inheritance brackets the same way as the assets tariff, giving the
			// full-scale tax ket.
			foreach (ScalePoint dq in ScaleData.FindBracketScale
			                            (EnmScaleType
			                                  .Inheritance,
			                             string.Empty,
			                             EnmScaleMaritalStatus.All,
			                             TaxYear, IsLegalBody).Brackets)
			{
				if (raus >= dq.X && dq.X > 0.0m)
				{
					ket += dq.X * dq.Y;
					raus -= dq.X;
					continue;
				}

				ket += raus * dq.Y;

				break;
			}

			// tarif is the share of ket charged for the relationship, from 0 to 1. Relationships
			// not listed in either switch pay the full tax.
			switch (verw)
			{
				case EnmDegreeOfRelationship.Spouse:
				case EnmDegreeOfRelationship
				      .RegisteredPartner:
				case EnmDegreeOfRelationship.LifePartner:
				case EnmDegreeOfRelationship.Child:
				case EnmDegreeOfRelationship.Grandchild:
				case EnmDegreeOfRelationship
				      .GreatGrandchild:
					tarif = 0.0m;
					break;
				case EnmDegreeOfRelationship.ParentInLaw:
				case EnmDegreeOfRelationship.ChildInLaw:
					tarif = 0.2m;
					break;
				case EnmDegreeOfRelationship.SiblingInLaw:
				case (EnmDegreeOfRelationship) 5:
				case (EnmDegreeOfRelationship) 6:
				case (EnmDegreeOfRelationship) 7:
				case (EnmDegreeOfRelationship) 10:
					tarif = 1.0m;
					break;
				default:
					switch (verw)
					{
						case EnmDegreeOfRelationship.Parent:
						case EnmDegreeOfRelationship.Stepchild:
						case EnmDegreeOfRelationship.Stepparent:
							tarif = 0.0m;
							break;
						case EnmDegreeOfRelationship.Sibling:
						case EnmDegreeOfRelationship
						      .Stepsibling:
						case EnmDegreeOfRelationship
						      .HalfSibling:
							tarif = 0.4m;
							break;
						case EnmDegreeOfRelationship.Nephew:
						case EnmDegreeOfRelationship
						      .StepNephew:
						case EnmDegreeOfRelationship
						      .StepGrandchild:
						case EnmDegreeOfRelationship
						      .Grandparent:
						case EnmDegreeOfRelationship.Uncle:
							tarif = 0.6m;
							break;
						case EnmDegreeOfRelationship
						      .Grandnephew:
						case EnmDegreeOfRelationship
						      .Cousin:
							tarif = 0.8m;
							break;
						case EnmDegreeOfRelationship
						      .GreatGrandnephew:
						case EnmDegreeOfRelationship.Relationship26:
						case EnmDegreeOfRelationship.Relationship27:
						case EnmDegreeOfRelationship.Relationship28:
						case (EnmDegreeOfRelationship) 29:
						case (EnmDegreeOfRelationship) 30:
						case EnmDegreeOfRelationship.StepUncle:
						case (EnmDegreeOfRelationship) 67:
						case (EnmDegreeOfRelationship) 68:
							tarif = 1.0m;
							break;

						default:
							tarif = 1.0m;
							break;
					}

					break;
			}


			// Example: ket 5000 for a sibling at 0.4 gives 2000.
			steuer += ket * tarif;
		}

		return steuer;
	}
}
