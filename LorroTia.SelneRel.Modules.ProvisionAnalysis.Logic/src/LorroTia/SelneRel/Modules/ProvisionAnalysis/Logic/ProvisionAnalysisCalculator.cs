/*
 * Runs a provision analysis for one household and provides the validation and clamping helpers
 * that input forms use. Calculate first validates the variant and throws a typed exception on
 * failure. It then builds per-person detail results, lets the first-pillar and capital calculators
 * add to the same result object, and derives totals from those details. From the filled result it
 * builds a scenario for the external Providence analysis and maps the returned events back per
 * person. The remaining public methods mostly forward to the data provider or to retirement-date
 * logic, or bound a user-entered value into an allowed range. All state lives in the arguments;
 * the only static member is the logger.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;
using Providence.Calculation.Logic;
using PersonDescriptionGenerator = LorroTia.SelneRel.BusinessObjects.Helper.PersonDescriptionGenerator;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic
{
    /// <summary>
    /// Stateless entry point: every method takes its inputs as arguments, so calls from different
    /// threads share only the logger and whatever singletons the called helpers use.
    /// </summary>
    public static class ProvisionAnalysisCalculator
    {
        /// <summary>
        /// Logger keyed by the declaring type, which is this class, resolved through reflection on
        /// the running static initializer; CheckDataStructure writes to it before it throws.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        ///     Calculates the specified provision variant.
        /// </summary>
        /// <param name="provisionVariantAndPensionConversionRates">The provision variant.</param>
        /// <returns></returns>
        public static ProvisionVariantResult Calculate(
            ProvisionVariantAndPensionConversionRates provisionVariantAndPensionConversionRates)
        {
            // The wrapper carries the variant together with user-defined pension conversion rates;
            // only the rates go into the settings below, everything else is read from the variant.
            var variant = provisionVariantAndPensionConversionRates.Variant;
            // Must run before any other step: the code below dereferences DateOfBirth.Value,
            // Gender and the provisions without null checks, relying on this validation to have
            // thrown already.
            CheckDataStructure(variant);

            var personLeading = variant.Family.PersonLeading;
            var personSecond = variant.Family.PersonSecond;
            // Only concubinage, marriage and registered partnership make the second person part of
            // the calculation; a PersonSecond present under any other partnership type is
            // otherwise ignored, except for the cost-share key further down.
            var isSecondPersonRequired = IsSecondPersonRequired(variant.Family.Partnership);

            // The analysis horizon is the 99th birthday of whichever person is younger. Example:
            // leading born 1970-03-01 and second born 1975-06-10 gives 2074-06-10. With no second
            // person, or an older second person, it stays at the leading person's 99th birthday.
            var endDateOfAnalysis = variant.Family.PersonLeading.DateOfBirth.Value.AddYears(99);
            if (variant.Family.PersonSecond != null &&
                variant.Family.PersonLeading.DateOfBirth < variant.Family.PersonSecond.DateOfBirth)
            {
                endDateOfAnalysis = variant.Family.PersonSecond.DateOfBirth.Value.AddYears(99);
            }

            // One settings object drives the external analysis. The waiting period comes from the
            // data provider for the analysis year, and the same value is also passed to every
            // detail builder below, so detail results and analysis use one figure.
            var providenceSettings = new ProvidenceSettings
            {
                CapitalInterestRate = variant.GeneralSettings.InterestOnCapitalRate,
                WaitingPeriodInDays =
                    ProvidenceDataProvider.Instance.GetLobDisablityPensionWaitingPeriodInDays(variant.DateOfAnalysis.Year),
                AnalyseIncludingIncome = variant.GeneralSettings.WithIncome,
                AnalyseIncludingAssets = variant.GeneralSettings.WithAssets,
                AnalyseIncludingOffers = variant.GeneralSettings.WithOffers,
                AnalyseIncludingShortTermDisability = variant.GeneralSettings.WithShortTermDisability,
                AnalyseIncludingSpouseBenefits = variant.GeneralSettings.WithSpouseBenefits,
                AnalysePartnerRegularBenefit = variant.GeneralSettings.UsePartnerRegularBenefits,
                AnalyseLeading = true,
                AnalyseSecond = isSecondPersonRequired,
                InflationIndex = variant.GeneralSettings.InflationRate,
                LobBenefitsWithInterest = variant.GeneralSettings.WithIntrest,
                CustomPensionConversionRates = PensionConversionRateMapper.MapCustomPensionConversionRates(provisionVariantAndPensionConversionRates.CustomPensionConversionRates)
            };

            // Detail results for each person are built first because the first-pillar, capital and
            // total steps below all read or extend these objects.
            var result = new ProvisionVariantResult
            {
                ProvisionLeadingResult = CalculateProvisionResult(variant, variant.ProvisionLeading, personLeading, providenceSettings.WaitingPeriodInDays)
            };

            if (isSecondPersonRequired)
            {
                result.ProvisionSecondResult = CalculateProvisionResult(variant, variant.ProvisionSecond,
                    personSecond, providenceSettings.WaitingPeriodInDays);
            }

            // Whether the leading provision's OASI calculation method is None decides first-pillar
            // details for both persons. The calculator returns a pair: Item1 for the leading
            // person and Item2 for the second, and Item2 is used only when the second person is
            // required.
            if (variant.ProvisionLeading.OasiCalculationMethodType != ProvisionOasiCalculationMethodType.None)
            {
                var firstPillarDetailResult = FirstPillarProvisionCalculator.CalculateFirstPillarDetails(variant, endDateOfAnalysis, isSecondPersonRequired, providenceSettings.WaitingPeriodInDays);
                result.ProvisionLeadingResult.FirstPillarDetailResult = firstPillarDetailResult.Item1;

                if (isSecondPersonRequired)
                {
                    result.ProvisionSecondResult.FirstPillarDetailResult = firstPillarDetailResult.Item2;
                }
            }

            // Mutates result in place. It runs after all detail results exist and before the
            // totals, so any figures it writes are already present when the totals and the
            // scenario read the result.
            ProvisionCapitalCalculator.CalculateProvision(variant, result, isSecondPersonRequired);

            // Totals depend on detail results and on each other. The accident total takes the
            // earned-income total just computed, so the earned-income line must stay first.
            result.ProvisionLeadingResult.EarnedIncomeTotalResult = CalculateEarnedIncomeTotal(variant.ProvisionLeading);
            result.ProvisionLeadingResult.FirstPillarTotalResult = CalculateFirstPillarTotal(variant, variant.ProvisionLeading, variant.Family.PersonLeading);
            result.ProvisionLeadingResult.AccidentInsuranceTotalResult = CalculateAccidentInsuranceTotal(variant.ProvisionLeading, result.ProvisionLeadingResult.AccidentInsuranceDetailResult, result.ProvisionLeadingResult.EarnedIncomeTotalResult, variant.DateOfAnalysis.Year);
            result.ProvisionLeadingResult.LobTotalResult = CalculateLobTotal(variant, variant.ProvisionLeading, result.ProvisionLeadingResult.LobDetailResult, variant.Family.PersonLeading);
            result.ProvisionLeadingResult.ThirdPillarTotalResult = CalculateThirdPillarTotal(variant, variant.ProvisionLeading, result.ProvisionLeadingResult.ThirdPillarDetailResult, variant.Family.PersonLeading);
            result.ProvisionLeadingResult.AssetTotalResult = CalculateAssetTotal(variant, variant.ProvisionLeading, result.ProvisionLeadingResult.AssetsDetailResult, variant.Family.PersonLeading);

            if (isSecondPersonRequired)
            {
                result.ProvisionSecondResult.EarnedIncomeTotalResult = CalculateEarnedIncomeTotal(variant.ProvisionSecond);
                result.ProvisionSecondResult.FirstPillarTotalResult = CalculateFirstPillarTotal(variant, variant.ProvisionSecond, variant.Family.PersonSecond);
                result.ProvisionSecondResult.AccidentInsuranceTotalResult = CalculateAccidentInsuranceTotal(variant.ProvisionSecond, result.ProvisionSecondResult.AccidentInsuranceDetailResult, result.ProvisionSecondResult.EarnedIncomeTotalResult, variant.DateOfAnalysis.Year);
                result.ProvisionSecondResult.LobTotalResult = CalculateLobTotal(variant, variant.ProvisionSecond, result.ProvisionSecondResult.LobDetailResult, variant.Family.PersonSecond);
                result.ProvisionSecondResult.ThirdPillarTotalResult = CalculateThirdPillarTotal(variant, variant.ProvisionSecond, result.ProvisionSecondResult.ThirdPillarDetailResult, variant.Family.PersonSecond);
                result.ProvisionSecondResult.AssetTotalResult = CalculateAssetTotal(variant, variant.ProvisionSecond, result.ProvisionSecondResult.AssetsDetailResult, variant.Family.PersonSecond);
            }

            // Each person id maps to a fresh Guid. The scenario builder and the event result
            // builder both receive this same dictionary, which links analysis events back to
            // persons. Leading and second ids must differ, because Dictionary.Add throws on a
            // duplicate key.
            var costShareGuids = new Dictionary<int, Guid>
            {
                { personLeading.Id, Guid.NewGuid() }
            };

            // Keyed on the person being present, not on isSecondPersonRequired, so a second person
            // outside a qualifying partnership still gets a Guid.
            if (personSecond != null)
            {
                costShareGuids.Add(personSecond.Id, Guid.NewGuid());
            }

            // The scenario is built from the fully populated result. For that reason all totals
            // and detail results must be set before this call.
            var analysisScenario = ProvisionScenarioBuilder.BuildScenario(costShareGuids, variant, result, providenceSettings.WaitingPeriodInDays);

            // The end date reported to callers is the one the scenario builder settled on, not the
            // birthday-based endDateOfAnalysis computed above; that value only feeds the
            // first-pillar details.
            result.EndDateOfAnalysis = analysisScenario.EndDateOfAnalysis;

            var analysisResult = ProvidenceAnalysis.Calculate(analysisScenario, providenceSettings);

            // Events come back per person from the Providence result and are turned into event
            // results relative to the analysis date, using the Guid map to resolve cost shares.
            result.ProvisionLeadingResult.EventResults = EventResultBuilder.BuildEventResults(costShareGuids, analysisResult.PersonLeading.Events, variant.DateOfAnalysis);

            if (isSecondPersonRequired)
            {
                result.ProvisionSecondResult.EventResults = EventResultBuilder.BuildEventResults(costShareGuids, analysisResult.PersonSecond.Events, variant.DateOfAnalysis);
            }

            // The built Lob detail result has already served the totals and the scenario. When the
            // input provision has no Lob details at all, it is cleared here so the output shows
            // Lob as absent rather than as an empty computed structure.
            if (variant.ProvisionLeading != null && variant.ProvisionLeading.LobDetails == null)
            {
                result.ProvisionLeadingResult.LobDetailResult = null;
            }

            if (isSecondPersonRequired && variant.ProvisionSecond != null && variant.ProvisionSecond.LobDetails == null)
            {
                result.ProvisionSecondResult.LobDetailResult = null;
            }

            return result;
        }

        /// <summary>
        /// Determines whether [is valid data structure] [the specified variant].
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="message">The message.</param>
        /// <returns>
        ///   <c>true</c> if [is valid data structure] [the specified variant]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidDataStructure(ProvisionVariant variant, out LocalizableString message)
        {
            // Thin boolean wrapper; the message from GetDataStructureState is passed through
            // unchanged, including the empty string on success.
            return GetDataStructureState(variant, out message) == ProvisionAnalysisValidationStatusCode.Ok;
        }

        /// <summary>
        /// Gets the state of the data structure.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static ProvisionAnalysisValidationStatusCode GetDataStructureState(ProvisionVariant variant, out LocalizableString message)
        {
            // Checks run in a fixed order and the first failure wins: basic leading data, leading
            // birth date range, second-person data, second-person birth date range, then the
            // partnership date. A null variant is caught here before any member access further
            // down.
            if (variant == null || variant.Family?.PersonLeading?.DateOfBirth == null ||
                variant.Family.PersonLeading.Gender == null || variant.ProvisionLeading == null)
            {
                // The variant may be null here, so the partnership falls back to the enum default.
                // Whether that default counts as a qualifying partnership depends on the enum's
                // zero member and IsSecondPersonRequired.
                if (IsSecondPersonRequired(variant?.Family?.Partnership ?? default) &&
                    variant?.Family?.PartnershipSince == null)
                {
                    message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPleaseEnterGenderDateOfBirthPartnershipSince);
                }
                else
                {
                    message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPleaseEnterGenderDateOfBirth);
                }

                // Every missing-basics case returns MissingGenderType, even when the gap is a date
                // of birth or the leading provision itself.
                return ProvisionAnalysisValidationStatusCode.MissingGenderType;
            }

            // IsValidDateOfBirth's own message is discarded on failure and replaced by a formatted
            // message naming the person through PersonDescriptionGenerator.
            if (!IsValidDateOfBirth(variant, variant.Family.PersonLeading, out message))
            {
                message = MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.ErrorDateOfBirthLeadingInvalid,
                        () => PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false));

                return ProvisionAnalysisValidationStatusCode.DateOfBirthInvalid;
            }

            // only check these checks when there are second persons
            if (IsSecondPersonRequired(variant.Family.Partnership))
            {
                // Second-person checks apply only for concubinage, marriage or registered
                // partnership. A missing birth date, gender or second provision returns
                // InvalidPartnershipSince; the message variant is chosen by whether
                // PartnershipSince is set.
                if (variant.Family.PersonSecond?.DateOfBirth == null ||
                    variant.Family.PersonSecond?.Gender == null ||
                     variant.ProvisionSecond == null)
                {
                    if (variant.Family.PartnershipSince != null)
                    {
                        message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPleaseEnterGenderDateOfBirth);
                    }
                    else
                    {
                        message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPleaseEnterGenderDateOfBirthPartnershipSince);
                    }

                    return ProvisionAnalysisValidationStatusCode.InvalidPartnershipSince;
                }

                if (!IsValidDateOfBirth(variant, variant.Family.PersonSecond, out message))
                {
                    message = MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.ErrorDateOfBirthLeadingInvalid,
                        () => PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false));
                    return ProvisionAnalysisValidationStatusCode.DateOfBirthInvalid;
                }

                // Concubinage needs no partnership start date, so validation ends as Ok here,
                // before the marriage-age rule.
                if (variant.Family.Partnership == PartnershipType.Concubinage)
                {
                    return ProvisionAnalysisValidationStatusCode.Ok;
                }

                // The later of the two birth dates belongs to the younger partner. Adding the
                // child pension age limit gives the earliest allowed partnership start. Example:
                // younger partner born 1990-04-01 with a limit of N years means the partnership
                // may not start before 1990+N-04-01.
                var dateOfBirthToCompare = DateTimeHelper.Max(variant.Family.PersonLeading.DateOfBirth.Value,
                    variant.Family.PersonSecond.DateOfBirth.Value);
                var minDate = dateOfBirthToCompare.AddYears(ProvisionConstants.ChildPensionAgeLimit);
                var partnershipSince = variant.Family.PartnershipSince;

                // A missing date and a date before minDate both return MarriageAgeInvalid. The
                // inner test only picks the message: too young when a date exists, otherwise a
                // prompt to enter one.
                if (partnershipSince == null || partnershipSince < minDate)
                {
                    if (partnershipSince != null && partnershipSince < minDate)
                    {
                        message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPersonToYoungToMarriage);
                    }
                    else
                    {
                        message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorPleaseEnterPartnershipSince);
                    }
                    return ProvisionAnalysisValidationStatusCode.MarriageAgeInvalid;
                }
            }

            // On success the out message is a fresh empty LocalizableString, never null.
            message = new LocalizableString();
            return ProvisionAnalysisValidationStatusCode.Ok;
        }

        /// <summary>
        /// Turns a failed validation into an exception that Calculate lets propagate. The state is
        /// logged, then mapped one-to-one to an exception type. Any status code without its own
        /// case, including ones added to the enum later, falls to the generic calculation
        /// exception. The message is resolved to text for the exception.
        /// </summary>
        private static void CheckDataStructure(ProvisionVariant x)
        {
            var state = GetDataStructureState(x, out var message);
            if (state == ProvisionAnalysisValidationStatusCode.Ok)
            {
                return;
            }

            Logger.ErrorFormat("Cannot calculate provision variant: '{0}'", message);

            switch (state)
            {
                case ProvisionAnalysisValidationStatusCode.DateOfBirthInvalid:
                    throw new InvalidDateOfBirthException(LanguageHelper.GetText(message));
                case ProvisionAnalysisValidationStatusCode.InvalidPartnershipSince:
                    throw new InvalidPartnershipSinceException(LanguageHelper.GetText(message));
                case ProvisionAnalysisValidationStatusCode.MarriageAgeInvalid:
                    throw new InvalidAgeForMarriageException(LanguageHelper.GetText(message));
                case ProvisionAnalysisValidationStatusCode.MissingGenderType:
                    throw new InvalidGenderAndDateOfBirthException(LanguageHelper.GetText(message));
                default:
                    throw new InvalidProvisionAnalysisCalculationException(LanguageHelper.GetText(message));
            }
        }

        /// <summary>
        /// Determines whether [is valid date of birth] [the specified person].
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="person">The person.</param>
        /// <param name="message">The message.</param>
        /// <returns>
        ///   <c>true</c> if [is valid date of birth] [the specified person]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidDateOfBirth(ProvisionVariant variant, Person person, out LocalizableString message)
        {
            // The out message is initialised up front so every return path, including success,
            // hands back a non-null value.
            message = new LocalizableString();
            if (person.DateOfBirth == null)
            {
                message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.ErrorDateOfBirthMandatory);
                return false;
            }

            // A person is too young when born after the analysis date minus the adult age limit.
            // The boundary date itself passes, because the comparison is strict.
            var latestDateOfBirth = variant.DateOfAnalysis.AddYears(-ProvisionConstants.AdultAgeLimit);

            if (latestDateOfBirth < person.DateOfBirth)
            {
                message =
                    MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.ErrorDateOfBirthIsToYoung,
                        latestDateOfBirth.ToShortDateString());

                return false;
            }

            var genderType = person.Gender;
            // The upper bound uses the regular OASI retirement age for the person's gender, birth
            // year and analysis year. A null gender falls back to the enum default. Example:
            // retirement age 65 and analysis date 2024-06-01 rejects anyone born before 1959-06-01
            // as already pensioned.
            var retirementAge = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(genderType.GetValueOrDefault(),
                person.DateOfBirth.Value.Year, variant.DateOfAnalysis.Year);

            var earliestDateOfBirth = variant.DateOfAnalysis.AddYears(-retirementAge);

            if (earliestDateOfBirth > person.DateOfBirth.Value)
            {
                message =
                    MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.ErrorDateOfBirthIsPensioned, earliestDateOfBirth.ToShortDateString());

                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is second person required] [the specified partnership].
        /// </summary>
        /// <param name="partnership">The partnership.</param>
        /// <returns>
        ///   <c>true</c> if [is second person required] [the specified partnership]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSecondPersonRequired(PartnershipType partnership)
        {
            // Exactly three partnership types count. Any other value, including the enum default,
            // analyses the leading person alone.
            return partnership == PartnershipType.Concubinage || partnership == PartnershipType.Marriage || partnership == PartnershipType.Registered;
        }

        /// <summary>
        /// Gets the admission year.
        /// </summary>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        public static int GetAdmissionYear(DateTime dateOfBirth, int yearOfAnalysis)
        {
            // Admission year is birth year plus the provider's admission age for the analysis
            // year, so the result can change with the analysis year if the provider's figures do.
            return dateOfBirth.Year + ProvidenceDataProvider.Instance.GetOasiAdmissionAge(yearOfAnalysis);
        }

        public static int GetRetirementYear(
            GenderType? gender, 
            DateTime dateOBirth, 
            int yearOfAnalysis,
            int? retirementAge = null,
            int? retirementMonth = null)
        {
            // Missing gender falls back to the enum default. Optional retirement age and month
            // pass through unchanged to the desired-date logic, and only the year of the resulting
            // date is returned.
            return RetirementDateLogic.GetDesiredOasiRetirementDate(
                gender.GetValueOrDefault(),
                dateOBirth,
                yearOfAnalysis,
                retirementAge,
                retirementMonth).Year;
        }

        public static int GetLobRetirementYear(
            GenderType? gender, 
            DateTime dateOBirth, 
            int yearOfAnalysis,
            int? retirementAge = null)
        {
            // Same pattern as GetRetirementYear, but based on the Lob retirement date and without
            // a month override.
            return RetirementDateLogic.GetLobRetirementDate(
                gender.GetValueOrDefault(),
                dateOBirth,
                yearOfAnalysis,
                retirementAge).Year;
        }

        /// <summary>
        /// Gets the start year of pensionable income.
        /// </summary>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns></returns>
        public static int GetStartYearOfPensionableIncome(DateTime dateOfBirth, int yearOfAnalysis)
        {
            // Start of pensionable income is the admission year plus the provider's number of
            // youth years. Example: birth year 1990, admission age A and youth years Y give 1990 +
            // A + Y.
            return GetAdmissionYear(dateOfBirth, yearOfAnalysis) +
                   ProvidenceDataProvider.Instance.GetOasiNumYouthYears(yearOfAnalysis);
        }

        /// <summary>
        /// Gets the oasi year of reference ahvv art52d.
        /// </summary>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        public static int GetOasiYearOfReferenceAhvvArt52D(int yearOfAnalysis)
        {
            // Pure pass-through to the data provider; HasMissingYearBefore79Possible uses the same
            // provider value.
            return ProvidenceDataProvider.Instance.GetOasiYearOfReferenceAhvvArt52d(yearOfAnalysis);
        }

        public static int GetValidSettingsRetirementAge(DateTime dateOfAnalysis, GenderType gender, DateTime dateofBirth,
            int age)
        {
            // The result is capped at 99 and then raised to at least one year above the current
            // age. The lower bound wins when they conflict. Example: a person aged 64 entering 105
            // gets 99; entering 60 gets 65. The gender argument is not used.
            return Math.Max(Math.Min(age, 99), AgeLogic.GetAge(dateOfAnalysis, dateofBirth) + 1);
        }

        public static int? GetValidSettingsGapUntilAge(int? age)
        {
            if (age == null)
            {
                return null;
            }

            // A null input stays null. Otherwise the value is clamped into 1 to 98: 0 becomes 1
            // and 120 becomes 98.
            return Math.Max(Math.Min(age.Value, 98), 1);
        }

        /// <summary>
        /// Gets the valid first pillar retirement age.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="gender">The gender.</param>
        /// <param name="dateofBirth">The dateof birth.</param>
        /// <param name="pensionAge">The pension age.</param>
        /// <param name="pensionMonth">The pension month.</param>
        /// <returns>
        /// </returns>
        public static (int pensionAge, int pensionMonth) GetValidFirstPillarRetirementAge(DateTime dateOfAnalysis, GenderType gender, DateTime dateofBirth, int pensionAge, int? pensionMonth)
        {
            // Delegates clamping of age and month to the first-pillar calculator and returns both
            // as a named tuple.
            return FirstPillarProvisionCalculator.GetRetirementAgeAndMonth(dateOfAnalysis, gender, dateofBirth, pensionAge, pensionMonth);
        }

        public static DateTime GetValidVestedBenefitExperiationDate(
            DateTime dateOfAnalysis,
            GenderType gender,
            DateTime dateOfBirth,
            DateTime expirationDate)
        {
            // Bounds the expiry date using the Lob retirement-date limits for this person.
            return LobCalculations.GetRetirementDateBounds(dateOfAnalysis, dateOfBirth, gender, expirationDate);
        }

        public static int GetValidLobRetirementAge(DateTime dateOfAnalysis, int age)
        {
            // Clamping depends only on the analysis date, not on the person.
            return LobCalculations.ClampRetirementAge(dateOfAnalysis, age);
        }

        public static decimal GetValidEmploymentRate(decimal employmentRate)
        {
            // Clamps a rate into 0.1 to 1. Example: 0.05 becomes 0.1 and 1.2 becomes 1.
            return Math.Max(0.1M, Math.Min(1, employmentRate));
        }

        /// <summary>
        /// Without a partial-retirement rate the result is null. Otherwise the partial rate is kept
        /// strictly below the main rate, where a missing main rate counts as 1. Example: main 0.8
        /// with partial 0.9 gives 0.79, and partial 0.5 stays 0.5. Negative results are floored at
        /// 0.
        /// </summary>
        public static decimal? GetValidPartialEmploymentRate(decimal? employmentRate, PartialRetirement partialRetirement)
        {
            if (partialRetirement.EmploymentRate == null)
            {
                return null;
            }

            var tempEmploymentRate = employmentRate.GetValueOrDefault(1);
            if (partialRetirement.EmploymentRate.Value >= tempEmploymentRate)
            {
                return Math.Max(0M, tempEmploymentRate - 0.01M);
            }

            return Math.Max(0M, partialRetirement.EmploymentRate.Value);
        }

        public static int GetFinalLobRetirementAge(
            LobPlan lobPlan,
            ProvisionPersonalSettings personalSettings,
            GenderType gender,
            DateTime dateOfBirth,
            int yearOfAnalysis)
        {
            // Precedence runs from the plan's desired final age, to the employment's final age, to
            // the personal setting, to the regular OASI age. The first non-null value wins.
            // lobPlan.Employment is read only when the plan age is null.
            if (lobPlan.RetirementFinalDesiredAge != null)
            {
                return lobPlan.RetirementFinalDesiredAge.GetValueOrDefault();
            }
            else if (lobPlan.Employment.FinalRetirementAge != null)
            {
                return lobPlan.Employment.FinalRetirementAge.GetValueOrDefault();
            }
            else if (personalSettings.RetirementAge != null)
            {
                return personalSettings.RetirementAge.GetValueOrDefault();
            }
            else
            {
                return RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(gender, dateOfBirth.Year, yearOfAnalysis);
            }
        }

        public static int GetFinalEmploymentRetirementAge(
            Employment employment,
            ProvisionPersonalSettings personalSettings,
            GenderType gender,
            DateTime dateOfBirth,
            int yearOfAnalysis)
        {
            // Same precedence as GetFinalLobRetirementAge without the plan level: employment's
            // final age, then the personal setting, then the regular OASI age.
            if (employment.FinalRetirementAge != null)
            {
                return employment.FinalRetirementAge.GetValueOrDefault();
            }
            else if (personalSettings.RetirementAge != null)
            {
                return personalSettings.RetirementAge.GetValueOrDefault();
            }
            else
            {
                return RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(gender, dateOfBirth.Year, yearOfAnalysis);
            }
        }

        public static decimal GetMaxFirstLobRetirementDrawingRate(Employment employment)
        {
            // SingleOrDefault allows at most one partial retirement and throws if the employment
            // lists several. With none, the drawing rate is 0.
            var partialRetirement = employment.PartialRetirements.SingleOrDefault();

            if (partialRetirement == null)
            {
                return 0;
            }

            // The rate is the share of the employment given up at partial retirement. Example:
            // employment 0.8 and partial 0.6 give (0.8 - 0.6) / 0.8 = 0.25. A missing employment
            // rate counts as 1, and a missing partial rate equals the main rate, giving 0.
            var previousMin = employment.EmploymentRate.GetValueOrDefault(1);
            var currentMin = partialRetirement.EmploymentRate.GetValueOrDefault(previousMin);
            var retirementRate = previousMin - currentMin;
            return retirementRate / previousMin;
        }

        public static int GetLobRetirementMinAge(DateTime dateOfAnalysis)
        {
            return ProvidenceDataProvider.Instance.GetLobRetirementMinAge(dateOfAnalysis.Year);
        }

        /// <summary>
        /// Gets the valid third pillar liquidation date.
        /// </summary>
        /// <param name="gender">The gender.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <param name="liquidationDate">The liquidation date.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        public static DateTime GetValidThirdPillarLiquidationDate(GenderType gender, DateTime dateOfBirth,
            DateTime liquidationDate, int yearOfAnalysis)
        {
            // The third-pillar calculator decides how far a liquidation date may be deferred; this
            // method only forwards.
            return ThirdPillarCalculator.GetDeferredRetirementDate(gender, dateOfBirth, liquidationDate, yearOfAnalysis);
        }

        public static decimal GetMaxInsuredSalaryAccidentInsurance(int yearOfAnalysis)
        {
            return ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(yearOfAnalysis);
        }

        public static bool HasMissingYearBefore79Possible(DateTime? dateOfBirth, int yearOfAnalysis)
        {
            // A null birth date makes the lifted comparison below false. Otherwise the cutoff
            // birth year is the provider's reference year minus the admission age minus the youth
            // years, and anyone born in or before that year qualifies.
            var birthYear = dateOfBirth?.Year;
            var maximalYearOfBirthBefore79YearPassed = ProvidenceDataProvider.Instance.GetOasiYearOfReferenceAhvvArt52d(yearOfAnalysis) - ProvidenceDataProvider.Instance.GetOasiAdmissionAge(yearOfAnalysis) - ProvidenceDataProvider.Instance.GetOasiNumYouthYears(yearOfAnalysis);
            return birthYear <= maximalYearOfBirthBefore79YearPassed;
        }

        /// <summary>
        /// Gets the end of previous year.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <returns></returns>
        public static DateTime GetEndOfPreviousYear(DateTime dateOfAnalysis)
        {
            // Always 31 December of the year before the analysis date. Example: 2024-03-01 gives
            // 2023-12-31.
            return new DateTime(dateOfAnalysis.Year - 1, 12, 31);
        }

        public static ScaleWageContinuationType? GetScaleWageContinuationType(string cantonShortName)
        {
            // A null or empty canton returns null without querying the data provider.
            if (string.IsNullOrEmpty(cantonShortName))
                return null;

            var wageContinuationScaleType = ProvidenceDataProvider.Instance.GetWageContinuationScaleType(cantonShortName);

            return EarnedIncomeResultBuilder.ToScaleWageContinuationType(wageContinuationScaleType);
        }

        public static int GetAge(DateTime eventDate, DateTime dateOfBirth)
        {
            return AgeLogic.GetAge(eventDate, dateOfBirth);
        }

        public static PensionAge GetAgeWithMonths(DateTime eventDate, DateTime dateOfBirth)
        {
            return AgeLogic.GetAgeWithMonths(eventDate, dateOfBirth);
        }

        /// <summary>
        /// Gets the marriage minimum age.
        /// </summary>
        /// <returns></returns>
        public static int GetMarriageMinAge()
        {
            // The marriage minimum age reuses the child pension age limit, the same constant
            // GetDataStructureState uses for the partnership start date check.
            return ProvisionConstants.ChildPensionAgeLimit;
        }

        /// <summary>
        /// Gets the minimum age for analysis.
        /// </summary>
        /// <returns></returns>
        public static int GetMinimumAgeForAnalysis()
        {
            // The same adult age limit that IsValidDateOfBirth uses for the too-young check.
            return ProvisionConstants.AdultAgeLimit;
        }

        public static DateTime GetValidDateOfAnalysis(DateTime dateOfAnalysis)
        {
            // The date is first clamped between the reference date and today plus the default
            // period, then moved to a month start. Example: 2024-05-15 becomes 2024-06-01, and a
            // date already on the 1st is kept.
            dateOfAnalysis = DateTimeHelper.Max(dateOfAnalysis, ProvisionConstants.ReferenceDate);

            var todayFirstMonthDate = DateTime.Today;
            var lastDateToCheck = todayFirstMonthDate.AddYears(ProvisionConstants.DefaultPeriodYears);
            dateOfAnalysis = DateTimeHelper.Min(dateOfAnalysis, lastDateToCheck);

            if (dateOfAnalysis.Day > 1)
            {
                var firstDateOfAnalysisThisMonth = new DateTime(dateOfAnalysis.Year, dateOfAnalysis.Month, 1);
                dateOfAnalysis = firstDateOfAnalysisThisMonth.AddMonths(1);
            }

            return dateOfAnalysis;
        }

        /// <summary>
        /// Gets the minimum age for saving contribution.
        /// </summary>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        public static int GetLobSavingContributionMinimalStartAge(int yearOfAnalysis)
        {
            return ProvidenceDataProvider.Instance.GetLobSavingContributionMinimalStartAge(yearOfAnalysis);
        }

        /// <summary>
        /// Gets the maximum age for saving contribution.
        /// </summary>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        public static int GetLobSavingContributionMaximalEndAge(int yearOfAnalysis)
        {
            return ProvidenceDataProvider.Instance.GetLobSavingContributionMaximalEndAge(yearOfAnalysis);
        }

        /// <summary>
        /// Gets the Oasi retirement age.
        /// </summary>
        /// <param name="isMale">if set to <c>true</c> [is male].</param>
        /// <param name="yearOfBirth">The year of birth.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns></returns>
        public static PensionAge GetRegularRetirementAge(bool isMale, int? yearOfBirth, int yearOfAnalysis)
        {
            return ProvidenceDataProvider.Instance.GetBenefitRetirementAge(isMale, yearOfBirth, yearOfAnalysis);
        }

        /// <summary>
        /// Calculates the provision result.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="provision">The provision leading.</param>
        /// <param name="person">The person.</param>
        /// <param name="waitingPeriodInDays">The waiting period in days.</param>
        /// <exception cref="InvalidProvisionAnalysisCalculationException"></exception>
        private static ProvisionResult CalculateProvisionResult(ProvisionVariant variant, Provision provision, Person person, int waitingPeriodInDays)
        {
            if (person == null || person.DateOfBirth == null || person.Gender == null)
            {
                throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextDateOfBirthAndGenderRequired);
            }

            var dateOfBirth = person.DateOfBirth.Value;
            var gender = person.Gender.Value;

            var result = new ProvisionResult
            {
                Id = provision.Id
            };

            var grossIncomeTotal = EarnedIncomeResultBuilder.GetTotalGrossIncome(provision);

            // True when the provision has no Lob details and its employment type is self-employed;
            // CalculateLobTotal uses the same test to zero Lob gross income.
            bool isPartnershipWithNoOasiBenefits = IsPartnershipWithNoOasiBenefits(provision);

            // An explicit personal retirement age overrides the regular OASI age. The benefit
            // start date is derived from the birthday at that age.
            var oasiRetirementAge = provision.PersonalSettings.RetirementAge ??
                                    RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(gender, person.DateOfBirth.Value.Year, variant.DateOfAnalysis.Year);

            var pensionStartDate = AgeLogic.GetBenefitStartDate(person.DateOfBirth.Value.AddYears(oasiRetirementAge));

            // Each need uses the explicit amount when given, otherwise gross income times the
            // matching rate. Example: no explicit retirement need, gross income 100,000 and a rate
            // of 0.8 give 80,000.
            result.ProvisionPersonalSettingsResult = new ProvisionPersonalSettingsResult
            {
                Id = provision.PersonalSettings.Id,
                RetirementAge = oasiRetirementAge,
                RetirementDate = pensionStartDate,
                RetirementNeedsEffective = provision.PersonalSettings.NeedRetirement ??
                                           grossIncomeTotal * provision.PersonalSettings.RetirementNeedsRate,
                DisabilityNeedsEffective = provision.PersonalSettings.NeedDisability ??
                                           grossIncomeTotal * provision.PersonalSettings.DisabilityNeedsRate,
                DisabilityShortTermNeedsEffective = provision.PersonalSettings.NeedDisabilityShortTerm ??
                                                    grossIncomeTotal * provision.PersonalSettings.DisabilityShortTermNeedsRate,
                DeathNeedsEffective = provision.PersonalSettings.NeedDeath ??
                                      grossIncomeTotal * provision.PersonalSettings.DeathNeedsRate
            };

            // The earned-income detail result is built first because the Lob builder below takes
            // it as input.
            result.EarnedIncomeDetailResult = EarnedIncomeResultBuilder.BuildEarnedIncomeDetailResult(variant, provision, person);

            result.AccidentInsuranceDetailResult = AccidentInsuranceCalculator.BuildDetailResult(provision, variant.DateOfAnalysis.Year);

            result.LobDetailResult = LobCalculations.BuildLobDetailResult(variant, result.EarnedIncomeDetailResult, provision,
                provision.LobExistingCapitalTotal, person, isPartnershipWithNoOasiBenefits,
                waitingPeriodInDays);

            result.ThirdPillarDetailResult = ThirdPillarCalculator.BuildThirdPillarDetailResult(variant, provision, variant.DateOfAnalysis, gender,
                dateOfBirth, variant.GeneralSettings, person, variant.Family.Partnership, waitingPeriodInDays);

            result.AssetsDetailResult = ProvisionBenefitCalculator.BuildAssetsDetailResult(provision, person, variant.DateOfAnalysis, waitingPeriodInDays);

            return result;
        }

        private static bool IsPartnershipWithNoOasiBenefits(Provision x)
        {
            // Reads the input's Lob details, not the computed result, so it gives the same answer
            // before and after Calculate clears LobDetailResult.
            return x.LobDetails == null && EarnedIncomeResultBuilder.GetEmploymentType(x) == EmploymentType.SelfEmployed;
        }

        private static decimal? SetNullOrZeroIfBridgingPensionFundsLeading(bool isPartnershipWithNoOasiBenefits,
            decimal? lobGrossIncome)
        {
            // Passes the Lob gross income through unchanged unless the flag is set, in which case
            // the result is 0 rather than null.
            if (!isPartnershipWithNoOasiBenefits)
            {
                return lobGrossIncome;
            }

            return new decimal();
        }

        /// <summary>
        /// Calculates the earned income total.
        /// </summary>
        /// <param name="provision">The provision.</param>
        private static EarnedIncomeTotalResult CalculateEarnedIncomeTotal(Provision provision)
        {
            // Recomputes gross income and employment type straight from the provision, independent
            // of the detail results.
            var earnedIncomeTotalResult = new EarnedIncomeTotalResult
            {
                GrossIncomeTotal = EarnedIncomeResultBuilder.GetTotalGrossIncome(provision),
                EmploymentType = EarnedIncomeResultBuilder.GetEmploymentType(provision)
            };

            return earnedIncomeTotalResult;
        }

        /// <summary>
        /// Calculates the first pillar total.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="provision">The provision.</param>
        /// <param name="person">The person.</param>
        private static FirstPillarTotalResult CalculateFirstPillarTotal(ProvisionVariant variant, Provision provision, Person person)
        {
            // Splits OASI income around the family's partnership data and up to retirement.
            // person.DateOfBirth.Value is read without a check, relying on earlier validation.
            var firstPillarTotalResult = new FirstPillarTotalResult
            {
                OasiIncomeBeforeMarriage = FirstPillarProvisionCalculator.GetOasiIncomeBeforeMarriage(provision,
                    variant.DateOfAnalysis, variant.Family, person.DateOfBirth.Value),
                OasiIncomeDuringMarriage = FirstPillarProvisionCalculator.GetOasiIncomeDuringMarriage(provision,
                    variant.DateOfAnalysis, variant.Family, person.DateOfBirth.Value),
                OasiIncomeUntilRetirement = FirstPillarProvisionCalculator.GetOasiIncomeUntilRetirement(provision,
                    person, variant.DateOfAnalysis)
            };

            return firstPillarTotalResult;
        }

        /// <summary>
        /// Calculates the accident insurance total.
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="accidentInsuranceDetailResult">The accident insurance detail result.</param>
        /// <param name="earnedIncomeTotalResult">The earned income total result.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        private static AccidentInsuranceTotalResult CalculateAccidentInsuranceTotal(Provision provision, AccidentInsuranceDetailResult accidentInsuranceDetailResult, EarnedIncomeTotalResult earnedIncomeTotalResult, int yearOfAnalysis)
        {
            // True only when no accident insurance details exist and the provision is
            // self-employed.
            var accidentInsuranceIsOnlyBasedOnIncomeFromEmployment = (provision.AccidentInsuranceDetails == null
                && EarnedIncomeResultBuilder.GetEmploymentType(provision) == EmploymentType.SelfEmployed);

            // With earned-income details, only non-self-employed employment income counts, and it
            // is 0 when the employments list is null. Without details, the total gross income is
            // used. Example: employed 60,000 plus self-employed 40,000 gives 60,000.
            var earnedIncome = 0M;
            if (provision.EarnedIncomeDetails != null)
            {
                if (provision.EarnedIncomeDetails.Employments != null)
                {
                    var employmentSelected = (from t in provision.EarnedIncomeDetails.Employments
                                              where t.EmploymentType != EmploymentType.SelfEmployed
                                              select t.GrossIncome).Sum();

                    earnedIncome = employmentSelected;
                }
            }
            else if (earnedIncomeTotalResult.GrossIncomeTotal != null)
            {
                earnedIncome = earnedIncomeTotalResult.GrossIncomeTotal.Value;
            }

            // Each supplementary sum adds the below-max and over-max parts per insurance. It is
            // null when there are no insurances, so the result reads as missing rather than zero.
            var accidentInsuranceTotalResult = new AccidentInsuranceTotalResult
            {
                AccidentInsuranceInsuredSalaryTotal = AccidentInsuranceCalculator.SumInsuredSalary(provision, accidentInsuranceDetailResult, earnedIncome,
                    accidentInsuranceIsOnlyBasedOnIncomeFromEmployment, yearOfAnalysis),
                AccidentInsuranceSupplementaryInsuredSalaryTotal = AccidentInsuranceCalculator.SumSupplementaryInsuredSalary(provision),
                AccidentInsuranceSupplementaryDeathCapital = SumAccidentInsurances(accidentInsuranceDetailResult, x => x.DeathCapitalAccidentInsuranceSupplementaryValueBelowMax + x.DeathCapitalAccidentInsuranceSupplementaryValueOverMax),
                AccidentInsuranceSupplementarySurvivorsPension = SumAccidentInsurances(accidentInsuranceDetailResult, x => x.SurvivorsPensionAccidentInsuranceSupplementaryValueBelowMax + x.SurvivorsPensionAccidentInsuranceSupplementaryValueOverMax),
                AccidentInsuranceDisabilityCapital = SumAccidentInsurances(accidentInsuranceDetailResult, x => x.DisabilityCapitalAccidentInsuranceSupplementaryValueBelowMax + x.DisabilityCapitalAccidentInsuranceSupplementaryValueOverMax),
                AccidentInsuranceDisabilityPension = SumAccidentInsurances(accidentInsuranceDetailResult, x => x.DisabilityPensionAccidentInsuranceSupplementaryValueBelowMax + x.DisabilityPensionAccidentInsuranceSupplementaryValueOverMax)
            };

            return accidentInsuranceTotalResult;
        }

        /// <summary>
        /// Calculates the lob total.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="provision">The provision.</param>
        /// <param name="lobDetailResult">The lob detail result.</param>
        /// <param name="person">The person.</param>
        private static LobTotalResult CalculateLobTotal(ProvisionVariant variant, Provision provision, LobDetailResult lobDetailResult, Person person)
        {
            var dateOfBirth = person.DateOfBirth.Value;
            var genderType = person.Gender.Value;

            // Existing capital is computed first because the retirement capital below takes it as
            // its starting amount.
            var lobExistingCapitalTotal = LobCalculations.GetLobExistingCapital(variant.DateOfAnalysis, dateOfBirth,
                genderType, provision, lobDetailResult);

            var isPartnershipWithNoOasiBenefits = IsPartnershipWithNoOasiBenefits(provision);
            // Lob gross income is the insured salary total from the plans, forced to 0 for
            // self-employed provisions without Lob details.
            var lobGrossIncomeLeadingTotal = SetNullOrZeroIfBridgingPensionFundsLeading(isPartnershipWithNoOasiBenefits,
                LobPlanCalculator.CalculateInsuredSalaryAgeTotal(lobDetailResult));

            // Several figures take the interest flag from general settings, so switching it
            // changes retirement capital, taxes and pensions together. The bridging pension total
            // is read from the input Lob details, not from the computed plans.
            var lobTotalResult = new LobTotalResult
            {
                LobGrossIncome = lobGrossIncomeLeadingTotal,
                LobExistingCapitalTotal = lobExistingCapitalTotal,
                LobRetirementCapitalTotal = LobCalculations.GetLobRetirementCapital(variant.DateOfAnalysis, dateOfBirth,
                    genderType, provision, lobDetailResult, lobExistingCapitalTotal, variant.GeneralSettings.WithIntrest),
                TaxesOnLobRetirementCapitalTotal = LobCalculations.SumLobTaxes(lobDetailResult, variant.GeneralSettings.WithIntrest),
                LobRetirementPensionTotal = LobCalculations.SumRetirementPensions(lobDetailResult, variant.GeneralSettings.WithIntrest),
                LobRetirementChildrenPensionTotal =
                    LobCalculations.SumChildrenPensions(lobDetailResult, variant.GeneralSettings.WithIntrest),
                LobSurvivorsPensionIllnessTotal =
                    LobCalculations.GetSurvivorsPensionIllness(provision, lobDetailResult),
                LobDisabilityPensionIllnessTotal =
                    LobCalculations.GetDisabilityPensionIllness(provision, lobDetailResult),
                LobDisabilityChildrenPensionTotal = SumLobPlans(lobDetailResult, x => x.DisabilityChildrenPensionIllnessTotal),
                LobOrphansPensionIllnessTotal = SumLobPlans(lobDetailResult, x => x.OrphansPensionIllnessTotal),
                LobSurvivorsPensionAccidentTotal = SumLobPlans(lobDetailResult, x => x.SurvivorsPensionAccidentTotal),
                LobOrphansPensionAccidentTotal = SumLobPlans(lobDetailResult, x => x.OrphansPensionAccidentTotal),
                LobDisabilityCapitalIllnessTotal =
                    LobCalculations.SumVestedDisabilityIllnessCapital(lobDetailResult),
                LobDisabilityCapitalAccidentTotal =
                    LobCalculations.SumVestedDisabilityAccidentCapital(lobDetailResult),
                LobVestedBenefitsTotal =
                    LobCalculations.GetDeathCapitalTotal(variant.DateOfAnalysis, dateOfBirth,
                        genderType, provision, lobDetailResult),
                BridgingPensionTotal = LobCalculations.SumBridgingPensions(provision.LobDetails)
            };

            return lobTotalResult;
        }

        /// <summary>
        /// A figure summed over the plans; null when there are no plans, so it reads as missing
        /// rather than zero.
        /// </summary>
        private static decimal? SumLobPlans(LobDetailResult lobDetailResult, Func<LobPlanResult, decimal> value)
        {
            // Null when the detail result is null or has no plans. Otherwise the selector values
            // are summed over all plans.
            return lobDetailResult != null && lobDetailResult.LobPlanResults.Any() ? lobDetailResult.LobPlanResults.Sum(value) : (decimal?)null;
        }

        /// <summary>
        /// A supplementary benefit summed over the accident insurances; null without any.
        /// </summary>
        private static decimal? SumAccidentInsurances(AccidentInsuranceDetailResult detailResult, Func<AccidentInsuranceResult, decimal> value)
        {
            // Null when there is no detail result, no list, or an empty list, so totals can tell
            // "no insurance" apart from zero.
            return detailResult?.AccidentInsuranceResults != null && detailResult.AccidentInsuranceResults.Any() ? detailResult.AccidentInsuranceResults.Sum(value) : (decimal?)null;
        }

        /// <summary>
        /// Calculates the third pillar total.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="provision">The provision.</param>
        /// <param name="thirdPillarDetailResult">The third pillar detail result.</param>
        /// <param name="person">The person.</param>
        private static ThirdPillarTotalResult CalculateThirdPillarTotal(ProvisionVariant variant, Provision provision, ThirdPillarDetailResult thirdPillarDetailResult, Person person)
        {
            // Premium and existing-capital totals come from the provision and settings alone. The
            // retirement and death totals also use the detail accounts and policies, which are
            // passed as null when no detail result exists.
            var thirdPillarTotalResult = new ThirdPillarTotalResult
            {
                ThirdPillarAnnualPremiumTotal = ThirdPillarCalculator.CalculateAnnualPremiumTotal(provision,
                    variant.GeneralSettings),
                ThirdPillarExistingCapitalTotal = ThirdPillarCalculator.CalculateExistingCapitalTotal(provision,
                    variant.DateOfAnalysis, variant.GeneralSettings)
            };
            thirdPillarTotalResult.ThirdPillarRetirementCapitalTotal =
                ThirdPillarCalculator.CalculateRetirementCapitalTotal(provision, person,
                    variant.GeneralSettings, thirdPillarDetailResult?.ThirdPillarAccountResults,
                    thirdPillarDetailResult?.ThirdPillarPolicyResults, variant.DateOfAnalysis.Year);

            thirdPillarTotalResult.ThirdPillarDisabilityPensionTotal =
                ThirdPillarCalculator.CalculateDisabilityPensionTotal(provision, variant.GeneralSettings);

            thirdPillarTotalResult.ThirdPillarDeathCapitalTotal = ThirdPillarCalculator.CalculateDeathCapitalTotal(provision,
                variant.GeneralSettings, thirdPillarDetailResult?.ThirdPillarAccountResults,
                thirdPillarDetailResult?.ThirdPillarPolicyResults);

            return thirdPillarTotalResult;
        }

        /// <summary>
        /// Calculates the asset total.
        /// </summary>
        /// <param name="variant">The variant.</param>
        /// <param name="provision">The provision.</param>
        /// <param name="assetsDetail">The assets detail.</param>
        /// <param name="person">The person.</param>
        private static AssetTotalResult CalculateAssetTotal(ProvisionVariant variant, Provision provision, AssetsDetailResult assetsDetail, Person person)
        {
            // The asset total is built by the benefit calculator from the detail result produced
            // in CalculateProvisionResult.
            return ProvisionBenefitCalculator.BuildAssetTotalResult(variant.DateOfAnalysis, provision, person, assetsDetail);
        }
    }
}
