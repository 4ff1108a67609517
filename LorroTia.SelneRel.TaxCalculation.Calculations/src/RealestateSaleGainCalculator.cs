/*
 * Computes, for one taxpayer, each sold property's gain tax and transfer tax and how both are
 * split between seller and buyer. CalculateResults first flags each property by its position among
 * sales in the same canton and year. It then builds one result per property with its taxable value
 * and net gain, and pools the rate-defining gains per canton over a calendar year or one-year
 * windows. Finally it fetches gain and transfer taxes from TaxWrapper and divides them. These
 * steps share the result dictionary and the flag map and must run in that order.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;

/// <summary>
/// Keeps no instance state: each CalculateResults call creates its own RealestateSaleCalculator and
/// dictionaries.
/// </summary>
internal class RealestateSaleGainCalculator
{
	/// <summary>
	/// Used only for the error logged before MultipleDomicilesPerYearException is thrown.
	/// </summary>
	private static readonly ILogger Logger = LogManager.GetLogger(typeof (RealestateSaleGainCalculator));

	/// <summary>
	/// Returns the result dictionary itself, keyed by the domicile objects of
	/// taxPayerEntry.TaxPayer.Domiciles, with one entry per domicile.
	/// </summary>
	public IEnumerable<KeyValuePair<RealestateSaleDomicile, RealestateSaleDomicileResult>> CalculateResults(TaxPayerEntry taxPayerEntry, bool taxpayerHasSpouse)
	{
	    var domicilesResultDictionary = new Dictionary<RealestateSaleDomicile, RealestateSaleDomicileResult>();
	    var taxableCalculation = new RealestateSaleCalculator();
	    var domiciles = taxPayerEntry.TaxPayer.Domiciles;
	    // Maps domicile Id to a flag that is false for the first sale of a canton/year group and
	    // true for every later one.
	    var domicilesWithCapitalGain = new Dictionary<int, bool>();

	    // Example: three sales in one canton in 2021 get false, true, true in collection order,
	    // and a single 2021 sale in another canton gets false. A repeated Id makes Add throw.
	    foreach (var v in domiciles.GroupBy(d => new {d.DomicileData.Canton, d.SaleDate.Date.Year}))
	    {
	        var index = 0;
	        foreach (var domicile in v)
	        {
	            domicilesWithCapitalGain.Add(domicile.Id, index != 0);
	            index++;
	        }
	    }

	    // The order is required: pooling reads the RatedefiningGain set while results are created,
	    // and the tax step reads the pooled values.
	    CreateDomicileResults(domiciles, taxableCalculation, domicilesResultDictionary, domicilesWithCapitalGain);
	    UpdateTaxesAssignWithInstallments(domicilesResultDictionary, taxableCalculation);
	    CalculateDomicileTaxes(taxPayerEntry, taxpayerHasSpouse, domicilesResultDictionary, domiciles, taxableCalculation, domicilesWithCapitalGain);
		return domicilesResultDictionary;
	}

	private void CalculateDomicileTaxes(TaxPayerEntry taxPayerEntry, bool taxpayerHasSpouse,
	    Dictionary<RealestateSaleDomicile, RealestateSaleDomicileResult> domicilesResultDictionary,
	    Collection<RealestateSaleDomicile> domiciles, RealestateSaleCalculator taxableCalculation,
	    Dictionary<int, bool> domicilesWithCapitalGain)
	{
	    foreach (var v in domicilesResultDictionary)
	    {
	        var d = v.Key;
	        var res = v.Value;

	        // An Id missing from the map leaves the flag false.
	        domicilesWithCapitalGain.TryGetValue(d.Id, out var isGainInSeller);

	        // taxpayerHasSpouse is passed on as applySurcharge and reaches
	        // TaxWrapper.GetTaxesRealestateGain.
	        res.TaxesGain = CalculateTaxesBase(taxPayerEntry, d, domiciles, res, taxableCalculation, taxpayerHasSpouse, isGainInSeller);
	        res.TaxesTransfer = GetTaxeRealestateTransfer(d);
	        res.TotalTax = GetTotalTax(res.TaxesGain, res.TaxesTransfer);
	        // Both Fill methods must run before the two totals below, because those totals read
	        // the per-side TotalTaxSeller and TotalTaxBuyer values that the Fill methods set.
	        FillSellerTaxesInBuyerResults(res, d);
	        FillBuyerTaxesInSellerResults(res, d);
	        res.TotalTaxSeller = GetTotalTaxSeller(res.TaxesGain, res.TaxesTransfer);
	        res.TotalTaxBuyer = GetTotalTaxBuyer(res.TaxesGain, res.TaxesTransfer);
	    }
	}

    private decimal GetTotalTaxSeller(RealestateSaleGainTaxesResult taxesGain, RealestateSaleTransferTaxesResult taxesTransfer)
    {
        return taxesGain.TotalTaxSeller + taxesTransfer.TotalTaxSeller;
    }

    private decimal GetTotalTaxBuyer(RealestateSaleGainTaxesResult taxesGain, RealestateSaleTransferTaxesResult taxesTransfer)
    {
        return taxesGain.TotalTaxBuyer + taxesTransfer.TotalTaxBuyer;
    }

    /// <summary>
    /// Splits the transfer tax amounts by the seller's share and gives the remainder to the buyer.
    /// </summary>
    private static void FillSellerTaxesInBuyerResults(RealestateSaleDomicileResult realestateSaleDomicileResult, RealestateSaleDomicile realestateSaleDomicile)
    {
        var taxWrapper = TaxWrapper.Instance;
        var sellerPercentage = taxWrapper.TransferTaxParticipationSellerTax(realestateSaleDomicile.DomicileData.Canton, realestateSaleDomicile.SaleDate.Year);

        // A share set on the domicile's taxable value replaces the canton/year default from
        // TaxWrapper.
        sellerPercentage = realestateSaleDomicile.TaxableValue.TransferTaxParticipationSeller ?? sellerPercentage;

        // Example: a seller share of 0.25 with CantonTax 800 gives the seller 200 and the buyer
        // 600.
        var buyerPercentage = 1 - sellerPercentage;

        realestateSaleDomicileResult.TaxesTransfer.CantonTaxSeller = realestateSaleDomicileResult.TaxesTransfer.CantonTax * sellerPercentage;
        realestateSaleDomicileResult.TaxesTransfer.CantonTaxBuyer = realestateSaleDomicileResult.TaxesTransfer.CantonTax * buyerPercentage;

        realestateSaleDomicileResult.TaxesTransfer.MunicipalityTaxSeller = realestateSaleDomicileResult.TaxesTransfer.MunicipalityTax * sellerPercentage;
        realestateSaleDomicileResult.TaxesTransfer.MunicipliatyTaxBuyer = realestateSaleDomicileResult.TaxesTransfer.MunicipalityTax * buyerPercentage;

        // Unlike the sums below, this is taken from TotalTax rather than from the canton and
        // municipality parts.
        realestateSaleDomicileResult.TaxesTransfer.TransferDueSellerTax = realestateSaleDomicileResult.TaxesTransfer.TotalTax * sellerPercentage;

        realestateSaleDomicileResult.TaxesTransfer.CantonMunicipalityTaxSeller = realestateSaleDomicileResult.TaxesTransfer.MunicipalityTaxSeller + realestateSaleDomicileResult.TaxesTransfer.CantonTaxSeller;
        realestateSaleDomicileResult.TaxesTransfer.CantonMunicipalityTaxBuyer = realestateSaleDomicileResult.TaxesTransfer.CantonTaxBuyer + realestateSaleDomicileResult.TaxesTransfer.MunicipliatyTaxBuyer;

        realestateSaleDomicileResult.TaxesTransfer.TotalTaxSeller = realestateSaleDomicileResult.TaxesTransfer.MunicipalityTaxSeller + realestateSaleDomicileResult.TaxesTransfer.CantonTaxSeller;
        realestateSaleDomicileResult.TaxesTransfer.TotalTaxBuyer = realestateSaleDomicileResult.TaxesTransfer.MunicipliatyTaxBuyer + realestateSaleDomicileResult.TaxesTransfer.CantonTaxBuyer;

    }

    /// <summary>
    /// Copies every gain tax figure to exactly one side. If TaxesPayedByBuyer is set, the Buyer
    /// fields get the values and the Seller fields get 0. Otherwise it is the reverse.
    /// </summary>
    private void FillBuyerTaxesInSellerResults(RealestateSaleDomicileResult realestateSaleDomicileResult, RealestateSaleDomicile realestateSaleDomicile)
    {
        var taxes = realestateSaleDomicile.TaxableValue.TaxesPayedByBuyer;

        realestateSaleDomicileResult.TaxesGain.CantonCoefficientBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.CantonCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.CantonIndexBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.CantonIndex : 0;
        realestateSaleDomicileResult.TaxesGain.CantonRateBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.CantonRate : 0;
        realestateSaleDomicileResult.TaxesGain.CantonTaxBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.CantonTax : 0;
        realestateSaleDomicileResult.TaxesGain.CantonUnitaryTaxBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.CantonUnitaryTax : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityCoefficientBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityIndexBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityIndex : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityRateBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityRate : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityTaxBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityTax : 0;
        realestateSaleDomicileResult.TaxesGain.ParishCoefficientBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.ParishCoefficientSpouseBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishCoefficientSpouse : 0;
        realestateSaleDomicileResult.TaxesGain.ParishRateBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishRate : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishTax : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxSpouseBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishTaxSpouse : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxTotalBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.ParishTaxTotal : 0;
        realestateSaleDomicileResult.TaxesGain.TotalTaxBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.TotalTax : 0;
        realestateSaleDomicileResult.TaxesGain.TotalTaxRateBuyer = taxes ? realestateSaleDomicileResult.TaxesGain.TotalTaxRate : 0;
        
        realestateSaleDomicileResult.TaxesGain.CantonCoefficientSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.CantonCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.CantonIndexSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.CantonIndex : 0;
        realestateSaleDomicileResult.TaxesGain.CantonRateSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.CantonRate : 0;
        realestateSaleDomicileResult.TaxesGain.CantonTaxSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.CantonTax : 0;
        realestateSaleDomicileResult.TaxesGain.CantonUnitaryTaxSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.CantonUnitaryTax : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityCoefficientSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityIndexSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityIndex : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityRateSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityRate : 0;
        realestateSaleDomicileResult.TaxesGain.MunicipalityTaxSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.MunicipalityTax : 0;
        realestateSaleDomicileResult.TaxesGain.ParishCoefficientSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishCoefficient : 0;
        realestateSaleDomicileResult.TaxesGain.ParishCoefficientSpouseSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishCoefficientSpouse : 0;
        realestateSaleDomicileResult.TaxesGain.ParishRateSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishRate : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishTax : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxSpouseSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishTaxSpouse : 0;
        realestateSaleDomicileResult.TaxesGain.ParishTaxTotalSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.ParishTaxTotal : 0;
        realestateSaleDomicileResult.TaxesGain.TotalTaxSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.TotalTax : 0;
        realestateSaleDomicileResult.TaxesGain.TotalTaxRateSeller = !taxes ? realestateSaleDomicileResult.TaxesGain.TotalTaxRate : 0;
    }

    /// <summary>
    /// Creates one result per domicile and adds it to the shared dictionary, so a domicile that
    /// appears twice makes Add throw.
    /// </summary>
    private void CreateDomicileResults(IEnumerable<RealestateSaleDomicile> domiciles, RealestateSaleCalculator taxableCalculation,
        Dictionary<RealestateSaleDomicile, RealestateSaleDomicileResult> domicilesResultDictionary,
        Dictionary<int, bool> domicilesWithCapitalGain)
    {
        foreach (var d in domiciles)
        {
			var res = new RealestateSaleDomicileResult
			{
				DomicileId = d.Id,
				TaxableValueResult = taxableCalculation.CalculateTaxableValue(d),
				IsRealEstateGainDualistic = IsRealEstateGainDualistic(d)
			};

            // The flag computed in CalculateResults; false if the Id is absent.
            domicilesWithCapitalGain.TryGetValue(d.Id, out var isGainInSeller);

            // The return value is not used, so the net gain is expected to be written into
            // res.TaxableValueResult, which the later steps read.
            taxableCalculation.CalculateNetGain(d, res.TaxableValueResult, isGainInSeller);

			domicilesResultDictionary.Add(d, res);
        }
    }

    /// <summary>
    /// Pools RatedefiningGain per canton according to that canton's cumulation period, so each sale
    /// is rated on the combined gain of its period.
    /// </summary>
    private static void UpdateTaxesAssignWithInstallments(Dictionary<RealestateSaleDomicile, RealestateSaleDomicileResult> domicilesResultDictionary, RealestateSaleCalculator taxableCalculation)
    {
        List<KeyValuePair<RealestateSaleDomicile, RealestateSaleDomicileResult>> domiciles;

        foreach (var cantonCollection in domicilesResultDictionary
            .GroupBy(d => d.Key.DomicileData.Canton, (canton, group) => new {Canton = canton, Domicles = group})
            .ToList())
        {
            var yearCollections = cantonCollection.Domicles
                .GroupBy(d => d.Key.SaleDate.Year, (year, group) => new {Year = year, Domiciles = group})
                .ToList();

            // null means no Calendar or Anniversary year has been seen yet, false means Calendar
            // and true means Anniversary. Mixing the two within one canton throws. Years with any
            // other period type are skipped.
            bool? anyCumulationPeriodTypeFound = null;

            foreach (var domicileCollection in yearCollections)
            {
                var cumulationPeriodType = TaxWrapper.Instance.GetRealEstateGainCumulationPeriod(cantonCollection.Canton, domicileCollection.Year);
                if (cumulationPeriodType == CumulationPeriodType.Calendar)
                {
                    if (anyCumulationPeriodTypeFound.HasValue )
                    {
                        if (anyCumulationPeriodTypeFound.Value)
                        {
                            throw new NotImplementedException("Cannot calculate mixed periods");
                        }
                    }

                    anyCumulationPeriodTypeFound = false;

                    // The sum is finished before ForEach runs, so each domicile of the year
                    // receives the same pre-update total.
                    var sum = domicileCollection.Domiciles.Sum(d => d.Value.TaxableValueResult.RatedefiningGain);

                    domicileCollection.Domiciles.ForEach(r => taxableCalculation.SetRatedefiningGain(r.Key, r.Value.TaxableValueResult, sum));

                }
                else if (cumulationPeriodType == CumulationPeriodType.Anniversary)
                {
                    if (anyCumulationPeriodTypeFound.HasValue)
                    {
                        if (!anyCumulationPeriodTypeFound.Value)
                        {
                            throw new NotImplementedException("Cannot calculate mixed periods");
                        }
                    }

                    anyCumulationPeriodTypeFound = true;
                }
            }

            // Anniversary pooling runs over the whole canton, not per year, and only after every
            // year has been checked.
            if (anyCumulationPeriodTypeFound.HasValue)
            {
                if (anyCumulationPeriodTypeFound.Value)
                {
                    // A copy sorted by sale date; entries are removed from it as windows are used
                    // up.
                    var orderedDomDictionary = cantonCollection.Domicles.OrderBy(d => d.Key.SaleDate).ToList();
                    var domDictionary = orderedDomDictionary.FirstOrDefault();
                    // FirstOrDefault on an empty list yields a default pair whose Key is null, and
                    // that ends the loop.
                    while (domDictionary.Key != null)
                    {
                        // The window runs from the earliest remaining sale to one year later,
                        // inclusive. Example: sales on 2020-03-01, 2020-12-01, 2021-02-01 and
                        // 2021-04-01 form the window {first three}, and the last sale starts a new
                        // one.
                        var domicileGroupDateLimit = domDictionary.Key.SaleDate.AddYears(1);
                        domiciles = orderedDomDictionary.Where(d => d.Key.SaleDate <= domicileGroupDateLimit).ToList();

                        var dictionariesSum = domiciles.Sum(d => d.Value.TaxableValueResult.RatedefiningGain);

                        domiciles.ForEach(d => taxableCalculation.SetRatedefiningGain(d.Key, d.Value.TaxableValueResult, dictionariesSum));

                        // Removing the pooled entries keeps windows disjoint, so each domicile's
                        // gain is set once.
                        orderedDomDictionary.RemoveAll(d => domiciles.Any(t => t.Key == d.Key));
                        domDictionary = orderedDomDictionary.FirstOrDefault();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses between a single tax lookup and the iterative search in TaxesSeller. A missing
    /// acquisition price is passed on as 0.
    /// </summary>
    private RealestateSaleGainTaxesResult CalculateTaxesBase(TaxPayerEntry taxPayerEntry, RealestateSaleDomicile realestateSaleDomicile, ICollection<RealestateSaleDomicile> all, RealestateSaleDomicileResult realEstateSaleDomicileResult, RealestateSaleCalculator taxableCalculation, bool applySurcharge, bool capitalGainInSeller)
    {
        decimal acquisitionPrice = default(decimal);
        if (realestateSaleDomicile.TaxableValue.AcquisitionPrice.HasValue)
        {
            acquisitionPrice = realestateSaleDomicile.TaxableValue.AcquisitionPrice.Value;
        }

        DateTime? acquisitionDate = realestateSaleDomicile.TaxableValue.AcquisitionDate;

        if (realestateSaleDomicile.TaxableValue.TaxesPayedByBuyer)
        {
            // Counts every domicile of the taxpayer, not only those of the same year, so any
            // second domicile blocks this path.
            if (all.Count > 1)
            {
                Logger.Error(
                    "Cannot calculate real estate taxes which are payed by the taxpayer, there are multiple domiciles for a year.");
                throw new MultipleDomicilesPerYearException(
                    "Cannot calculate real estate taxes which are payed by the taxpayer, there are multiple domiciles for a year.");
            }

            // Despite the method names, this branch (taxes payed by buyer) uses TaxesSeller, and
            // the other branch uses CalculateTaxesForBuyer directly.
            return TaxesSeller(taxPayerEntry, applySurcharge, realestateSaleDomicile, realEstateSaleDomicileResult, acquisitionDate,
                taxableCalculation, acquisitionPrice, capitalGainInSeller);
        }

        return CalculateTaxesForBuyer(taxPayerEntry, realestateSaleDomicile, realEstateSaleDomicileResult, acquisitionDate, acquisitionPrice,
            applySurcharge);
    }

    /// <summary>
    /// Makes one gain tax lookup from the current TaxableValueResult. It is called repeatedly by
    /// TaxesSeller after the gain components change.
    /// </summary>
    private RealestateSaleGainTaxesResult CalculateTaxesForBuyer(TaxPayerEntry taxPayerEntry, RealestateSaleDomicile realestateSaleDomicile, RealestateSaleDomicileResult realEstateSaleDomicileResult, DateTime? acquisitionDate,
        decimal acquisitionPrice, bool applySurcharge)
    {
        // A null or empty municipality falls back to the canton's principal city for the sale
        // year.
        var municipality = string.IsNullOrEmpty(realestateSaleDomicile.DomicileData.Municipality)
            ? CommonLogic.GetPrincipalCity(realestateSaleDomicile.DomicileData.Canton,
                realestateSaleDomicile.SaleDate.Year)
            : realestateSaleDomicile.DomicileData.Municipality;

        RealestateSaleGainTaxesResult res = TaxWrapper.Instance.GetTaxesRealestateGain(
            realestateSaleDomicile.DomicileData.Canton, realestateSaleDomicile.SaleDate.Year, municipality,
            acquisitionDate, realestateSaleDomicile.SaleDate,
            realEstateSaleDomicileResult.TaxableValueResult.RatedefiningGain,
            realEstateSaleDomicileResult.TaxableValueResult.TaxableGainRemaining, acquisitionPrice,
            realEstateSaleDomicileResult.TaxableValueResult.InvestmentTotal,
            realestateSaleDomicile.TaxableValue.NotSubjectToSurcharge,
            realestateSaleDomicile.TaxableValue.YearsSelfHabitation, realestateSaleDomicile.DomicileData.ParishLeading,
            taxPayerEntry.TaxPayerOutcome.DenominationLeading,
            applySurcharge);

        return res;
    }

    /// <summary>
    /// Asks TaxWrapper by sale year and canton; the flag is stored on the result when it is
    /// created.
    /// </summary>
    private bool IsRealEstateGainDualistic(RealestateSaleDomicile realestateSaleDomicile)
    {
        return TaxWrapper.Instance.IsRealEstateGainDualistic(realestateSaleDomicile.SaleDate.Year, realestateSaleDomicile.DomicileData.Canton);
    }

    /// <summary>
    /// Searches for a taxable value whose net gain minus its own gain tax equals the original net
    /// gain, then records that tax as the sale total.
    /// </summary>
    private RealestateSaleGainTaxesResult TaxesSeller(TaxPayerEntry taxPayerEntry, bool applySurcharge, RealestateSaleDomicile realestateSaleDomicile, RealestateSaleDomicileResult realEstateSaleDomicileResult, DateTime? acquisitionDate, RealestateSaleCalculator taxableCalculation,
        decimal acquisitionPrice, bool capitalGainInSeller)
    {
        decimal currentTaxableValue;
        decimal increase = realEstateSaleDomicileResult.TaxableValueResult.NetGain;
        var buyerTaxesResult = CalculateTaxesForBuyer(taxPayerEntry, realestateSaleDomicile, realEstateSaleDomicileResult, acquisitionDate,
            acquisitionPrice, applySurcharge);

        decimal baseValue;

        currentTaxableValue = realEstateSaleDomicileResult.TaxableValueResult.NetGain;
        // Fixed at twice the original net gain. An after-tax gain below 0 or above it throws, so a
        // zero or negative net gain throws as soon as the loop is entered.
        var max = realEstateSaleDomicileResult.TaxableValueResult.NetGain * 2;
        var netGainAfterTax = realEstateSaleDomicileResult.TaxableValueResult.NetGain - buyerTaxesResult.TotalTax;

        baseValue = realEstateSaleDomicileResult.TaxableValueResult.NetGain;

        // Stops when the after-tax gain is within 0.01 of the original net gain. The loop is
        // skipped entirely if the initial tax is at most 0.01.
        while (Math.Abs(netGainAfterTax - baseValue) > 0.01M)
        {
            if (netGainAfterTax >= 0 && netGainAfterTax <= max)
            {
                // Example: with net gain 100000 and tax 20000, after-tax is 80000, below base, so
                // the value rises to 200000 and the step halves to 50000. If that then yields
                // 160000 after tax, the value falls to 150000.
                if (netGainAfterTax - baseValue > 0)
                {
                currentTaxableValue = currentTaxableValue - increase;
                }
                else
                {
                    currentTaxableValue = currentTaxableValue + increase;
                }

                // The first step is the whole original net gain, and each later step is half the
                // previous one.
                increase = increase / 2;
            }
            else
            {
				throw new InvalidOperationException("Value is out of range");
            }

            // Recomputes the gain components for the trial value, then the tax. NetGain is re-read
            // from the updated TaxableValueResult.
            taxableCalculation.CalculateGainComponents(realestateSaleDomicile, realEstateSaleDomicileResult.TaxableValueResult, capitalGainInSeller, currentTaxableValue);
            buyerTaxesResult = CalculateTaxesForBuyer(taxPayerEntry, realestateSaleDomicile, realEstateSaleDomicileResult, acquisitionDate,
                acquisitionPrice, applySurcharge);
            netGainAfterTax = realEstateSaleDomicileResult.TaxableValueResult.NetGain - buyerTaxesResult.TotalTax;
        }

        // Uses the tax of the last trial, which is also the result returned.
        taxableCalculation.SetSaleTotal(realestateSaleDomicile, realEstateSaleDomicileResult.TaxableValueResult, buyerTaxesResult.TotalTax);
        return buyerTaxesResult;
    }

	/// <summary>
	/// Looks up the transfer tax on the sale price, unlike the gain tax, which is based on gains.
	/// </summary>
	private RealestateSaleTransferTaxesResult GetTaxeRealestateTransfer(RealestateSaleDomicile realestateSaleDomicile)
	{
		// Returns a fresh result, so all its amounts keep their default values and the later split
		// yields zeros.
		if (realestateSaleDomicile.TaxableValue.TransferTaxTariff == RealestateSaleTransferTaxTariffType.NoTax)
		{
			return new RealestateSaleTransferTaxesResult();
		}

		// The ReducedTax tariff is passed to TaxWrapper as the extended flag. Other tariffs pass
		// false.
		bool extended = (realestateSaleDomicile.TaxableValue.TransferTaxTariff == RealestateSaleTransferTaxTariffType.ReducedTax);

	    // Passes the domicile's Municipality as given, without the principal-city fallback used
	    // for the gain tax.
	    var transferTax = TaxWrapper.Instance.GetTaxesRealestateTransfer(realestateSaleDomicile.DomicileData.Canton, realestateSaleDomicile.SaleDate.Year,
	        realestateSaleDomicile.DomicileData.Municipality, realestateSaleDomicile.TaxableValue.SalePrice, extended,
	        realestateSaleDomicile.IsSelfHabitated);

        return transferTax;
    }

	/// <summary>
	/// Sums both totals, and a null argument contributes 0.
	/// </summary>
	private decimal GetTotalTax(RealestateSaleGainTaxesResult taxesGain, RealestateSaleTransferTaxesResult transferTaxesResult)
	{
		decimal totalTax = 0;

		if(transferTaxesResult != null)
		{
			totalTax = transferTaxesResult.TotalTax;
		}

		if(taxesGain != null)
		{
			totalTax += taxesGain.TotalTax;
		}

		return totalTax;
	}
}
