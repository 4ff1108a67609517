/*
 * Builds the per-domicile income results for one taxpayer in two passes. The first pass runs only
 * when the main tax domicile has income details. It computes a detail context for the main
 * domicile, then one for each other domicile, reusing the main domicile's purchase result and the
 * mortgage interest. Each context's amounts are added into one shared TaxAmountTotals. The second
 * pass creates a result for every domicile with its period length, its credit payments and, where
 * possible, a detail result. That detail result is computed against the finished totals, so the
 * totals must be complete before the second loop starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;

/// <summary>
/// Klasse erstellt die Berechnungsbogen für den Steuerpflichtigen
/// </summary>
internal class IncomeResultBuilder
{
    #region Erstellung -> Intermediate Calculation
    /// <summary>
    /// Methode erstellt eine Dictionary in welcher die wichtigsten Berechnungsergebnisse des Steuerpflichtigen auf Domizilbasis
    /// enthalten sind
    /// </summary>
    /// <param name="taxPayer">
    /// <see cref="IncomeVariant"/>, worin alle Informationen des Steuerfalles enthalten sind
    /// </param>
    /// <param name="incomeVariantTaxPayer">
    /// <see cref="IncomeVariantResult"/>, Ergebnis der Berechnung über alle Steuerpflichtigen
    /// </param>
    /// <param name="incomeTaxPayer">
    /// <see cref="IntermediateIncomeTaxPayerResult"/>, alle Zwischenergebnisse der Steuerberechnung
    /// </param>
    /// <returns>
    /// Gibt eine <see cref="IEnumerable{T}"/> Dictionary vom Typ <see cref="IncomeDomicile"/> und <see cref="IncomeDomicileResult"/> zurück
    /// </returns>
    public IEnumerable<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> GetDomicileResults(
        IncomeVariant taxPayer
        , IncomeVariantResult incomeVariantTaxPayer
        , IntermediateIncomeTaxPayerResult incomeTaxPayer)
    {
        // Single throws unless exactly one domicile is flagged as the main tax domicile.
        var mainIncomeDomicile = incomeTaxPayer.TaxPayer.Domiciles.Single(x => x.IsMainTaxDomicile);

        var detailCalculation = new IncomeCalculator();
        var intermediateIncomeDomicivile = new Dictionary<IncomeDomicile, IncomeDomicileResult>();
        var incomeResultForSummation = new Dictionary<int, DetailCalculationContext>();
        var summationTotals = new TaxAmountTotals();
        // Stays null when the main domicile has no income details; in that case no domicile gets a
        // DetailResult in the second pass.
        DetailCalculationContext? mainDetailResult = null;

        if (mainIncomeDomicile.IncomeDetails != null)
        {
            // Computed once and handed to the calculation of every domicile, so all of them share
            // the same mortgage interest figure.
            var mortgageInterest = MortgageInterestCalculator.CalculateMortgageInterest(incomeTaxPayer, taxPayer);

            mainDetailResult = detailCalculation.BuildIncomeResult(
                mainIncomeDomicile,
                incomeVariantTaxPayer,
                taxPayer,
                incomeTaxPayer,
                mortgageInterest);

            // Keyed by domicile Id so the second pass can find each context; Add throws if two
            // domiciles share an Id.
            incomeResultForSummation.Add(mainIncomeDomicile.Id, mainDetailResult);
            CollectSummationResult(mainDetailResult, mainIncomeDomicile, summationTotals);

            // Other domiciles are calculated even when their own IncomeDetails is null; their
            // context is stored, but CollectSummationResult adds nothing for them.
            foreach (var otherDomicile in incomeTaxPayer.TaxPayer.Domiciles.Where(x => !x.IsMainTaxDomicile))
            {
                var independentResult = detailCalculation.BuildTaxPayerResult(
                    otherDomicile,
                    incomeVariantTaxPayer,
                    taxPayer,
                    incomeTaxPayer,
                    mainDetailResult.PurchaseResult,
                    mortgageInterest);

                incomeResultForSummation.Add(otherDomicile.Id, independentResult);
                CollectSummationResult(independentResult, otherDomicile, summationTotals);
            }
        }

        // Runs only after all totals are collected, so every domicile's detail calculation sees
        // the sums over all domiciles, not a partial sum.
        foreach (var incomeDomicile in incomeTaxPayer.TaxPayer.Domiciles)
        {
            var intermediateIncomeDomicile = new IncomeDomicileResult()
            {
                DomicileId = incomeDomicile.Id,
                PeriodLength = CommonLogic.CalculateDifferenceInDaysBetweenToAndFromDate(
                    taxPayer.Year,
                    incomeDomicile.DomicileData.Canton,
                    incomeDomicile.StartDate,
                    incomeDomicile.EndDate)
            };


            if (incomeDomicile.IncomeDetails != null)
            {
                if (mainDetailResult != null)
                {
                    // When mainDetailResult is set, every domicile received a context in the first
                    // pass, so a missing Id is treated as an invalid state.
                    if (!incomeResultForSummation.TryGetValue(incomeDomicile.Id,
                        out var incomeDomicileResultForTaxPayer))
                        throw new InvalidOperationException();

                    // A domicile with a country value set is treated as abroad.
                    var isPersonAbroad = incomeDomicile.DomicileData.Country.HasValue;

                    DateTime? dateOfBirthTaxPayer = taxPayer.Family?.PersonLeading?.DateOfBirth;
                    DateTime? dateOfBirthTaxPartner = taxPayer.Family?.PersonSecond?.DateOfBirth;

                    // Uses the main domicile's purchase data and purchase result for every
                    // domicile, together with this domicile's own context.
                    intermediateIncomeDomicile.DetailResult = detailCalculation.CalculateIncomeDetail(
                        summationTotals
                        , incomeDomicileResultForTaxPayer
                        , mainDetailResult.PurchaseResult
                        , mainIncomeDomicile.IncomeDetails!.Purchase
                        , isPersonAbroad
                        , dateOfBirthTaxPayer
                        , dateOfBirthTaxPartner);
                }
            }

            // Credit payments are copied for every domicile, whether or not it has income details
            // or a detail result.
            intermediateIncomeDomicile.CreditPaymentResults.AddRange(
                CreateCreditPaymentResultCount(incomeDomicile.CreditsPayments));

            // Add throws if the same domicile appears twice in the list.
            intermediateIncomeDomicivile.Add(incomeDomicile, intermediateIncomeDomicile);
        }

        return intermediateIncomeDomicivile;
    }

    /// <summary>
    /// Methode zählt die Beträge eines Domizils zu den Gesamtbeträgen hinzu
    /// </summary>
    /// <param name="detailResult">
    /// Result des Domizils
    /// </param>
    /// <param name="incomeDomicile">
    /// Domizil
    /// </param>
    /// <param name="summationTotals">
    /// Gesamtbeträge über alle Domizile
    /// </param>
    private static void CollectSummationResult(
        DetailCalculationContext detailResult
        , IncomeDomicile incomeDomicile
        , TaxAmountTotals summationTotals)
    {
        // Domiciles without income details add nothing to the totals.
        if (incomeDomicile.IncomeDetails != null)
        {
            summationTotals.Amount01 += detailResult.FinalDeductions;
            summationTotals.Amount02 += detailResult.FinalIncome;
            // A missing overridden amount counts as zero.
            summationTotals.Amount03 += detailResult.OverriddenAmount.GetValueOrDefault();
            summationTotals.Amount04 += detailResult.ProvisionalIncome;
            summationTotals.Amount05 += detailResult.ProvisionalDeductions;
            summationTotals.Amount06 += detailResult.FinalWealth;
            summationTotals.Amount07 += detailResult.ProvisionalWealth;
            summationTotals.Amount08 += detailResult.ProvisionalCredit;
            // The last six totals are taken directly from the domicile's input data rather than
            // from the calculated context.
            summationTotals.Amount09 += incomeDomicile.IncomeDetails.Various.Payment3ALeading;
            summationTotals.Amount10 += incomeDomicile.IncomeDetails.Various.Payment3ASecond;
            summationTotals.Amount11 += incomeDomicile.IncomeDetails.Various.PaymentLobLeading;
            summationTotals.Amount12 += incomeDomicile.IncomeDetails.Various.PaymentLobSecond;
            summationTotals.Amount13 += incomeDomicile.IncomeDetails.Purchase.OtherIncomeLeading;
            summationTotals.Amount14 += incomeDomicile.IncomeDetails.Purchase.OtherIncomeSecond;
        }
    }

    /// <summary>
    /// Methode übertragt die Reihe der Zahlungen afu Rückerstattungen
    /// </summary>
    /// <param name="creditsPayments">
    /// Liste mit Rückerstattungen
    /// </param>
    /// <returns>
    /// Gibt eine Liste vom Typ <see cref="CreditPaymentResult"/> zurück
    /// </returns>
    private Collection<CreditPaymentResult> CreateCreditPaymentResultCount(IEnumerable<IncomeCreditsPayments> creditsPayments)
    {
        // An empty input sequence yields an empty collection.
        var creditPaymentsResults = new Collection<CreditPaymentResult>();
        
        // Federal credit is kept apart from the other levels; for example, canton 100,
        // municipality 50, parish 10 and unassigned 0 give TotalPaymentsWithoutFederal 160.
        creditsPayments.ForEach(x =>
            creditPaymentsResults.Add(new CreditPaymentResult()
            {
                CreditType = x.CreditType,
                TotalPaymentsWithoutFederal = x.CreditCanton + x.CreditMunicipality + x.CreditParish + x.CreditNotAssigned,
                FederalPayments = x.CreditFederation
            }));

        return creditPaymentsResults;
    }
    #endregion
}
