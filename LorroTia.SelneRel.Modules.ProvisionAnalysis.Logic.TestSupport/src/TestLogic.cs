/*
 * Checks a calculated provision variant result against the expectations of a test case and returns
 * the messages of failed checks, each prefixed with the test case name. VerifyResult gathers
 * messages from all area checks, and only the benefit check compares anything. For each benefit
 * expectation, VerifyBenefits evaluates an optional amount formula and picks the leading or second
 * person's result. VerifyBenefitForProvisionResult then narrows that person's benefits step by
 * step and compares the summed amount within a tolerance. Through GetErrorString, the checks also
 * write Amount, Failed and ErrorMessage back into each BenefitResultTest.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects;
using org.mariuszgromada.math.mxparser;
using Expression = org.mariuszgromada.math.mxparser.Expression;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport
{
    public static class TestLogic
    {
        /// <summary>
        /// Messages are appended in a fixed order, benefits first and then the other areas; an
        /// empty collection means the test case passed.
        /// </summary>
        public static Collection<string> VerifyResult(ProvisionVariant provisionVariant, ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            errorMessages.AddRange(VerifyBenefits(provisionVariant, provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyEarnedIncome(provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyFirstPillar(provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyAccidentInsurance(provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyLob(provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyThirdPillar(provisionVariantResult, testCase));
            errorMessages.AddRange(VerifyAsset(provisionVariantResult, testCase));

            return errorMessages;
        }

        private static Collection<string> VerifyBenefits(ProvisionVariant provisionVariant, ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            // Each expectation is handled on its own, and a failure records a message and moves on
            // to the next expectation instead of ending the loop.
            foreach (var benefitResultTest in testCase.BenefitResultTests)
            {
                //Failed reset
                benefitResultTest.Failed = false;
                benefitResultTest.ErrorMessage = null;

                // The reset runs before this check, so an on-hold expectation ends with Failed
                // false and no message even if an earlier run had marked it failed.
                if (benefitResultTest.BenefitResultStatusType == BenefitResultStatusType.OnHold)
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(benefitResultTest.AmountFormula))
                {
                    try
                    {
                        var formula = benefitResultTest.AmountFormula;
                        // Placeholders are replaced in the order of BaseValues, and blank ones are
                        // skipped. The invariant culture keeps a dot as the decimal separator, so
                        // an Amount of 1234.5 enters the formula as 1234.5 whatever the current
                        // culture is.
                        foreach (var baseValue in testCase.BaseValues.Where(bv => !string.IsNullOrWhiteSpace(bv.Placeholder)))
                        {
                            formula = formula.Replace(baseValue.Placeholder, baseValue.Amount.ToString(CultureInfo.InvariantCulture));
                        }
                        
                        var expression = new Expression(formula);

                        // calculate returns a double, which is rounded to a whole number with
                        // halves going away from zero, so 2.5 gives 3 and -2.5 gives -3. The
                        // result replaces the stored Amount used in the later comparison.
                        benefitResultTest.Amount = (decimal)Math.Round(expression.calculate(), MidpointRounding.AwayFromZero);

                    }
                    catch (Exception invalidFormula)
                    {

                        // Any exception from substitution, parsing or the decimal cast ends here.
                        // Amount becomes -1, and this expectation is not compared with the result.
                        benefitResultTest.Amount = -1m;
                        errorMessages.Add(GetErrorString($"Invalid Formula: {invalidFormula}", testCase, benefitResultTest));
                        continue;
                    }
                }

                // Leading selects the leading person's result and otherwise the second person's
                // result; a missing result is reported instead of checked.
                var provisionResult = benefitResultTest.Leading ? provisionVariantResult.ProvisionLeadingResult : provisionVariantResult.ProvisionSecondResult;

                if (provisionResult == null)
                {
                    errorMessages.Add(GetErrorString("No provision result found for given person", testCase, benefitResultTest));
                    continue;
                }

                VerifyBenefitForProvisionResult(testCase, benefitResultTest, provisionVariant, provisionVariantResult, provisionResult, errorMessages);

                if (benefitResultTest.EventType == EventType.Retirement)
                {
                    // Im Fall der Gründung soll auch immer der Partner überprüft werden
                    if (provisionVariant.GeneralSettings.WithSpouseBenefits || benefitResultTest.BenefitType == ProviderType.FamilyMember)
                    {

                        // The spouse is the other person of the pair. The same expectation is
                        // checked against that result too, so one expectation can add two
                        // messages, and the second call overwrites ErrorMessage.
                        var provisionResultSpouse = benefitResultTest.Leading ? provisionVariantResult.ProvisionSecondResult : provisionVariantResult.ProvisionLeadingResult;

                        if (provisionResultSpouse != null)
                        {
                            VerifyBenefitForProvisionResult(testCase, benefitResultTest, provisionVariant, provisionVariantResult, provisionResultSpouse, errorMessages);
                        }
                    }

                }
            }
            return errorMessages;
        }

        /// <summary>
        /// Narrows the event's benefits through a fixed chain of filters and stops at the first
        /// filter that leaves nothing, naming in the message the criterion that removed the last
        /// candidates. The provider and recipient filters apply only when those criteria are set.
        /// The remaining benefits are then summed and compared with the expected amount.
        /// </summary>
        private static void VerifyBenefitForProvisionResult(TestCase testCase, BenefitResultTest benefitResultTest, ProvisionVariant provisionVariant, ProvisionVariantResult provisionVariantResult, ProvisionResult provisionResult, Collection<string> errorMessages)
        {
            // SingleOrDefault yields null when the person has no result for the event type and
            // throws when there are several.
            var eventResult = provisionResult.EventResults.SingleOrDefault(ev => ev.EventType == benefitResultTest.EventType);
            if (eventResult == null)
            {
                errorMessages.Add(GetErrorString("No event result found for given event type", testCase, benefitResultTest));
                return;
            }

            // Test auf einen bestimmten Zeitraum von Leistungen

            // Bei den Tests die das Parameter NonExisting auf true haben sollen, wird standardmässig immer ein neuer Testfailed-Fehler generiert, da die Bedingungen nachdem Testfall 
            // in der Regel in keiner Leistung gefunden werden sollen. NonExisting kann lediglich für Tests von der Performance über längere Zeitspannen verwendet werden.

            var nonexistentTest = !benefitResultTest.NonExistent.HasValue || !(benefitResultTest.NonExistent.Value);

            // nonexistentTest is true for a normal expectation, where NonExistent is null or
            // false; when NonExistent is true, an empty filter result does not stop the check. The
            // due-date window includes both ends, and a missing EndDate counts as the end of the
            // analysis, so an open benefit matches any due date from its start up to
            // EndDateOfAnalysis.
            var benefitResultsForDueDate = eventResult.BenefitDefinitionResults.Where(b => benefitResultTest.DueDate >= b.StartDate && benefitResultTest.DueDate <= (b.EndDate ?? provisionVariantResult.EndDateOfAnalysis)).ToList();
            if (benefitResultsForDueDate.Count == 0 & nonexistentTest)
            {
                errorMessages.Add(GetErrorString("No event result found for specified due date", testCase, benefitResultTest));
                return;
            }
            // Each step filters the list kept by the previous one, so the message at a failing
            // step can state that the earlier criteria still matched.
            var benefitResults = benefitResultsForDueDate.Where(b => b.PillarType == benefitResultTest.PillarType).ToList();
            if (benefitResults.Count == 0 & nonexistentTest)
            {
                errorMessages.Add(GetErrorString("No benefits found for specified due date and pillar but we found benefits for specified due date", testCase, benefitResultTest));
                return;
            }
            benefitResults = benefitResults.Where(b => b.IsExisting == benefitResultTest.IsExisting).ToList();
            if (benefitResults.Count == 0 & nonexistentTest)
            {
                errorMessages.Add(GetErrorString("No benefits found for specified due date, pillar and isexisting but we found benefits for specified due date and pillar", testCase, benefitResultTest));
                return;
            }
            // Precedence groups the condition as ((b.IsCapital == IsCapital) & IsYearlyAmount) ?
            // ... : .... A benefit with a matching capital flag is kept outright when
            // IsYearlyAmount is set. Every other benefit goes to the second branch, where a
            // capital benefit is kept only if its StartDate equals the due date, and a non-capital
            // one only if IsCapital is false. For example, with IsYearlyAmount false and IsCapital
            // true, only capital benefits starting on the due date remain.
            benefitResults = benefitResults.Where(b => b.IsCapital == benefitResultTest.IsCapital & benefitResultTest.IsYearlyAmount ? b.IsCapital == benefitResultTest.IsCapital : b.IsCapital ? b.StartDate == benefitResultTest.DueDate : b.IsCapital == benefitResultTest.IsCapital).ToList();
            if (benefitResults.Count == 0 & nonexistentTest)
            {
                errorMessages.Add(GetErrorString("No benefits found for specified 'due date', 'pillar', 'isExisting' and 'iscapital' but we found benefits for specified 'due date' , 'pillar' and 'isExisting'", testCase, benefitResultTest));
                return;
            }
            // The expectation's BenefitDescriptionType is matched against the benefit's
            // BenefitType, and the expectation's BenefitType is matched against ProviderType
            // below.
            benefitResults = benefitResults.Where(b => b.BenefitType == benefitResultTest.BenefitDescriptionType).ToList();
            if (benefitResults.Count == 0 & nonexistentTest)
            {
                errorMessages.Add(GetErrorString("No benefits found for specified 'due date', 'pillar', 'isExisting', 'iscapital' and 'description type' but we found benefits for specified 'due date' , 'pillar' , 'isExisting' and 'capital'", testCase, benefitResultTest));
                return;
            }
            // NotSet skips the provider filter.
            if (benefitResultTest.BenefitType != ProviderType.NotSet)
            {
                benefitResults = benefitResults.Where(b => b.ProviderType == benefitResultTest.BenefitType).ToList();
                if (benefitResults.Count == 0 & nonexistentTest)
                {
                    errorMessages.Add(GetErrorString("No benefits found for specified 'due date', 'pillar', 'isExisting', 'iscapital', 'description type' and 'benefit type' but we found benefits for specified 'due date' , 'pillar' , 'isExisting', 'capital' and 'description type'", testCase, benefitResultTest));
                    return;
                }
            }
            // None skips the owner filter. Otherwise the owner must be the leading or the second
            // person, and without a second person the comparison uses int.MinValue, which only an
            // owner id of that value would match.
            if (benefitResultTest.Recipient != RecipientType.None)
            {
                benefitResults = benefitResultTest.Recipient == RecipientType.Leading
                    ? benefitResults.Where(b => b.OwnerId == provisionVariant.Family.PersonLeading.Id).ToList()
                    : benefitResults.Where(b => b.OwnerId == (provisionVariant.Family.PersonSecond?.Id ?? int.MinValue)).ToList();
                if (benefitResults.Count == 0 & nonexistentTest)
                {
                    errorMessages.Add(GetErrorString("No benefits found for specified 'due date', 'pillar', 'isExisting', 'iscapital', 'description type', 'benefit type' and 'recipient' but we found benefits for specified 'due date' , 'pillar' , 'isExisting', 'capital', 'description type' and 'benefit type'", testCase, benefitResultTest));
                    return;
                }
            }

            // For an expectation marked NonExistent, any benefit left after the filters is a
            // failure. When none is left, the check goes on with an amount of zero, so the
            // expected Amount must lie within the tolerance of zero to pass.
            if (!nonexistentTest && benefitResults.Any())
            {
                errorMessages.Add(GetErrorString("Benefit found", testCase, benefitResultTest));
                return;
            }

            var amount = 0m;

            // A non-yearly expectation sums BaseAmount over the remaining benefits. A yearly one
            // sums, per benefit, the AmountPension of the periodic benefit whose period contains
            // the due date, counting zero when none does; SingleOrDefault throws when several
            // periods contain that date.
            if (!benefitResultTest.IsYearlyAmount)
            {
                amount = benefitResults.Sum(b => b.BaseAmount);
            }
            else
            {
                amount = benefitResults.Sum(b =>
                    b.PeriodicBenefits.SingleOrDefault(p => p.PeriodStart <= benefitResultTest.DueDate && p.PeriodEnd >= benefitResultTest.DueDate)?.AmountPension ?? 0);
            }

            // The difference must not exceed the absolute tolerance, which defaults to zero. For
            // example, a computed 1000 against an expected 1005 passes with Tolerance 5 or -5 and
            // fails with 4.
            var tolerance = benefitResultTest.Tolerance ?? 0;
            if (Math.Abs(amount - benefitResultTest.Amount) > Math.Abs(tolerance))
            {
                errorMessages.Add(GetErrorString($"Benefit amount {amount:N} differs from expected amount {benefitResultTest.Amount:N}", testCase, benefitResultTest));
                return;
            }
        }

        /// <summary>
        /// Builds the returned message as the test case name, ": - " and the error. It also stores
        /// the bare error on the expectation and marks it failed, so every failure path updates the
        /// expectation's status as well.
        /// </summary>
        private static string GetErrorString(string error, TestCase testCase, BenefitResultTest benefitResultTest)
        {
            var errorMessage = testCase.Name + ": - " + error;

            benefitResultTest.ErrorMessage = error;
            benefitResultTest.Failed = true;

            return errorMessage;
        }

        /// <summary>
        /// Returns an empty collection, so earned income adds no messages to VerifyResult.
        /// </summary>
        private static Collection<string> VerifyEarnedIncome(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }

        /// <summary>
        /// Like the earned income check, this adds no messages.
        /// </summary>
        private static Collection<string> VerifyFirstPillar(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }

        private static Collection<string> VerifyAccidentInsurance(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }

        private static Collection<string> VerifyLob(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }

        private static Collection<string> VerifyThirdPillar(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }

        /// <summary>
        /// Like the other area checks, this returns an empty collection, so asset figures do not
        /// affect the outcome of VerifyResult.
        /// </summary>
        private static Collection<string> VerifyAsset(ProvisionVariantResult provisionVariantResult, TestCase testCase)
        {
            var errorMessages = new Collection<string>();

            return errorMessages;
        }
    }
}
