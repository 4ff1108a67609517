/*
 * Estimates what yearly payments into 3a contracts yield after tax, per contract and per person,
 * for a variant with one or two persons. Calculate runs the income-and-asset tax calculation
 * twice. The first run uses the income variant as given. The second uses a clone whose main
 * domicile has the total 3a payments deducted, and the difference in total tax is split across
 * contracts by payment share. CalculatePerson creates one empty row per contract;
 * PersonCalculation fills ages, durations, savings and expected capital; DoPersonCalculation then
 * adds payout taxes, net capital, reinvestment and yield rates. If inputs are missing, or a person
 * has reached pension age in the variant's year, a reduced result without those figures is
 * returned.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.Math;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using Providence.Calculation.Data;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.Providence3aRoi
{
  /// <summary>
  /// Stateless calculator: every member is static, and each call to Calculate works only on the
  /// objects passed in and the result it builds.
  /// </summary>
  public class Providence3ARoiCalculator
  {
    #region Public Methods

    /// <summary>
    /// Returns a full result only when an income variant and an income tax payer are present and
    /// every given person is below pension age in the variant's year; otherwise it returns the
    /// reduced result of DoPersonCalculationIfDonotHave3aOfThisYearWithoutInvestment.
    /// </summary>
    public static Providence3ARoiVariantResult Calculate(Providence3ARoiVariant variant)
    {
      if (variant == null)
      {
        // This check is outside the try block, so callers get the ArgumentNullException itself
        // rather than the wrapping GeneralLogicException.
        throw new ArgumentNullException(nameof(variant));
      }
      try
      {
        if (variant.IncomeVariant == null || variant.IncomeTaxPayer == null)
        {
          // Without an income variant or tax payer there is no tax base, so only domicile text,
          // taxable incomes and bare person rows are produced.
          return DoPersonCalculationIfDonotHave3aOfThisYearWithoutInvestment(variant);
        }

        var incomeVariant = variant.IncomeVariant;
        var family = incomeVariant?.Family;

        var personLeading = variant.PersonLeading;
        var personSecond = variant.PersonSecond;
        // The person results are built here only to read gender and birth date for the pension-age
        // test; the same objects are filled in later and become part of the returned result.
        var providence3ARoiPersonResultLeading = CalculatePerson(personLeading, true, family, variant.IncomeTaxPayer);
        var providence3ARoiPersonResultSecond = CalculatePerson(personSecond, false, family, variant.IncomeTaxPayer);
        // Both persons must still be below pension age in the income year; a missing second person
        // does not block the full calculation.
        if (!PersonOwnsProvidence3AContractsInYear(providence3ARoiPersonResultLeading, providence3ARoiPersonResultSecond, variant.IncomeVariant.Year))
        {
          return DoPersonCalculationIfDonotHave3aOfThisYearWithoutInvestment(variant);
        }

        var incomeTaxPayer = variant.IncomeTaxPayer;
        // Single throws unless exactly one domicile is marked as main tax domicile; the catch
        // below turns that into a GeneralLogicException.
        var incomeDomicile = incomeTaxPayer.Domiciles.Single(x => x.IsMainTaxDomicile == true);

        var result = new Providence3ARoiVariantResult()
        {
          Id = variant.Id,
          IncomeDomicileDescription = IACalculator.GetDomicileDisplayText(incomeDomicile.Description, false, null, incomeDomicile.DomicileData.Municipality, incomeDomicile.DomicileData.Canton)
        };
        // Existing 3a payments are summed over all domiciles of the tax payer; a domicile without
        // income details adds 0.
        providence3ARoiPersonResultLeading.Payment3AExisting = incomeTaxPayer.Domiciles.Sum(x => x.IncomeDetails == null ? 0m : x.IncomeDetails.Various.Payment3ALeading);
        if (providence3ARoiPersonResultSecond != null)
        {
          providence3ARoiPersonResultSecond.Payment3AExisting = incomeTaxPayer.Domiciles.Sum(x => x.IncomeDetails == null ? 0m : x.IncomeDetails.Various.Payment3ASecond);
        }
        // This first run uses the income variant unchanged, and its result is the reference for
        // tax gain, marginal rates and payout taxes.
        var variantCalcResult = IACalculator.Calculate(variant.IncomeVariant);

        var incomeVariantWithoutInvestment = incomeVariant.Clone();
        // The domicile to change is looked up in the clone, not in the original, by matching the
        // income tax payer's id against the clone's leading tax payer and otherwise taking its
        // second one.
        var incomeDomicileUntouched = (incomeVariantWithoutInvestment.TaxPayerLeading.Id == variant.IncomeTaxPayer.Id ? incomeVariantWithoutInvestment.TaxPayerLeading : incomeVariantWithoutInvestment.TaxPayerSecond).Domiciles.Single(x => x.IsMainTaxDomicile == true);

        // New payments are the sum of every contract's YearlyPayment; with no second person its
        // share stays 0.
        var payment3ALeading = variant.PersonLeading.Providence3AContracts.Sum(x => x.YearlyPayment);
        var payment3ASecond = 0m;
        if (variant.PersonSecond != null)
        {
          payment3ASecond = variant.PersonSecond.Providence3AContracts.Sum(x => x.YearlyPayment);
        }
        var totalPayment3A = payment3ALeading + payment3ASecond;

        // The combined new payment lowers both taxable incomes; a null taxable value is left null
        // rather than turned negative.
        if (incomeDomicileUntouched.TaxableValues.TaxableIncomeFederation != null)
        {
          incomeDomicileUntouched.TaxableValues.TaxableIncomeFederation -= totalPayment3A;
        }
        if (incomeDomicileUntouched.TaxableValues.TaxableIncomeCanton != null)
        {
          incomeDomicileUntouched.TaxableValues.TaxableIncomeCanton -= totalPayment3A;
        }

        var incomeDetail = incomeDomicileUntouched.IncomeDetails;
        IncomeDetailVarious incomeDetailVarious = incomeDetail?.Various;
        if (incomeDetailVarious != null)
        {
          // The payments are also added to the clone's existing 3a payment fields, so the second
          // run sees them as declared deductions; this is skipped when the domicile has no income
          // details.
          incomeDetailVarious.Payment3ALeading += payment3ALeading;
          incomeDetailVarious.Payment3ASecond += payment3ASecond;
        }

        var variantCalcResultWithoutInvestment = IACalculator.Calculate(incomeVariantWithoutInvestment);

        // Tax of the unchanged run minus tax of the changed run. For example, 20000 against 18500
        // gives a gain of 1500, which CalculateContract then shares out by payment.
        var taxGainInEveryArea = variantCalcResult.VariantTotal - variantCalcResultWithoutInvestment.VariantTotal;
        // PersonCalculation must run before DoPersonCalculation: it sets expiry, duration, yearly
        // savings and expected capital, which every later pass reads. It also adds the person
        // results to result.TaxPayerResults, leading first.
        PersonCalculation(personLeading, providence3ARoiPersonResultLeading, result, incomeVariant, totalPayment3A, taxGainInEveryArea);
        PersonCalculation(personSecond, providence3ARoiPersonResultSecond, result, incomeVariant, totalPayment3A, taxGainInEveryArea);

        var incomeDomicileResult = variantCalcResult.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayer.Id).DomicileResults.Single(x => x.DomicileId == incomeDomicile.Id);
        var incomeDomicileResultWithoutInvestment = variantCalcResultWithoutInvestment.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayer.Id).DomicileResults.Single(x => x.DomicileId == incomeDomicile.Id);

        result.TaxableIncomeCanton = incomeDomicileResult.TaxableValueResult.TaxableIncomeCanton;
        // The ...IncludingInvestments fields are filled from the second run, the one with the 3a
        // payments deducted.
        result.TaxableIncomeCantonIncludingInvestments = incomeDomicileResultWithoutInvestment.TaxableValueResult.TaxableIncomeCanton;
        result.TaxableIncomeFederation = incomeDomicileResult.TaxableValueResult.TaxableIncomeFederation;
        result.TaxableIncomeFederationIncludingInvestments = incomeDomicileResultWithoutInvestment.TaxableValueResult.TaxableIncomeFederation;
        result.TaxesTotal = variantCalcResult.VariantTotal;
        result.TaxesTotalIncludingInvestments = variantCalcResultWithoutInvestment.VariantTotal;
        result.MarginalTaxRate = incomeDomicileResult.IncomeTaxesResult.MarginalTaxRate;
        result.MarginalTaxRateIncludingInvestments = incomeDomicileResultWithoutInvestment.IncomeTaxesResult.MarginalTaxRate;

        // Picks the income variant's tax payer that stands for the leading person; when the
        // leading person's id differs from the income tax payer's id, the variant's second tax
        // payer is used.
        var casePersonLeading = variant.IncomeVariant.TaxPayerLeading;
        if (variant.PersonLeading.Id != incomeTaxPayer.Id)
        {
          casePersonLeading = variant.IncomeVariant.TaxPayerSecond;
        }
        DoPersonCalculation(providence3ARoiPersonResultLeading, providence3ARoiPersonResultSecond, personLeading, personSecond, incomeDomicile, incomeTaxPayer, casePersonLeading, variantCalcResult, incomeVariant);

        // VariantTotal is the sum over all persons and contracts of capital including
        // reinvestment, with missing values counted as 0.
        result.VariantTotal = result.TaxPayerResults.Sum(x => x.ContractResults.Sum(y => y.TotalCapitalInclReinvestment.GetValueOrDefault()));
        // TotalCapitalExpected is set only when at least one contract has an expected capital; if
        // every contract has null, this step does not set it.
        if (!result.TaxPayerResults.All(x => x.ContractResults.All(y => y.TotalCapitalExpected == null)))
        {
          result.TotalCapitalExpected = result.TaxPayerResults.Sum(x => x.ContractResults.Sum(y => y.TotalCapitalExpected.GetValueOrDefault()));
        }
        result.NetCapitalAfterTaxes = result.TaxPayerResults.Sum(x => x.ContractResults.Sum(y => y.NetCapital));
        if (result.TotalCapitalExpected != null && result.TotalCapitalExpected.Value > 0)
        {
          // Capital-weighted mean of the net yield rates. For example, 100000 at 0.02 and 50000 at
          // 0.01 give (2000 + 500) / 150000 = 0.0167. The guard above avoids dividing by zero or
          // by a negative total.
          var expectedCapitalYield = result.TaxPayerResults.Sum(x => x.ContractResults.Sum(y => y.TotalCapitalExpected.GetValueOrDefault() * y.NetYieldRate.GetValueOrDefault()));
          result.NetYieldRateAfterTaxes = expectedCapitalYield / result.TotalCapitalExpected;
        }
        if (result.VariantTotal > 0)
        {
          // Same weighting as above, but using capital including reinvestment and the
          // after-reinvestment rate, and only when VariantTotal is positive.
          result.NetYieldRateAfterReinvestment = result.TaxPayerResults.Sum(x => x.ContractResults.Sum(y => y.TotalCapitalInclReinvestment.GetValueOrDefault() * y.NetYieldRateAfterReinvestment.GetValueOrDefault())) / result.VariantTotal;
        }

        if (result.MarginalTaxRate < 1)
        {
          // Converts the net rate to the gross yield a fully taxed investment would need. For
          // example, 0.02 at a marginal rate of 0.3 gives 0.02 / 0.7 = 0.0286. A rate of 1 or more
          // is skipped, since it would divide by zero or flip the sign.
          result.GrossYieldRateConventional = result.NetYieldRateAfterTaxes / (1 - result.MarginalTaxRate);
        }
        if (result.MarginalTaxRateIncludingInvestments < 1)
        {
          result.GrossYieldRateConventionalIncludingInvestments = result.NetYieldRateAfterReinvestment / (1 - result.MarginalTaxRateIncludingInvestments);
        }
        return result;
      }
      catch (Exception logicException)
      {
        // Every failure inside the calculation, including Single finding no or several matches, is
        // logged and rethrown wrapped with the original as inner exception.
        Log.Error("Providence capital 3 roi not calculated", logicException);
        throw new GeneralLogicException("Providence capital 3 roi not calculated", logicException);
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Completes each contract row through a chain of ForEach passes. The order matters: each pass
    /// reads fields written by earlier ones. For example, payout taxes need the rate-defining
    /// capital, net capital needs the taxes, and yields need the net capital.
    /// </summary>
    private static void DoPersonCalculation(
      Providence3ARoiPersonResult providence3ARoiPersonResultLeading,
      Providence3ARoiPersonResult providence3ARoiPersonResultSecond,
      Providence3ARoiPerson personLeading,
      Providence3ARoiPerson personSecond,
      IncomeDomicile incomeDomicile,
      IncomeTaxPayer incomeTaxPayer,
      IncomeTaxPayer casePersonLeading,
      IncomeVariantResult incomeVariantResultCalculated,
      IncomeVariant incomeVariant)
    {
      // Fills the same-year capital fields first, because GetRatedefiningCapital in the next
      // passes adds them to each contract's own capital.
      PersonCalculationProvidenceCapital(providence3ARoiPersonResultLeading, providence3ARoiPersonResultSecond, personLeading, personSecond);

      var contractResultsLeading = providence3ARoiPersonResultLeading.ContractResults;
      // Net yearly outlay is the gross payment minus the contract's tax savings. The savings stay
      // null when total new payments were 0, and then this value is null too. Single throws if the
      // row's contract id is not among the person's contracts.
      contractResultsLeading.ForEach(x => x.NetPaymentPerYear = personLeading.Providence3AContracts.Single(y => y.Id == x.ContractId).YearlyPayment - x.YearlyTaxSavings);
      contractResultsLeading.ForEach(x => x.RatedefiningCapital = GetRatedefiningCapital(x, incomeVariant.Year, incomeDomicile.DomicileData.Canton));
      // Passing null as canton asks for the federal rule on adding the partner's capital.
      contractResultsLeading.ForEach(x => x.RatedefiningCapitalFederal = GetRatedefiningCapital(x, incomeVariant.Year, null));
      contractResultsLeading.ForEach(x => x.ProvidenceCapitalTaxes = GetProvidenceCapitalTaxes(providence3ARoiPersonResultLeading, incomeDomicile, incomeTaxPayer, casePersonLeading, incomeVariantResultCalculated, incomeVariant, x));
      contractResultsLeading.ForEach(x => x.NetCapital = x.TotalCapitalExpected.GetValueOrDefault() - x.ProvidenceCapitalTaxes.GetValueOrDefault());
      contractResultsLeading.ForEach(x => x.NetYieldRate = GetNetYieldRate(x, personLeading));
      contractResultsLeading.ForEach(x => x.ExpectedYieldRate3B = GetExpectedYieldRate(x, personLeading, providence3ARoiPersonResultLeading.Gender));
      // Reinvestment uses the marginal tax rate of the unchanged run for the income tax payer's
      // main domicile.
      contractResultsLeading.ForEach(x => x.ReinvestmentCapital = GetReinvestmentCapital(x, personLeading, incomeVariantResultCalculated, incomeTaxPayer, incomeDomicile.Id));
      contractResultsLeading.ForEach(x => x.TotalCapitalInclReinvestment = x.NetCapital.GetValueOrDefault() + x.ReinvestmentCapital.GetValueOrDefault());
      contractResultsLeading.ForEach(x => x.NetYieldRateAfterReinvestment = GetNetYieldRateAfterReinvestment(x, personLeading));
      contractResultsLeading.ForEach(x => x.TotalNetInvestment = GetTotalNetInvestment(x, personLeading));
      providence3ARoiPersonResultLeading.TaxPayerTotal = contractResultsLeading.Sum(x => x.TotalCapitalInclReinvestment.GetValueOrDefault());
      // Unlike the same-year figures, this total counts every other capital payment of the person,
      // whatever its year.
      providence3ARoiPersonResultLeading.TotalOtherCapitalPaymentsInYear = personLeading.ProvidenceCapitalPayments.Sum(x => x.Capital);
      providence3ARoiPersonResultLeading.TotalNetInvestment = contractResultsLeading.Sum(x => x.TotalNetInvestment);

      // The second person's result is non-null whenever personSecond is, because CalculatePerson
      // returned a row for it; the passes mirror the leading block in the same order.
      if (personSecond != null)
      {
        var contractResultsSecond = providence3ARoiPersonResultSecond.ContractResults;
        contractResultsSecond.ForEach(x => x.NetPaymentPerYear = personSecond.Providence3AContracts.Single(y => y.Id == x.ContractId).YearlyPayment - x.YearlyTaxSavings);
        contractResultsSecond.ForEach(x => x.RatedefiningCapital = GetRatedefiningCapital(x, incomeVariant.Year, incomeDomicile.DomicileData.Canton));
        contractResultsSecond.ForEach(x => x.RatedefiningCapitalFederal = GetRatedefiningCapital(x, incomeVariant.Year, null));
        contractResultsSecond.ForEach(x => x.ProvidenceCapitalTaxes = GetProvidenceCapitalTaxes(providence3ARoiPersonResultSecond, incomeDomicile, incomeTaxPayer, casePersonLeading, incomeVariantResultCalculated, incomeVariant, x));
        contractResultsSecond.ForEach(x => x.NetCapital = x.TotalCapitalExpected.GetValueOrDefault() - x.ProvidenceCapitalTaxes.GetValueOrDefault());
        contractResultsSecond.ForEach(x => x.NetYieldRate = GetNetYieldRate(x, personSecond));
        contractResultsSecond.ForEach(x => x.ExpectedYieldRate3B = GetExpectedYieldRate(x, personSecond, providence3ARoiPersonResultSecond.Gender));
        contractResultsSecond.ForEach(x => x.ReinvestmentCapital = GetReinvestmentCapital(x, personSecond, incomeVariantResultCalculated, incomeTaxPayer, incomeDomicile.Id));
        contractResultsSecond.ForEach(x => x.TotalCapitalInclReinvestment = x.NetCapital.GetValueOrDefault() + x.ReinvestmentCapital.GetValueOrDefault());
        contractResultsSecond.ForEach(x => x.NetYieldRateAfterReinvestment = GetNetYieldRateAfterReinvestment(x, personSecond));
        contractResultsSecond.ForEach(x => x.TotalNetInvestment = GetTotalNetInvestment(x, personSecond));
        providence3ARoiPersonResultSecond.TaxPayerTotal = contractResultsSecond.Sum(x => x.TotalCapitalInclReinvestment.GetValueOrDefault());
        providence3ARoiPersonResultSecond.TotalOtherCapitalPaymentsInYear = personSecond.ProvidenceCapitalPayments.Sum(x => x.Capital);
        providence3ARoiPersonResultSecond.TotalNetInvestment = contractResultsSecond.Sum(x => x.TotalNetInvestment);
      }
    }

    /// <summary>
    /// Reduced result used when tax data is missing or a person is at pension age. It carries the
    /// id, the main domicile's text and taxable incomes, and one person row per present person.
    /// Those rows hold contract ids, gender and birth date but no figures.
    /// </summary>
    private static Providence3ARoiVariantResult DoPersonCalculationIfDonotHave3aOfThisYearWithoutInvestment(Providence3ARoiVariant variant)
    {
      var incomeTaxPayer = variant.IncomeTaxPayer;
      var result = new Providence3ARoiVariantResult()
      {
        Id = variant.Id
      };

      if (incomeTaxPayer != null)
      {
        var incomeDomicile = incomeTaxPayer.Domiciles.Single(x => x.IsMainTaxDomicile == true);
        result.IncomeDomicileDescription = IACalculator.GetDomicileDisplayText(incomeDomicile.Description, false, null, incomeDomicile.DomicileData.Municipality, incomeDomicile.DomicileData.Canton);
        // The taxable incomes are cut off at 0 before being stored.
        var variantCalcResult = IACalculator.Calculate(variant.IncomeVariant);
        result.TaxableIncomeCanton = Math.Max(0, variantCalcResult.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayer.Id).DomicileResults.Single(x => x.DomicileId == incomeDomicile.Id).TaxableValueResult.TaxableIncomeCanton);
        result.TaxableIncomeFederation = Math.Max(0, variantCalcResult.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayer.Id).DomicileResults.Single(x => x.DomicileId == incomeDomicile.Id).TaxableValueResult.TaxableIncomeFederation);
      }

      var family = variant.IncomeVariant?.Family;
      if (variant.PersonLeading != null)
      {
        result.TaxPayerResults.Add(CalculatePerson(variant.PersonLeading, true, family, incomeTaxPayer));
      }
      if (variant.PersonSecond != null)
      {
        result.TaxPayerResults.Add(CalculatePerson(variant.PersonSecond, false, family, incomeTaxPayer));
      }
      return result;
    }

    /// <summary>
    /// For every contract, records other capital expected in its expiry year. The "Leading" field
    /// holds the contract holder's own other capital payments plus their other contracts expiring
    /// that year, excluding the contract itself. The "Second" field holds the partner's capital
    /// payments plus all the partner's contracts expiring that year. For the second person's
    /// contracts, "Leading" therefore means their own side and "Second" the leading person's side.
    /// </summary>
    private static void PersonCalculationProvidenceCapital(
      Providence3ARoiPersonResult providence3ARoiPersonResultLeading,
      Providence3ARoiPersonResult providence3ARoiPersonResultSecond,
      Providence3ARoiPerson personLeading,
      Providence3ARoiPerson personSecond)
    {
      providence3ARoiPersonResultLeading.ContractResults.ForEach(x => x.OtherCapitalsSameYearLeading = personLeading.ProvidenceCapitalPayments.Where(y => y.Year == x.ExpiryYear).Sum(y => y.Capital));
      foreach (var contractResult in providence3ARoiPersonResultLeading.ContractResults)
      {
        // Example: contracts of 50000 and 30000 both expiring in the same year, plus a 20000
        // capital payment in that year, give the first contract 20000 + 30000 = 50000.
        contractResult.OtherCapitalsSameYearLeading += providence3ARoiPersonResultLeading.ContractResults
          .Where(x => x.ContractId != contractResult.ContractId && x.ExpiryYear == contractResult.ExpiryYear)
          .Sum(x => x.TotalCapitalExpected.GetValueOrDefault());
      }

      // The partner fields are set only when a second person exists; otherwise they keep whatever
      // value the row already had.
      if (personSecond != null)
      {
        providence3ARoiPersonResultLeading.ContractResults.ForEach(x => x.OtherCapitalsSameYearSecond = personSecond.ProvidenceCapitalPayments.Where(y => y.Year == x.ExpiryYear).Sum(y => y.Capital));
        foreach (var contractResult in providence3ARoiPersonResultLeading.ContractResults)
        {
          contractResult.OtherCapitalsSameYearSecond += providence3ARoiPersonResultSecond.ContractResults
            .Where(x => x.ExpiryYear == contractResult.ExpiryYear)
            .Sum(x => x.TotalCapitalExpected.GetValueOrDefault());
        }

        providence3ARoiPersonResultSecond.ContractResults.ForEach(x => x.OtherCapitalsSameYearLeading = personSecond.ProvidenceCapitalPayments.Where(y => y.Year == x.ExpiryYear).Sum(y => y.Capital));
        foreach (var contractResult in providence3ARoiPersonResultSecond.ContractResults)
        {
          contractResult.OtherCapitalsSameYearLeading += providence3ARoiPersonResultSecond.ContractResults
            .Where(x => x.ContractId != contractResult.ContractId && x.ExpiryYear == contractResult.ExpiryYear)
            .Sum(x => x.TotalCapitalExpected.GetValueOrDefault());
        }

        providence3ARoiPersonResultSecond.ContractResults.ForEach(x => x.OtherCapitalsSameYearSecond = personLeading.ProvidenceCapitalPayments.Where(y => y.Year == x.ExpiryYear).Sum(y => y.Capital));
        foreach (var contractResult in providence3ARoiPersonResultSecond.ContractResults)
        {
          contractResult.OtherCapitalsSameYearSecond += providence3ARoiPersonResultLeading.ContractResults
            .Where(x => x.ExpiryYear == contractResult.ExpiryYear)
            .Sum(x => x.TotalCapitalExpected.GetValueOrDefault());
        }
      }
    }

    /// <summary>
    /// Rate-defining capital is the contract's own expected capital plus the holder's same-year
    /// other capital, with the partner's same-year capital added only when the tax wrapper reports
    /// that spouses' capital is cumulated for that year and canton. Example: 100000 + 50000 =
    /// 150000, or 190000 with 40000 from the partner.
    /// </summary>
    private static decimal? GetRatedefiningCapital(Providence3ARoiContractResult contractResult, int year, CantonType? cantonType)
    {
      var capital = contractResult.TotalCapitalExpected.GetValueOrDefault() + contractResult.OtherCapitalsSameYearLeading.GetValueOrDefault();
      if (TaxWrapper.Instance.CumulationProvidenceCapitalSpouses(year, cantonType))
      {
        capital += contractResult.OtherCapitalsSameYearSecond.GetValueOrDefault();
      }
      return capital;
    }

    /// <summary>
    /// Solves for the yearly rate at which the starting capital plus the net yearly outlay over the
    /// duration grows to the net capital after payout taxes. Any exception from the solver, or a
    /// missing contract, gives null.
    /// </summary>
    private static decimal? GetNetYieldRate(Providence3ARoiContractResult contractResult, Providence3ARoiPerson person)
    {
      decimal? netYieldRate;
      try
      {
        var duration = contractResult.Duration.GetValueOrDefault();
        var netPaymentPerYear = contractResult.NetPaymentPerYear.GetValueOrDefault();
        var startingCapital = person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId).StartingCapital;
        netYieldRate = Financial.ApproximateRate(duration, netPaymentPerYear, startingCapital, contractResult.NetCapital.GetValueOrDefault(), false, false, 0.1m);
      }
      catch (Exception)
      {
        netYieldRate = null;
      }
      return netYieldRate;
    }

    /// <summary>
    /// Derives a rate from gross yearly payment and starting capital up to guaranteed plus surplus
    /// maturity capital. The contract lookup sits outside the try, so a missing contract throws,
    /// while solver failures return null.
    /// </summary>
    private static decimal? GetExpectedYieldRateFromMaturityCapital(Providence3ARoiContractResult contractResult, Providence3ARoiPerson person)
    {
      var selectedContract = person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId);
      try
      {
        var duration = contractResult.Duration.GetValueOrDefault();
        var maturityCapital = selectedContract.GuaranteedMaturityCapital.GetValueOrDefault() + selectedContract.SurplusMaturityCapital.GetValueOrDefault();
        return Financial.ApproximateRate(duration, selectedContract.YearlyPayment, selectedContract.StartingCapital, maturityCapital, false, false, 0.1m);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Returns null unless the contract reinvests and has a product B. An explicit rate on the
    /// contract wins over the product's defaults. Any gender other than male, including null, takes
    /// the women's yield.
    /// </summary>
    private static decimal? GetExpectedYieldRate(Providence3ARoiContractResult contractResult,
    Providence3ARoiPerson person, GenderType? genderType)
    {
      var selectedContract = person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId);
      if (!selectedContract.IncludingReinvestment ||
          selectedContract.ProductB == null)
      {
        return null;
      }
      else if (selectedContract.ExpectedYieldRateB != null)
      {
        return selectedContract.ExpectedYieldRateB.Value;
      }
      else
      {
        var expectedYieldRate3B = (genderType == GenderType.Male
          ? selectedContract.ProductB.YieldMan
          : selectedContract.ProductB.YieldWomen);
        return expectedYieldRate3B;
      }
    }

    private static decimal? GetReinvestmentCapital(Providence3ARoiContractResult contractResult,
      Providence3ARoiPerson person, IncomeVariantResult taxes,
      IncomeTaxPayer incomeTaxPayerLeading, int domicileId)
    {
      var marginalTaxRate =
        taxes.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayerLeading.Id).DomicileResults
             .Single(x => x.DomicileId == domicileId).IncomeTaxesResult.MarginalTaxRate;
      // The 3b yield is reduced by the marginal tax rate. For example, 0.03 at a marginal rate of
      // 0.25 gives 0.0225.
      var yieldRateAfterTaxes = contractResult.ExpectedYieldRate3B.GetValueOrDefault() * (1 - marginalTaxRate);
      var duration = contractResult.Duration.GetValueOrDefault();
      // The absolute tax savings are treated as the amount reinvested each year over the contract
      // duration, starting from 0.
      var yearlyTaxSavings = Math.Abs(contractResult.YearlyTaxSavings.GetValueOrDefault());
      // The marginal rate lookup above runs before this check, so a missing tax payer or domicile
      // result throws even for contracts without reinvestment.
      if (!person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId).IncludingReinvestment)
      {
        return null;
      }
      try
      {
        return Financial.CalculateEndAmount(duration, yearlyTaxSavings, yieldRateAfterTaxes, 0, false, false);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Without reinvestment the plain net yield rate is reused. With reinvestment the rate is
    /// solved from the gross yearly payment, since the tax savings go into the 3b part, up to net
    /// capital plus reinvestment capital. Solver failures give null.
    /// </summary>
    private static decimal? GetNetYieldRateAfterReinvestment(Providence3ARoiContractResult contractResult,
      Providence3ARoiPerson person)
    {
      var selectedContract = person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId);
      var duration = contractResult.Duration.GetValueOrDefault();
      var totalCapital = contractResult.NetCapital.GetValueOrDefault() + contractResult.ReinvestmentCapital.GetValueOrDefault();
      if (!selectedContract.IncludingReinvestment)
      {
        return contractResult.NetYieldRate;
      }
      try
      {
        return Financial.ApproximateRate(duration, selectedContract.YearlyPayment, selectedContract.StartingCapital, totalCapital, false, false, 0.1m);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Total own money put in: starting capital plus the yearly outlay times the duration. The
    /// outlay is the gross payment when savings are reinvested and the net payment otherwise.
    /// Example: 10000 start, 5500 net a year for 20 years gives 120000.
    /// </summary>
    private static decimal GetTotalNetInvestment(Providence3ARoiContractResult contractResult,
      Providence3ARoiPerson person)
    {
      var selectedContract = person.Providence3AContracts.Single(x => x.Id == contractResult.ContractId);
      decimal money = 0;
      if (selectedContract.IncludingReinvestment)
      {
        money += selectedContract.YearlyPayment;
      }
      else
      {
        money += contractResult.NetPaymentPerYear.GetValueOrDefault();
      }

      return selectedContract.StartingCapital + money * contractResult.Duration.GetValueOrDefault();
    }

    /// <summary>
    /// Payout tax on one contract's expected capital, paid in its expiry year, or in the income
    /// year when no expiry year is set. Child counts, tariffs and municipality are determined for
    /// that year, and the result is canton, municipality, parish and federal tax added together.
    /// </summary>
    private static decimal GetProvidenceCapitalTaxes(
      Providence3ARoiPersonResult providence3ARoiPersonResult,
      IncomeDomicile incomeDomicile,
      IncomeTaxPayer incomeTaxPayer,
      IncomeTaxPayer casePersonLeading,
      IncomeVariantResult incomeVariantResult,
      IncomeVariant incomeVariant,
      Providence3ARoiContractResult contractResult)
    {
      var cantonType = incomeDomicile.DomicileData.Canton;
      var countOfPersons = FamilyCalculator.GetNumberPersons(incomeTaxPayer.AssignedPersons);
      var taxPayerResult = incomeVariantResult.TaxPayerResults.Single(x => x.TaxPayerId == incomeTaxPayer.Id);
      var year = contractResult.ExpiryYear.HasValue ? contractResult.ExpiryYear.GetValueOrDefault() : incomeVariant.Year;

      FamilyCalculator.CalculateChildCountChildrenResponsibilityTypeAndChildParameters(
        year,
        incomeTaxPayer.AssignedPersons,
        incomeTaxPayer.ChildrenCount,
        incomeTaxPayer.ChildrenResponsibility,
        incomeVariant.Family,
        out int childrenCount,
        out _,
        out var childParameters,
        out var childResponsibilityType,
        out _);

      var childrenCountAndResponsibility = TaxWrapper.Instance.DetermineChildrenCountAndResponsibility(
        new DateTime(year, 1, 1),
        childParameters ?? new Collection<ChildParameter>());

      if (childrenCountAndResponsibility != null)
      {
        // This writes into the tax payer result of the shared income variant result passed in, so
        // the child count stored there is the one from the last contract processed.
        taxPayerResult.ChildrenCount = childrenCountAndResponsibility.ChildrenCount;
      }

      var isLeadingTarif = incomeVariant.TaxPayerLeading.Id == incomeTaxPayer.Id;
      FamilyCalculator.ChildrenAssignment(
        incomeVariant.Family,
        isLeadingTarif,
        incomeVariantResult.Partnership,
        childrenCount,
        childResponsibilityType,
        casePersonLeading?.ChildrenCount ?? 0,
        casePersonLeading?.ChildrenResponsibility ?? ChildrenResponsibilityType.Full,
        0m,
        0m,
        out int taxDisplacementAmount,
        out int childResponsibility);

      var tariffCanton = TaxWrapper.Instance.GetTariffCanton(cantonType, year, incomeVariantResult.Partnership, childResponsibility, taxDisplacementAmount, 0m, 0m);
      var tariffFederal = TaxWrapper.Instance.GetTariffFederal(year, incomeVariantResult.Partnership, childResponsibility, taxDisplacementAmount, 0m, 0m);
      var childrenCountTaxPayer = taxPayerResult.ChildrenCount;
      // For a later payout year, the municipality is mapped through the tax wrapper to the one
      // that applies in that year.
      var municipality = incomeVariant.Year == year
        ? incomeDomicile.DomicileData.Municipality
        : TaxWrapper.Instance.GetTargetMunicipality(incomeVariant.Year, cantonType, incomeDomicile.DomicileData.Municipality, year);

      var totalCapitalExpected = contractResult.TotalCapitalExpected;
      var gender = providence3ARoiPersonResult.Gender;
      var expirationAge = contractResult.ExpirationAge;
      var ratedefiningCapitalFederal = contractResult.RatedefiningCapitalFederal;
      var ratedefiningCapital = contractResult.RatedefiningCapital;

      // Any missing input makes the tax 0. The child and tariff steps above have already run by
      // then, including the child-count update.
      if (
        totalCapitalExpected == null ||
        gender == null ||
        expirationAge == null ||
        ratedefiningCapitalFederal == null ||
        ratedefiningCapital == null
      )
      {
        return 0;
      }

      var calculationResult = TaxWrapper.Instance.GetTaxesProvidenceCapital(
        cantonType,
        countOfPersons,
        tariffCanton,
        tariffFederal,
        year,
        childrenCountTaxPayer,
        municipality,
        incomeDomicile.DomicileData.ParishLeading,
        incomeDomicile.DomicileData.ParishSecond,
        totalCapitalExpected.Value,
        totalCapitalExpected.Value,
        taxPayerResult.DenominationLeading,
        taxPayerResult.DenominationSecond,
        gender.Value,
        GenderType.Male,
        expirationAge.Value,
        0,
        ratedefiningCapitalFederal.Value,
        ratedefiningCapital.Value
      );
      return calculationResult.CantonTax + calculationResult.MunicipalityTax + calculationResult.ParishTaxTotal + calculationResult.FederalTax;
    }

    /// <summary>
    /// Does nothing when the person is absent, so no row is added for a missing second person.
    /// </summary>
    private static void PersonCalculation(
      Providence3ARoiPerson person,
      Providence3ARoiPersonResult result,
      Providence3ARoiVariantResult variantResult,
      IncomeVariant incomeVariant,
      decimal totalPayment3A,
      decimal taxGainInEveryArea)
    {
      if (person == null)
      {
        return;
      }

      foreach (var contract in person.Providence3AContracts)
      {
        CalculateContract(incomeVariant, contract, result, person, totalPayment3A, taxGainInEveryArea);
      }
      // Net new premium is the gross new payment minus the tax savings of contracts that do not
      // reinvest them. Example: 7000 paid with 1500 savings on non-reinvesting contracts gives
      // 5500.
      result.Prime3ANewNet = result.Payment3ANew;
      var newContractResults = result.ContractResults;

      foreach (var contract in person.Providence3AContracts)
      {
        var newContractResultPerson = newContractResults.Single(x => x.ContractId == contract.Id);
        if (!contract.IncludingReinvestment)
        {
          result.Prime3ANewNet -= newContractResultPerson.YearlyTaxSavings;
        }
      }
      variantResult.TaxPayerResults.Add(result);
    }

    /// <summary>
    /// Sets the expiry data, tax savings share, expected capital and expected yield rate of one
    /// contract row, and adds the contract to the person's totals.
    /// </summary>
    private static void CalculateContract(
      IncomeVariant incomeVariant,
      Providence3ARoiContract contract,
      Providence3ARoiPersonResult personResult,
      Providence3ARoiPerson person,
      decimal totalPayment3A,
      decimal taxGainInEveryArea)
    {
      var contractResult = personResult.ContractResults.Single(x => x.ContractId == contract.Id);
      var dateOfBirth = personResult.DateOfBirth;
      if (dateOfBirth.HasValue)
      {
        var expirationAge = contract.ExpirationAge;
        // A missing or non-positive expiration age falls back to the benefit retirement age from
        // the provider, looked up by gender, birth year and income year.
        if (!expirationAge.HasValue || expirationAge.Value <= 0)
        {
          var retirementAge = ProvidenceDataProvider.Instance.GetBenefitRetirementAge(personResult.Gender == GenderType.Male, personResult.DateOfBirth.Value.Year, incomeVariant.Year);
          expirationAge = retirementAge.Year;
        }
        contractResult.ExpirationAge = expirationAge;
        // Example: expiration age 65 and a birth year 40 years before the income year give a
        // duration of 65 - 40 = 25. Without a birth date, expiry and duration stay unset and later
        // steps treat the duration as 0.
        contractResult.ExpiryYear = contractResult.ExpirationAge + personResult.DateOfBirth.Value.Year;
        contractResult.Duration = contractResult.ExpirationAge + personResult.DateOfBirth.Value.Year - incomeVariant.Year;
      }

      if (totalPayment3A > 0)
      {
        // Share of the tax gain by payment. For example, a gain of 1500 and a payment of 4000 out
        // of 6000 give 1000. With total payments of 0 the savings stay unset to avoid dividing by
        // zero.
        contractResult.YearlyTaxSavings = taxGainInEveryArea * (contract.YearlyPayment / totalPayment3A);
      }
      personResult.Payment3ANew = personResult.Payment3ANew.GetValueOrDefault() + contract.YearlyPayment;
      personResult.TaxGain = personResult.TaxGain.GetValueOrDefault() + contractResult.YearlyTaxSavings;

      // Bank products grow the starting capital and yearly payments at the expected rate over the
      // duration. Other products take guaranteed plus surplus maturity capital as the outcome and
      // derive the rate back from it.
      if (contract.ProductA.ProductType == ThirdPillarProductType.Bank)
      {
        if (contract.ExpectedYieldRateA.HasValue)
        {
          contractResult.ExpectedYieldRate = contract.ExpectedYieldRateA;
        }
        else
        {
          contractResult.ExpectedYieldRate = personResult.Gender == GenderType.Male
            ? contract.ProductA.YieldMan
            : contract.ProductA.YieldWomen;
        }
        try
        {
          contractResult.TotalCapitalExpected = Financial.CalculateEndAmount(
            contractResult.Duration.GetValueOrDefault(),
            contract.YearlyPayment,
            contractResult.ExpectedYieldRate.GetValueOrDefault(),
            contract.StartingCapital,
            false,
            false);
        }
        catch (Exception)
        {
          contractResult.TotalCapitalExpected = null;
        }
      }
      else
      {
        contractResult.TotalCapitalExpected = contract.GuaranteedMaturityCapital.GetValueOrDefault() + contract.SurplusMaturityCapital.GetValueOrDefault();
        contractResult.ExpectedYieldRate = GetExpectedYieldRateFromMaturityCapital(contractResult, person);
      }

      if (contractResult.ExpectedYieldRate.HasValue)
      {
        // A negative rate is stored as 0. This happens after the expected capital was computed, so
        // that capital still reflects the original rate.
        contractResult.ExpectedYieldRate = Math.Max(0, contractResult.ExpectedYieldRate.Value);
      }
    }

    /// <summary>
    /// Returns null for a missing person, otherwise a row with one empty contract result per
    /// contract. Gender and birth date come from the family person chosen by AssignedPersons when a
    /// family and tax payer exist, else from the person. Family gender defaults to male; without a
    /// family, the second person defaults to female.
    /// </summary>
    private static Providence3ARoiPersonResult CalculatePerson(Providence3ARoiPerson person, bool isLeading, Family family, IncomeTaxPayer incomeTaxPayer)
    {
      if (person == null)
      {
        return null;
      }

      var result = new Providence3ARoiPersonResult()
      {
        PersonId = person.Id,
        IsLeading = isLeading
      };

      foreach (var contract in person.Providence3AContracts)
      {
        var contractResult = new Providence3ARoiContractResult()
        {
          ContractId = contract.Id
        };
        result.ContractResults.Add(contractResult);
      }
      if (family != null && incomeTaxPayer != null)
      {
        // With Both, the flag picks the family person. With Leading or Second, that family person
        // is used for whichever person is being calculated. For any other value, gender and birth
        // date stay unset.
        if (incomeTaxPayer.AssignedPersons == AssignedPersonsType.Both)
        {
          if (isLeading)
          {
            result.Gender = family.PersonLeading.Gender.HasValue ? family.PersonLeading.Gender.Value : GenderType.Male;
            result.DateOfBirth = family.PersonLeading.DateOfBirth.HasValue ? family.PersonLeading.DateOfBirth.Value : person.DateOfBirth;
          }
          else
          {
            result.Gender = family.PersonSecond.Gender.HasValue ? family.PersonSecond.Gender.Value : GenderType.Male;
            result.DateOfBirth = family.PersonSecond.DateOfBirth.HasValue ? family.PersonSecond.DateOfBirth.Value : person.DateOfBirth;
          }
        }
        else if (incomeTaxPayer.AssignedPersons == AssignedPersonsType.Leading)
        {
          result.Gender = family.PersonLeading.Gender.HasValue ? family.PersonLeading.Gender.Value : GenderType.Male;
          result.DateOfBirth = family.PersonLeading.DateOfBirth.HasValue ? family.PersonLeading.DateOfBirth.Value : person.DateOfBirth;
        }
        else if (incomeTaxPayer.AssignedPersons == AssignedPersonsType.Second)
        {
          result.Gender = family.PersonSecond.Gender.HasValue ? family.PersonSecond.Gender.Value : GenderType.Male;
          result.DateOfBirth = family.PersonSecond.DateOfBirth.HasValue ? family.PersonSecond.DateOfBirth.Value : person.DateOfBirth;
        }
      }
      else
      {
        result.DateOfBirth = person.DateOfBirth;
        if (isLeading)
        {
          result.Gender = person.Gender.HasValue ? person.Gender.Value : GenderType.Male;
        }
        else
        {
          result.Gender = person.Gender.HasValue ? person.Gender.Value : GenderType.Female;
        }
      }
      return result;
    }

    /// <summary>
    /// True only when the leading person and, if present, the second person are both below pension
    /// age in the given year.
    /// </summary>
    private static bool PersonOwnsProvidence3AContractsInYear(Providence3ARoiPersonResult providence3ARoiPersonResultLeading, Providence3ARoiPersonResult providence3ARoiPersonResultSecond, int sameYear)
    {
      var leading = PersonOwnsProvidence3AContractsInYear(providence3ARoiPersonResultLeading, sameYear);
      var second = true;
      if (providence3ARoiPersonResultSecond != null)
      {
        second = PersonOwnsProvidence3AContractsInYear(providence3ARoiPersonResultSecond, sameYear);
      }
      if (leading && second)
      {
        return true;
      }
      return false;
    }

    private static bool PersonOwnsProvidence3AContractsInYear(Providence3ARoiPersonResult person, int year)
    {
      // Without gender or birth date the person counts as not qualifying, which sends Calculate to
      // the reduced result.
      if (person.Gender == null || person.DateOfBirth == null)
      {
        return false;
      }
      // The pension age is looked up with the current calendar year. Example: pension age 65 and
      // an age of 64 in the given year return true; an age of 65 returns false.
      var pensionAge = TaxWrapper.Instance.GetPensionAge(person.Gender.Value, person.DateOfBirth.Value, DateTime.Today.Year);
      int ageInYear = year - person.DateOfBirth.Value.Year;
      if (pensionAge.Year > ageInYear)
      {
        return true;
      }
      return false;
    }

    #endregion

    #region Private Fields and Constants

    /// <summary>
    /// Logger for this class, used when Calculate wraps and rethrows a failure.
    /// </summary>
    private static readonly ILogger Log = LogManager.GetLogger(typeof(Providence3ARoiCalculator));

    #endregion
  }
}
