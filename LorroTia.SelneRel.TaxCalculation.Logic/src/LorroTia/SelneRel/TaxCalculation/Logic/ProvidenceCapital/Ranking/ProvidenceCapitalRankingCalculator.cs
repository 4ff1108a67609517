/*
 * Computes a providence capital ranking of tax results across cantons for one reference domicile
 * of a variant. CalculateRanking first runs the full variant calculation and then finds the
 * reference domicile in the leading or second taxpayer. It builds a single calculation parameter
 * from that domicile's taxable values and sends it to the tax wrapper's tax-at-source or regular
 * ranking. The ranking steps are then stored together with tariff, age, payment and denomination
 * data copied from the reference domicile result. SetupReferenceDomicile may rewrite the
 * domicile's canton and municipality, so it runs before the parameter is built from them.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Ranking
{
	using System;
	using System.Linq;
	using LorroTia.EvriVia.UtilitiesStandard.Extensions;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
	using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
	using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
	using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
	using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
	using LorroTia.SelneRel.TaxCalculation.Wrapper;
	using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

	/// <summary>
	/// Provides calculation methods to calculate the providence capital ranking
	/// </summary>
	public static class ProvidenceCapitalRankingCalculator
	{
		public static ProvidenceCapitalRankingResult CalculateRanking(ProvidenceCapitalRankingParameter parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			// The variant result is needed twice: for the taxable values in the ranking parameter
			// and for the header fields of the result.
			var firstCalculation = ProvidenceCapitalCalculator.Calculate(parameter.Variant);

			var domicile = SetupReferenceDomicile(parameter);
			var singleCalculationParameter = SetupSingleCalculationParameter(parameter, domicile, firstCalculation);
			// Read after SetupReferenceDomicile, which uses the same flag to decide whether to
			// replace the domicile location.
			var usedTasRates = domicile.TaxAtSource;
			var rankingResult = usedTasRates ? TaxWrapper.Instance.CalculateProvidenceCapitalTasRanking(singleCalculationParameter) : TaxWrapper.Instance.CalculateProvidenceCapitalRanking(singleCalculationParameter);

			// Runs on the wrapper's steps before they are appended to the result.
			RankingHelper.SetLowestAndMostExpensiveMunicipality(rankingResult);

			// get domicile result of calculation to copy tariff, age, children count to ranking
			var taxpayerVariantResult = firstCalculation.TaxPayerResults.FirstOrDefault(t =>
			t.CapitalDomicileResults.Any(d => d.DomicileId == parameter.DomicileId));

			// Null if no taxpayer result holds the domicile; SetupRankingResult then leaves the
			// tariff, payment and age fields unset.
			var referenceCapitalDomicileResult =
				taxpayerVariantResult?.CapitalDomicileResults.FirstOrDefault(d => d.DomicileId == parameter.DomicileId);

			var result = new ProvidenceCapitalRankingResult();

			// True as soon as any ranking step reports gender and age relevance; an empty ranking
			// gives false.
			var hasDenominationResult = rankingResult.Any(r => r.IsGenderAndAgeRelevant);

			SetupRankingResult(
						result,
						firstCalculation,
						domicile,
						referenceCapitalDomicileResult,
						taxpayerVariantResult,
						hasDenominationResult);

			// Steps are appended after the header fields are set, so the result keeps the order
			// the wrapper returned.
			result.StepResults.AddRange(rankingResult);
			return result;
		}

		private static void SetupRankingResult(
			ProvidenceCapitalRankingResult result,
			ProvidenceCapitalVariantResult firstCalculation,
			ProvidenceCapitalDomicile domicile,
			ProvidenceCapitalDomicileResult referenceCapitalDomicileResult,
			ProvidenceCapitalTaxPayerResult taxpayerVariantResult,
			bool isAgeAndGenderRelevant)
		{
			result.Partnership = firstCalculation.Partnership;
			result.TaxYear = domicile.Year;

			if (referenceCapitalDomicileResult != null)
			{
				result.Tariff = referenceCapitalDomicileResult.Tariff;
				result.TariffFederation = referenceCapitalDomicileResult.TariffFederation;
				// Null canton amounts count as zero: amounts 1000, null and 500 give 1500, and an
				// empty list gives 0.
				result.TotalPaymentsLeading = referenceCapitalDomicileResult.PaymentLeadingResults.Sum(p => p.AmountCanton ?? 0m);
				result.TotalPaymentsSecond = referenceCapitalDomicileResult.PaymentSecondResults.Sum(p => p.AmountCanton ?? 0m);
				result.OtherCapitalPaymentsLeading = referenceCapitalDomicileResult.TaxableValueResult.OtherCapitalPaymentsLeading;
				result.OtherCapitalPaymentsSecond = referenceCapitalDomicileResult.TaxableValueResult.OtherCapitalPaymentsSecond;
				result.RateDefiningFederal = referenceCapitalDomicileResult.TaxableValueResult.RatedefFederalLeading;
				result.RateDefiningCanton = referenceCapitalDomicileResult.TaxableValueResult.RatedefCantonLeading;
				result.AgeLeading = referenceCapitalDomicileResult.AgeLeading;
				result.ChildrenCount = referenceCapitalDomicileResult.ChildrenCount;
				result.TaxableCantonSecond = referenceCapitalDomicileResult.TaxableValueResult.TaxableCantonSecond;
				result.AgeSecond = referenceCapitalDomicileResult.AgeSecond;
				result.TaxableCantonLeading = referenceCapitalDomicileResult.TaxableValueResult.TaxableCantonLeading;
				// Set only inside this branch, so without a reference domicile result the flag
				// keeps its default.
				result.IsAgeAndGenderRelevant = isAgeAndGenderRelevant;
			}

			// Denomination and gender come from the taxpayer result, not the domicile result, so
			// they can be filled even if the domicile fields above stay unset.
			if (taxpayerVariantResult != null)
			{
				result.DenominationLeading = taxpayerVariantResult.DenominationLeading;
				result.GenderLeading = taxpayerVariantResult.GenderLeading;
				result.DenominationSecond = taxpayerVariantResult.DenominationSecond;
				result.GenderSecond = taxpayerVariantResult.GenderSecond;
			}
		}

		private static ProvidenceCapitalDomicile SetupReferenceDomicile(ProvidenceCapitalRankingParameter parameter)
		{
			if (parameter == null)
			{
				throw new ArgumentNullException("parameter");
			}

			// The leading taxpayer is searched first and wins if both taxpayers hold the id;
			// SingleOrDefault throws when one taxpayer holds the id twice.
			var domicile = parameter.Variant.TaxPayerLeading.Domiciles.SingleOrDefault(d => d.Id == parameter.DomicileId);
			if (domicile == null)
			{
				if (parameter.Variant.TaxPayerSecond != null)
				{
					domicile = parameter.Variant.TaxPayerSecond.Domiciles.SingleOrDefault(d => d.Id == parameter.DomicileId);
				}
			}

			if (domicile == null)
			{
				// Raised when neither taxpayer has a domicile with the requested id.
				throw new ArgumentException("Domicile not found");
			}

			// For tax at source the canton becomes TaxAtSourceCanton, or its default value when
			// unset, and city and municipality become that canton's principal city for the tax
			// year. This changes the domicile object inside the parameter's variant.
			if (domicile.TaxAtSource)
			{
				var taxAtSourceCanton = domicile.TaxAtSourceCanton.GetValueOrDefault();
				domicile.DomicileData.Canton = taxAtSourceCanton;
				domicile.DomicileData.City = TaxWrapper.Instance.GetPrincipalCity(taxAtSourceCanton, domicile.Year);
				domicile.DomicileData.Municipality = domicile.DomicileData.City;
			}

			return domicile;
		}

		private static ProvidenceCapitalCalculationParameter SetupSingleCalculationParameter(ProvidenceCapitalRankingParameter parameter, ProvidenceCapitalDomicile domicile, ProvidenceCapitalVariantResult firstCalculation)
		{
			// Single throws if no taxpayer result, or more than one, contains the domicile.
			var taxPayerVariantResult = firstCalculation.TaxPayerResults.Single(t => t.CapitalDomicileResults.Any(d => d.DomicileId == domicile.Id));
			var referenceCapitalDomicile = taxPayerVariantResult.CapitalDomicileResults.Single(d => d.DomicileId == domicile.Id);

			// Uses the leading taxpayer's persons when its id matches the matching result,
			// otherwise the second taxpayer's persons.
			var assignedPersons = parameter.Variant.TaxPayerLeading.Id == taxPayerVariantResult.TaxPayerId ? parameter.Variant.TaxPayerLeading.AssignedPersons : parameter.Variant.TaxPayerSecond.AssignedPersons;
			var numPersons = FamilyCalculator.GetNumberPersons(assignedPersons);

			// Reference canton and municipality already carry any tax-at-source replacement, while
			// the capital amounts and tariffs come from the first calculation.
			return new ProvidenceCapitalCalculationParameter
			{
				TaxYear = domicile.Year,
				DenominationLeading = taxPayerVariantResult.DenominationLeading,
				DenominationSeconed = taxPayerVariantResult.DenominationSecond,
				Cantons = parameter.Cantons,
				ReferenceCanton = domicile.DomicileData.Canton,
				ReferenceMunicipality = domicile.DomicileData.Municipality,
				NumPersons = numPersons,
				TariffType = referenceCapitalDomicile.Tariff,
				TariffTypeFederation = referenceCapitalDomicile.TariffFederation,
				CapitalFederal = referenceCapitalDomicile.TaxableValueResult.TaxableFederalLeading,
				CapitalFederalSpouse = referenceCapitalDomicile.TaxableValueResult.TaxableFederalSecond,
				CapitalCanton = referenceCapitalDomicile.TaxableValueResult.TaxableCantonLeading,
				CapitalCantonSpouse = referenceCapitalDomicile.TaxableValueResult.TaxableCantonSecond,
				OtherCapitalLeading = referenceCapitalDomicile.TaxableValueResult.OtherCapitalPaymentsLeading,
				OtherCapitalSecond = referenceCapitalDomicile.TaxableValueResult.OtherCapitalPaymentsSecond,
				AgeLeading = referenceCapitalDomicile.AgeLeading,
				AgeSecond = referenceCapitalDomicile.AgeSecond,
				ChildrenCount = referenceCapitalDomicile.ChildrenCount,
			};
		}
	}
}
