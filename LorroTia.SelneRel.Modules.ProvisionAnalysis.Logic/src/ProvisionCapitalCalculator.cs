/*
 * Computes the tax on each lump-sum capital in a provision variant's result and writes the tax and
 * the net capital back into that result. CalculateProvision runs one pass per event: retirement,
 * disability by accident or illness, and death by accident or illness. For each pass it picks
 * flags that decide whose capitals are included, how the tax payers are set up and whether the
 * persons' roles are swapped. Each pass builds a fresh ProvidenceCapitalVariant and runs the same
 * traversal of pension plans, vested-benefit accounts and policies, and third-pillar accounts and
 * policies twice: first to turn every qualifying capital into its own domicile with one payment,
 * then to compute each capital's tax. A dictionary from capital result to domicile links the two
 * runs, so the second run must visit exactly the capitals that the first one registered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using Providence.Calculation.Logic;

/// <summary>
/// Collection of methods used in calculating taxes.
/// </summary>
internal static class ProvisionCapitalCalculator
{
    /// <summary>
    /// Flags, which are used as method parameters instead of several bool parameters.
    /// It allows us in the future add more flags instead of new bool parameter.
    /// </summary>
    [Flags]
    private enum ProvisionFlags
    {
        /// <summary>
        /// Default value, nothing is set.
        /// </summary>
        None = 0,

        /// <summary>
        /// Flag, which says that the provision of the other person is calculated too.
        /// </summary>
        Leading = 1,

        /// <summary>
        /// Flag, which says that payments are assigned to the leading tax payer.
        /// </summary>
        Second = 2,

        /// <summary>
        /// Flag, which says that the calculation is done for a single person.
        /// </summary>
        Children = 4,

        /// <summary>
        /// Flag, which says that roles of persons may be changed.
        /// </summary>
        SwapPersons = 8,

        /// <summary>
        /// Flag, which says that roles of leading person and second person are changed.
        /// </summary>
        Pillar = 16,

        /// <summary>
        /// Flag, which says that calculation for alternative partnership type is requested.
        /// </summary>
        Partnership = 32
    }

    /// <summary>
    /// Calculates taxes for one variantresult.
    /// </summary>
    /// <param name="variant">Variant for which are taxes to calculate.</param>
    /// <param name="result">Result of variant in which are taxes to calculate.</param>
    /// <param name="isPersonSecond">Flag, which says if payments are for second person.</param>
    public static void CalculateProvision(ProvisionVariant variant, ProvisionVariantResult result, bool isPersonSecond)
    {
        // Without a variant, a result or a municipality there is nothing to compute, so the
        // results are left as they are.
        if (variant == null || result == null || string.IsNullOrEmpty(variant.DomicileData?.Municipality))
        {
            return;
        }

        // GeneralSettings must be non-null here. Taxes are computed only when the settings ask for
        // them.
        if (!variant.GeneralSettings.InclusiveTaxes)
        {
            return;
        }

        // SwapPersons changes nothing by itself. It only takes effect in CreateProvidenceCapital
        // together with Children and Pillar, which is the case only in the leading person's death
        // passes below.
        var options = (isPersonSecond ? ProvisionFlags.SwapPersons : ProvisionFlags.None);

        // The Partnership flag and the TaxPayerSecond created in CreateProvidenceCapital depend on
        // the same Concubinage test, so whenever alternativeProvidence is true a second tax payer
        // exists to receive the second person's domiciles.
        if (variant.Family.Partnership == PartnershipType.Concubinage)
        {
            options |= ProvisionFlags.Partnership;
        }

        // Retirement is the only event that taxes both persons in one ProvidenceCapitalVariant.
        // Leading makes CalculateTaxesForOneLob also walk the second provision, and because Second
        // is set, the leading person's capitals arrive as isForLeading = true and the second
        // person's as false. This call runs even without a second person, because a null provision
        // or result is skipped by the null checks in HandleResultAndTaxPayers.
        CalculateTaxesForOneLob(EventType.Retirement, variant, options | ProvisionFlags.Leading | ProvisionFlags.Second, variant.ProvisionLeading, result.ProvisionLeadingResult?.LobDetailResult, result.ProvisionLeadingResult?.ThirdPillarDetailResult, variant.ProvisionSecond, result.ProvisionSecondResult?.LobDetailResult, result.ProvisionSecondResult?.ThirdPillarDetailResult);

        // Disability is taxed per person, each in its own variant. Second is set for the leading
        // person, so their capitals are booked as leading payments.
        CalculateTaxesForOneLob(EventType.DisabilityAccident, variant, options | ProvisionFlags.Second, variant.ProvisionLeading, result.ProvisionLeadingResult?.LobDetailResult, result.ProvisionLeadingResult?.ThirdPillarDetailResult);
        if (isPersonSecond)
        {
            // Without Second, the second person's capitals arrive as isForLeading = false. They go
            // into PaymentsSecond of the leading tax payer, or with Partnership into
            // PaymentsLeading of TaxPayerSecond.
            CalculateTaxesForOneLob(EventType.DisabilityAccident, variant, options, variant.ProvisionSecond, result.ProvisionSecondResult?.LobDetailResult, result.ProvisionSecondResult?.ThirdPillarDetailResult);
        }

        // The illness pass splits the persons in the same way. For regular-retirement plan
        // capitals the tax lands in the illness fields of the accident-insurance result.
        CalculateTaxesForOneLob(EventType.DisabilityIllness, variant, options | ProvisionFlags.Second, variant.ProvisionLeading, result.ProvisionLeadingResult?.LobDetailResult, result.ProvisionLeadingResult?.ThirdPillarDetailResult);
        if (isPersonSecond)
        {
            CalculateTaxesForOneLob(EventType.DisabilityIllness, variant, options, variant.ProvisionSecond, result.ProvisionSecondResult?.LobDetailResult, result.ProvisionSecondResult?.ThirdPillarDetailResult);
        }

        // Death passes use Children, so the variant is taxed as Single with only the leading
        // person assigned. When a second person is present, Pillar together with SwapPersons makes
        // CreateProvidenceCapital put the second person in the leading role of the cloned family.
        // Ages are then computed from that person's birth date.
        CalculateTaxesForOneLob(EventType.DeathAccident, variant, options | ProvisionFlags.Children | ProvisionFlags.Pillar | ProvisionFlags.Second, variant.ProvisionLeading, result.ProvisionLeadingResult?.LobDetailResult, result.ProvisionLeadingResult?.ThirdPillarDetailResult);
        if (isPersonSecond)
        {
            // No Pillar flag here, so the roles are not swapped. The second person's death
            // capitals are still booked as leading payments because Second is set.
            CalculateTaxesForOneLob(EventType.DeathAccident, variant, options | ProvisionFlags.Children | ProvisionFlags.Second, variant.ProvisionSecond, result.ProvisionSecondResult?.LobDetailResult, result.ProvisionSecondResult?.ThirdPillarDetailResult);
        }

        // Death by illness uses the same flags and swap rule as death by accident.
        CalculateTaxesForOneLob(EventType.DeathIllness, variant, options | ProvisionFlags.Children | ProvisionFlags.Pillar | ProvisionFlags.Second, variant.ProvisionLeading, result.ProvisionLeadingResult?.LobDetailResult, result.ProvisionLeadingResult?.ThirdPillarDetailResult);
        if (isPersonSecond)
        {
            CalculateTaxesForOneLob(EventType.DeathIllness, variant, options | ProvisionFlags.Children | ProvisionFlags.Second, variant.ProvisionSecond, result.ProvisionSecondResult?.LobDetailResult, result.ProvisionSecondResult?.ThirdPillarDetailResult);
        }
    }

    /// <summary>
    /// Taxes all capitals of one event in two passes over the same traversal, which share one
    /// ProvidenceCapitalVariant and one dictionary. The first pass (addCapitalDomicile callbacks)
    /// registers each qualifying capital as its own domicile. The second pass
    /// (setTaxesAndNetCapital callbacks) computes every capital's tax against all registered
    /// domiciles. With Leading, the other person's provision is walked too, with the Second flag
    /// inverted. Both passes must receive identical provisions, results and flags so that every
    /// capital looked up in the second pass was added in the first.
    /// </summary>
    private static void CalculateTaxesForOneLob(EventType evType, ProvisionVariant variant, ProvisionFlags options, Provision provision, LobDetailResult result, ThirdPillarDetailResult thirdPillarResult, Provision provisionOther = null, LobDetailResult resultOther = null, ThirdPillarDetailResult thirdPillarResultOther = null)
    {
        // These are method-group conversions. CalculateTaxesOnProvidenceCapital accepts the base
        // CapitalResult, so one method fills both callback shapes. The accident-insurance shape is
        // used only for plan capitals at regular retirement.
        Action<EventType, TaxableCapitalResult, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> addCapitalDomicile = CalculateTaxesOnProvidenceCapital;
        Action<EventType, TaxableCapitalResultAccidentInsurance, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> addCapitalDomicileAccident = CalculateTaxesOnProvidenceCapital;
        Action<EventType, TaxableCapitalResult, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> setTaxesAndNetCapital = SetTaxesAndNetCapital;
        Action<EventType, TaxableCapitalResultAccidentInsurance, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> setTaxesAndNetCapitalAccident = SetTaxesAndNetCapitalAccidentInsurance;

        // Built anew for each event pass, so domiciles from other events never mix in. The flags
        // set the roles and partnership used for the tax.
        var providenceCapitalVariant = CreateProvidenceCapital(variant, options);

        // Keys are compared through object.Equals and GetHashCode. The dictionary belongs to this
        // pass only, so the same result object can be registered again in another event's pass
        // without clashing.
        var capitalDomicileDictionary = new Dictionary<CapitalResult, ProvidenceCapitalDomicile>(EqualityComparer<object>.Default);

        HandleResultAndTaxPayers(evType, variant, provision, result, thirdPillarResult, providenceCapitalVariant, capitalDomicileDictionary,
            options.HasFlag(ProvisionFlags.Second), options.HasFlag(ProvisionFlags.Partnership),
            addCapitalDomicile, addCapitalDomicileAccident);

        // Only the retirement pass sets Leading, so only there are both persons' domiciles added
        // to one variant.
        if (options.HasFlag(ProvisionFlags.Leading))
        {
            // The other person gets the inverted Second flag. With Leading and Second both set, as
            // in retirement, their capitals are registered as isForLeading = false.
            HandleResultAndTaxPayers(evType, variant, provisionOther, resultOther, thirdPillarResultOther, providenceCapitalVariant,
                capitalDomicileDictionary, !options.HasFlag(ProvisionFlags.Second), options.HasFlag(ProvisionFlags.Partnership),
                addCapitalDomicile, addCapitalDomicileAccident);
        }

        // No capital qualified for this event, so the second pass and the tax calculator are
        // skipped.
        if (capitalDomicileDictionary.Count == 0)
        {
            return;
        }

        // All domiciles are in place by now, so each capital's tax is computed with every other
        // capital of this pass present in the variant.
        HandleResultAndTaxPayers(evType, variant, provision, result, thirdPillarResult, providenceCapitalVariant,
            capitalDomicileDictionary, options.HasFlag(ProvisionFlags.Second), options.HasFlag(ProvisionFlags.Partnership),
            setTaxesAndNetCapital, setTaxesAndNetCapitalAccident);

        if (options.HasFlag(ProvisionFlags.Leading))
        {
            // This call must mirror the first-pass call for the other person, or CalculateTaxes
            // finds no dictionary entry for one of these capitals and throws KeyNotFoundException.
            HandleResultAndTaxPayers(evType, variant, provisionOther, resultOther, thirdPillarResultOther, providenceCapitalVariant,
                capitalDomicileDictionary, !options.HasFlag(ProvisionFlags.Second), options.HasFlag(ProvisionFlags.Partnership),
                setTaxesAndNetCapital, setTaxesAndNetCapitalAccident);
        }
    }

    /// <summary>
    /// Walks one person's provision and hands each capital drawn for eventType to the callbacks:
    /// pension plans, vested-benefit accounts, vested-benefit policies, third-pillar accounts and
    /// third-pillar policies, in that order. secondPerson is forwarded unchanged and arrives in the
    /// first pass as isForLeading. Each item is matched to its result by Id with Single, which
    /// throws if the result is missing or duplicated. Capitals of zero or less are skipped, and
    /// plan capitals are passed only when UseRetirementCapitalAndNotPension picks the capital over
    /// the pension.
    /// </summary>
    private static void HandleResultAndTaxPayers(EventType eventType, ProvisionVariant variant, Provision provision, LobDetailResult result, ThirdPillarDetailResult thirdPillarResult,
        ProvidenceCapitalVariant providenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile> capitalDomicileDictionary, bool secondPerson,
        bool alternativeProvidence, Action<EventType, TaxableCapitalResult, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> setTaxesAndNetCapital,
        Action<EventType, TaxableCapitalResultAccidentInsurance, ProvisionVariant, ProvidenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile>, bool, bool> setTaxesAndNetCapitalAccident)
    {
        if (provision?.LobDetails != null && result != null)
        {
            foreach (var lobPlan in provision.LobDetails.LobPlans)
            {
                var planResult = result.LobPlanResults.Single(x => x.Id == lobPlan.Id);
                // The settings choose between the capitals with and without interests. Each pair
                // of checks below is therefore mutually exclusive, so per benefit set at most one
                // mandatory and one supplementary capital are passed.
                var withInterest = variant.GeneralSettings.WithIntrest;

                // Passes the chosen mandatory and supplementary capitals of one desired-retirement
                // benefit set through the plain callback.
                void UpdateForRetirement(LobPlanRetirementBenefitsResultDesired retResult)
                {
                    if (withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(retResult.RetirementPensionMandatoryWithInterests, retResult.DrawedRetirementCapitalMandatoryWithInterests.Capital))
                    {
                        setTaxesAndNetCapital(eventType, retResult.DrawedRetirementCapitalMandatoryWithInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (!withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(retResult.RetirementPensionMandatoryWithoutInterests, retResult.DrawedRetirementCapitalMandatoryWithoutInterests.Capital))
                    {
                        setTaxesAndNetCapital(eventType, retResult.DrawedRetirementCapitalMandatoryWithoutInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(retResult.RetirementPensionSupplementaryWithInterests, retResult.DrawedRetirementCapitalSupplementaryWithInterests.Capital))
                    {
                        setTaxesAndNetCapital(eventType, retResult.DrawedRetirementCapitalSupplementaryWithInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (!withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(retResult.RetirementPensionSupplementaryWithoutInterests, retResult.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital))
                    {
                        setTaxesAndNetCapital(eventType, retResult.DrawedRetirementCapitalSupplementaryWithoutInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                // A plan may have benefit sets at a first and a final desired retirement. Both are
                // taxed in the same pass when present.
                if (eventType == EventType.Retirement)
                {
                    if (planResult.RetirementBenefitsAtFirstDesiredRetirement != null)
                    {
                        UpdateForRetirement(planResult.RetirementBenefitsAtFirstDesiredRetirement);
                    }

                    if (planResult.RetirementBenefitsAtFinalDesiredRetirementAge != null)
                    {
                        UpdateForRetirement(planResult.RetirementBenefitsAtFinalDesiredRetirementAge);
                    }
                }

                // Regular-retirement benefits serve both disability events, and the retirement
                // event when no desired retirement is set. They use the accident-insurance
                // callback, whose second pass writes separate fields per event, so one result
                // object can carry retirement, accident and illness taxes side by side.
                if (eventType == EventType.DisabilityAccident || eventType == EventType.DisabilityIllness || (eventType == EventType.Retirement && planResult.RetirementBenefitsAtFinalDesiredRetirementAge == null && planResult.RetirementBenefitsAtFirstDesiredRetirement == null))
                {
                    // The same capital and pension pair is tested for every event that reaches
                    // this branch. Only the callback's event-specific field differs.
                    if (withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(planResult.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithInterests, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithInterests.Capital))
                    {
                        setTaxesAndNetCapitalAccident(eventType, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (!withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(planResult.RetirementBenefitsAtRegularRetirement.RetirementPensionMandatoryWithoutInterests, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithoutInterests.Capital))
                    {
                        setTaxesAndNetCapitalAccident(eventType, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalMandatoryWithoutInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(planResult.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithInterests, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithInterests.Capital))
                    {
                        setTaxesAndNetCapitalAccident(eventType, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }

                    if (!withInterest && LobPlanCalculator.UseRetirementCapitalAndNotPension(planResult.RetirementBenefitsAtRegularRetirement.RetirementPensionSupplementaryWithoutInterests, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithoutInterests.Capital))
                    {
                        setTaxesAndNetCapitalAccident(eventType, planResult.RetirementBenefitsAtRegularRetirement.DrawedRetirementCapitalSupplementaryWithoutInterests, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                // Each death cause reads its own plan total, and only a positive total is taxed.
                if (eventType == EventType.DeathAccident)
                {
                    if (planResult.DeathCapitalAccidentTotal.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, planResult.DeathCapitalAccidentTotal, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathIllness)
                {
                    if (planResult.DeathCapitalIllnessTotal.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, planResult.DeathCapitalIllnessTotal, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }
            }
        }

        // For vested-benefit accounts each event maps to exactly one capital field, which is taxed
        // only when positive.
        if (provision?.LobDetails != null && result != null)
        {
            foreach (var vestedBenefitsAccount in provision.LobDetails.VestedBenefitsAccounts)
            {
                // The result lookup by Id follows the same Single rule as for the plans.
                var vestedBenefitsAccountResult = result.LobVestedBenefitAccountResults.Single(x => x.Id == vestedBenefitsAccount.Id);

                if (eventType == EventType.Retirement)
                {
                    if (vestedBenefitsAccountResult.RetirementCapital.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsAccountResult.RetirementCapital, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityAccident)
                {
                    if (vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityIllness)
                {
                    if (vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathAccident)
                {
                    if (vestedBenefitsAccountResult.DeathCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsAccountResult.DeathCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathIllness)
                {
                    if (vestedBenefitsAccountResult.DeathCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsAccountResult.DeathCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }
            }
        }

        // Vested-benefit policies use the same event-to-field mapping as the accounts above.
        if (provision?.LobDetails != null && result != null)
        {
            foreach (var vestedBenefitsPolicy in provision.LobDetails.VestedBenefitsPolicies)
            {
                var vestedBenefitsPolicyResult = result.LobVestedBenefitPolicyResults.Single(x => x.Id == vestedBenefitsPolicy.Id);

                if (eventType == EventType.Retirement)
                {
                    if (vestedBenefitsPolicyResult.RetirementCapital.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsPolicyResult.RetirementCapital, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityAccident)
                {
                    if (vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityIllness)
                {
                    if (vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathAccident)
                {
                    if (vestedBenefitsPolicyResult.DeathCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsPolicyResult.DeathCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathIllness)
                {
                    if (vestedBenefitsPolicyResult.DeathCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, vestedBenefitsPolicyResult.DeathCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }
            }
        }

        // Only pillar-3a accounts are taxed. Existing ones always qualify, and offered ones only
        // when WithOffers is set.
        if (provision?.ThirdPillarDetails?.ThirdPillarAccounts != null && thirdPillarResult?.ThirdPillarAccountResults != null)
        {
            foreach (var thirdPillarAccount in provision.ThirdPillarDetails.ThirdPillarAccounts.Where(x => x.IsPillar3a && (variant.GeneralSettings.WithOffers || x.IsExisting)))
            {
                var thirdPillarAccountResult = thirdPillarResult.ThirdPillarAccountResults.Single(x => x.Id == thirdPillarAccount.Id);

                if (eventType == EventType.Retirement)
                {
                    if (thirdPillarAccountResult.RetirementCapital.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarAccountResult.RetirementCapital, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityAccident)
                {
                    if (thirdPillarAccountResult.DisabilityCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarAccountResult.DisabilityCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityIllness)
                {
                    if (thirdPillarAccountResult.DisabilityCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarAccountResult.DisabilityCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathAccident)
                {
                    if (thirdPillarAccountResult.DeathCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarAccountResult.DeathCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathIllness)
                {
                    if (thirdPillarAccountResult.DeathCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarAccountResult.DeathCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }
            }
        }

        if (provision?.ThirdPillarDetails?.ThirdPillarPolicies != null && thirdPillarResult?.ThirdPillarPolicyResults != null)
        {
            // A policy qualifies when it is pillar 3a or has no or a zero surrender value, under
            // the same existing-or-offers rule. Example: a non-3a policy with surrender value 0 is
            // included, but only its disability, surrender and death capitals are taxed, because
            // the retirement fields are read only for 3a policies.
            foreach (var thirdPillarPolicy in provision.ThirdPillarDetails.ThirdPillarPolicies.Where(x => (x.IsPillar3a || x.SurrenderValue == null || x.SurrenderValue.Value == 0) && (variant.GeneralSettings.WithOffers || x.IsExisting)))
            {
                var thirdPillarPolicyResult = thirdPillarResult.ThirdPillarPolicyResults.Single(x => x.Id == thirdPillarPolicy.Id);

                // Retirement capital and retirement capital after disability are read only for 3a
                // policies.
                if (thirdPillarPolicy.IsPillar3a)
                {
                    if (eventType == EventType.Retirement)
                    {
                        if (thirdPillarPolicyResult.RetirementCapital.Capital > 0)
                        {
                            setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.RetirementCapital, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                        }
                    }

                    if (eventType == EventType.DisabilityAccident)
                    {
                        if (thirdPillarPolicyResult.RetirementCapitalAfterDisabilityAccident.Capital > 0)
                        {
                            setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.RetirementCapitalAfterDisabilityAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                        }
                    }

                    if (eventType == EventType.DisabilityIllness)
                    {
                        if (thirdPillarPolicyResult.RetirementCapitalAfterDisabilityIllness.Capital > 0)
                        {
                            setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.RetirementCapitalAfterDisabilityIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                        }
                    }
                }

                if (eventType == EventType.DisabilityAccident)
                {
                    if (thirdPillarPolicyResult.DisabilityCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.DisabilityCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityIllness)
                {
                    if (thirdPillarPolicyResult.DisabilityCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.DisabilityCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                // In a disability pass one policy can contribute up to three capitals: retirement
                // after disability (3a only), disability capital and surrender capital. Each
                // becomes its own domicile.
                if (eventType == EventType.DisabilityAccident)
                {
                    if (thirdPillarPolicyResult.SurrenderCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.SurrenderCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DisabilityIllness)
                {
                    if (thirdPillarPolicyResult.SurrenderCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.SurrenderCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathAccident)
                {
                    if (thirdPillarPolicyResult.DeathCapitalAccident.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.DeathCapitalAccident, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }

                if (eventType == EventType.DeathIllness)
                {
                    if (thirdPillarPolicyResult.DeathCapitalIllness.Capital > 0)
                    {
                        setTaxesAndNetCapital(eventType, thirdPillarPolicyResult.DeathCapitalIllness, variant, providenceCapitalVariant, capitalDomicileDictionary, secondPerson, alternativeProvidence);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Second-pass callback for plain capital results. It stores the tax from CalculateTaxes and
    /// the capital left after it, e.g. a capital of 200000 with a tax of 15000 gives a NetCapital
    /// of 185000.
    /// </summary>
    private static void SetTaxesAndNetCapital(EventType eventType, TaxableCapitalResult capitalResult, ProvisionVariant variant, ProvidenceCapitalVariant providenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile> capitalDomicileDictionary, bool variantIsPersonSecond, bool alternativeProvidence)
    {
        var taxes = CalculateTaxes(capitalResult, providenceCapitalVariant, capitalDomicileDictionary);

        capitalResult.Taxes = taxes;
        capitalResult.NetCapital = capitalResult.Capital - taxes;
    }

    /// <summary>
    /// Second-pass callback for regular-retirement plan capitals. One object holds separate tax and
    /// net fields per event, and the event type chooses which pair is written. It is reached only
    /// for Retirement and the two disability events.
    /// </summary>
    private static void SetTaxesAndNetCapitalAccidentInsurance(EventType eventType, TaxableCapitalResultAccidentInsurance capitalResult, ProvisionVariant variant, ProvidenceCapitalVariant providenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile> capitalDomicileDictionary, bool variantIsPersonSecond, bool alternativeProvidence)
    {
        var taxes = CalculateTaxes(capitalResult, providenceCapitalVariant, capitalDomicileDictionary);
        // The capital left after tax, e.g. 80000 - 6000 = 74000.
        var netCapital = capitalResult.Capital - taxes;

        if (eventType == EventType.Retirement)
        {
            capitalResult.Taxes = taxes;
            capitalResult.NetCapital = netCapital;
        }

        if (eventType == EventType.DisabilityAccident)
        {
            capitalResult.TaxesAccident = taxes;
            capitalResult.NetCapitalAccident = netCapital;
        }

        if (eventType == EventType.DisabilityIllness)
        {
            capitalResult.TaxesIllness = taxes;
            capitalResult.NetCapitalIllness = netCapital;
        }
    }

    /// <summary>
    /// Computes one capital's tax by flagging every payment in the shared variant and running the
    /// whole capital tax calculation. The capital's domicile comes from the dictionary filled in
    /// the first pass, and a missing key throws. Payments in that domicile get OnlyRatedefining =
    /// false, all others true, and VariantTotal is returned as this capital's tax. Each call
    /// rewrites these flags on shared objects, so the calls must run one after another, and
    /// afterwards the flags reflect the last capital taxed.
    /// </summary>
    private static decimal CalculateTaxes(CapitalResult capital, ProvidenceCapitalVariant providenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile> capitalDomicileDictionary)
    {
        var capitalDomicile = capitalDomicileDictionary[capital];

        foreach (var payment in providenceCapitalVariant.TaxPayerLeading.Domiciles)
        {
            // Each capital was given its own domicile with one payment. Example: with capitals A,
            // B and C registered and A being taxed, A's payment gets false and those of B and C
            // get true.
            var onlyRatedefining = capitalDomicile != payment;
            foreach (var pay in payment.PaymentsLeading)
            {
                pay.OnlyRatedefining = onlyRatedefining;
            }

            foreach (var pay in payment.PaymentsSecond)
            {
                pay.OnlyRatedefining = onlyRatedefining;
            }
        }

        // TaxPayerSecond exists only for concubinage. It may then hold the second person's
        // domiciles, which need the same flags.
        if (providenceCapitalVariant.TaxPayerSecond != null)
        {
            foreach (var payment in providenceCapitalVariant.TaxPayerSecond.Domiciles)
            {
                var onlyRatedefining = capitalDomicile != payment;
                foreach (var pay in payment.PaymentsLeading)
                {
                    pay.OnlyRatedefining = onlyRatedefining;
                }

                foreach (var pay in payment.PaymentsSecond)
                {
                    pay.OnlyRatedefining = onlyRatedefining;
                }
            }
        }

        // The calculation covers both tax payers and every domicile registered in this pass.
        var result = ProvidenceCapitalCalculator.Calculate(providenceCapitalVariant);

        return result.VariantTotal;
    }

    /// <summary>
    /// Sets up the tax payers for one event pass. The leading tax payer's assigned persons come
    /// from the family and its partnership type, and a concubinage adds a second tax payer for the
    /// second person. With Children the variant is taxed as Single with only the leading person
    /// assigned. With SwapPersons and Pillar as well, the cloned family's leading person is
    /// replaced by the second person.
    /// </summary>
    private static ProvidenceCapitalVariant CreateProvidenceCapital(ProvisionVariant variant, ProvisionFlags options)
    {
        var providenceCapitalVariant = new ProvidenceCapitalVariant
        {
            Family = variant.Family.Clone(),
            TaxPayerLeading = new ProvidenceCapitalTaxPayer
            {
                AssignedPersons = LorroTia.SelneRel.TaxCalculation.Calculations.Common.CommonHelper.GetAssignedPersonForLeadingTaxPayer(variant.Family, variant.Family.Partnership),
            }
        };

        if (variant.Family.Partnership == PartnershipType.Concubinage)
        {
            providenceCapitalVariant.TaxPayerSecond = new ProvidenceCapitalTaxPayer
            {
                AssignedPersons = AssignedPersonsType.Second
            };
        }

        if (options.HasFlag(ProvisionFlags.Children))
        {
            providenceCapitalVariant.Partnership = PartnershipType.Single;
            providenceCapitalVariant.TaxPayerLeading.AssignedPersons = AssignedPersonsType.Leading;

            // All three flags are set only in the leading person's death passes when a second
            // person exists. The child parts are swapped along with the roles, e.g. a child with
            // ParentLeadingPart 100 and ParentSecondPart 0 ends with 0 and 100.
            if (options.HasFlag(ProvisionFlags.SwapPersons) && options.HasFlag(ProvisionFlags.Pillar))
            {
                providenceCapitalVariant.Family.PersonLeading = providenceCapitalVariant.Family.PersonSecond;
                foreach (var child in providenceCapitalVariant.Family.Children)
                {
                    var parentPart = child.ParentLeadingPart;
                    child.ParentLeadingPart = child.ParentSecondPart;
                    child.ParentSecondPart = parentPart;
                }
            }
        }

        return providenceCapitalVariant;
    }

    /// <summary>
    /// First-pass callback. It turns one capital into its own ProvidenceCapitalDomicile with a
    /// single payment, registers it in the dictionary and attaches it to a tax payer. Routing: a
    /// leading capital goes to PaymentsLeading on TaxPayerLeading. The other person's capital goes
    /// to PaymentsLeading on TaxPayerSecond with alternativeProvidence, and to PaymentsSecond on
    /// TaxPayerLeading without it.
    /// </summary>
    private static void CalculateTaxesOnProvidenceCapital(EventType eventType, CapitalResult capitalResult, ProvisionVariant variant, ProvidenceCapitalVariant providenceCapitalVariant, Dictionary<CapitalResult, ProvidenceCapitalDomicile> capitalDomicileDictionary, bool isForLeading, bool alternativeProvidence)
    {
        // Read from this pass's family, which after the swap in CreateProvidenceCapital holds the
        // second person. DateOfBirth must have a value, or Value throws.
        var birthDatePerson1 = providenceCapitalVariant.Family.PersonLeading.DateOfBirth.Value;
        DateTime? birthDatePerson2 = null;

        // The second birth date comes from the variant's own family and is read only when the
        // partnership type requires a second person. Otherwise AgeSecond stays null.
        if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
        {
            birthDatePerson2 = variant.Family.PersonSecond.DateOfBirth.Value;
        }

        var domicileData = variant.DomicileData.Clone();
        var expirationYear = capitalResult.ExpirationDate.Year;
        var analysisYear = variant.DateOfAnalysis.Year;

        // A capital that expires after the analysis year is taxed in the municipality the tax
        // wrapper gives for that later year, e.g. analysis year Y and expiry Y + 12 asks for the
        // municipality valid in Y + 12. A capital expiring in or before the analysis year keeps
        // the current municipality.
        if (expirationYear > analysisYear)
        {
            domicileData.Municipality = TaxWrapper.Instance.GetTargetMunicipality(analysisYear, domicileData.Canton, domicileData.Municipality, expirationYear);
        }

        // A new domicile per capital means no two capitals share one, which CalculateTaxes relies
        // on to single out one payment. The year and both ages are taken at the capital's
        // expiration date.
        var capitalDomicile = new ProvidenceCapitalDomicile
        {
            Year = expirationYear,
            TaxableValue = new ProvidenceCapitalTaxableValue(),
            DomicileData = domicileData,
            AgeLeading = AgeLogic.GetAgeInYear(capitalResult.ExpirationDate, birthDatePerson1),
            AgeSecond = birthDatePerson2 == null ? (int?)null : AgeLogic.GetAgeInYear(capitalResult.ExpirationDate, birthDatePerson2.Value),
            TaxAtSource = false,
        };

        // Every capital is booked with type Retirement, whatever the event. OnlyRatedefining
        // starts as true, and CalculateTaxes later sets it to false for the capital being taxed.
        var providenceCapitalPayment = new ProvidenceCapitalPayment
        {
            Amount = capitalResult.Capital,
            ProvidencecapitalType = ProvidenceCapitalType.Retirement,
            ForLeading = isForLeading,
            OnlyRatedefining = true
        };

        if (isForLeading | alternativeProvidence)
        {
            capitalDomicile.PaymentsLeading.Add(providenceCapitalPayment);
        }
        else
        {
            capitalDomicile.PaymentsSecond.Add(providenceCapitalPayment);
        }

        // Add throws ArgumentException if the same capital result was already registered in this
        // pass.
        capitalDomicileDictionary.Add(capitalResult, capitalDomicile);

        // With alternativeProvidence the second person's domicile goes to the concubinage tax
        // payer, which exists because both come from the same partnership check. Leading capitals
        // always go to the leading tax payer.
        if (!isForLeading && alternativeProvidence)
        {
            providenceCapitalVariant.TaxPayerSecond.Domiciles.Add(capitalDomicile);
        }
        else
        {
            providenceCapitalVariant.TaxPayerLeading.Domiciles.Add(capitalDomicile);
        }
    }
}
