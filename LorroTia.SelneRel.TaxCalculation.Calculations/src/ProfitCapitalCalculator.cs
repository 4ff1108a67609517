/*
 * Computes profit and capital tax results for each domicile of a tax payer under one variant, and
 * returns them keyed by domicile. Each domicile takes one of three paths: taxable values used
 * directly, detail figures run through a before-taxes and then an after-taxes step, or a
 * tax-reform path that replaces the taxable values before the after-taxes step. The detail builder
 * and taxable calculator are created once per call and shared by all domiciles. The before-taxes
 * step must run before the after-taxes step, because the latter reads the taxable values and
 * copies the effective rates that the former produced.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Holds no fields, so each call to CalculateDomicileResults is independent of earlier calls.
/// </summary>
internal class ProfitCapitalCalculator
{
	/// <summary>
	/// Builds one result per domicile, in domicile order; an empty domicile list yields an empty
	/// dictionary, and a domicile equal to one already added makes Dictionary.Add throw an
	/// ArgumentException.
	/// </summary>
	public IEnumerable<KeyValuePair<ProfitCapitalDomicile, ProfitCapitalDomicileResult>> CalculateDomicileResults(ProfitCapitalVariant variant, TaxPayerHolder taxPayerHolder)
	{
		// Scratch holder for nullable amounts, reassigned before every read in the conditions
		// below.
		decimal? nullable = null;
		Dictionary<ProfitCapitalDomicile, ProfitCapitalDomicileResult> dictionary = new Dictionary<ProfitCapitalDomicile, ProfitCapitalDomicileResult>();
		ProfitCapitalDetailBuilder detailBuilder = new ProfitCapitalDetailBuilder();
		ProfitCapitalTaxableCalculator taxableCalculator = new ProfitCapitalTaxableCalculator();
		foreach (ProfitCapitalDomicile domicile in taxPayerHolder.TaxPayer.Domiciles)
		{
			ProfitCapitalDomicileResult domicileResult = new ProfitCapitalDomicileResult
			{
				DomicileId = domicile.Id,
				PeriodLength = CommonLogic.CalculateDifferenceInDaysBetweenToAndFromDate(variant.Year, domicile.DomicileData.Canton, domicile.StartDate, domicile.EndDate)
			};
			bool useTaxReform;
			ProfitCapitalTaxReformOasiFinancingResult profitCapitalTaxReformOasiFinancingResult = null;
			// Domiciles with detail figures go through the detail or reform path; those without go
			// straight to the entered taxable values.
			if (!PCCalculator.IsDetailEmpty(domicile.ProfitCapitalDetails))
			{
				ProfitCapitalTaxReformOasiFinancing profitCapitalTaxReformOasiFinancing = domicile.ProfitCapitalTaxReformOasiFinancing;
				// Reform is considered only if patent-box gross profit, research and development,
				// or the self-financing deduction is above zero; a missing reform object or null
				// amounts count as zero, so all three checks fail.
				if ((((profitCapitalTaxReformOasiFinancing != null) ? profitCapitalTaxReformOasiFinancing.GrossProfitPatentbox : decimal.Zero) > decimal.Zero) || (nullable = ((profitCapitalTaxReformOasiFinancing != null) ? profitCapitalTaxReformOasiFinancing.ResearchDevelopment : null)).GetValueOrDefault() > decimal.Zero || (nullable = ((profitCapitalTaxReformOasiFinancing != null) ? profitCapitalTaxReformOasiFinancing.DeductionSelfFinancing : null)).GetValueOrDefault() > decimal.Zero)
				{
					bool applies;
					// Reform needs year 2020 or later, positive cantonal profit and no entered
					// cantonal taxable profit; for example, year 2019 with research and
					// development of 100 still gives false.
					if (variant.Year >= 2020)
					{
						if (domicile.ProfitCapitalDetails.ProfitCanton > decimal.Zero)
						{
							nullable = domicile.ProfitCapitalTaxableValues.TaxableProfitCanton;
							// An entered cantonal taxable profit takes precedence, so reform is
							// not applied when one is present.
							applies = !nullable.HasValue;
						}
						else
						{
							applies = false;
						}
					}
					else
					{
						applies = false;
					}
					useTaxReform = applies;
				}
				else
				{
					useTaxReform = false;
				}
				if (useTaxReform)
				{
					// Runs first so that DetailResult, TaxesResult and participation rates exist;
					// the reform calculation and the later after-taxes step build on them.
					CalculateBeforeTaxes(domicileResult, domicile, variant, detailBuilder, taxableCalculator, taxPayerHolder);
					profitCapitalTaxReformOasiFinancingResult = new ProfitCapitalTaxReformCalculator().CalculateProfitCapitalTaxReform(domicile, variant, taxPayerHolder, domicileResult.PeriodLength);
					nullable = profitCapitalTaxReformOasiFinancingResult.TotalDeductions;
					// If the reform result has no total deductions, the domicile falls back to
					// CalculateFromDetails, which repeats the before-taxes step, and the reform
					// result stays attached to the domicile result.
					useTaxReform = nullable.HasValue;
					domicileResult.TaxReformOasiFinancingResult = profitCapitalTaxReformOasiFinancingResult;
				}
				if (useTaxReform)
				{
					// Reform values overwrite the taxable values from the before-taxes step, and
					// each total is set equal to its single value; participation rates set earlier
					// are kept.
					domicileResult.TaxableValueResult.TaxableProfitCanton = profitCapitalTaxReformOasiFinancingResult.TaxableProfitCanton;
					domicileResult.TaxableValueResult.TaxableProfitCantonTotal = profitCapitalTaxReformOasiFinancingResult.TaxableProfitCanton;
					domicileResult.TaxableValueResult.TaxableProfitFederation = profitCapitalTaxReformOasiFinancingResult.TaxableProfitFederation;
					domicileResult.TaxableValueResult.TaxableProfitFederalTotal = profitCapitalTaxReformOasiFinancingResult.TaxableProfitFederation;
					domicileResult.TaxableValueResult.TaxableCapital = profitCapitalTaxReformOasiFinancingResult.TaxableCapital;
					domicileResult.TaxableValueResult.TaxableCapitalTotal = profitCapitalTaxReformOasiFinancingResult.TaxableCapital;
					domicileResult.TaxableValueResult.RatedefProfitFederation = profitCapitalTaxReformOasiFinancingResult.RateDefProfitFederation;
					domicileResult.TaxableValueResult.RatedefProfitCanton = profitCapitalTaxReformOasiFinancingResult.RateDefProfitCanton;
					domicileResult.TaxableValueResult.RatedefCapital = profitCapitalTaxReformOasiFinancingResult.RateDefCapital;
					// The after-taxes step uses these reform values unless the domicile has its
					// own entered taxable values, which GetTaxesAfterTaxes prefers.
					CalculateAfterTaxes(domicileResult, domicile, variant, detailBuilder, taxPayerHolder);
				}
				else
				{
					CalculateFromDetails(domicileResult, domicile, variant, detailBuilder, taxableCalculator, taxPayerHolder);
				}
			}
			else
			{
				CalculateFromTaxableValues(domicileResult, domicile, variant, taxableCalculator, taxPayerHolder);
			}
			// These flags depend only on year and legal form, so they are set the same way on
			// every path.
			domicileResult.IsProfitRealEstateActive = TaxWrapper.Instance.IsProfitRealEstateActive(variant.Year, taxPayerHolder.TaxPayerResult.LegalFormType);
			domicileResult.IsProfitAtSpecialRateCantonActive = TaxWrapper.Instance.IsProfitSpecialRateCantonActive(variant.Year, taxPayerHolder.TaxPayerResult.LegalFormType);
			// Must come after the path calculations, since it reads the TaxesResult they store.
			domicileResult.TaxesTotal = GetTaxesTotal(domicileResult);
			dictionary.Add(domicile, domicileResult);
		}
		return dictionary;
	}

	/// <summary>
	/// Returns zero when no taxes were computed, so TaxesTotal is never left unset.
	/// </summary>
	private decimal GetTaxesTotal(ProfitCapitalDomicileResult domicileResult)
	{
		if (domicileResult.TaxesResult == null)
		{
			return decimal.Zero;
		}
		return domicileResult.TaxesResult.TotalTaxes;
	}

	/// <summary>
	/// Builds the taxable values from the domicile's entered values and computes taxes from them;
	/// DetailResult stays unset on this path.
	/// </summary>
	private static void CalculateFromTaxableValues(ProfitCapitalDomicileResult domicileResult, ProfitCapitalDomicile domicile, ProfitCapitalVariant variant, ProfitCapitalTaxableCalculator taxableCalculator, TaxPayerHolder taxPayerHolder)
	{
		domicileResult.TaxableValueResult = taxableCalculator.BuildTaxableValueResult(domicile, variant);
		domicileResult.TaxesResult = GetTaxesAfterTaxes(variant, domicile, taxPayerHolder.TaxPayer, taxPayerHolder.TaxPayerResult, domicileResult, domicileResult.TaxableValueResult);
	}

	/// <summary>
	/// Plain detail path: the before-taxes step followed by the after-taxes step, with no reform
	/// override in between.
	/// </summary>
	private static void CalculateFromDetails(ProfitCapitalDomicileResult domicileResult, ProfitCapitalDomicile domicile, ProfitCapitalVariant variant, ProfitCapitalDetailBuilder detailBuilder, ProfitCapitalTaxableCalculator taxableCalculator, TaxPayerHolder taxPayerHolder)
	{
		CalculateBeforeTaxes(domicileResult, domicile, variant, detailBuilder, taxableCalculator, taxPayerHolder);
		CalculateAfterTaxes(domicileResult, domicile, variant, detailBuilder, taxPayerHolder);
	}

	/// <summary>
	/// Order matters: GetTaxesBeforeTaxes reads the totals of the fresh detail result, the detail
	/// is then adjusted by those taxes as provisions, and taxable values are derived from the
	/// adjusted detail together with the two cantonal profits returned through out parameters.
	/// </summary>
	private static void CalculateBeforeTaxes(ProfitCapitalDomicileResult domicileResult, ProfitCapitalDomicile domicile, ProfitCapitalVariant variant, ProfitCapitalDetailBuilder detailBuilder, ProfitCapitalTaxableCalculator taxableCalculator, TaxPayerHolder taxPayerHolder)
	{
		decimal taxableProfitCantonRegular;
		decimal taxableProfitSpecialRateCanton;
		domicileResult.DetailResult = detailBuilder.GetDetailResult(domicile, variant.Year);
		domicileResult.TaxesResult = GetTaxesBeforeTaxes(variant, domicile, taxPayerHolder.TaxPayer, taxPayerHolder.TaxPayerResult, domicileResult, out taxableProfitCantonRegular, out taxableProfitSpecialRateCanton);
		domicileResult.DetailResult = detailBuilder.ApplyTaxProvisions(domicile, domicileResult.TaxesResult, domicileResult.DetailResult);
		domicileResult.TaxableValueResult = taxableCalculator.CalculateTaxableValuesFromDetail(domicile, domicileResult.DetailResult, variant, taxableProfitCantonRegular, taxableProfitSpecialRateCanton);
		// Participation rates come from the tax result because the taxable calculator does not
		// supply them, and GetTaxesAfterTaxes later falls back to them.
		domicileResult.TaxableValueResult.ParticipationRateFederation = domicileResult.TaxesResult.ParticipationDeductionFederationRate;
		domicileResult.TaxableValueResult.ParticipationRateCanton = domicileResult.TaxesResult.ParticipationDeductionCantonRate;
		domicileResult.TaxableValueResult.ParticipationRateCapital = domicileResult.TaxesResult.ParticipationDeductionCapitalRate;
	}

	private static void CalculateAfterTaxes(ProfitCapitalDomicileResult domicileResult, ProfitCapitalDomicile domicile, ProfitCapitalVariant variant, ProfitCapitalDetailBuilder detailBuilder, TaxPayerHolder taxPayerHolder)
	{
		// The before-taxes result is kept because GetTaxesAfterTaxes returns a new object, and its
		// effective rates are copied into that object below.
		ProfitCapitalTaxesResult taxesResult = domicileResult.TaxesResult;
		domicileResult.TaxesResult = GetTaxesAfterTaxes(variant, domicile, taxPayerHolder.TaxPayer, taxPayerHolder.TaxPayerResult, domicileResult, domicileResult.TaxableValueResult);
		domicileResult.TaxesResult.ProfitFederalEffectiveRate = taxesResult.ProfitFederalEffectiveRate;
		domicileResult.TaxesResult.ProfitCantonEffectiveRate = taxesResult.ProfitCantonEffectiveRate;
		domicileResult.TaxesResult.ProfitMunicipalityEffectiveRate = taxesResult.ProfitMunicipalityEffectiveRate;
		domicileResult.TaxesResult.ProfitParishEffectiveRate = taxesResult.ProfitParishEffectiveRate;
		domicileResult.TaxesResult.ProfitCantonMunicipalityParishEffectiveRate = taxesResult.ProfitCantonMunicipalityParishEffectiveRate;
		domicileResult.TaxesResult.CapitalCantonEffectiveRate = taxesResult.CapitalCantonEffectiveRate;
		domicileResult.TaxesResult.CapitalMunicipalityEffectiveRate = taxesResult.CapitalMunicipalityEffectiveRate;
		domicileResult.TaxesResult.CapitalParishEffectiveRate = taxesResult.CapitalParishEffectiveRate;
		domicileResult.TaxesResult.CapitalCantonMunicipalityParishEffectiveRate = taxesResult.CapitalCantonMunicipalityParishEffectiveRate;
		// Provisions are applied again with the after-taxes result, so the detail reflects the
		// final taxes rather than the before-taxes estimate.
		domicileResult.DetailResult = detailBuilder.ApplyTaxProvisions(domicile, domicileResult.TaxesResult, domicileResult.DetailResult);
	}

	private static ProfitCapitalTaxesResult GetTaxesAfterTaxes(ProfitCapitalVariant variant, ProfitCapitalDomicile domicile, ProfitCapitalTaxPayer taxPayer, ProfitCapitalTaxPayerResult taxPayerResult, ProfitCapitalDomicileResult domicileResult, ProfitCapitalTaxableValueResult taxableValueResult)
	{
		// Each taxable amount, participation rate and rate-determining value prefers the
		// domicile's entered value and falls back to the computed taxable value result;
		// proportional capital and real-estate value come only from the entered values, and
		// paid-in capital comes from the details.
		ProfitCapitalTaxesResult taxesResult = TaxWrapper.Instance.GetTaxesLegalBodiesAfterTaxes(variant.Year, domicile.DomicileData.Canton, domicile.DomicileData.Municipality, taxPayerResult.LegalFormType, domicile.ProfitCapitalTaxableValues.TaxableProfitFederation ?? taxableValueResult.TaxableProfitFederation, domicile.ProfitCapitalTaxableValues.TaxableProfitCanton ?? taxableValueResult.TaxableProfitCanton, domicile.ProfitCapitalTaxableValues.TaxableProfitCantonRegular ?? taxableValueResult.TaxableProfitCantonRegular, domicile.ProfitCapitalTaxableValues.CapitalTaxable ?? taxableValueResult.TaxableCapital, domicile.ProfitCapitalTaxableValues.ParticipationRateFederation ?? taxableValueResult.ParticipationRateFederation, domicile.ProfitCapitalTaxableValues.ParticipationRateCanton ?? taxableValueResult.ParticipationRateCanton, domicile.ProfitCapitalTaxableValues.ParticipationRateCapital ?? taxableValueResult.ParticipationRateCapital, domicile.ProfitCapitalTaxableValues.ProportionalCapital, domicile.ProfitCapitalTaxableValues.DividendNextYear ?? taxableValueResult.DividendNextYear, decimal.Zero, true, domicile.ProfitCapitalTaxableValues.RatedefProfitFederation ?? taxableValueResult.RatedefProfitFederation, domicile.ProfitCapitalTaxableValues.RatedefProfitCanton ?? taxableValueResult.RatedefProfitCanton, domicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular ?? taxableValueResult.RatedefProfitCantonRegular, domicile.ProfitCapitalTaxableValues.RatedefCapital ?? taxableValueResult.RatedefCapital, domicileResult.PeriodLength, domicile.ProfitCapitalTaxableValues.RealEstatesValue, decimal.Zero, decimal.Zero, decimal.Zero, domicile.ProfitCapitalDetails.CapitalPaidIn, domicile.ProfitCapitalTaxableValues.TaxableProfitSpecialRateCanton ?? taxableValueResult.TaxableProfitSpecialRateCanton, taxPayer.IsIdealPurpose);
		// Gross tax adds the participation deduction back to the net tax, for example a federal
		// tax of 800 and a deduction of 200 give a gross of 1000.
		taxesResult.ProfitFederalGrossTax = taxesResult.ProfitFederalTax + taxesResult.ParticipationDeductionFederation;
		taxesResult.ProfitUnitaryGrossTax = taxesResult.ProfitUnitaryTax + taxesResult.ParticipationDeductionCanton;
		return taxesResult;
	}

	private static ProfitCapitalTaxesResult GetTaxesBeforeTaxes(ProfitCapitalVariant variant, ProfitCapitalDomicile domicile, ProfitCapitalTaxPayer taxPayer, ProfitCapitalTaxPayerResult taxPayerResult, ProfitCapitalDomicileResult domicileResult, out decimal taxableProfitCantonRegular, out decimal taxableProfitSpecialRateCanton)
	{
		// Works from the detail totals; unset rate-determining values are passed as zero, the
		// dividend falls back to the profit appropriation, and the regular and special-rate
		// cantonal taxable profits are returned through the out parameters.
		return TaxWrapper.Instance.GetTaxesLegalBodiesBeforeTaxes(variant.Year, domicile.DomicileData.Canton, domicile.DomicileData.Municipality, taxPayerResult.LegalFormType, domicileResult.DetailResult.BeforeTaxesFederalTotal, domicileResult.DetailResult.BeforeTaxesCantonTotal, domicile.ProfitCapitalDetails.ProfitRealestatesFederation, domicile.ProfitCapitalDetails.ProfitRealestatesCanton, domicile.ProfitCapitalDetails.CapitalRealestates, domicileResult.DetailResult.BeforeTaxesCapitalTotal, domicile.ProfitCapitalDetails.NetParticipationFederation, domicile.ProfitCapitalDetails.NetParticipationCanton, domicile.ProfitCapitalDetails.NetParticipationCapital, domicile.ProfitCapitalTaxableValues.ProportionalCapital, domicile.ProfitCapitalTaxableValues.DividendNextYear ?? domicile.ProfitCapitalDetails.ProfitAppropriation, decimal.Zero, true, domicile.ProfitCapitalTaxableValues.RatedefProfitFederation.GetValueOrDefault(), domicile.ProfitCapitalTaxableValues.RatedefProfitCanton.GetValueOrDefault(), domicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular.GetValueOrDefault(), domicile.ProfitCapitalTaxableValues.RatedefCapital.GetValueOrDefault(), domicileResult.PeriodLength, domicile.ProfitCapitalTaxableValues.RealEstatesValue, decimal.Zero, decimal.Zero, decimal.Zero, domicile.ProfitCapitalDetails.CapitalPaidIn, domicile.ProfitCapitalDetails.ProfitSpecialRateCanton, taxPayer.IsIdealPurpose, out taxableProfitCantonRegular, out taxableProfitSpecialRateCanton);
	}
}
