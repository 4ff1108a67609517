/*
 * Turns one provision variant and its already computed results into the scenario object that the
 * providence calculator consumes. BuildScenario fills in the family data and the analysis window,
 * then maps the leading person and, if needed, the second person. That mapping covers employments
 * with their incomes, accident insurance, wage continuation and pension fund policies, plus vested
 * benefits, bridging pensions, third pillar accounts and policies, and financial assets. Input
 * items are paired with their result items by Id through Single, so each result needs exactly one
 * matching input and the reverse where the input side is looped. First pillars are computed last
 * and attached to the persons already mapped. The class holds no state, and every helper returns
 * new collections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation.Mapper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using PV = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;

/// <summary>
/// Builds the calculation scenario of a provision variant
/// </summary>
internal static class ProvisionScenarioBuilder
{
    /// <summary>
    /// Builds the scenario
    /// </summary>
    /// <param name="personIdMapping">The person id mapping</param>
    /// <param name="variant">The provision variant</param>
    /// <param name="variantResult">The provision variant result</param>
    /// <param name="year">The start year</param>
    /// <returns>The scenario</returns>
    public static PV.Scenario BuildScenario(Dictionary<int, Guid> personIdMapping, ProvisionVariant variant, ProvisionVariantResult variantResult, int year)
    {
        // The scenario keeps the variant's own analysis date as DateOfAnalysis. The end of the
        // analysis window is a separate value, worked out below from birth dates.
        var scenario = new PV.Scenario
        {
            DateOfAnalysis = variant.DateOfAnalysis
        };

        // Whether a second person is mapped depends only on the partnership type. When this is
        // true, variant.Family.PersonSecond and variant.ProvisionSecond must both be set, because
        // the second person mapping below reads them directly.
        var isSecondPersonRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership);

        // Every scenario analyses all five events. The flags are combined with a bitwise OR into
        // one value, so a later consumer can test each event on its own.
        scenario.EventsToAnalyse = PV.EventType.Retirement | PV.EventType.DeathAccident | PV.EventType.DeathIllness | PV.EventType.DisabilityAccident | PV.EventType.DisabilityIllness;
        scenario.Family.Partnership = variant.Family.Partnership;

        // The marriage date is copied only for registered partnerships and marriages. For any
        // other partnership type this code leaves DateOfMarriage unset.
        if (scenario.Family.Partnership == PartnershipType.Registered || scenario.Family.Partnership == PartnershipType.Marriage)
        {
            scenario.Family.DateOfMarriage = variant.Family.PartnershipSince;
        }

        // The children are mapped once. The same list is added to the family and is also handed to
        // each person mapping, so both places refer to one set of children.
        var personMapper = new ChildrenMapper();
        var personChildren = personMapper.GetProvidenceChildren(variant.Family.Children);

        scenario.Family.Children.AddRange(personChildren);

        // The analysis ends in the year the younger person turns 99. The leading person's birth
        // year is the starting point; the partner may replace it below.
        DateTime? referenceBirthdate = variant.Family.PersonLeading.DateOfBirth;
        var analysisEndYear = referenceBirthdate.Value.Year + 99;

        // The partner's birth date takes over only if the partner is required, present and born
        // later, that is, younger. Example: leader born 1970, partner born 1975, so the end year
        // is 1975 + 99 = 2074. If either date is null, the lifted comparison yields false and the
        // leader's date stays.
        if (isSecondPersonRequired && variant.Family.PersonSecond != null)
        {
            if (variant.Family.PersonLeading.DateOfBirth < variant.Family.PersonSecond.DateOfBirth)
            {
                referenceBirthdate = variant.Family.PersonSecond.DateOfBirth;
                analysisEndYear = referenceBirthdate.Value.Year + 99;
            }
        }

        // The day is clamped to the length of the target month, so a 29 February analysis date
        // still gives a valid date in a non-leap end year. Example: analysis date 2024-02-29, end
        // year 2074. February 2074 has 28 days, so the end date is 2074-02-28.
        var analysisEndDay = Math.Min(variant.DateOfAnalysis.Day, DateTime.DaysInMonth(analysisEndYear, variant.DateOfAnalysis.Month));
        var analysisEndDate = new DateTime(analysisEndYear, variant.DateOfAnalysis.Month, analysisEndDay);
        // Here dateOfAnalysis means the last day inside the window, one day before the computed
        // end date. Continuing the example, that is 2074-02-27. It becomes EndDateOfAnalysis and
        // the horizon for the first pillar calculation; it is not the variant's DateOfAnalysis.
        var dateOfAnalysis = analysisEndDate.AddDays(-1);

        // The leading person is mapped with the second person as partner and with the leading
        // provision and results. Both persons receive the variant's analysis date as reference
        // date and share the same general settings.
        var personLeadingMapped = GetCalculatorPersonFromInputPerson(variant, personIdMapping, variant.Family.Partnership, variant.Family.PartnershipSince, variant.Family.PersonLeading, variant.Family.PersonSecond, personChildren, variantResult.ProvisionLeadingResult, variant.ProvisionLeading, variant.DateOfAnalysis, true, year, variant.GeneralSettings, variant.ProvisionLeading.PersonalSettings);

        PV.Person personSecondMapped = null;

        if (isSecondPersonRequired)
        {
            // This is the mirror image of the leading call: the second person is the subject and
            // the leading person the partner. It uses ProvisionSecond and ProvisionSecondResult
            // and passes false as isMainPerson.
            personSecondMapped = GetCalculatorPersonFromInputPerson(variant, personIdMapping, variant.Family.Partnership, variant.Family.PartnershipSince, variant.Family.PersonSecond, variant.Family.PersonLeading, personChildren, variantResult.ProvisionSecondResult, variant.ProvisionSecond, variant.DateOfAnalysis, false, year, variant.GeneralSettings, variant.ProvisionSecond.PersonalSettings);
        }

        scenario.EndDateOfAnalysis = dateOfAnalysis;

        // PersonSecond stays null on the scenario when no second person is required, so code
        // reading the scenario must handle that case.
        scenario.Family.PersonLeading = personLeadingMapped;
        scenario.Family.PersonSecond = personSecondMapped;

        (PV.FirstPillar ownPillar, PV.FirstPillar spousePillar) = FirstPillarProvisionCalculator.CalculateFirstPillars(variant, variantResult, dateOfAnalysis, isSecondPersonRequired, year);

        // First pillars can only be stored after the persons are attached, because they go into
        // each person's Providence. The spouse pillar is dropped when no second person is
        // required.
        scenario.Family.PersonLeading.Providence.FirstPillar = ownPillar;
        if (isSecondPersonRequired)
        {
            scenario.Family.PersonSecond.Providence.FirstPillar = spousePillar;
        }

        return scenario;
    }

    /// <summary>
    /// Builds one calculator person from input data and computed results. The order is: identity
    /// and needs, employments with their insurances and pension fund policies, second pillar
    /// extras, third pillar, then financial assets. Many lookups match by Id with Single, so
    /// results and inputs must stay in sync. referenceDate sets the year of every need entry and
    /// the start of the income and benefit dates.
    /// </summary>
    private static PV.Person GetCalculatorPersonFromInputPerson(
            ProvisionVariant provisionVariant,
            Dictionary<int, Guid> personIdMapping,
            PartnershipType partnershipType,
            DateTime? partnershipSince,
            Person person,
            Person partnerPerson,
            ICollection<PV.Child> validChildren,
            ProvisionResult provisionResult,
            Provision provision,
            DateTime referenceDate,
            bool isMainPerson,
            int year,
            ProvisionGeneralSettings provisionGeneralSettings,
            ProvisionPersonalSettings provisionPersonalSettings)
    {
        // The calculator works with Guid ids. A person whose int Id is missing from the mapping
        // stops the whole build with an InvalidOperationException that carries no message.
        if (!personIdMapping.TryGetValue(person.Id, out Guid personId))
        {
            throw new InvalidOperationException();
        }

        // Gender and DateOfBirth are read with .Value, so both must be set on the input person.
        // The retirement age comes from the computed personal settings result, not from the raw
        // input settings.
        var calculatorPerson = new PV.Person
        {
            Id = personId,
            Firstname = person.FirstName,
            Lastname = person.LastName,
            Gender = person.Gender.Value,
            DateOfBirth = person.DateOfBirth.Value,
            AgeOfRetirement = provisionResult.ProvisionPersonalSettingsResult.RetirementAge
        };

        // Gap calculation settings for death and disability come from this person's own settings.
        // The retirement settings come from the general settings shared by both persons. Each
        // "until age" that is null becomes 0 through GetValueOrDefault.
        calculatorPerson.Providence.FundingGapTypeDeath = FundingGapTypeDeathConverter.Instance.Convert(provision.PersonalSettings.GapCalculationTypeDeath);
        calculatorPerson.Providence.FundingGapDeathUntilAgeSpouse = provision.PersonalSettings.GapCalculationDeathUntilAgeSpouse.GetValueOrDefault();
        calculatorPerson.Providence.FundingGapTypeDisability = FundingGapTypeDisabilityConverter.Instance.Convert(provision.PersonalSettings.GapCalculationTypeDisability);
        calculatorPerson.Providence.FundingGapDisabilityUntilAge = provision.PersonalSettings.GapCalculationDisabilityUntilAge.GetValueOrDefault();
        // The spouse disability limit is taken from the same GapCalculationDisabilityUntilAge
        // value as the person's own limit. The two retirement limits below likewise share one
        // general setting.
        calculatorPerson.Providence.FundingGapDisabilityUntilAgeSpouse = provision.PersonalSettings.GapCalculationDisabilityUntilAge.GetValueOrDefault();
        calculatorPerson.Providence.FundingGapTypeRetirement = FundingGapTypeRetirementConverter.Instance.Convert(provisionGeneralSettings.GapCalculationTypeRetirement);
        calculatorPerson.Providence.FundingGapRetirementUntilAge = provisionGeneralSettings.GapCalculationRetirementUntilAge.GetValueOrDefault();
        calculatorPerson.Providence.FundingGapRetirementUntilAgeSpouse = provisionGeneralSettings.GapCalculationRetirementUntilAge.GetValueOrDefault();

        // Each need list gets exactly one entry, stamped with the reference year. A null effective
        // need from the results becomes an amount of 0.
        calculatorPerson.Providence.YearlyNeedRetirement.Add(new PV.Need
        {
            Year = referenceDate.Year,
            Amount = provisionResult.ProvisionPersonalSettingsResult.RetirementNeedsEffective.GetValueOrDefault()
        });

        calculatorPerson.Providence.YearlyNeedDisability.Add(new PV.Need
        {
            Year = referenceDate.Year,
            Amount = provisionResult.ProvisionPersonalSettingsResult.DisabilityNeedsEffective.GetValueOrDefault()
        });

        calculatorPerson.Providence.YearlyNeedDisabilityShortTerm.Add(new PV.Need
        {
            Year = referenceDate.Year,
            Amount = provisionResult.ProvisionPersonalSettingsResult.DisabilityShortTermNeedsEffective.GetValueOrDefault()
        });

        calculatorPerson.Providence.YearlyNeedDeath.Add(new PV.Need
        {
            Year = referenceDate.Year,
            Amount = provisionResult.ProvisionPersonalSettingsResult.DeathNeedsEffective.GetValueOrDefault()
        });

        // Employments are collected in a local list and only added to the person after all
        // per-employment details have been filled in.
        var employments = new Collection<PV.Employment>();
        var grossIncome = provision.GrossIncomeTotal.GetValueOrDefault();
        var dateOfBirth = person.DateOfBirth.Value;

        // There are two paths. With detailed employments, each one is mapped together with its own
        // result. Without them, one employment is built from totals. A details object whose
        // Employments is null takes the totals path.
        if (provision.EarnedIncomeDetails != null && provision.EarnedIncomeDetails.Employments != null)
        {
            foreach (var employment in provision.EarnedIncomeDetails.Employments)
            {
                // Each input employment must have exactly one employment result with the same Id;
                // otherwise Single throws.
                var employmentResult = provisionResult.EarnedIncomeDetailResult.EmploymentResults.Single(x => x.Id == employment.Id);

                // Both accident insurance fields start out null. They are set below only when
                // accident insurance data, or the employment type, calls for it.
                var calculatorEmployment = new PV.Employment
                {
                    AccidentInsurance = null,
                    AdditionalAccidentInsurance = null,
                    Description = employment.Description
                };

                // The income schedule by age is projected from the employment and its result.
                // ToBenefitIncomes then turns it into dated incomes, using the employment's
                // FinalRetirementDate and the person's birth date.
                var incomeFromAge = IncomeProjection.BuildEmploymentIncomes(person, employment, employmentResult, referenceDate, true);

                calculatorEmployment.Incomes = new Collection<PV.Income>(IncomeProjection.ToBenefitIncomes(incomeFromAge, employmentResult.FinalRetirementDate, person.DateOfBirth.Value, referenceDate).ToList());

                employments.Add(calculatorEmployment);

                #region Accident insurance
                // isAccordingToLaw records whether statutory accident insurance covers this
                // employment. It later sets the accident coverage part of the statutory wage
                // continuation.
                var isAccordingToLaw = false;
                if (provision.AccidentInsuranceDetails != null)
                {
                    // At most one accident insurance may point to this employment; a second match
                    // makes SingleOrDefault throw. An employment without an accident insurance
                    // entry keeps both accident fields null.
                    var employmentAccidentInsurance = provision.AccidentInsuranceDetails.AccidentInsurances
                        .SingleOrDefault(x => x.Employment == employment);

                    if (employmentAccidentInsurance != null)
                    {
                        // Once an input accident insurance is found, its result must exist exactly
                        // once under the same Id.
                        var accidentInsuranceResult = provisionResult.AccidentInsuranceDetailResult.AccidentInsuranceResults
                            .Single(x => x.Id == employmentAccidentInsurance.Id);

                        // Statutory cover uses the insured salary from the result. It also marks
                        // the employment as covered by law for the wage continuation.
                        if (employmentAccidentInsurance.HasAccidentInsurance)
                        {
                            isAccordingToLaw = true;

                            calculatorEmployment.AccidentInsurance = new PV.AccidentInsurance()
                            {
                                AccidentInsuredSalary = accidentInsuranceResult.AccidentInsuranceInsuredSalary
                            };
                        }

                        // Supplementary cover is checked on its own, so an employment can carry
                        // statutory cover, supplementary cover, both, or neither.
                        if (employmentAccidentInsurance.HasAccidentInsuranceSupplementary)
                        {
                            var accidentInsurance = GetAdditionalAccidentInsurance(employmentAccidentInsurance, accidentInsuranceResult);
                            calculatorEmployment.AdditionalAccidentInsurance = accidentInsurance;
                        }
                    }
                }
                else if (employment.EmploymentType == EmploymentType.Employed)
                {
                    // Without any accident insurance details, an employed person gets a statutory
                    // accident insurance with no insured salary set and counts as covered by law.
                    // Other employment types get no accident insurance on this path.
                    calculatorEmployment.AccidentInsurance = new PV.AccidentInsurance();
                    isAccordingToLaw = true;
                }

                #endregion

                // Wage continuations come from the employment's daily allowance insurances and,
                // where the result has continuation days, from the statutory wage continuation.
                var wageContinuations = GetWageContinuation(employmentResult, employment, isAccordingToLaw);

                calculatorEmployment.WageContinuations.AddRange(wageContinuations);

                // When both the plan details and the plan results exist, every plan tied to this
                // employment adds its policies. The continue then skips the fallback below. If
                // details exist but results are null, control falls through, and the fallback adds
                // nothing because it needs results.
                if (provision.LobDetails != null)
                {
                    if (provisionResult.LobDetailResult != null)
                    {
                        foreach (var lobPlan in provision.LobDetails.LobPlans.Where(x => x.Employment == employment))
                        {
                            // Each plan must have exactly one plan result with its Id.
                            var lobResult = provisionResult.LobDetailResult.LobPlanResults.Single(x => x.Id == lobPlan.Id);
                            var policies = GetLobPolicyResult(provisionResult, lobResult, lobPlan);
                            calculatorEmployment.PensionFundPolicies.AddRange(policies);
                        }

                        continue;
                    }
                }

                // This fallback applies only when there are plan results but no plan details. The
                // result is linked through EmploymentId instead of a plan, so the policy is built
                // without a plan: default policy type and the total LOB gross income. Two results
                // for one employment make SingleOrDefault throw.
                if (provisionResult.LobDetailResult != null && provisionResult.LobDetailResult.LobPlanResults.Any())
                {
                    if (provision.LobDetails == null)
                    {
                        var lobResult = provisionResult.LobDetailResult.LobPlanResults
                            .SingleOrDefault(x => x.EmploymentId == employment.Id);

                        if (lobResult != null)
                        {
                            var policies = GetLobPolicyResult(provisionResult, lobResult, null);
                            calculatorEmployment.PensionFundPolicies.AddRange(policies);
                        }
                    }
                }
            }
        }
        else
        {
            // The totals path creates one employment described by the BenefitIncome resource. It
            // carries the person's whole gross income total.
            var calculatorEmployment = new PV.Employment()
            {
                Description = Resources.BenefitIncome
            };

            employments.Add(calculatorEmployment);

            // With no employment result to give a final retirement date, the income end comes from
            // the OASI retirement date for the person's gender and birth date in the reference
            // year.
            var retirementDate = Providence.Calculation.Logic.RetirementDateLogic.GetOasiRetirementDate(person.Gender.Value, person.DateOfBirth.Value, referenceDate.Year);

            // The income schedule starts at the reference date and uses the provision's gross
            // income total, which is 0 when that total is null.
            var unemployedIncomeAges = IncomeProjection.BuildIncomeSchedule(grossIncome, referenceDate, dateOfBirth, referenceDate);

            calculatorEmployment.Incomes = new Collection<PV.Income>(IncomeProjection.ToBenefitIncomes(unemployedIncomeAges, retirementDate, dateOfBirth, referenceDate).ToList());

            // The accident insurance decision here uses the employment type from the total result.
            // The insured salary equals the gross income total, and no supplementary cover is set.
            if (provisionResult.EarnedIncomeTotalResult.EmploymentType == EmploymentType.Employed)
            {
                calculatorEmployment.AdditionalAccidentInsurance = null;
                calculatorEmployment.AccidentInsurance = new PV.AccidentInsurance()
                {
                    AccidentInsuredSalary = grossIncome
                };
            }

            // Without plan details, only the first plan result becomes a pension fund policy for
            // the single employment; any further plan results are not mapped.
            if (provisionResult.LobDetailResult != null)
            {
                if (provisionResult.LobDetailResult.LobPlanResults.Any())
                {
                    if (provision.LobDetails == null)
                    {
                        var lobResult = provisionResult.LobDetailResult.LobPlanResults.First();
                        var policies = GetLobPolicyResult(provisionResult, lobResult, null);
                        calculatorEmployment.PensionFundPolicies.AddRange(policies);
                    }
                }
            }
        }

        calculatorPerson.Employments.AddRange(employments);

        // Vested benefit accounts, vested benefit policies and bridging pensions are mapped only
        // when both the plan details and the plan results exist.
        if (provision.LobDetails != null)
        {
            if (provisionResult.LobDetailResult != null)
            {
                // The results come first in this call and the input accounts second. It is the
                // reverse of the other two helpers, so keep the order when editing.
                var vestedBenefitsAccounts = GetVestedBenefitsAccounts(provisionResult.LobDetailResult.LobVestedBenefitAccountResults, provision.LobDetails.VestedBenefitsAccounts);

                calculatorPerson.Providence.SecondPillar.PensionFund.VestedBenefitAccounts.AddRange(vestedBenefitsAccounts);

                var vestedBenefitPolicies = GetVestedBenefitsPolicies(referenceDate, provision.LobDetails.VestedBenefitsPolicies, provisionResult.LobDetailResult.LobVestedBenefitPolicyResults, year);

                calculatorPerson.Providence.SecondPillar.PensionFund.VestedBenefitPolicies.AddRange(vestedBenefitPolicies);

                var bridgingPensions = GetBridgingPensions(referenceDate, provision.LobDetails.BridgingPensions, provisionResult.LobDetailResult.BridgingPensionResults);

                calculatorPerson.Providence.SecondPillar.PensionFund.BridgingPensions.AddRange(bridgingPensions);
            }
        }

        // Third pillar accounts, third pillar policies and financial assets are always requested.
        // Each helper decides itself whether to return entries built from details, from totals, or
        // none.
        var thirdPillarBankAccounts = GetThirdPillarBankAccount(provision, provisionResult);

        calculatorPerson.Providence.ThirdPillar.BankAccounts.AddRange(thirdPillarBankAccounts);

        var thirdPillarInsurancePolicies = GetThirdPillarInsurancePolicies(provisionVariant, provision, provisionResult, person, partnershipType, referenceDate, year);

        calculatorPerson.Providence.ThirdPillar.Policies.AddRange(thirdPillarInsurancePolicies);

        var financialAssets = GetFinancialAssets(person, provisionResult, provision, referenceDate, year, provisionGeneralSettings, provisionPersonalSettings);

        calculatorPerson.FinancialAssets.AddRange(financialAssets);

        return calculatorPerson;
    }

    /// <summary>
    /// The policy description ends with the pillar 3a or 3b suffix. The long form also includes the
    /// product description. The short form is chosen by CreateBenefit only for daily allowance
    /// benefits. The format resources take the arguments in the order product, description, type
    /// for the long form and description, type for the short form.
    /// </summary>
    private static string GetThirdPillarPolicyDescription(ThirdPillarPolicy policy, bool useShortDescription)
    {
        var insuranceType = policy.IsPillar3a ? Resources.ThirdPillarDescriptionAddition3a : Resources.ThirdPillarDescriptionAddition3b;

        if (!useShortDescription)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.ThirdPillarDescription, policy.ProductDescription, policy.Description, insuranceType);
        }

        return string.Format(CultureInfo.CurrentCulture, Resources.ThirdPillarShortDescription, policy.Description, insuranceType);
    }

    /// <summary>
    /// Account descriptions always use the short format, with the account description and the 3a or
    /// 3b suffix.
    /// </summary>
    private static string GetThirdPillarAccountDescription(ThirdPillarAccount policy)
    {
        var insuranceType = policy.IsPillar3a ? Resources.ThirdPillarDescriptionAddition3a : Resources.ThirdPillarDescriptionAddition3b;
        return string.Format(CultureInfo.CurrentCulture, Resources.ThirdPillarShortDescription, policy.Description, insuranceType);
    }

    /// <summary>
    /// Returns the third pillar policies as calculator policies. Without details, a single policy
    /// is built from totals and run through ThirdPillarCalculator to get its result. With details,
    /// each computed result is paired with its input. Both paths end in CreatePolicy with the same
    /// executionDate.
    /// </summary>
    private static List<PV.ThirdPillarInsurancePolicy> GetThirdPillarInsurancePolicies(ProvisionVariant provisionVariant, Provision provisionInput, ProvisionResult provisionResult, Person person, PartnershipType partnershipType, DateTime executionDate, int year)
    {
        var policies = new List<PV.ThirdPillarInsurancePolicy>();

        if (provisionInput.ThirdPillarDetails == null)
        {
            // This synthetic policy copies each total into both causes: disability pensions for
            // illness and accident get the same total, and so do the two death capitals.
            // PremiumWaiver is set to true.
            var policy = new ThirdPillarPolicy
            {
                Description = Resources.BenefitThirdPillar,
                AnnualPremium = provisionResult.ThirdPillarTotalResult.ThirdPillarAnnualPremiumTotal.GetValueOrDefault(),
                PremiumWaiver = true,
                SurrenderValue = provisionResult.ThirdPillarTotalResult.ThirdPillarExistingCapitalTotal,
                RetirementCapitalGuaranteed = provisionResult.ThirdPillarTotalResult.ThirdPillarRetirementCapitalTotal,
                DisabilityPensionYearlyAmountIllness = provisionResult.ThirdPillarTotalResult.ThirdPillarDisabilityPensionTotal,
                DisabilityPensionYearlyAmountAccident = provisionResult.ThirdPillarTotalResult.ThirdPillarDisabilityPensionTotal,
                DeathCapitalIllness = provisionResult.ThirdPillarTotalResult.ThirdPillarDeathCapitalTotal,
                DeathCapitalAccident = provisionResult.ThirdPillarTotalResult.ThirdPillarDeathCapitalTotal
            };

            // The synthetic policy has no stored result, so it is computed here. The variant,
            // person, partnership type, reference date and year are passed through.
            var policyResult = ThirdPillarCalculator.BuildPolicyResult(provisionVariant, policy, person, partnershipType, executionDate, year);
            var policyProvidence = CreatePolicy(policy, policyResult, executionDate);

            policies.Add(policyProvidence);
        }
        else
        {
            var thirdPillarPolicies = provisionInput.ThirdPillarDetails.ThirdPillarPolicies;
            // The loop runs over the results, not the inputs, so an input policy without a result
            // produces no calculator policy. Each result needs exactly one input policy with its
            // Id.
            foreach (var policyResult in provisionResult.ThirdPillarDetailResult.ThirdPillarPolicyResults)
            {
                var policy = thirdPillarPolicies.Single(x => x.Id == policyResult.Id);
                var policyProvidence = CreatePolicy(policy, policyResult, executionDate);
                policies.Add(policyProvidence);
            }
        }

        return policies;
    }

    /// <summary>
    /// The calculator policy gets an empty policy number, and the input description serves as the
    /// insurance company name. Benefits are appended group by group in a fixed order: daily
    /// allowance, disability pension, disability capital, survivor pension, death capital,
    /// retirement pension, retirement capital, surrender value.
    /// </summary>
    private static PV.ThirdPillarInsurancePolicy CreatePolicy(ThirdPillarPolicy policy, ThirdPillarPolicyResult result, DateTime executionDate)
    {
        var policyProvidence = new PV.ThirdPillarInsurancePolicy
        {
            IsExisting = policy.IsExisting,
            Description = GetThirdPillarPolicyDescription(policy, false),
            InsuranceCompany = policy.Description,
            PolicyNumber = string.Empty
        };

        var benefits = GetThirdPillarInsuranceBenefitsDailyAllowance(policy, result, executionDate);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsDisabilityPension(policy, result, executionDate);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsDisabilityCapital(policy, result);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsSurvivorPension(policy, result, executionDate);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsDeath(policy, result);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsRetirement(policy, result);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsRetirementCapital(policy, result);
        policyProvidence.Benefits.AddRange(benefits);
        benefits = GetThirdPillarInsuranceBenefitsSurrender(policy, result);
        policyProvidence.Benefits.AddRange(benefits);
        return policyProvidence;
    }

    /// <summary>
    /// The daily allowance starts after the waiting days and stops at the duration end or the
    /// expiration, combined through DateTimeHelper.Min. The expiration defaults to the retirement
    /// capital expiration. Example: execution date 2024-01-01, 30 waiting days and 730 days of
    /// duration give a start of 2024-01-31 and an end of 2025-12-31, so the last day is 2025-12-30
    /// unless the expiration is earlier. A null duration counts as zero days, so the end equals the
    /// execution date itself.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsDailyAllowance(ThirdPillarPolicy input, ThirdPillarPolicyResult result, DateTime executionDate)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        var startDateDailyAllowance = executionDate.AddDays(input.DailyAllowanceWaitingPeriodInDays ?? 0);

        var endDate = executionDate.AddDays(input.DailyAllowanceDurationInDays ?? 0);
        var endDateDailyAllowance = DateTimeHelper.Min(endDate, input.DailyAllowanceExpirationDate ?? result.RetirementCapital.ExpirationDate);

        var lastDayDailyAllowance = endDateDailyAllowance.AddDays(-1);
        // Illness and accident each get their own benefit with the same dates, but only if an
        // amount is entered for that cause.
        if (input.DailyAllowanceYearlyAmountIllness != null)
        {
            var benefitIllness = CreateBenefit(
                PV.EventType.DisabilityIllness,
                input,
                PV.Result.BenefitType.DailyAllowance,
                startDateDailyAllowance,
                lastDayDailyAllowance,
                input.DailyAllowanceYearlyAmountIllness.Value,
                false);
            benefits.Add(benefitIllness);
        }

        if (input.DailyAllowanceYearlyAmountAccident != null)
        {
            var benefitAccident = CreateBenefit(
                PV.EventType.DisabilityAccident,
                input,
                PV.Result.BenefitType.DailyAllowance,
                startDateDailyAllowance,
                lastDayDailyAllowance,
                input.DailyAllowanceYearlyAmountAccident.Value,
                false);
            benefits.Add(benefitAccident);
        }

        return benefits;
    }

    /// <summary>
    /// The disability pension starts on the date CommonHelper computes from the execution date and
    /// the waiting days. Its end is capped through DateTimeHelper.Min by the retirement capital
    /// expiration. The pension's index value is passed on as the benefit's index rate.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsDisabilityPension(ThirdPillarPolicy input, ThirdPillarPolicyResult result, DateTime executionDate)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();
        var startDate = Providence.Calculation.Logic.CommonHelper.GetBenefitStartDateAfterWaitingPeriod(executionDate, input.DisabilityPensionWaitingPeriodInDays);
        var endDate = DateTimeHelper.Min(input.DisabilityPensionExpirationDate ?? result.RetirementCapital.ExpirationDate, result.RetirementCapital.ExpirationDate);

        // The stored end date is inclusive, so it is set to the day before the computed end date.
        var lastDay = endDate.AddDays(-1);

        if (input.DisabilityPensionYearlyAmountIllness != null)
        {
            var benefitIllness = CreateBenefit(
                PV.EventType.DisabilityIllness,
                input,
                PV.Result.BenefitType.DisabilityPension,
                startDate,
                lastDay,
                input.DisabilityPensionYearlyAmountIllness.Value,
                false,
                input.DisabilityPensionIndex);

            benefits.Add(benefitIllness);
        }

        if (input.DisabilityPensionYearlyAmountAccident != null)
        {
            var benefitAccident = CreateBenefit(
                PV.EventType.DisabilityAccident,
                input,
                PV.Result.BenefitType.DisabilityPension,
                startDate,
                lastDay,
                input.DisabilityPensionYearlyAmountAccident.Value,
                false,
                input.DisabilityPensionIndex);

            benefits.Add(benefitAccident);
        }

        return benefits;
    }

    /// <summary>
    /// Disability capitals start on the result's expiration date and have no end. The illness
    /// capital is added only when its net capital is positive. The accident capital is added
    /// whenever the input accident amount is set, even if its net capital is zero.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsDisabilityCapital(ThirdPillarPolicy input, ThirdPillarPolicyResult result)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        if (result.DisabilityCapitalIllness.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityIllness, input, PV.Result.BenefitType.DisabilityCapital, result.DisabilityCapitalIllness.ExpirationDate, null, result.DisabilityCapitalIllness.NetCapital, true));
        }

        if (input.DisabilityCapitalYearlyAmountAccident != null)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityAccident, input, PV.Result.BenefitType.DisabilityCapital, result.DisabilityCapitalAccident.ExpirationDate, null, result.DisabilityCapitalAccident.NetCapital, true));
        }

        return benefits;
    }

    /// <summary>
    /// Survivor pensions start right at the execution date, with no waiting period. They end on the
    /// day before the capped expiration.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsSurvivorPension(ThirdPillarPolicy input, ThirdPillarPolicyResult result, DateTime executionDate)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        var startDate = executionDate;

        var endDate = DateTimeHelper.Min(input.SurvivorPensionExpirationDate ?? result.RetirementCapital.ExpirationDate, result.RetirementCapital.ExpirationDate);

        var lastDay = endDate.AddDays(-1);

        if (input.SurvivorPensionIllness != null)
        {
            var benefitIllness = CreateBenefit(
                PV.EventType.DeathIllness,
                input,
                PV.Result.BenefitType.SurvivorPension,
                startDate,
                lastDay,
                input.SurvivorPensionIllness.Value,
                false);
            benefits.Add(benefitIllness);
        }

        if (input.SurvivorPensionAccident != null)
        {
            var benefitAccident = CreateBenefit(
                PV.EventType.DeathAccident,
                input,
                PV.Result.BenefitType.SurvivorPension,
                startDate,
                lastDay,
                input.SurvivorPensionAccident.Value,
                false);
            benefits.Add(benefitAccident);
        }

        return benefits;
    }

    /// <summary>
    /// Death capitals are taken only from the computed results. Each cause is added only when its
    /// net capital is positive, and it starts on that capital's expiration date.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsDeath(ThirdPillarPolicy input, ThirdPillarPolicyResult result)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        if (result.DeathCapitalIllness.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DeathIllness, input, PV.Result.BenefitType.DeathCapital, result.DeathCapitalIllness.ExpirationDate, null, result.DeathCapitalIllness.NetCapital, true));
        }

        if (result.DeathCapitalAccident.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DeathAccident, input, PV.Result.BenefitType.DeathCapital, result.DeathCapitalAccident.ExpirationDate, null, result.DeathCapitalAccident.NetCapital, true));
        }

        return benefits;
    }

    /// <summary>
    /// The retirement pension is the guaranteed part plus the surplus part, with a null part
    /// counted as 0. Example: 12,000 guaranteed plus a null surplus gives 15,000 only if the
    /// surplus is 3,000; with the null surplus it stays 12,000. If both parts are null, no
    /// retirement pension benefit is produced.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsRetirement(ThirdPillarPolicy input, ThirdPillarPolicyResult result)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        if (input.RetirementPensionGuaranteed == null && input.RetirementPensionSurplus == null)
        {
            return benefits;
        }

        var retirementPensionAmount = input.RetirementPensionGuaranteed.GetValueOrDefault() + input.RetirementPensionSurplus.GetValueOrDefault();

        benefits.Add(CreateBenefit(PV.EventType.Retirement, input, PV.Result.BenefitType.RetirementPension, result.RetirementCapital.ExpirationDate, null, retirementPensionAmount, false));

        // With a premium waiver, the same pension amount is also listed under both disability
        // events. The pension therefore counts when the person becomes disabled, starting at the
        // same retirement capital expiration date.
        if (input.PremiumWaiver)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityIllness, input, PV.Result.BenefitType.RetirementPension, result.RetirementCapital.ExpirationDate, null, retirementPensionAmount, false));
            benefits.Add(CreateBenefit(PV.EventType.DisabilityAccident, input, PV.Result.BenefitType.RetirementPension, result.RetirementCapital.ExpirationDate, null, retirementPensionAmount, false));
        }

        return benefits;
    }

    /// <summary>
    /// The retirement capital, and the capitals after disability by accident or illness, are each
    /// added only when their net capital is positive. Each starts on its own expiration date.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsRetirementCapital(ThirdPillarPolicy input, ThirdPillarPolicyResult result)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        if (result.RetirementCapital.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.Retirement, input, PV.Result.BenefitType.RetirementCapital, result.RetirementCapital.ExpirationDate, null, result.RetirementCapital.NetCapital, true));
        }

        if (result.RetirementCapitalAfterDisabilityAccident.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityAccident, input, PV.Result.BenefitType.RetirementCapital, result.RetirementCapitalAfterDisabilityAccident.ExpirationDate, null, result.RetirementCapitalAfterDisabilityAccident.NetCapital, true));
        }

        if (result.RetirementCapitalAfterDisabilityIllness.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityIllness, input, PV.Result.BenefitType.RetirementCapital, result.RetirementCapitalAfterDisabilityIllness.ExpirationDate, null, result.RetirementCapitalAfterDisabilityIllness.NetCapital, true));
        }

        return benefits;
    }

    /// <summary>
    /// Surrender values are produced only for the two disability events, and only when positive.
    /// </summary>
    private static Collection<PV.ThirdPillarInsuranceBenefit> GetThirdPillarInsuranceBenefitsSurrender(ThirdPillarPolicy input, ThirdPillarPolicyResult result)
    {
        var benefits = new Collection<PV.ThirdPillarInsuranceBenefit>();

        if (result.SurrenderCapitalAccident.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityAccident, input, PV.Result.BenefitType.SurrenderValue, result.SurrenderCapitalAccident.ExpirationDate, null, result.SurrenderCapitalAccident.NetCapital, true));
        }

        if (result.SurrenderCapitalIllness.NetCapital > decimal.Zero)
        {
            benefits.Add(CreateBenefit(PV.EventType.DisabilityIllness, input, PV.Result.BenefitType.SurrenderValue, result.SurrenderCapitalIllness.ExpirationDate, null, result.SurrenderCapitalIllness.NetCapital, true));
        }

        return benefits;
    }

    /// <summary>
    /// Every third pillar benefit is created here. The include argument sets IsCapital, while
    /// IncludeInAnalysis is always true. The short description is chosen exactly for daily
    /// allowance benefits. The index rate is only passed in for disability pensions.
    /// </summary>
    private static PV.ThirdPillarInsuranceBenefit CreateBenefit(
        PV.EventType eventType,
        ThirdPillarPolicy input,
        PV.Result.BenefitType type,
        DateTime from,
        DateTime? until,
        decimal amount,
        bool include,
        decimal? index = null)
        => new PV.ThirdPillarInsuranceBenefit
        {
            StartDate = from,
            EndDate = until,
            Amount = amount,
            Events = eventType,
            Description = GetThirdPillarPolicyDescription(input, type == PV.Result.BenefitType.DailyAllowance),
            IndexRate = index,
            IncludeInAnalysis = true,
            IsCapital = include,
            BenefitType = type
        };

    /// <summary>
    /// Without third pillar details, no bank accounts are returned. With details, the loop runs
    /// over the account results, and each result needs exactly one input account with its Id.
    /// </summary>
    private static List<PV.ThirdPillarBankAccount> GetThirdPillarBankAccount(Provision provisionInput, ProvisionResult provisionResult)
    {
        var accounts = new List<PV.ThirdPillarBankAccount>();

        if (provisionInput.ThirdPillarDetails != null)
        {
            foreach (var accountResult in provisionResult.ThirdPillarDetailResult.ThirdPillarAccountResults)
            {
                var account = provisionInput.ThirdPillarDetails.ThirdPillarAccounts.Single(x => x.Id == accountResult.Id);
                var accountProvidence = new PV.ThirdPillarBankAccount
                {
                    AccountNumber = string.Empty,
                    Bank = account.Description,
                    IsExisting = account.IsExisting,
                    Description = GetThirdPillarAccountDescription(account)
                };

                // Every account gets five capital benefits: retirement, disability by accident,
                // disability by illness, death by accident, death by illness. Each uses the net
                // capital and expiration date from the matching result part. They are added even
                // when an amount is zero.
                accountProvidence.Benefits.Add(new PV.ThirdPillarBankBenefit()
                {
                    AmountAtWithdrawalDate = accountResult.RetirementCapital.NetCapital,
                    WithdrawalDate = accountResult.RetirementCapital.ExpirationDate,
                    Description = GetThirdPillarAccountDescription(account),
                    EventType = PV.EventType.Retirement,
                    IncludeInAnalysis = true
                });

                accountProvidence.Benefits.Add(new PV.ThirdPillarBankBenefit()
                {
                    AmountAtWithdrawalDate = accountResult.DisabilityCapitalAccident.NetCapital,
                    WithdrawalDate = accountResult.DisabilityCapitalAccident.ExpirationDate,
                    Description = GetThirdPillarAccountDescription(account),
                    EventType = PV.EventType.DisabilityAccident,
                    IncludeInAnalysis = true
                });

                accountProvidence.Benefits.Add(new PV.ThirdPillarBankBenefit()
                {
                    AmountAtWithdrawalDate = accountResult.DisabilityCapitalIllness.NetCapital,
                    WithdrawalDate = accountResult.DisabilityCapitalIllness.ExpirationDate,
                    Description = GetThirdPillarAccountDescription(account),
                    EventType = PV.EventType.DisabilityIllness,
                    IncludeInAnalysis = true
                });

                accountProvidence.Benefits.Add(new PV.ThirdPillarBankBenefit()
                {
                    AmountAtWithdrawalDate = accountResult.DeathCapitalAccident.NetCapital,
                    WithdrawalDate = accountResult.DeathCapitalAccident.ExpirationDate,
                    Description = GetThirdPillarAccountDescription(account),
                    EventType = PV.EventType.DeathAccident,
                    IncludeInAnalysis = true
                });

                accountProvidence.Benefits.Add(new PV.ThirdPillarBankBenefit()
                {
                    AmountAtWithdrawalDate = accountResult.DeathCapitalIllness.NetCapital,
                    WithdrawalDate = accountResult.DeathCapitalIllness.ExpirationDate,
                    Description = GetThirdPillarAccountDescription(account),
                    EventType = PV.EventType.DeathIllness,
                    IncludeInAnalysis = true
                });

                accounts.Add(accountProvidence);
            }
        }

        return accounts;
    }

    /// <summary>
    /// Builds wage continuation entries for one employment. Every daily allowance insurance yields
    /// one entry per cause with a positive rate, so an insurance covering both illness and accident
    /// yields two entries. The statutory continuation is added last, and only when the result
    /// reports continuation days.
    /// </summary>
    private static List<PV.WageContinuation> GetWageContinuation(EmploymentResult employmentResult, Employment employment, bool isAccordingToLaw)
    {
        var wageContinuations = new List<PV.WageContinuation>();

        // The filter is a deferred query. It is enumerated once for the loop and again for the 80
        // % check below, so it reads the insurances as they are at each enumeration. A null rate
        // compares as not greater than zero and is skipped.
        var dailyAllowanceInsurancesIllness = employment.DailyAllowanceInsurances
            .Where(x => x.DailyAllowanceInsuranceRateIllness > decimal.Zero);

        foreach (var dailyAllowanceInsurance in dailyAllowanceInsurancesIllness)
        {
            // Daily allowance entries use the employment's gross income as base wage. Null
            // duration, rate or waiting days become 0.
            var illness = new PV.WageContinuation()
            {
                Events = PV.EventType.DisabilityIllness,
                IncludeInAnalysis = true,
                IsDaiyAllowance = true,
                BaseWage = employment.GrossIncome,
                BenefitDuration = dailyAllowanceInsurance.DailyAllowancePaymentDurationDays.GetValueOrDefault(),
                InsuredPart = dailyAllowanceInsurance.DailyAllowanceInsuranceRateIllness.GetValueOrDefault(),
                WaitingPeriod = dailyAllowanceInsurance.DailyAllowanceWaitingPeriodDays.GetValueOrDefault(),
                Description = employment.Description
            };

            wageContinuations.Add(illness);
        }

        var dailyAllowanceInsurancesAccident = employment.DailyAllowanceInsurances
            .Where(x => x.DailyAllowanceInsuranceRateAccident > decimal.Zero);

        foreach (var dailyAllowanceInsurance in dailyAllowanceInsurancesAccident)
        {
            var accident = new PV.WageContinuation()
            {
                Events = PV.EventType.DisabilityAccident,
                IncludeInAnalysis = true,
                IsDaiyAllowance = true,
                BaseWage = employment.GrossIncome,
                BenefitDuration = dailyAllowanceInsurance.DailyAllowancePaymentDurationDays.GetValueOrDefault(),
                InsuredPart = dailyAllowanceInsurance.DailyAllowanceInsuranceRateAccident.GetValueOrDefault(),
                WaitingPeriod = dailyAllowanceInsurance.DailyAllowanceWaitingPeriodDays.GetValueOrDefault(),
                Description = employment.Description
            };

            wageContinuations.Add(accident);
        }

        // The statutory wage continuation is added only when the result reports a positive number
        // of continuation days. Daily allowance entries are kept either way.
        if (employmentResult.WageContinuationDays > 0)
        {
            // The flag is set by an illness daily allowance insurance that covers at least 80 %
            // of the wage. A rate of exactly 1 also counts.
            var any = dailyAllowanceInsurancesIllness.Any(x => x.DailyAllowanceInsuranceRateIllness >= 0.8m);
            // Two flags are passed. isAccordingToLaw says statutory accident insurance was found;
            // employment.IsAccordingToLaw says the continuation follows the law. If it does not
            // follow the law, the employment's WageContinousRate becomes the coverage part for
            // both causes.
            var wageContinuation = GetWageContinuation(employment.GrossIncome, employmentResult.WageContinuationDays, isAccordingToLaw, employment.IsAccordingToLaw, any, employment.WageContinousRate);
            wageContinuations.AddRange(wageContinuation);
        }

        return wageContinuations;
    }

    /// <summary>
    /// Returns exactly two statutory entries, one for illness and one for accident. Both have zero
    /// waiting days, are not daily allowances, and use the given gross income and duration.
    /// </summary>
    private static Collection<PV.WageContinuation> GetWageContinuation(decimal grossIncome, int benefitDuration, bool isAccordingToLaw, bool isInsuranceAccordingToLaw, bool hasDailyAllowanceInsurance, decimal coveragePartInsurance)
    {
        var result = new Collection<PV.WageContinuation>();

        // Under the law, each cause gets 0.8 when another insurance covers it and 1 otherwise.
        // Accident is covered by statutory accident insurance; illness by a daily allowance of at
        // least 80 %. Example: an employed person with accident insurance and a 90 % illness daily
        // allowance gets 0.8 for both. Without either, both are 1. When not under the law, both
        // take coveragePartInsurance.
        var coveragePartAccident = isInsuranceAccordingToLaw ? (isAccordingToLaw ? 0.8m : decimal.One) : coveragePartInsurance;
        var coveragePartIllness = isInsuranceAccordingToLaw ? (hasDailyAllowanceInsurance ? 0.8m : decimal.One) : coveragePartInsurance;

        var wageContinuationIllness = new PV.WageContinuation
        {
            Events = PV.EventType.DisabilityIllness,
            IncludeInAnalysis = true,
            IsDaiyAllowance = false,
            BaseWage = grossIncome,
            BenefitDuration = benefitDuration,
            InsuredPart = coveragePartIllness,
            WaitingPeriod = 0
        };
        result.Add(wageContinuationIllness);

        var wageContinuationAccident = new PV.WageContinuation
        {
            Events = PV.EventType.DisabilityAccident,
            IncludeInAnalysis = true,
            IsDaiyAllowance = false,
            BaseWage = grossIncome,
            BenefitDuration = benefitDuration,
            InsuredPart = coveragePartAccident,
            WaitingPeriod = 0
        };
        result.Add(wageContinuationAccident);

        return result;
    }

    /// <summary>
    /// Copies the supplementary accident insurance. Each benefit keeps its pair of values below and
    /// above the maximum from the result, and the daily allowance waiting period defaults to 0 when
    /// missing.
    /// </summary>
    private static PV.AdditionalAccidentInsurance GetAdditionalAccidentInsurance(AccidentInsurance employmentAccidentInsurance, AccidentInsuranceResult accidentInsuranceResult)
    {
        var accidentInsurance = new PV.AdditionalAccidentInsurance
        {
            Description = employmentAccidentInsurance.AccidentInsuranceSupplementaryInsurerDescription,
            DeathCapitalLow = accidentInsuranceResult.DeathCapitalAccidentInsuranceSupplementaryValueBelowMax,
            DeathCapitalHigh = accidentInsuranceResult.DeathCapitalAccidentInsuranceSupplementaryValueOverMax,
            DeathPensionLow = accidentInsuranceResult.SurvivorsPensionAccidentInsuranceSupplementaryValueBelowMax,
            DeathPensionHigh = accidentInsuranceResult.SurvivorsPensionAccidentInsuranceSupplementaryValueOverMax,
            DisabilityCapitalLow = accidentInsuranceResult.DisabilityCapitalAccidentInsuranceSupplementaryValueBelowMax,
            DisabilityCapitalHigh = accidentInsuranceResult.DisabilityCapitalAccidentInsuranceSupplementaryValueOverMax,
            DisabilityPensionLow = accidentInsuranceResult.DisabilityPensionAccidentInsuranceSupplementaryValueBelowMax,
            DisabilityPensionHigh = accidentInsuranceResult.DisabilityPensionAccidentInsuranceSupplementaryValueOverMax,
            WaitingPeriod = employmentAccidentInsurance.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary.GetValueOrDefault(),
            DailyAllowanceLow = accidentInsuranceResult.DailyAllowanceAccidentInsuranceSupplementaryValueBelowMax,
            DailyAllowanceHigh = accidentInsuranceResult.DailyAllowanceAccidentInsuranceSupplementaryValueOverMax
        };

        return accidentInsurance;
    }

    /// <summary>
    /// Maps vested benefit policies. An empty list is returned if either the inputs or the results
    /// are null. The loop runs over the inputs, and each input needs exactly one result with its
    /// Id. Which benefits appear depends on which input fields are set. Capital amounts come from
    /// the results, while disability pensions and capitals use the input values.
    /// </summary>
    private static IEnumerable<PV.VestedBenefitPolicy> GetVestedBenefitsPolicies(DateTime referenceDate, IList<VestedBenefitsPolicy> policies, IList<VestedBenefitsPolicyResult> policyResults, int year)
    {
        if (policies == null || policyResults == null)
        {
            return new List<PV.VestedBenefitPolicy>();
        }
        else
        {
            var vestedBenefitPolicies = new Collection<PV.VestedBenefitPolicy>();

            foreach (var policy in policies)
            {
                var vestedBenefitPolicy = new PV.VestedBenefitPolicy
                {
                    IncludeInAnalysis = true,
                    Description = policy.Description
                };

                var result = policyResults.Single(x => x.Id == policy.Id);

                // An entered retirement capital adds the retirement benefit here. Two more
                // capitals follow below: one after disability by illness and one after disability
                // by accident, all with amounts and dates from the result.
                if (policy.RetirementCapital != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = result.RetirementCapital.NetCapital,
                        StartDate = result.RetirementCapital.ExpirationDate,
                        EventType = PV.EventType.Retirement,
                        IsCapital = true
                    });
                }

                // One start date is computed per policy from the reference date and the waiting
                // period. It serves all disability pensions and disability capitals of this
                // policy, for accident as well as illness.
                var waitingPeriodStartDateIllness = Providence.Calculation.Logic.CommonHelper.GetBenefitStartDateAfterWaitingPeriod(referenceDate, policy.DisabilityPensionWaitingPeriodInDays ?? year);

                if (policy.DisabilityPensionIllness != null)
                {
                    // The disability pension ends on the day before the result's disability
                    // expiration date, which makes the stored end inclusive.
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = policy.DisabilityPensionIllness.Value,
                        StartDate = waitingPeriodStartDateIllness,
                        EndDate = result.DisabilityExpirationDate.AddDays(-1),
                        EventType = PV.EventType.DisabilityIllness,
                        IsCapital = false
                    });
                }

                if (policy.RetirementCapital != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = result.RetirementCapitalAfterDisabilityIllness.NetCapital,
                        StartDate = result.RetirementCapitalAfterDisabilityIllness.ExpirationDate,
                        EventType = PV.EventType.DisabilityIllness,
                        IsCapital = true
                    });
                }

                if (policy.DisabilityCapitalIllness != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = policy.DisabilityCapitalIllness.Value,
                        StartDate = waitingPeriodStartDateIllness,
                        EventType = PV.EventType.DisabilityIllness,
                        IsCapital = true,
                        BenefitType = PV.Result.BenefitType.DisabilityCapital
                    });
                }

                if (policy.DisabilityPensionAccident != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = policy.DisabilityPensionAccident.Value,
                        StartDate = waitingPeriodStartDateIllness,
                        EndDate = result.DisabilityExpirationDate.AddDays(-1),
                        EventType = PV.EventType.DisabilityAccident,
                        IsCapital = false
                    });
                }

                if (policy.RetirementCapital != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = result.RetirementCapitalAfterDisabilityAccident.NetCapital,
                        StartDate = result.RetirementCapitalAfterDisabilityAccident.ExpirationDate,
                        EventType = PV.EventType.DisabilityAccident,
                        IsCapital = true
                    });
                }

                if (policy.DisabilityCapitalAccident != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = policy.DisabilityCapitalAccident.Value,
                        StartDate = waitingPeriodStartDateIllness,
                        EventType = PV.EventType.DisabilityAccident,
                        IsCapital = true,
                        BenefitType = PV.Result.BenefitType.DisabilityCapital
                    });
                }

                // Death capitals appear only when the input sets them, but the amounts and dates
                // come from the result's net capital and expiration date.
                if (policy.DeathCapitalIllness != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = result.DeathCapitalIllness.NetCapital,
                        StartDate = result.DeathCapitalIllness.ExpirationDate,
                        EventType = PV.EventType.DeathIllness,
                        IsCapital = true
                    });
                }

                if (policy.DeathCapitalAccident != null)
                {
                    vestedBenefitPolicy.VestedBenefitPolicyBenefits.Add(new PV.VestedBenefitPolicyBenefit()
                    {
                        Amount = result.DeathCapitalAccident.NetCapital,
                        StartDate = result.DeathCapitalAccident.ExpirationDate,
                        EventType = PV.EventType.DeathAccident,
                        IsCapital = true
                    });
                }

                vestedBenefitPolicies.Add(vestedBenefitPolicy);
            }

            return vestedBenefitPolicies;
        }
    }

    /// <summary>
    /// Maps bridging pensions. Null inputs or null results give an empty list. An input without an
    /// amount or a start date is skipped silently. Every remaining pension yields one retirement
    /// benefit, and its end date may stay open.
    /// </summary>
    private static IEnumerable<PV.BridgingPension> GetBridgingPensions(DateTime referenceDate, IList<BridgingPension> pensions, IList<BridgingPensionResult> pensionResults)
    {
        if (pensions == null || pensionResults == null)
        {
            return new List<PV.BridgingPension>();
        }
        else
        {
            var bridgingPensions = new Collection<PV.BridgingPension>();

            foreach (var pension in pensions)
            {
                if (!pension.Amount.HasValue)
                {
                    continue;
                }

                if (!pension.StartDate.HasValue)
                {
                    continue;
                }

                var bridgingPension = new PV.BridgingPension()
                {
                    Description = pension.Description
                };

                bridgingPension.Benefits.Add(new PV.BridgingPensionBenefit()
                {
                    Amount = pension.Amount.Value,
                    StartDate = pension.StartDate.Value,
                    EndDate = pension.EndDate,
                    EventType = PV.EventType.Retirement
                });

                bridgingPensions.Add(bridgingPension);
            }

            return bridgingPensions;
        }
    }

    /// <summary>
    /// Maps vested benefit accounts. Null inputs give an empty list; accountResults itself must not
    /// be null. The loop runs over the results, and each one needs exactly one input account with
    /// its Id.
    /// </summary>
    private static List<PV.VestedBenefitAccount> GetVestedBenefitsAccounts(IEnumerable<VestedBenefitsAccountResult> accountResults, IList<VestedBenefitsAccount> accounts)
    {
        if (accounts == null)
        {
            return new List<PV.VestedBenefitAccount>();
        }

        var account = new List<PV.VestedBenefitAccount>();

        foreach (var accountResult in accountResults)
        {
            var accountDetails = accounts.Single(x => x.Id == accountResult.Id);
            var accountProvidence = new PV.VestedBenefitAccount()
            {
                Description = accountDetails.Description
            };

            // Each account always gets five capital benefits: retirement, retirement capital after
            // disability by accident, retirement capital after disability by illness, death by
            // accident, and death by illness. Each takes the net capital and expiration date of
            // the matching result part.
            accountProvidence.Benefits.Add(new PV.VestedBenefitAccountBenefit()
            {
                AmountAtWithdrawalDate = accountResult.RetirementCapital.NetCapital,
                WithdrawalDate = accountResult.RetirementCapital.ExpirationDate,
                IncludeInAnalysis = true,
                EventType = PV.EventType.Retirement
            });

            accountProvidence.Benefits.Add(new PV.VestedBenefitAccountBenefit()
            {
                AmountAtWithdrawalDate = accountResult.RetirementCapitalAfterDisabilityAccident.NetCapital,
                WithdrawalDate = accountResult.RetirementCapitalAfterDisabilityAccident.ExpirationDate,
                IncludeInAnalysis = true,
                EventType = PV.EventType.DisabilityAccident
            });

            accountProvidence.Benefits.Add(new PV.VestedBenefitAccountBenefit()
            {
                AmountAtWithdrawalDate = accountResult.RetirementCapitalAfterDisabilityIllness.NetCapital,
                WithdrawalDate = accountResult.RetirementCapitalAfterDisabilityIllness.ExpirationDate,
                IncludeInAnalysis = true,
                EventType = PV.EventType.DisabilityIllness
            });

            accountProvidence.Benefits.Add(new PV.VestedBenefitAccountBenefit()
            {
                AmountAtWithdrawalDate = accountResult.DeathCapitalAccident.NetCapital,
                WithdrawalDate = accountResult.DeathCapitalAccident.ExpirationDate,
                IncludeInAnalysis = true,
                EventType = PV.EventType.DeathAccident
            });

            accountProvidence.Benefits.Add(new PV.VestedBenefitAccountBenefit()
            {
                AmountAtWithdrawalDate = accountResult.DeathCapitalIllness.NetCapital,
                WithdrawalDate = accountResult.DeathCapitalIllness.ExpirationDate,
                IncludeInAnalysis = true,
                EventType = PV.EventType.DeathIllness
            });

            account.Add(accountProvidence);
        }

        return account;
    }

    /// <summary>
    /// Maps several plan results at once. Each result is paired with its plan by Id, and the
    /// policies from each pair are concatenated in result order.
    /// </summary>
    private static List<PV.PensionFundPolicy> GetLobPolicyResult(ProvisionResult provisionResult, IEnumerable<LobPlanResult> lobResult, IList<LobPlan> lobPlan)
    {
        var policies = new List<PV.PensionFundPolicy>();

        foreach (var policyResult in lobResult)
        {
            var lob = lobPlan.Single(x => x.Id == policyResult.Id);
            var policyCollection = GetLobPolicyResult(provisionResult, policyResult, lob);
            policies.AddRange(policyCollection);
        }

        return policies;
    }

    /// <summary>
    /// Builds the pension fund policies for one plan result. The first policy carries the pensions
    /// and has a capital quota of 0. A second policy, with quota 1 and a gross salary of 0, is
    /// appended only when some retirement capital is taken as capital instead of pension. lobPlan
    /// may be null; then defaults are used for type, salary, description and the partner flags.
    /// </summary>
    private static List<PV.PensionFundPolicy> GetLobPolicyResult(ProvisionResult provisionResult, LobPlanResult lobResult, LobPlan lobPlan = null)
    {
        var type = lobPlan != null ? PensionFundPolicyTypeConverter.Instance.Convert(lobPlan.LobPlanType) : PV.PensionFundPolicyType.Regular;

        decimal employmentIncome;
        // Without a plan, the salary is the total LOB gross income from the results, with null as
        // 0. With a plan, it is the gross income of the plan's employment.
        if (lobPlan == null)
        {
            employmentIncome = provisionResult.LobTotalResult.LobGrossIncome.GetValueOrDefault();
        }
        else
        {
            employmentIncome = lobPlan.Employment.GrossIncome;
        }

        var description = lobPlan != null ? LobPlanDescriptionGenerator.GenerateDescription(lobPlan) : Resources.BenefitBvg;

        // The main policy takes the desired ages, death capitals, waiting period and premium
        // waiver from the result. The premium waiver flag is the same for accident and illness.
        var policy = new PV.PensionFundPolicy()
        {
            FinalDesiredAgeOfRetirement = lobResult.RetirementFinalDesiredAge,
            FirstDesiredAgeOfRetirement = lobResult.RetirementFirstDesiredAge,
            PensionFundPolicyType = type,
            DeathCapitalAccident = lobResult.DeathCapitalAccidentTotal.NetCapital,
            DeathCapitalIllness = lobResult.DeathCapitalIllnessTotal.NetCapital,
            DisabilityPensionWaitingPeriod = lobResult.DisabilityPensionWaitingPeriodInDays,
            GrossSalary = employmentIncome,
            PremiumWaiverAccident = lobResult.HasPremiumWaiver,
            PremiumWaiverIllness = lobResult.HasPremiumWaiver,
            RetirementCapitalQuota = decimal.Zero
        };

        var finalDesiredBenefits = lobResult.RetirementBenefitsAtFinalDesiredRetirementAge;
        var hasFinalDesiredBenefits = finalDesiredBenefits != null;
        var firstDesiredBenefits = lobResult.RetirementBenefitsAtFirstDesiredRetirement;
        var hasFirstDesiredBenefits = firstDesiredBenefits != null;
        var regularBenefits = lobResult.RetirementBenefitsAtRegularRetirement;
        var hasRegularBenefits = regularBenefits != null;

        // Each retirement pension value is the larger of the total and the mandatory amount.
        // Example: a total of 24,000 and a mandatory amount of 26,000 give 26,000. First desired
        // values are set only when first desired benefits exist.
        if (hasFirstDesiredBenefits)
        {
            policy.RetirementChildrenPension.FirstDesiredRetirement = Math.Max(
                firstDesiredBenefits.RetirementChildrenPensionTotalWithoutInterests,
                firstDesiredBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

            policy.RetirementChildrenPensionWithInterests.FirstDesiredRetirement = Math.Max(
                firstDesiredBenefits.RetirementChildrenPensionTotalWithInterests,
                firstDesiredBenefits.RetirementChildrenPensionMandatoryWithInterests);

            policy.RetirementPension.FirstDesiredRetirement = Math.Max(
                firstDesiredBenefits.RetirementPensionTotalWithoutInterests,
                firstDesiredBenefits.RetirementPensionMandatoryWithoutInterests);

            policy.RetirementPensionWithInterests.FirstDesiredRetirement = Math.Max(
                firstDesiredBenefits.RetirementPensionTotalWithInterests,
                firstDesiredBenefits.RetirementPensionMandatoryWithInterests);
        }

        // If there are no final desired benefits, the final desired values fall back to the
        // regular retirement benefits, provided those exist.
        if (hasFinalDesiredBenefits)
        {
            policy.RetirementChildrenPension.FinalDesiredRetirement = Math.Max(
                finalDesiredBenefits.RetirementChildrenPensionTotalWithoutInterests,
                finalDesiredBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

            policy.RetirementChildrenPensionWithInterests.FinalDesiredRetirement = Math.Max(
                finalDesiredBenefits.RetirementChildrenPensionTotalWithInterests,
                finalDesiredBenefits.RetirementChildrenPensionMandatoryWithInterests);

            policy.RetirementPension.FinalDesiredRetirement = Math.Max(
                finalDesiredBenefits.RetirementPensionTotalWithoutInterests,
                finalDesiredBenefits.RetirementPensionMandatoryWithoutInterests);

            policy.RetirementPensionWithInterests.FinalDesiredRetirement = Math.Max(
                finalDesiredBenefits.RetirementPensionTotalWithInterests,
                finalDesiredBenefits.RetirementPensionMandatoryWithInterests);
        }
        else if (hasRegularBenefits)
        {
            policy.RetirementChildrenPension.FinalDesiredRetirement = Math.Max(
                regularBenefits.RetirementChildrenPensionTotalWithoutInterests,
                regularBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

            policy.RetirementChildrenPensionWithInterests.FinalDesiredRetirement = Math.Max(
                regularBenefits.RetirementChildrenPensionTotalWithInterests,
                regularBenefits.RetirementChildrenPensionMandatoryWithInterests);

            policy.RetirementPension.FinalDesiredRetirement = Math.Max(
                regularBenefits.RetirementPensionTotalWithoutInterests,
                regularBenefits.RetirementPensionMandatoryWithoutInterests);

            policy.RetirementPensionWithInterests.FinalDesiredRetirement = Math.Max(
                regularBenefits.RetirementPensionTotalWithInterests,
                regularBenefits.RetirementPensionMandatoryWithInterests);
        }

        // The regular values are used three times: for regular retirement and for retirement after
        // disability by accident or by illness. Unlike the blocks above, these assignments read
        // regularBenefits directly, so every plan result must carry regular retirement benefits.
        policy.RetirementChildrenPension.RegularRetirementAfterDisabilityAccident = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithoutInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

        policy.RetirementChildrenPension.RegularRetirementAfterDisabilityIllness = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithoutInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

        policy.RetirementChildrenPension.RegularRetirement = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithoutInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithoutInterests);

        policy.RetirementChildrenPensionWithInterests.RegularRetirementAfterDisabilityAccident = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithInterests);

        policy.RetirementChildrenPensionWithInterests.RegularRetirementAfterDisabilityIllness = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithInterests);

        policy.RetirementChildrenPensionWithInterests.RegularRetirement = Math.Max(
            regularBenefits.RetirementChildrenPensionTotalWithInterests,
            regularBenefits.RetirementChildrenPensionMandatoryWithInterests);

        policy.RetirementPension.RegularRetirementAfterDisabilityAccident = Math.Max(
            regularBenefits.RetirementPensionTotalWithoutInterests,
            regularBenefits.RetirementPensionMandatoryWithoutInterests);

        policy.RetirementPension.RegularRetirementAfterDisabilityIllness = Math.Max(
            regularBenefits.RetirementPensionTotalWithoutInterests,
            regularBenefits.RetirementPensionMandatoryWithoutInterests);

        policy.RetirementPension.RegularRetirement = Math.Max(
            regularBenefits.RetirementPensionTotalWithoutInterests,
            regularBenefits.RetirementPensionMandatoryWithoutInterests);

        policy.RetirementPensionWithInterests.RegularRetirementAfterDisabilityAccident = Math.Max(
            regularBenefits.RetirementPensionTotalWithInterests,
            regularBenefits.RetirementPensionMandatoryWithInterests);

        policy.RetirementPensionWithInterests.RegularRetirementAfterDisabilityIllness = Math.Max(
            regularBenefits.RetirementPensionTotalWithInterests,
            regularBenefits.RetirementPensionMandatoryWithInterests);

        policy.RetirementPensionWithInterests.RegularRetirement = Math.Max(
            regularBenefits.RetirementPensionTotalWithInterests,
            regularBenefits.RetirementPensionMandatoryWithInterests);

        policy.Description = description;

        // Death, disability, disability children and orphan pensions are copied unchanged. Each is
        // split by cause, accident or illness, and by mandatory versus supplementary part.
        policy.DeathPension.IllnessMandatory = lobResult.SurvivorsPensionIllnessMandatory;
        policy.DeathPension.IllnessSupplementary = lobResult.SurvivorsPensionIllnessSupplementary;
        policy.DeathPension.AccidentMandatory = lobResult.SurvivorsPensionAccidentMandatory;
        policy.DeathPension.AccidentSupplementary = lobResult.SurvivorsPensionAccidentSupplementary;
        policy.DisabilityPension.IllnessMandatory = lobResult.DisabilityPensionIllnessMandatory;
        policy.DisabilityPension.IllnessSupplementary = lobResult.DisabilityPensionIllnessSupplementary;
        policy.DisabilityPension.AccidentMandatory = lobResult.DisabilityPensionAccidentMandatory;
        policy.DisabilityPension.AccidentSupplementary = lobResult.DisabilityPensionAccidentSupplementary;
        policy.DisabilityChildrenPension.IllnessMandatory = lobResult.DisabilityChildrenPensionIllnessMandatory;
        policy.DisabilityChildrenPension.IllnessSupplementary = lobResult.DisabilityChildrenPensionIllnessSupplementary;
        policy.DisabilityChildrenPension.AccidentMandatory = lobResult.DisabilityChildrenPensionAccidentMandatory;
        policy.DisabilityChildrenPension.AccidentSupplementary = lobResult.DisabilityChildrenPensionAccidentSupplementary;
        policy.OrphanPension.IllnessMandatory = lobResult.OrphansPensionIllnessMandatory;
        policy.OrphanPension.IllnessSupplementary = lobResult.OrphansPensionIllnessSupplementary;
        policy.OrphanPension.AccidentMandatory = lobResult.OrphansPensionAccidentMandatory;
        policy.OrphanPension.AccidentSupplementary = lobResult.OrphansPensionAccidentSupplementary;
        // Both partner flags come from the plan and are false when there is no plan.
        policy.BenefitingPartnerInTheEventOfDeath = lobPlan != null ? lobPlan.BenefitingPartnerInTheEventOfDeath : false;
        policy.NoLimitSurvivorsPension = lobPlan != null ? lobPlan.NoLimitSurvivorsPension : false;

        // These ten totals collect the retirement capital that is taken as capital and not as
        // pension. There are separate totals for regular, first desired and final desired age,
        // each with and without interest. At regular age there are also separate totals after
        // disability by accident and by illness.
        var retirementCapitalFinalAge = decimal.Zero;
        var retirementCapitalFinalAgeWithInterests = decimal.Zero;
        var retirementCapitalFirstDesiredAge = decimal.Zero;
        var retirementCapitalFirstDesiredAgeWithInterests = decimal.Zero;
        var retirementCapitalAccidentAtRegularAge = decimal.Zero;
        var retirementCapitalIllnessAtRegularAge = decimal.Zero;
        var retirementCapitalAccidentAtRegularAgeWithInterests = decimal.Zero;
        var retirementCapitalIllnessAtRegularAgeWithInterests = decimal.Zero;
        var retirementCapitalAtRegularAge = decimal.Zero;
        var retirementCapitalAtRegularAgeWithInterests = decimal.Zero;

        // At regular age, each of four parts is checked with
        // LobPlanCalculator.UseRetirementCapitalAndNotPension: mandatory or supplementary, with or
        // without interest. For mandatory parts, only the net capital is clamped at zero and the
        // accident and illness amounts are added as they are. For supplementary parts, all three
        // amounts are clamped at zero.
        if (hasRegularBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(regularBenefits.RetirementPensionMandatoryWithoutInterests, regularBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital))
        {
            retirementCapitalAtRegularAge += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital);
            retirementCapitalAccidentAtRegularAge += regularBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapitalAccident;
            retirementCapitalIllnessAtRegularAge += regularBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapitalIllness;
        }

        if (hasRegularBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(regularBenefits.RetirementPensionMandatoryWithInterests, regularBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital))
        {
            retirementCapitalAtRegularAgeWithInterests += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital);
            retirementCapitalAccidentAtRegularAgeWithInterests += regularBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapitalAccident;
            retirementCapitalIllnessAtRegularAgeWithInterests += regularBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapitalIllness;
        }

        if (hasRegularBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(regularBenefits.RetirementPensionSupplementaryWithoutInterests, regularBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital))
        {
            retirementCapitalAtRegularAge += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital);
            retirementCapitalAccidentAtRegularAge += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapitalAccident);
            retirementCapitalIllnessAtRegularAge += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapitalIllness);
        }

        if (hasRegularBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(regularBenefits.RetirementPensionSupplementaryWithInterests, regularBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital))
        {
            retirementCapitalAtRegularAgeWithInterests += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital);
            retirementCapitalAccidentAtRegularAgeWithInterests += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapitalAccident);
            retirementCapitalIllnessAtRegularAgeWithInterests += Math.Max(decimal.Zero, regularBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapitalIllness);
        }

        // At first and final desired age, the same four checks add the net capital unclamped.
        // There is no accident or illness split at these ages.
        if (hasFirstDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(firstDesiredBenefits.RetirementPensionMandatoryWithoutInterests, firstDesiredBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital))
        {
            retirementCapitalFirstDesiredAge += firstDesiredBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital;
        }

        if (hasFirstDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(firstDesiredBenefits.RetirementPensionMandatoryWithInterests, firstDesiredBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital))
        {
            retirementCapitalFirstDesiredAgeWithInterests += firstDesiredBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital;
        }

        if (hasFirstDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(firstDesiredBenefits.RetirementPensionSupplementaryWithoutInterests, firstDesiredBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital))
        {
            retirementCapitalFirstDesiredAge += firstDesiredBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital;
        }

        if (hasFirstDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(firstDesiredBenefits.RetirementPensionSupplementaryWithInterests, firstDesiredBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital))
        {
            retirementCapitalFirstDesiredAgeWithInterests += firstDesiredBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital;
        }

        if (hasFinalDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(finalDesiredBenefits.RetirementPensionMandatoryWithoutInterests, finalDesiredBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital))
        {
            retirementCapitalFinalAge += finalDesiredBenefits.DrawedRetirementCapitalMandatoryWithoutInterests.NetCapital;
        }

        if (hasFinalDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(finalDesiredBenefits.RetirementPensionMandatoryWithInterests, finalDesiredBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital))
        {
            retirementCapitalFinalAgeWithInterests += finalDesiredBenefits.DrawedRetirementCapitalMandatoryWithInterests.NetCapital;
        }

        if (hasFinalDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(finalDesiredBenefits.RetirementPensionSupplementaryWithoutInterests, finalDesiredBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital))
        {
            retirementCapitalFinalAge += finalDesiredBenefits.DrawedRetirementCapitalSupplementaryWithoutInterests.NetCapital;
        }

        if (hasFinalDesiredBenefits && LobPlanCalculator.UseRetirementCapitalAndNotPension(finalDesiredBenefits.RetirementPensionSupplementaryWithInterests, finalDesiredBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital))
        {
            retirementCapitalFinalAgeWithInterests += finalDesiredBenefits.DrawedRetirementCapitalSupplementaryWithInterests.NetCapital;
        }

        // The capital policy is created only when at least one of the six main totals is positive.
        // Positive after-disability totals alone do not trigger it. Example: a regular net capital
        // of 0 with only the accident capital at 5,000 yields just the main policy.
        if (retirementCapitalAtRegularAge > decimal.Zero || retirementCapitalFirstDesiredAge > decimal.Zero || retirementCapitalFinalAge > decimal.Zero ||
            retirementCapitalAtRegularAgeWithInterests > decimal.Zero || retirementCapitalFirstDesiredAgeWithInterests > decimal.Zero || retirementCapitalFinalAgeWithInterests > decimal.Zero)
        {
            var retirementCapitalPolicy = new PV.PensionFundPolicy();

            retirementCapitalPolicy.RetirementCapital.RegularRetirementAfterDisabilityAccident = retirementCapitalAccidentAtRegularAge;
            retirementCapitalPolicy.RetirementCapital.RegularRetirementAfterDisabilityIllness = retirementCapitalIllnessAtRegularAge;
            retirementCapitalPolicy.RetirementCapital.RegularRetirement = retirementCapitalAtRegularAge;
            retirementCapitalPolicy.RetirementCapitalWithInterests.RegularRetirementAfterDisabilityAccident = retirementCapitalAccidentAtRegularAgeWithInterests;
            retirementCapitalPolicy.RetirementCapitalWithInterests.RegularRetirementAfterDisabilityIllness = retirementCapitalIllnessAtRegularAgeWithInterests;
            retirementCapitalPolicy.RetirementCapitalWithInterests.RegularRetirement = retirementCapitalAtRegularAgeWithInterests;
            retirementCapitalPolicy.FinalDesiredAgeOfRetirement = lobResult.RetirementFinalDesiredAge;
            // Without final desired benefits, the final desired capital falls back to the
            // regular-age capital, mirroring the pension fallback above.
            retirementCapitalPolicy.RetirementCapital.FinalDesiredRetirement = hasFinalDesiredBenefits ? retirementCapitalFinalAge : retirementCapitalAtRegularAge;
            retirementCapitalPolicy.RetirementCapitalWithInterests.FinalDesiredRetirement = hasFinalDesiredBenefits ? retirementCapitalFinalAgeWithInterests : retirementCapitalAtRegularAgeWithInterests;

            // The first desired age and its capitals are set only when first desired benefits
            // exist; otherwise they keep the new policy's values.
            if (hasFirstDesiredBenefits)
            {
                retirementCapitalPolicy.FirstDesiredAgeOfRetirement = lobResult.RetirementFirstDesiredAge;
                retirementCapitalPolicy.RetirementCapital.FirstDesiredRetirement = retirementCapitalFirstDesiredAge;
                retirementCapitalPolicy.RetirementCapitalWithInterests.FirstDesiredRetirement = retirementCapitalFirstDesiredAgeWithInterests;
            }

            // The capital policy shares its type, waiting period, premium waiver, description and
            // death partner flag with the main policy. Its gross salary is 0 and its capital quota
            // is 1.
            retirementCapitalPolicy.PensionFundPolicyType = type;
            retirementCapitalPolicy.DisabilityPensionWaitingPeriod = lobResult.DisabilityPensionWaitingPeriodInDays;
            retirementCapitalPolicy.GrossSalary = decimal.Zero;
            retirementCapitalPolicy.PremiumWaiverAccident = lobResult.HasPremiumWaiver;
            retirementCapitalPolicy.PremiumWaiverIllness = lobResult.HasPremiumWaiver;
            retirementCapitalPolicy.RetirementCapitalQuota = decimal.One;
            retirementCapitalPolicy.Description = description;
            retirementCapitalPolicy.BenefitingPartnerInTheEventOfDeath = lobPlan != null ? lobPlan.BenefitingPartnerInTheEventOfDeath : false;

            // The main policy always comes first, followed by the capital policy when there is
            // one.
            return new List<PV.PensionFundPolicy>()
            {
                policy,
                retirementCapitalPolicy,
            };
        }

        return new List<PV.PensionFundPolicy>()
        {
            policy,
        };
    }

    /// <summary>
    /// Turns liquidation flags into the events they apply to. WithIllness maps to disability by
    /// illness, WithAccidentDisability to disability by accident, WithDeath to death by illness,
    /// and WithAccidentDeath to death by accident. Callers mask the input first, so only the
    /// disability or only the death flags are translated. No flags give None.
    /// </summary>
    private static PV.EventType GetEventType(LiquidationType input)
    {
        PV.EventType eventType = PV.EventType.None;

        if (input.HasFlag(LiquidationType.WithIllness))
        {
            eventType |= PV.EventType.DisabilityIllness;
        }

        if (input.HasFlag(LiquidationType.WithAccidentDisability))
        {
            eventType |= PV.EventType.DisabilityAccident;
        }

        if (input.HasFlag(LiquidationType.WithDeath))
        {
            eventType |= PV.EventType.DeathIllness;
        }

        if (input.HasFlag(LiquidationType.WithAccidentDeath))
        {
            eventType |= PV.EventType.DeathAccident;
        }

        return eventType;
    }

    /// <summary>
    /// The complement of GetEventType: each of the four events whose liquidation flag is absent.
    /// Example: WithIllness | WithDeath gives DisabilityAccident | DeathAccident. Retirement is
    /// never part of the result.
    /// </summary>
    private static PV.EventType GetNotLiquidatedEventType(LiquidationType input)
    {
        PV.EventType capitalEventType = PV.EventType.None;

        if (!input.HasFlag(LiquidationType.WithIllness))
        {
            capitalEventType |= PV.EventType.DisabilityIllness;
        }

        if (!input.HasFlag(LiquidationType.WithAccidentDisability))
        {
            capitalEventType |= PV.EventType.DisabilityAccident;
        }

        if (!input.HasFlag(LiquidationType.WithDeath))
        {
            capitalEventType |= PV.EventType.DeathIllness;
        }

        if (!input.HasFlag(LiquidationType.WithAccidentDeath))
        {
            capitalEventType |= PV.EventType.DeathAccident;
        }

        return capitalEventType;
    }

    /// <summary>
    /// Maps assets for one person. The retirement date comes from the person's retirement age in
    /// the personal settings. Without detailed asset results, one asset of type MaxAvailable is
    /// built from totals. Otherwise securities, real estate and other assets are added in that
    /// order. When detailed results exist, provision.AssetsDetail must be set as well.
    /// </summary>
    private static List<PV.FinancialAsset> GetFinancialAssets(Person person, ProvisionResult result, Provision provision, DateTime referenceDate, int year, ProvisionGeneralSettings generalSettings, ProvisionPersonalSettings personalSettings)
    {
        var retirementDate = Providence.Calculation.Logic.RetirementDateLogic.GetRetirementDateWithoutValidation(person.Gender.Value, person.DateOfBirth.Value, personalSettings.RetirementAge, null, referenceDate.Year);

        if (result.AssetsDetailResult == null)
        {
            var financialAsset = new PV.FinancialAsset
            {
                Description = Resources.BenefitDescriptionTypeAsset,
                FinancialAssetType = PV.FinancialAssetType.MaxAvailable
            };

            // The total retirement capital and total retirement pension both start at the
            // retirement date and have no end. Null totals become 0, so both benefits are always
            // present.
            var benefit = result.AssetTotalResult.AssetRetirementCapital;
            var capitalCollection = CreateFinancialAssetBenefit(benefit.GetValueOrDefault(), PV.EventType.Retirement, retirementDate, null, true);
            financialAsset.Benefits.Add(capitalCollection);

            benefit = result.AssetTotalResult.AssetRetirementPension;
            var pensionCollection = CreateFinancialAssetBenefit(benefit.GetValueOrDefault(), PV.EventType.Retirement, retirementDate, null, false);
            financialAsset.Benefits.Add(pensionCollection);

            return new List<PV.FinancialAsset>()
            {
                financialAsset
            };
        }
        else
        {
            var assetCollection = new List<PV.FinancialAsset>();

            // Each security in the input needs exactly one security result with its Id.
            var securitiesCollection = GetFinancialAssetSecurities(result.AssetsDetailResult.SecurityResults, provision.AssetsDetail.Securities);

            assetCollection.AddRange(securitiesCollection);

            // This start date after the waiting period is passed to real estate and other assets
            // as the start of their disability benefits.
            var beginBenefitDate = Providence.Calculation.Logic.CommonHelper.GetBenefitStartDateAfterWaitingPeriod(referenceDate, year);
            // The reference date is passed in as the deathDate parameter of both helpers. It
            // serves as the start for death benefits and as the default start for open dated
            // pensions.
            var realEstateCollection = GetFinancialAssetRealEstates(provision.AssetsDetail.RealEstates, referenceDate, retirementDate, beginBenefitDate, generalSettings);
            assetCollection.AddRange(realEstateCollection);

            var miscellaneousCollection = GetFinancialAssetMiscellaneous(provision.AssetsDetail.AssetsMiscellaneous, referenceDate, retirementDate, beginBenefitDate);
            assetCollection.AddRange(miscellaneousCollection);

            return assetCollection;
        }
    }

    /// <summary>
    /// For each other asset, one benefit is created per amount that is entered. Disability capitals
    /// start at beginBenefitDate, death capitals at deathDate, and the retirement capital at the
    /// retirement date. An asset with no benefit at all is left out of the result.
    /// </summary>
    private static Collection<PV.FinancialAsset> GetFinancialAssetMiscellaneous(Collection<AssetMiscellaneous> assetMiscellaneousCollection, DateTime deathDate, DateTime retirementDate, DateTime beginBenefitDate)
    {
        var result = new Collection<PV.FinancialAsset>();

        foreach (var assetMiscellaneous in assetMiscellaneousCollection)
        {
            var financialAsset = new PV.FinancialAsset
            {
                FinancialAssetType = PV.FinancialAssetType.MaxAvailable,
                Description = assetMiscellaneous.Description
            };
            PV.FinancialAssetBenefit benefit;

            if (assetMiscellaneous.DisablilityCapitalAccident != null)
            {
                var capital = assetMiscellaneous.DisablilityCapitalAccident.Value;
                var events = PV.EventType.DisabilityAccident;
                DateTime? liquidateDate = null;
                benefit = CreateFinancialAssetBenefit(capital, events, beginBenefitDate, liquidateDate, true);
                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DisablilityCapitaIllness != null)
            {
                var capital = assetMiscellaneous.DisablilityCapitaIllness.Value;
                var events = PV.EventType.DisabilityIllness;
                DateTime? liquidateDate = null;
                benefit = CreateFinancialAssetBenefit(capital, events, beginBenefitDate, liquidateDate, true);
                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DeathCapitalAccident != null)
            {
                var capital = assetMiscellaneous.DeathCapitalAccident.Value;
                var events = PV.EventType.DeathAccident;
                DateTime? liquidateDate = null;
                benefit = CreateFinancialAssetBenefit(capital, events, deathDate, liquidateDate, true);
                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DeathCapitalIllness != null)
            {
                var capital = assetMiscellaneous.DeathCapitalIllness.Value;
                var events = PV.EventType.DeathIllness;
                DateTime? liquidateDate = null;
                benefit = CreateFinancialAssetBenefit(capital, events, deathDate, liquidateDate, true);
                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.RetirementCapital != null)
            {
                var capital = assetMiscellaneous.RetirementCapital.Value;
                var events = PV.EventType.Retirement;
                DateTime? liquidateDate = null;
                benefit = CreateFinancialAssetBenefit(capital, events, retirementDate, liquidateDate, true);
                financialAsset.Benefits.Add(benefit);

                // When retirement benefits are also available in case of disability, the
                // retirement capital is repeated under both disability events, starting at the
                // same retirement date.
                if (assetMiscellaneous.RetirementBenefitsAvailableInCaseOfDisability)
                {
                    capital = assetMiscellaneous.RetirementCapital.Value;
                    events = PV.EventType.DisabilityIllness;
                    liquidateDate = null;
                    benefit = CreateFinancialAssetBenefit(capital, events, retirementDate, liquidateDate, true);
                    financialAsset.Benefits.Add(benefit);

                    capital = assetMiscellaneous.RetirementCapital.Value;
                    events = PV.EventType.DisabilityAccident;
                    liquidateDate = null;
                    benefit = CreateFinancialAssetBenefit(capital, events, retirementDate, liquidateDate, true);
                    financialAsset.Benefits.Add(benefit);
                }
            }

            if (assetMiscellaneous.DisablilityPensionAccident != null)
            {
                var capital = assetMiscellaneous.DisablilityPensionAccident.Value;

                // A disability pension without a from date starts at deathDate. It is then moved
                // forward to beginBenefitDate if it would start earlier. Example: a from date of
                // 2024-03-01 and a benefit start of 2024-09-01 give 2024-09-01. The until date is
                // kept, including null.
                var from = assetMiscellaneous.DisablilityPensionFromDateAccident.GetValueOrDefault(deathDate);
                if (beginBenefitDate > from)
                {
                    from = beginBenefitDate;
                }

                var until = assetMiscellaneous.DisablilityPensionUntilDateAccident;
                var events = PV.EventType.DisabilityAccident;
                benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DisablilityPensionIllness != null)
            {
                var capital = assetMiscellaneous.DisablilityPensionIllness.Value;
                var from = assetMiscellaneous.DisablilityPensionFromDateIllness.GetValueOrDefault(deathDate);

                if (beginBenefitDate > from)
                {
                    from = beginBenefitDate;
                }

                var until = assetMiscellaneous.DisablilityPensionUntilDateIllness;
                var events = PV.EventType.DisabilityIllness;
                benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DeathPensionAccident != null)
            {
                var capital = assetMiscellaneous.DeathPensionAccident.Value;
                // Death pensions start at their own from date, or at deathDate when none is given.
                // They are not moved to the benefit start date.
                var from = assetMiscellaneous.DeathPensionFromDateAccident.GetValueOrDefault(deathDate);
                var until = assetMiscellaneous.DeathPensionUntilDateAccident;
                var events = PV.EventType.DeathAccident;
                benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.DeathPensionIllness != null)
            {
                var capital = assetMiscellaneous.DeathPensionIllness.Value;
                var from = assetMiscellaneous.DeathPensionFromDateIllness.GetValueOrDefault(deathDate);
                var until = assetMiscellaneous.DeathPensionUntilDateIllness;
                // For death by illness, the end date is replaced by the retirement date when
                // retirement benefits are also available in case of disability. The death pension
                // for accident always keeps its own until date.
                var untilWithRestrictions = assetMiscellaneous.RetirementBenefitsAvailableInCaseOfDisability ? new DateTime?(retirementDate) : until;
                var events = PV.EventType.DeathIllness;
                benefit = CreateFinancialAssetBenefit(capital, events, from, untilWithRestrictions, false);

                financialAsset.Benefits.Add(benefit);
            }

            if (assetMiscellaneous.RetirementPension != null)
            {
                var capital = assetMiscellaneous.RetirementPension.Value;
                // The retirement pension starts at its own from date or else at the retirement
                // date. When retirement benefits are also available in case of disability, the
                // same pension and dates are repeated for both disability events.
                var from = assetMiscellaneous.RetirementPensionFromDate ?? retirementDate;
                var until = assetMiscellaneous.RetirementPensionUntilDate;
                var events = PV.EventType.Retirement;
                benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                financialAsset.Benefits.Add(benefit);

                if (assetMiscellaneous.RetirementBenefitsAvailableInCaseOfDisability)
                {
                    capital = assetMiscellaneous.RetirementPension.Value;
                    events = PV.EventType.DisabilityIllness;
                    benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                    financialAsset.Benefits.Add(benefit);

                    capital = assetMiscellaneous.RetirementPension.Value;
                    events = PV.EventType.DisabilityAccident;
                    benefit = CreateFinancialAssetBenefit(capital, events, from, until, false);

                    financialAsset.Benefits.Add(benefit);
                }
            }

            if (financialAsset.Benefits.Any())
            {
                result.Add(financialAsset);
            }
        }

        return result;
    }

    /// <summary>
    /// Maps securities. The loop runs over the inputs, and each needs exactly one result with its
    /// Id. A security without a liquidation date and with no disability or death liquidation flags
    /// yields no benefit and is left out.
    /// </summary>
    private static Collection<PV.FinancialAsset> GetFinancialAssetSecurities(Collection<AssetSecurityResult> assetSecurityResultCollection, Collection<AssetSecurity> assetSecurityCollection)
    {
        var result = new Collection<PV.FinancialAsset>();

        foreach (var assetSecurity in assetSecurityCollection)
        {
            var assetSecurityResult = assetSecurityResultCollection.Single(x => x.Id == assetSecurity.Id);
            var financialAsset = new PV.FinancialAsset
            {
                FinancialAssetType = PV.FinancialAssetType.Investment,
                Description = assetSecurity.Description
            };

            // With a liquidation date, the regular capital is paid as a retirement capital on that
            // date. For every event not marked for liquidation, the expiration capital after death
            // or disability is added, if present, on the same date as one benefit covering all of
            // those events together.
            if (assetSecurity.LiquidationDate != null)
            {
                financialAsset.Benefits.Add(CreateFinancialAssetBenefit(assetSecurityResult.Regular.Capital, PV.EventType.Retirement, assetSecurity.LiquidationDate.Value, null, true));

                var eventType = GetNotLiquidatedEventType(assetSecurity.Liquidation);
                if (eventType != PV.EventType.None)
                {
                    if (assetSecurityResult.ExpirationCapitalAtRetirementAfterDeathOrDisability != null)
                    {
                        financialAsset.Benefits.Add(CreateFinancialAssetBenefit(assetSecurityResult.ExpirationCapitalAtRetirementAfterDeathOrDisability.Value, eventType, assetSecurity.LiquidationDate.Value, null, true));
                    }
                }
            }

            // Only the disability flags are kept before translating, so this benefit covers just
            // the disability events marked for liquidation. It pays the disability capital from
            // the result at its expiration date.
            var disabilityEventType = GetEventType(assetSecurity.Liquidation & (LiquidationType.WithAccidentDisability | LiquidationType.WithIllness));

            if (disabilityEventType != PV.EventType.None)
            {
                financialAsset.Benefits.Add(CreateFinancialAssetBenefit(assetSecurityResult.Disability.Capital, disabilityEventType, assetSecurityResult.Disability.ExpirationDate, null, true));
            }

            // The same pattern for death: the death events marked for liquidation receive the
            // death capital from the result at its expiration date.
            var deathEventType = GetEventType(assetSecurity.Liquidation & (LiquidationType.WithAccidentDeath | LiquidationType.WithDeath));
            if (deathEventType != PV.EventType.None)
            {
                financialAsset.Benefits.Add(CreateFinancialAssetBenefit(assetSecurityResult.Death.Capital, deathEventType, assetSecurityResult.Death.ExpirationDate, null, true));
            }

            if (financialAsset.Benefits.Any())
            {
                result.Add(financialAsset);
            }
        }

        return result;
    }

    /// <summary>
    /// Maps real estate into rental income and sale or liquidation capital. The net rental income
    /// is the annual rent minus annual expenses; for example, 30,000 minus 8,000 gives 22,000.
    /// Events not marked for liquidation keep the rental income. Liquidated disability events
    /// receive rent until the benefit start and then the commercial property value. Liquidated
    /// death events receive the property value at deathDate.
    /// </summary>
    private static Collection<PV.FinancialAsset> GetFinancialAssetRealEstates(Collection<AssetRealEstate> assetRealEstate, DateTime deathDate, DateTime retirementDate, DateTime beginBenefitDate, ProvisionGeneralSettings generalSettings)
    {
        var result = new Collection<PV.FinancialAsset>();

        foreach (var realEstate in assetRealEstate)
        {
            var finanicalAsset = new PV.FinancialAsset
            {
                FinancialAssetType = PV.FinancialAssetType.RealEstate,
                Description = realEstate.Description
            };

            var rentalIncome = realEstate.AnnualRentalIncome - realEstate.AnnualExpenses;
            var eventType = GetNotLiquidatedEventType(realEstate.Liquidation);
            // The events that keep the property also receive the sale proceeds at the sale date,
            // together with retirement.
            var eventRetirement = PV.EventType.Retirement | eventType;
            DateTime? pensionEndDate = null;

            // A sale date ends every rental income stream on that date and pays the commercial
            // property value as a capital on it.
            if (realEstate.SellDate != null)
            {
                pensionEndDate = realEstate.SellDate.Value;
                finanicalAsset.Benefits.Add(CreateFinancialAssetBenefit(realEstate.CommercialPropertyValue, eventRetirement, realEstate.SellDate.Value, null, true));
            }

            // Rental income for the events that keep the property starts at deathDate, which is
            // the reference date. If no event keeps the property, the event value is None.
            finanicalAsset.Benefits.Add(CreateFinancialAssetBenefit(rentalIncome, eventType, deathDate, pensionEndDate, false));

            DateTime afterRetirementDate;

            // The retirement rental income starts at the reference date when the general settings
            // are missing or have WithIncome set. Otherwise it starts at the retirement date.
            if (generalSettings == null || generalSettings.WithIncome)
            {
                afterRetirementDate = deathDate;
            }
            else
            {
                afterRetirementDate = retirementDate;
            }

            // The retirement rental income is added only if there is no sale or the sale comes
            // after its start. A sale before the start therefore produces no retirement rent.
            if (pensionEndDate == null || pensionEndDate.Value > afterRetirementDate)
            {
                var value = CreateFinancialAssetBenefit(rentalIncome, PV.EventType.Retirement, afterRetirementDate, pensionEndDate, false);
                finanicalAsset.Benefits.Add(value);
            }

            var disabilityEventType = GetEventType(realEstate.Liquidation & (LiquidationType.WithAccidentDisability | LiquidationType.WithIllness));

            if (disabilityEventType != PV.EventType.None)
            {
                // For liquidated disability events, rent runs from deathDate to the day before
                // beginBenefitDate. From beginBenefitDate on, the property value is paid once as a
                // capital.
                var value = CreateFinancialAssetBenefit(rentalIncome, disabilityEventType, deathDate, beginBenefitDate.AddDays(-1), false);
                finanicalAsset.Benefits.Add(value);

                var investmentPropertyValue = CreateFinancialAssetBenefit(realEstate.CommercialPropertyValue, disabilityEventType, beginBenefitDate, null, true);
                finanicalAsset.Benefits.Add(investmentPropertyValue);
            }

            var deathEventType = GetEventType(realEstate.Liquidation & (LiquidationType.WithAccidentDeath | LiquidationType.WithDeath));

            if (deathEventType != PV.EventType.None)
            {
                var investmentPropertyValue = CreateFinancialAssetBenefit(realEstate.CommercialPropertyValue, deathEventType, deathDate, null, true);
                finanicalAsset.Benefits.Add(investmentPropertyValue);
            }

            if (finanicalAsset.Benefits.Any())
            {
                result.Add(finanicalAsset);
            }
        }

        return result;
    }

    /// <summary>
    /// A plain factory for asset benefits. Capitals are marked with isCapital true, and pensions
    /// keep the given start and end dates as they are.
    /// </summary>
    private static PV.FinancialAssetBenefit CreateFinancialAssetBenefit(decimal amount, PV.EventType eventType, DateTime beginFrom, DateTime? until, bool isCapital)
    {
        var benefit = new PV.FinancialAssetBenefit
        {
            Amount = amount,
            Events = eventType,
            StartDate = beginFrom,
            EndDate = until,
            IsCapital = isCapital
        };

        return benefit;
    }
}
