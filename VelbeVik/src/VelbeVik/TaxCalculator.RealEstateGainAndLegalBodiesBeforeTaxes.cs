/*
 * Computes real estate gain and transfer taxes and the profit and capital taxes of legal bodies,
 * with each public method loading the canton's data for the year through GetCantonData and leaving
 * the scales and coefficients to it. The gain and transfer methods split the tax into canton,
 * municipality and, for gains, parish shares, each rounded to 0.1. TaxesLegalBodiesBeforeTaxes
 * handles tax that is deducted from its own base: it guesses the total tax, reduces profit and
 * capital by it, calls TaxesLegalBodiesAfterTaxes, and halves the gap until the guess and the
 * resulting tax agree within 10. The private helpers feed that loop, and several methods change
 * the canton and municipality strings on the caller's parameter object.
 */
using System;
using System.Linq;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;
using VelbeVik.Interface;

namespace VelbeVik
{
  public partial class TaxCalculator
  {
    /// <summary>
    /// Returns the "Bemessungsperiode" ("year", "calendar year" or "none") in which the information
    /// for real estate gains taxes is stored
    /// (i.e. whether the tax amounts are relevant for the year or for the calendar year)
    /// </summary>
    /// <param name="year"></param>
    /// <param name="shortnameCanton"></param>
    /// <returns></returns>
    public EnmCumulationPeriod RealEstateGainCumulationPeriod(int year, string shortnameCanton)
    {
      // Matches the exact code string, so a lowercase code such as "bl" reaches the default branch
      // and yields None.
      switch (shortnameCanton)
      {
        case "BL":
          return EnmCumulationPeriod.Year;
        case "BE":
        case "SZ":
        case "GR":
        case "JU":
          return EnmCumulationPeriod.CalendarYear;
        default:
          return EnmCumulationPeriod.None;
      }
    }

    #region RESTmise à jour Selnerel
    /// <summary>
    /// Counts whole years and months from the day-of-month comparison alone. Example: bought on day
    /// 15 of month 3, sold on day 10 of month 2 ten years later: years 10, months -1, the earlier
    /// day lowers months to -2, and the borrow gives 9 years 10 months.
    /// </summary>
    public HoldingPeriod CalculateRealEstateHoldingPeriod(DateTime salesDate, DateTime acquisitionDate)
    {
      int totalMonths;
      var years = salesDate.Year - acquisitionDate.Year;
      var days = salesDate.Day - acquisitionDate.Day;

      totalMonths = salesDate.Month - acquisitionDate.Month;

      // A sale day earlier in the month than the acquisition day means the last month is not
      // complete, so it is not counted.
      if (days < 0)
      {
        totalMonths--;
      }

      // A negative month difference borrows one year, which keeps Months in 0 to 11 when the sale
      // is not before the acquisition.
      if (totalMonths < 0)
      {
        years    -= 1;
        totalMonths += 12;
      }

      return new HoldingPeriod { Years = years, Months = totalMonths };
    }
    #endregion

    #region Gains immobiliers - Taxation

    /// <summary>
    /// Delegates entirely to the canton data of the tax year, passing the acquisition year and the
    /// investment flag.
    /// </summary>
    public decimal GetRealEstatePriceIndex(int year, string shortnameCanton, int acquisitionYear, bool forInvestment)
    {
      return GetCantonData(year, shortnameCanton).CalculateAgeBasedAmount(acquisitionYear, forInvestment);
    }

    public TaxesRealEstateGainResults TaxesRealEstateGain(TaxesRealEstateGainParams taxParams)
    {
      var results = new TaxesRealEstateGainResults();

      // Without an acquisition date no holding time can be measured, and the results object is
      // returned with its default values.
      if (taxParams.AcquisitionDate.HasValue)
      {
        var assessment = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);

        // Legal bodies in a canton whose municipal gain tax is dualistic get empty results for
        // years before 2018.
        if (taxParams.IsLegalBody && assessment.CantonParams.MunicipalDualistic && taxParams.Year < 2018) return results;

        var years = CalculateDateDifference(DateDifferenceUnit.Years, taxParams.AcquisitionDate.Value, taxParams.SalesDate);

        // The rate-defining gain selects the rate from the scale, while the taxable gain is the
        // amount that rate is applied to; both get the property gain scale rounding.
        var ratedefiningGain = assessment.ApplyScaleRounding(taxParams.RatedefiningGain, EnmScaleType.PropertyGain);

        var taxableGain = assessment.ApplyScaleRounding(taxParams.TaxableGain, EnmScaleType.PropertyGain);

        var months = CalculateDateDifference(DateDifferenceUnit.Months, taxParams.AcquisitionDate.Value, taxParams.SalesDate);

        // The unitary tax is computed on the rate-defining gain itself and is not prorated to the
        // taxable gain like the shares below.
        results.CantonUnitaryTax = Math.Round(assessment.CalculateScaledAmountWithFlag(ratedefiningGain, years, months, taxParams.WithoutSurcharge, taxParams.NumYearsSelfHabitation, taxParams.AcquisitionPrice, taxParams.ValueEnhancingInvestments, false), 1, MidpointRounding.AwayFromZero);
        results.Years = years;

        results.Months = months;

        // The scale tax on the rate-defining gain becomes an average rate, which is then applied
        // to the taxable gain. Example: rate-defining gain 200000 with tax 20000 and taxable gain
        // 150000 gives 20000 / 200000 * 150000 = 15000.0. A zero rate-defining gain gives 0
        // instead of dividing by zero.
        results.CantonTax = ratedefiningGain == 0 ? 0 : Math.Round(assessment.CalculateScaledAmount(ratedefiningGain, years, months, taxParams.WithoutSurcharge, taxParams.NumYearsSelfHabitation, taxParams.AcquisitionPrice, taxParams.ValueEnhancingInvestments) / ratedefiningGain * taxableGain, 1, MidpointRounding.AwayFromZero);
        // Rate is tax per taxable gain; a zero taxable gain yields 0 rather than a division error.
        results.CantonRate = taxableGain == 0 ? 0 : results.CantonTax / taxableGain;

        // Same prorating scheme as the canton share, with the municipality's amount for the gain.
        results.MunicipalityTax = ratedefiningGain == 0 ? 0 : Math.Round(assessment.CalculatePeriodAmount(taxParams.NameMunicipality, ratedefiningGain, years, months, taxParams.WithoutSurcharge, taxParams.NumYearsSelfHabitation, taxParams.AcquisitionPrice, taxParams.ValueEnhancingInvestments) / ratedefiningGain * taxableGain, 1, MidpointRounding.AwayFromZero);
        results.MunicipalityRate = taxableGain == 0 ? 0 : results.MunicipalityTax / taxableGain;

        // The parish amount also depends on denomination, parish name and whether the payer is a
        // legal body.
        results.ParishTaxTotal = ratedefiningGain == 0 ? 0 : Math.Round(assessment.CalculateFullDenominatedAmount(taxParams.NameMunicipality, taxParams.Denomination, ratedefiningGain, years, months, taxParams.WithoutSurcharge, taxParams.NumYearsSelfHabitation, taxParams.AcquisitionPrice, taxParams.ValueEnhancingInvestments, taxParams.NameParish, taxParams.IsLegalBody) / ratedefiningGain * taxableGain, 1, MidpointRounding.AwayFromZero);
        results.ParishRate = taxableGain == 0 ? 0 : results.ParishTaxTotal / taxableGain;

        // Coefficients are for display only and do not enter the tax amounts computed above.
        results.MunicipalityCoefficient = assessment.CalculateTaxByKind(taxParams.NameMunicipality, EnmTaxKind.Income);

        // The total is the three prorated shares; the unitary tax is not included.
        results.TotalTax = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;

        // The canton coefficient is read from the natural person rate whether or not the payer is
        // a legal body.
        results.CantonCoefficient = assessment.CantonParams.NaturalPersonRate;

        results.ParishCoefficient = assessment.CalculateKindedAmount(taxParams.NameMunicipality, taxParams.Denomination, taxParams.NameParish, EnmTaxKind.Income);

        results.TotalTaxRate = taxableGain == 0 ? 0 : results.TotalTax / taxableGain;
        results.TaxCoefficients = assessment.BuildRealestateGainCoefficients(taxParams.NameMunicipality, taxParams.Denomination, taxParams.NameParish);
      }

      return results;
    }

    public TaxesRealEstateTransferResults TaxesRealEstateTransfer(TaxesRealEstateTransferParams taxParams)
    {
      // Years before the first entry of transferTaxFiscalYears give null, which callers can tell
      // apart from the zero-filled results returned next.
      if (taxParams.Year < transferTaxFiscalYears[0]) return null;
      var results = new TaxesRealEstateTransferResults();
        
      // A zero or negative taxable value returns zeros, which also keeps the rate divisions below
      // from dividing by zero.
      if (taxParams.TaxableValue <= 0) return results;

      // Uppercasing the canton code mutates the caller's object and throws if the code is null; a
      // null municipality name is left as is.
      taxParams.ShortnameCanton                = taxParams.ShortnameCanton.ToUpper();
      if (taxParams.NameMunicipality != null) taxParams.NameMunicipality = taxParams.NameMunicipality.Trim();

      var assessment = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);

        // Canton transfer tax, rounded to 0.1 away from zero, depends on the reduced and
        // self-inhabited flags.
        results.CantonTax = Math.Round(assessment.CalculateAdjustedAmount(taxParams.TaxableValue, taxParams.IsReduced, taxParams.IsSelfInhabited), 1, MidpointRounding.AwayFromZero);
        results.CantonRate = results.CantonTax / taxParams.TaxableValue;

        // The municipality share uses the same value and flags, looked up by municipality name.
        results.MunicipalityTax = Math.Round(assessment.CalculateNamedAmount(taxParams.NameMunicipality, taxParams.TaxableValue, taxParams.IsReduced, taxParams.IsSelfInhabited), 1, MidpointRounding.AwayFromZero);
        results.MunicipalityRate = results.MunicipalityTax / taxParams.TaxableValue;

        results.TotalTax = results.CantonTax + results.MunicipalityTax;
        results.TotalTaxRate = results.TotalTax / taxParams.TaxableValue;

      return results;
    }

    /// <summary>
    /// Real estate transfer taxes: Whether the canton provides the following:
    /// In LU, BE, OW, GL, ZG, FR, BL, BS, SO, TG and TI, the seller also pays transfer taxes (here 0%), see: https://www.bdo.ch/de-ch/news/2017/uebertragungssteuer-verschiedener-kantone
    /// </summary>
    public decimal TransferTaxParticipationSellerTax(string kanton, int year)
    {
      // Returns 0 for any canton and year, matching the 0% seller share named in the summary.
      return 0;
    }
    #endregion

    public Boolean HasImputationProfitToCapitalTax(int year, string shortnameCanton)
    {
      // Plain lookup of a canton flag for the given year; the other two methods below work the
      // same way.
      return GetCantonData(year, shortnameCanton).CantonParams.CreditProfitAgainstCapitalTax;
    }
    public Boolean IsRealEstateGainDualistic(int year, string shortnameCanton)
    {
      return GetCantonData(year, shortnameCanton).CantonParams.MunicipalDualistic;
    }
    public Boolean IsMunicipalityRelevantForTransferTax(int year, string shortnameCanton)
    {
      return GetCantonData(year, shortnameCanton).IsTaxExempt();
    }

    #region RESTmise à jour Selnerel

    /// <summary>
    /// With a defining rate of 0, the value after tax is scaled from the period to the full year:
    /// profit 100000, tax guess 10000, period 180 days, year 360 days gives 90000 / 180 * 360 =
    /// 180000. Otherwise the tax is taken from the given defining rate. A null rate compares
    /// unequal to 0 and yields null.
    /// </summary>
    private decimal? ComputeProportionalAmount(decimal? definingRate, decimal totalValue, decimal taxRate, int numberOfDaysInTaxPeriod, int daysInYear)
    {
      if (definingRate == 0)
        return (totalValue - taxRate) / numberOfDaysInTaxPeriod * daysInYear;

      return definingRate - taxRate;
    }

    /// <summary>
    /// Determine the defining values for the taxes,<br />
    /// if a defining rate is given, the tax amount is deducted from it,<br />
    /// otherwise the amount is extrapolated from the tax period to the whole tax year
    /// </summary>
    /// <param name="taxParams"></param>
    /// <param name="taxRate"></param>
    /// <param name="daysInYear"></param>
    /// <returns></returns>
    private (decimal?, decimal?, decimal?, decimal?) ComputeRatedefAmounts(TaxesLegalBodiesBeforeTaxesParams taxParams, decimal taxRate, int daysInYear)
    {
      // All three profit figures are reduced by the same tax guess and, with no defining rate,
      // extrapolated to the whole year.
      var definingProfitCanton = ComputeProportionalAmount(taxParams.RatedefProfitCanton, taxParams.ProfitCanton, taxRate, taxParams.Period, daysInYear);
      var definingProfitFederation = ComputeProportionalAmount(taxParams.RatedefProfitFederation, taxParams.ProfitFederation, taxRate, taxParams.Period, daysInYear);
      // The real estate amount pairs the regular defining profit with the canton real estate
      // profit.
      var definingProfitRealestate = ComputeProportionalAmount(taxParams.RatedefProfitRegular, taxParams.ProfitRealestatesCanton, taxRate, taxParams.Period, daysInYear);
      // Capital is not scaled by the period: with no defining capital the plain capital is used
      // and the tax guess is not subtracted.
      var definingCapital = taxParams.RatedefCapital == 0 ? taxParams.Capital : taxParams.RatedefCapital - taxRate;

      return (definingProfitCanton, definingProfitFederation, definingProfitRealestate, definingCapital);
    }

    /// <summary>
    /// Determine the defining Amount for the taxes of the "Real Estate Profit" and the "Special Rate",<br />
    /// only in the case of "Holding Company" form.<br />
    /// Taxes that are of the form:<br />
    ///   x * (Real Estate Profit / Profit of the company)                + y * (Profits at a special rate / Profit of the company) +<br />
    ///   (if different from 0) z * (Real Estate Capital / Capital total) + (if different from 0) w * (Profits at a special rate / Profit of the company)
    /// </summary>
    /// <param name="taxParams"></param>
    /// <param name="taxesLegalBodies"></param>
    /// <returns>Tax in the case of "Real Estate Profit" and the "Special Rate"</returns>
    private decimal SumHoldingCompanyTaxes(TaxesLegalBodiesBeforeTaxesParams taxParams, TaxesLegalBodiesResults taxesLegalBodies)
    {
      // Do not add in the case of other forms of legal bodies
      if (taxParams.LegalForm != EnmLegalBodyType.HoldingCompany)
        return 0;

      // Canton, municipality and parish profit taxes count in full, while the federal profit tax
      // and the total capital taxes count only by the real estate share of federal profit and of
      // capital. A zero federal profit or capital drops that term instead of dividing by zero.
      return taxesLegalBodies.ProfitCantonTax + taxesLegalBodies.ProfitMunicipalityTax + taxesLegalBodies.ProfitParishTax +
        (taxParams.ProfitFederation != 0 ? taxesLegalBodies.ProfitFederalTax / taxParams.ProfitFederation * taxParams.ProfitRealestatesFederation : 0) +
        (taxParams.Capital != 0 ? taxesLegalBodies.CapitalTotalTaxes / taxParams.Capital * taxParams.CapitalRealestates : 0);
    }

    /// <summary>
    /// Determine the defining Amount for the taxes of the "Special Rate",<br />
    /// Taxes that are of the form:<br />
    ///   x * (Profits at a special rate / Profit of the company)
    /// </summary>
    /// <param name="taxParams"></param>
    /// <param name="taxesLegalBodies"></param>
    /// <returns>Tax in the case of "Special Rate"</returns>
    private decimal SumSpecialRateTaxes(TaxesLegalBodiesBeforeTaxesParams taxParams, TaxesLegalBodiesResults taxesLegalBodies)
    {
      // Adds the special-rate profit taxes of all four levels: federal, canton, municipality and
      // parish.
      return taxesLegalBodies.ProfitFederalTaxSpecialRate + taxesLegalBodies.ProfitCantonTaxSpecialRate + taxesLegalBodies.ProfitMunicipalityTaxSpecialRate + taxesLegalBodies.ProfitParishTaxSpecialRate;
    }

    #region Equation de Selnerel v2.39 à v2.42
    /// <summary>
    /// Determine the proportion of the net participation deduction<br />
    /// relative to the profit or capital after taxes
    /// </summary>
    /// <param name="profitCantonNetDeduction"></param>
    /// <param name="profitOrCapital"></param>
    /// <param name="taxRate"></param>
    /// <returns>NetParticipationProportion</returns>
    private decimal ComputeDeductionRate(decimal profitCantonNetDeduction, decimal profitOrCapital, decimal taxRate)
    {
      // The deduction is divided by profit or capital net of the current tax guess; the added
      // 0.001 keeps the divisor from being zero when the guess equals the base. Example: deduction
      // 5000, profit 60000, guess 10000 gives about 0.1.
      return profitCantonNetDeduction / (profitOrCapital - taxRate + (decimal).001);
    }
    #endregion

    /// <summary>
    /// Overrule outside check.
    /// </summary>
    /// <param name="year"></param>
    /// <param name="legalBodyType"></param>
    /// <returns></returns>
    public bool IsProfitRealestateActivated(int year, EnmLegalBodyType legalBodyType)
    {
      // True only for holding companies up to year 2019; the loop then tracks the real estate
      // related taxes between passes.
      return legalBodyType == EnmLegalBodyType.HoldingCompany && (year <= 2019);
    }

    /// <summary>
    /// Overrule outside check.
    /// </summary>
    /// <param name="year"></param>
    /// <param name="legalBodyType"></param>
    /// <returns></returns>
    public bool IsProfitsAtSpecialRateCantonActivated(int year, EnmLegalBodyType legalBodyType)
    {
			// True only for years 2020 to 2024 and the six legal forms listed.
			return year >= 2020 && year <= 2024 && (
        legalBodyType == EnmLegalBodyType.CorporateEntity ||
        legalBodyType == EnmLegalBodyType.DomiciliaryCompany ||
        legalBodyType == EnmLegalBodyType.Cooperative ||
        legalBodyType == EnmLegalBodyType.ManagementCompany ||
        legalBodyType == EnmLegalBodyType.InvestmentCompany ||
        legalBodyType == EnmLegalBodyType.HoldingCompany
        );
    }

    public TaxesLegalBodiesResults TaxesLegalBodiesBeforeTaxes(TaxesLegalBodiesBeforeTaxesParams taxParams)
    {
      // A null parameter object throws; out-of-range years or a zero period return null instead.
      if (taxParams == null) throw new ArgumentNullException(nameof(TaxesLegalBodiesBeforeTaxes));

      if (taxParams.Year < 1900 || taxParams.Year > 2200
        || taxParams.Period == 0) return null;

      #region calculate with earliest version

      // Both strings are changed on the caller's object, and the municipality name must not be
      // null here, unlike in the transfer method.
      taxParams.ShortnameCanton                = taxParams.ShortnameCanton.ToUpper();
      taxParams.NameMunicipality               = taxParams.NameMunicipality.Trim();

      var assessment    = GetCantonData(taxParams.Year, taxParams.ShortnameCanton);
      // The tax guess starts at 0, so the first pass computes the tax on the untaxed bases.
      var taxRate     = 0.0M;
      var daysInYear  = assessment.GetDaysInFiscalYear();

			(decimal? definingProfitCanton, decimal? definingProfitFederation, decimal? definingProfitRealestate, decimal? definingCapital) = ComputeRatedefAmounts(taxParams, taxRate, daysInYear);

      var taxResult = new TaxesLegalBodiesResults();
      decimal rightBorder = 0.0M;
      decimal managerialIncomeRight = 0.0M;
      decimal leftBorder = 0.0M;
      decimal managerialIncomeLeft = 0.0M;
      // Values from the previous pass decide how much of the guess is taken off real estate profit
      // and special-rate canton profit in the next one.
      decimal definingProfitRealestateBefore = 0.0M;
      decimal definingProfitSpecialRateCantonBefore = 0;
			decimal definingCapitalTotaxlTaxes = 0.0M;
      decimal netDeductionCanton;
      decimal netDeductionFederation;
      decimal netDeductionCapital;

      // At most 100 passes; if none converges, the last guess and last taxResult carry into the
      // definitive calculation.
      for (var iteration = 0; iteration < 100; iteration++)
      {
        #region first calculation

        // Deduction proportions depend on the base net of the guess, so they are recomputed on
        // every pass.
        netDeductionCanton = ComputeDeductionRate(taxParams.NetParticipationDeductionCanton, taxParams.ProfitCanton, taxRate);
        netDeductionFederation = ComputeDeductionRate(taxParams.NetParticipationDeductionFederation, taxParams.ProfitFederation, taxRate);
        netDeductionCapital = ComputeDeductionRate(taxParams.NetParticipationDeductionCapital, taxParams.Capital, taxRate);

        // Federal profit and capital are reduced by the full guess, canton profit by the guess
        // less the previous special-rate taxes, and real estate and special-rate canton profits by
        // at most the guess.
        taxResult = TaxesLegalBodiesAfterTaxes(new TaxesLegalBodiesAfterTaxesParams(	taxParams.Year, taxParams.ShortnameCanton, taxParams.NameMunicipality, taxParams.LegalForm,
                                                                            taxParams.ProfitFederation - taxRate, taxParams.ProfitCanton - (taxRate - definingProfitSpecialRateCantonBefore), taxParams.ProfitRealestatesCanton - Math.Min(definingProfitRealestateBefore, taxRate), taxParams.Capital - taxRate,
                                                                            taxParams.ProfitSpecialRateCanton - Math.Min(definingProfitSpecialRateCantonBefore, taxRate),
                                                                            taxParams.IdealPurpose, netDeductionFederation, netDeductionCanton, netDeductionCapital, taxParams.ProportionalCapital, taxParams.DividendNextYear,
                                                                            0,  // committeeProfit
                                                                            taxParams.WithTentatives,
                                                                            definingProfitFederation, definingProfitCanton, definingProfitRealestate, definingCapital, taxParams.Period,
                                                                            taxParams.RealEstateValue, taxParams.GrossIncomeWholesale, taxParams.GrossIncomeFabrication, taxParams.GrossIncomeMisc, taxParams.InvestedCapital,EnmTaxPayee.All));
        // Kept apart so the convergence checks below use the capital taxes of this pass.
        definingCapitalTotaxlTaxes = taxResult.CapitalTotalTaxes;

        // Each flag decides whether its amount is updated for the next pass; otherwise it keeps
        // its previous value, 0 on the first pass.
        if (IsProfitRealestateActivated(taxParams.Year, taxParams.LegalForm)) definingProfitRealestateBefore = SumHoldingCompanyTaxes(taxParams, taxResult);
        if (IsProfitsAtSpecialRateCantonActivated(taxParams.Year, taxParams.LegalForm)) definingProfitSpecialRateCantonBefore = SumSpecialRateTaxes(taxParams, taxResult);

        #endregion first calculation

        #region optimization
        // The tax to match is profit taxes plus capital taxes of this pass.
        var tax = taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes;

        // First pass: zero tax ends the loop with a guess of 0; otherwise the resulting tax
        // becomes the right border and the next guess.
        if (taxRate == 0)
        {
          if (tax == 0) break;

          rightBorder = taxResult.ProfitTotalTaxes;
          managerialIncomeRight = definingCapitalTotaxlTaxes;
          taxRate = taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes;
        }
        else if (taxRate > taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes + 10)
        {
          // Guess too high by more than 10: move halfway toward the left border, which starts at
          // 0, so a guess of 20000 becomes 10000. The border is updated only after the new guess
          // is formed from the old one.
          taxRate = leftBorder + managerialIncomeLeft + ((taxRate - leftBorder - managerialIncomeLeft) / 2);
          leftBorder = taxResult.ProfitTotalTaxes;
          managerialIncomeLeft = definingCapitalTotaxlTaxes;
        }
        else if (taxRate < 1M * (taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes - 10))
        {
          // Guess too low by more than 10: move halfway toward the right border, then record this
          // pass's taxes as the new right border.
          taxRate = taxRate + ((rightBorder + managerialIncomeRight - taxRate) / 2);
          rightBorder = taxResult.ProfitTotalTaxes;
          managerialIncomeRight = definingCapitalTotaxlTaxes;
        }
        else
        {
          // Within 10 of the resulting tax, that tax is taken as the final guess and the loop
          // stops.
          taxRate = taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes;
          break;
        }

        #endregion optimization

        (definingProfitCanton, definingProfitFederation, definingProfitRealestate, definingCapital) = ComputeRatedefAmounts(taxParams, taxRate, daysInYear);
      }

			#region definitive calculation

      // The deduction proportions use the guess as it stood before the next line replaces it with
      // the last computed tax.
      netDeductionFederation = ComputeDeductionRate(taxParams.NetParticipationDeductionFederation, taxParams.ProfitFederation, taxRate);
      netDeductionCanton = ComputeDeductionRate(taxParams.NetParticipationDeductionCanton, taxParams.ProfitCanton, taxRate);
      netDeductionCapital = ComputeDeductionRate(taxParams.NetParticipationDeductionCapital, taxParams.Capital, taxRate);

      // The defining amounts and the final call use the total tax from the last pass.
      taxRate = taxResult.ProfitTotalTaxes + definingCapitalTotaxlTaxes;

			(definingProfitCanton, definingProfitFederation, definingProfitRealestate, definingCapital) = ComputeRatedefAmounts(taxParams, taxRate, daysInYear);

      // Same parameter layout as in the loop, so the final figures are consistent with the
      // converged guess.
      var results = TaxesLegalBodiesAfterTaxes(new TaxesLegalBodiesAfterTaxesParams(	taxParams.Year, taxParams.ShortnameCanton, taxParams.NameMunicipality, taxParams.LegalForm,
                                                                          taxParams.ProfitFederation - taxRate, taxParams.ProfitCanton - (taxRate - definingProfitSpecialRateCantonBefore), taxParams.ProfitRealestatesCanton - Math.Min(definingProfitRealestateBefore, taxRate), taxParams.Capital - taxRate,
                                                                          taxParams.ProfitSpecialRateCanton - Math.Min(definingProfitSpecialRateCantonBefore, taxRate),
                                                                          taxParams.IdealPurpose, netDeductionFederation, netDeductionCanton, netDeductionCapital, taxParams.ProportionalCapital, taxParams.DividendNextYear,
                                                                          0,  // committeeProfit
                                                                          taxParams.WithTentatives,
                                                                          definingProfitFederation, definingProfitCanton, definingProfitRealestate, definingCapital, taxParams.Period,
                                                                          taxParams.RealEstateValue, taxParams.GrossIncomeWholesale, taxParams.GrossIncomeFabrication, taxParams.GrossIncomeMisc, taxParams.InvestedCapital,EnmTaxPayee.All));

      // Effective rates divide the last loop pass's taxes by the pre-tax inputs, with 0 for zero
      // bases.
      results.ProfitFederalEffectiveRate = taxParams.ProfitFederation == 0 ? 0 : taxResult.ProfitFederalTax / taxParams.ProfitFederation;
      results.ProfitCantonEffectiveRate = taxParams.ProfitCanton == 0 ? 0 : taxResult.ProfitCantonTax / taxParams.ProfitCanton;
      // Municipality and parish profit rates are also taken relative to the canton profit.
      results.ProfitMunicipalityEffectiveRate = taxParams.ProfitCanton == 0 ? 0 : taxResult.ProfitMunicipalityTax / taxParams.ProfitCanton;
      results.ProfitParishEffectiveRate = taxParams.ProfitCanton == 0 ? 0 : taxResult.ProfitParishTax / taxParams.ProfitCanton;
      // The combined rate is the sum of the three level rates, not a rate computed from a summed
      // tax.
      results.ProfitCantonMunicipalityParishEffectiveRate = results.ProfitCantonEffectiveRate + results.ProfitMunicipalityEffectiveRate + results.ProfitParishEffectiveRate;
      results.ProfitUnitaryEffectiveRate = taxParams.ProfitCanton == 0 ? 0 : taxResult.ProfitUnitaryTax / taxParams.ProfitCanton;

      // Capital rates follow the same pattern, each divided by the pre-tax capital.
      results.CapitalCantonEffectiveRate = taxParams.Capital == 0 ? 0 : taxResult.CapitalCantonTax / taxParams.Capital;
      results.CapitalMunicipalityEffectiveRate = taxParams.Capital == 0 ? 0 : taxResult.CapitalMunicipalityTax / taxParams.Capital;
      results.CapitalParishEffectiveRate = taxParams.Capital == 0 ? 0 : taxResult.CapitalParishTax / taxParams.Capital;
      results.CapitalCantonMunicipalityParishEffectiveRate = results.CapitalCantonEffectiveRate + results.CapitalMunicipalityEffectiveRate + results.CapitalParishEffectiveRate;
      results.CapitalUnitaryEffectiveRate = taxParams.Capital == 0 ? 0 : taxResult.CapitalUnitaryTax / taxParams.Capital;

      // Coefficient texts use the canton default, the municipality, and a parish label with no
      // denomination and no parish name.
      results.CantonCoefficientText = assessment.FormatDefaultText(true);
      results.MunicipalityCoefficientText = assessment.FormatText(taxParams.NameMunicipality, true);
      results.ParishCoefficientText = assessment.FormatDenominatedLabel(taxParams.NameMunicipality, EnmDenomination.None, string.Empty, true);
      // Canton and municipality coefficients depend on the legal form; the parish ones depend only
      // on the municipality.
      results.ProfitCantonCoefficient = assessment.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, taxParams.LegalForm);
      results.ProfitMunicipalityCoefficient = assessment.GetLegalBodyRate(taxParams.NameMunicipality, EnmTaxKindLegal.Profits, taxParams.LegalForm);
      results.ProfitParishCoefficient = assessment.CalculateLegalTaxByKind(taxParams.NameMunicipality, EnmTaxKindLegal.Profits);
      results.CapitalCantonCoefficient = assessment.GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, taxParams.LegalForm);
      results.CapitalMunicipalityCoefficient = assessment.GetLegalBodyRate(taxParams.NameMunicipality, EnmTaxKindLegal.Capital, taxParams.LegalForm);
      results.CapitalParishCoefficient = assessment.CalculateLegalTaxByKind(taxParams.NameMunicipality, EnmTaxKindLegal.Capital);

      // Reports the period and the fiscal-year length used for the extrapolation in
      // ComputeProportionalAmount.
      results.NumberOfDaysInTaxPeriod = taxParams.Period;
      results.NumberOfDaysInTaxYear = daysInYear;

      // Reported defining values come from the final ComputeRatedefAmounts call with the converged
      // tax.
      results.RatedefProfitFederal = definingProfitFederation;
      results.RatedefProfitCanton = definingProfitCanton;
      results.RatedefCapital = definingCapital;

      return results;

			#endregion definitive calculation

			#endregion calculate with earliest version
		}
    #endregion
  }
}
