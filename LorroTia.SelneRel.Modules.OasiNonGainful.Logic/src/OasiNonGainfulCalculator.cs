/*
 * Computes the yearly OASI contribution result for a non-gainful person, and also for a second
 * person when the partnership is a marriage, registered partnership or concubinage. It also offers
 * validation and period-count helpers for the same input. Calculate validates the input and
 * derives partnership, birth dates, genders, ages and retirement dates. It feeds these into
 * DetailCalculation, AssetCalculation and PensionCalculation, then copies their figures into an
 * OasiNonGainfulResult. Asset and pension totals are computed twice per person, once normally and
 * once for the widowed case, and the widowed set is reported only when a partner died in the
 * analysed year. The count helpers rebuild the per-person periods of analysis the same way to tell
 * how many asset or pension periods the input yields.
 */
namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Calculation;
using Providence.Calculation.Data;

/// <summary>
/// Holds no state of its own; each call works from the passed input and the shared data provider.
/// </summary>
public static class OasiNonGainfulCalculator
{
    #region Fields
    /// <summary>
    /// Upper age bound for date-of-birth validation: a birth year earlier than the analysed year
    /// minus this value is rejected.
    /// </summary>
    private const int MAXIMUM_AGE = 100;
    /// <summary>
    /// Latest calculation year offered to callers through GetMaxCalculationYear.
    /// </summary>
    private const int CALCULATION_YEAR_MAX = 2100;
    #endregion

    #region public static methods

    /// <summary>
    /// Runs the full calculation and assembles the result; throws InvalidOperationException when
    /// IsValidDataStructure rejects the input, so callers wanting the reason text should call
    /// IsValidDataStructure themselves first.
    /// </summary>
    public static OasiNonGainfulResult Calculate(OasiNonGainful oasiNonGainful)
    {
        // Validation requires the leading birth date and gender, the second person's too when a
        // partner is required, and a year of 2004 or later.
        if (!IsValidDataStructure(oasiNonGainful, out string message))
        {
            // throw exception if data structure is not valid
            throw new InvalidOperationException();
        }

        // Partnership is derived from both the Family and Partnership fields; only Marriage,
        // Registered and Concubinage bring in a second person.
        PartnershipType partnership = DetailCalculation.GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership);
        bool requiredSecondPerson = IsSecondPersonRequired(partnership);

        DateTime? dateOfBirthLeading = DetailCalculation.GetDateOfBirth(oasiNonGainful, true);
        // Second-person birth date, age, gender and retirement date are looked up regardless of
        // partnership and go into the result as they come back.
        DateTime? dateOfBirthSecond = DetailCalculation.GetDateOfBirth(oasiNonGainful, false);

        // Age
        int? ageLeading = DetailCalculation.CalculateAge(dateOfBirthLeading, oasiNonGainful.Year);
        int? ageSecond = DetailCalculation.CalculateAge(dateOfBirthSecond, oasiNonGainful.Year);

        GenderType? genderLeading = DetailCalculation.GetGender(oasiNonGainful, true);
        GenderType? genderSecond = DetailCalculation.GetGender(oasiNonGainful, false);

        // Retirement date depends on gender and birth date; it feeds the allowance, the asset and
        // pension periods and the per-person calculation below.
        DateTime? retiredDateLeading = DetailCalculation.CalculateRetiredDate(genderLeading, dateOfBirthLeading);
        DateTime? retiredDateSecond = DetailCalculation.CalculateRetiredDate(genderSecond, dateOfBirthSecond);

        // Allowance
        (bool isAllowanceRetirementAvailableLeading, bool isAllowanceRetirementDesiredLeading, decimal allowanceRetiredLeading) = DetailCalculation.CalculateAllowance(
            oasiNonGainful.Year,
            oasiNonGainful.ArrivalChLeading,
            oasiNonGainful.DepartureChLeading,
            oasiNonGainful.DeceaseDateLeading,
            retiredDateLeading,
            oasiNonGainful.HasDomicileOutsideChLeading,
            oasiNonGainful.IsAllowanceRetirementDesiredLeading);

        // Defaults kept when there is no second person, so the result reports false and zero for
        // that person.
        bool isAllowanceRetirementAvailableSecond = false;
        bool isAllowanceRetirementDesiredSecond = false;
        decimal allowanceRetiredSecond = default;
        if (requiredSecondPerson)
        {
            (isAllowanceRetirementAvailableSecond, isAllowanceRetirementDesiredSecond, allowanceRetiredSecond) = DetailCalculation.CalculateAllowance(
                oasiNonGainful.Year,
                oasiNonGainful.ArrivalChSecond,
                oasiNonGainful.DepartureChSecond,
                oasiNonGainful.DeceaseDateSecond,
                retiredDateSecond,
                oasiNonGainful.HasDomicileOutsideChSecond,
                oasiNonGainful.IsAllowanceRetirementDesiredSecond);
        }

        // Allowance OASI contribution employments
        decimal oasiContributionEmploymentLeading = DetailCalculation.CalculateOasiContributionEmployment(oasiNonGainful.Year, oasiNonGainful.GrossIncomeLeading, allowanceRetiredLeading);

        // The contribution from employment takes the allowance computed above, so the allowance
        // step has to run first.
        decimal oasiContributionEmploymentSecond = default;
        if (requiredSecondPerson)
        {
            oasiContributionEmploymentSecond = DetailCalculation.CalculateOasiContributionEmployment(oasiNonGainful.Year, oasiNonGainful.GrossIncomeSecond, allowanceRetiredSecond);
        }

        // Assets and Pensions
        var assetResults = AssetCalculation.CalculateAssetResults(oasiNonGainful, requiredSecondPerson);
        // Asset and pension result lists cover both persons when required; the relevant-amount
        // calls below reduce them to per-person totals.
        var pensionResults = PensionCalculation.CalculatePensionResults(oasiNonGainful, retiredDateLeading, retiredDateSecond, requiredSecondPerson);

        // Each person's relevant assets come from the shared asset results, using that person's
        // own arrival, departure, decease and retirement dates plus the partner's decease date.
        var relevantAssetsLeading = AssetCalculation.CalculateRelevantAsset(
            assetResults,
            requiredSecondPerson,
            oasiNonGainful.Year,
            oasiNonGainful.ArrivalChLeading,
            oasiNonGainful.DepartureChLeading,
            oasiNonGainful.DeceaseDateLeading,
            retiredDateLeading,
            oasiNonGainful.DeceaseDateSecond,
            oasiNonGainful.HasDomicileOutsideChLeading);

        // The same call with the trailing flag set to true gives the widowed variant, which is
        // reported only when IsWidowed holds.
        var relevantAssetsWidowedLeading = AssetCalculation.CalculateRelevantAsset(
            assetResults,
            requiredSecondPerson,
            oasiNonGainful.Year,
            oasiNonGainful.ArrivalChLeading,
            oasiNonGainful.DepartureChLeading,
            oasiNonGainful.DeceaseDateLeading,
            retiredDateLeading,
            oasiNonGainful.DeceaseDateSecond,
            oasiNonGainful.HasDomicileOutsideChLeading,
            true);

        // Zero when there is no second person; inside the branch true is passed literally, since
        // the branch only runs when requiredSecondPerson is true.
        var relevantAssetsSecond = 0m;
        var relevantAssetsWidowedSecond = 0m;
        if (requiredSecondPerson)
        {
            // For the second person the decease-date arguments swap roles: own decease date first,
            // the leading person's decease date as the partner's.
            relevantAssetsSecond = AssetCalculation.CalculateRelevantAsset(
                assetResults,
                true,
                oasiNonGainful.Year,
                oasiNonGainful.ArrivalChSecond,
                oasiNonGainful.DepartureChSecond,
                oasiNonGainful.DeceaseDateSecond,
                retiredDateSecond,
                oasiNonGainful.DeceaseDateLeading,
                oasiNonGainful.HasDomicileOutsideChSecond);
            relevantAssetsWidowedSecond = AssetCalculation.CalculateRelevantAsset(
                assetResults,
                true,
                oasiNonGainful.Year,
                oasiNonGainful.ArrivalChSecond,
                oasiNonGainful.DepartureChSecond,
                oasiNonGainful.DeceaseDateSecond,
                retiredDateSecond,
                oasiNonGainful.DeceaseDateLeading,
                oasiNonGainful.HasDomicileOutsideChSecond,
                true);
        }

        // Pensions follow the same pattern as assets: normal and widowed totals for the leading
        // person, then for the second person only when required.
        var relevantPensionsLeading = PensionCalculation.CalculateRelevantPension(
            pensionResults,
            requiredSecondPerson,
            oasiNonGainful.Year,
            oasiNonGainful.ArrivalChLeading,
            oasiNonGainful.DepartureChLeading,
            oasiNonGainful.DeceaseDateLeading,
            retiredDateLeading,
            oasiNonGainful.DeceaseDateSecond,
            oasiNonGainful.HasDomicileOutsideChLeading);

        var relevantPensionsWidowedLeading = PensionCalculation.CalculateRelevantPension(
            pensionResults,
            requiredSecondPerson,
            oasiNonGainful.Year,
            oasiNonGainful.ArrivalChLeading,
            oasiNonGainful.DepartureChLeading,
            oasiNonGainful.DeceaseDateLeading,
            retiredDateLeading,
            oasiNonGainful.DeceaseDateSecond,
            oasiNonGainful.HasDomicileOutsideChLeading,
            true);

        decimal relevantPensionsSecond = 0;
        decimal relevantPensionsWidowedSecond = 0;
        if (requiredSecondPerson)
        {
            relevantPensionsSecond = PensionCalculation.CalculateRelevantPension(
                pensionResults,
                true,
                oasiNonGainful.Year,
                oasiNonGainful.ArrivalChSecond,
                oasiNonGainful.DepartureChSecond,
                oasiNonGainful.DeceaseDateSecond,
                retiredDateSecond,
                oasiNonGainful.DeceaseDateLeading,
                oasiNonGainful.HasDomicileOutsideChSecond);

            relevantPensionsWidowedSecond = PensionCalculation.CalculateRelevantPension(
                pensionResults,
                true,
                oasiNonGainful.Year,
                oasiNonGainful.ArrivalChSecond,
                oasiNonGainful.DepartureChSecond,
                oasiNonGainful.DeceaseDateSecond,
                retiredDateSecond,
                oasiNonGainful.DeceaseDateLeading,
                oasiNonGainful.HasDomicileOutsideChSecond,
                true);
        }

        // Calculate OasiNonGainful
        var calculationResult = DetailCalculation.CalculateOasiNonGainful(oasiNonGainful, relevantAssetsLeading, relevantAssetsWidowedLeading, 
            relevantPensionsLeading, relevantPensionsWidowedLeading, relevantAssetsSecond,
            relevantAssetsWidowedSecond, relevantPensionsSecond, relevantPensionsWidowedSecond, oasiContributionEmploymentLeading,
            oasiContributionEmploymentSecond, retiredDateLeading, retiredDateSecond, oasiNonGainful.HasDomicileOutsideChLeading,
            oasiNonGainful.HasDomicileOutsideChSecond, requiredSecondPerson);

        // Normal relevant amounts; the leading person's result is read directly, while a missing
        // second-person result turns each of its figures into 0.
        OasiNonGainfulRelevantAmountResult relevantAmount = new()
        {
            MandatoryContributionLeading = calculationResult.PersonLeadingResult.MandatoryContribution,
            MandatoryContributionSecond = calculationResult.PersonSecondResult?.MandatoryContribution ?? 0,
            RelevantAmountLeading = calculationResult.PersonLeadingResult.RelevantAmount,
            RelevantAmountSecond = calculationResult.PersonSecondResult?.RelevantAmount ?? 0,
            RelevantAssetsLeading = relevantAssetsLeading,
            RelevantAssetsSecond = relevantAssetsSecond,
            RelevantPensionsLeading = relevantPensionsLeading,
            RelevantPensionsSecond = relevantPensionsSecond,
        };

        // Stays null unless a partner died in the analysed year, so readers of the result must
        // check IsWidowed or null before using it.
        OasiNonGainfulRelevantAmountResult? relevantAmountWidowed = null;
        if (IsWidowed(oasiNonGainful))
        {
            // Every figure falls back to 0 when the corresponding person result is absent.
            relevantAmountWidowed = new()
            {
                MandatoryContributionLeading = calculationResult.PersonLeadingResult?.MandatoryContributionWidowed ?? 0,
                MandatoryContributionSecond = calculationResult.PersonSecondResult?.MandatoryContributionWidowed ?? 0,
                RelevantAmountLeading = calculationResult.PersonLeadingResult?.RelevantAmountWidowed ?? 0,
                RelevantAmountSecond = calculationResult.PersonSecondResult?.RelevantAmountWidowed ?? 0,
                RelevantAssetsLeading = relevantAssetsWidowedLeading,
                RelevantAssetsSecond = relevantAssetsWidowedSecond,
                RelevantPensionsLeading = relevantPensionsWidowedLeading,
                RelevantPensionsSecond = relevantPensionsWidowedSecond,
            };
        }

        OasiNonGainfulPersonResult personResult = new()
        {
            Partnership = partnership,
            GenderLeading = genderLeading,
            GenderSecond = genderSecond,
            DateOfBirthLeading = dateOfBirthLeading,
            DateOfBirthSecond = dateOfBirthSecond,
        };

        // Intermediate values from the steps above, exposed so the result shows how the
        // contributions were derived.
        OasiNonGainfulCalculationResult calculationParameterResult = new()
        {
            AgeLeading = ageLeading,
            AgeSecond = ageSecond,
            RetiredDateLeading = retiredDateLeading,
            RetiredDateSecond = retiredDateSecond,
            AllowanceRetiredLeading = allowanceRetiredLeading,
            AllowanceRetiredSecond = allowanceRetiredSecond,
            OasiContributionEmploymentLeading = oasiContributionEmploymentLeading,
            OasiContributionEmploymentSecond = oasiContributionEmploymentSecond,
            IsAllowanceRetirementAvailableLeading = isAllowanceRetirementAvailableLeading,
            IsAllowanceRetirementDesiredLeading = isAllowanceRetirementDesiredLeading,
            IsAllowanceRetirementAvailableSecond = isAllowanceRetirementAvailableSecond,
            IsAllowanceRetirementDesiredSecond = isAllowanceRetirementDesiredSecond,
        };

        // Final totals per person; the family compensation fund figures are mapped into the
        // module's own type, and the second one is null when there is no second-person result.
        OasiNonGainfulResult result = new()
        {
            PersonResult = personResult,
            CalculationParameterResult = calculationParameterResult,

            RelevantAmountResult = relevantAmount,
            RelevantAmountWidowedResult = relevantAmountWidowed,
            IsWidowed = IsWidowed(oasiNonGainful),

            MandatoryContributionTotalLeading = calculationResult.PersonLeadingResult.MandatoryContributionTotal,
            MandatoryContributionTotalSecond = calculationResult.PersonSecondResult?.MandatoryContributionTotal ?? 0,
            EligibleContributionLeading = calculationResult.PersonLeadingResult.EligibleContribution,
            EligibleContributionSecond = calculationResult.PersonSecondResult?.EligibleContribution ?? 0,
            NetContributionLeading = calculationResult.PersonLeadingResult.NetContribution,
            NetContributionSecond = calculationResult.PersonSecondResult?.NetContribution ?? 0,
            FamilyCompensationFundContributionResultLeading = GetFamilyCompensationFundContributionFromResult(calculationResult.PersonLeadingResult.FamilyCompensationFundContributionResult),
            FamilyCompensationFundContributionResultSecond = GetFamilyCompensationFundContributionFromResult(calculationResult.PersonSecondResult?.FamilyCompensationFundContributionResult),
            AdministrationCostsRateLeading = calculationResult.PersonLeadingResult.AdministrationCostsRate,
            AdministrationCostsRateSecond = calculationResult.PersonSecondResult?.AdministrationCostsRate ?? 0,
            AdministrationCostsLeading = calculationResult.PersonLeadingResult.AdministrationCosts,
            AdministrationCostsSecond = calculationResult.PersonSecondResult?.AdministrationCosts ?? 0,
            TotalContributionLeading = calculationResult.PersonLeadingResult.TotalContribution,
            TotalContributionSecond = calculationResult.PersonSecondResult?.TotalContribution ?? 0,

            AssetResults = assetResults,
            PensionResults = pensionResults,
        };

        return result;
    }

    /// <summary>
    /// Copies the five fund figures from the tax-calculation wrapper type into the module's result
    /// type of the same name; the fully qualified names tell the two types apart.
    /// </summary>
    private static SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result.FamilyCompensationFundContributionResult? GetFamilyCompensationFundContributionFromResult(SelneRel.TaxCalculation.Wrapper.ExchangeObjects.FamilyCompensationFundContributionResult? result)
    {
        // A null input, such as a missing second-person result, gives null rather than an empty
        // object.
        if (result is null)
        {
            return null;
        }

        return new SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result.FamilyCompensationFundContributionResult
        {
            ContributionNonGainfulAmount = result.ContributionNonGainfulAmount,
            ContributionNonGainfulRate = result.ContributionNonGainfulRate,
            MinimumContribution = result.MinimumContribution,
            NetContribution = result.NetContribution,
            RealOasiContributionAmount = result.RealOasiContributionAmount
        };
    }

    /// <summary>
    /// Counts the asset periods the input yields without running the full calculation; throws
    /// ArgumentException when the leading birth date, or a required second person's birth date, is
    /// missing.
    /// </summary>
    public static int CalculateAssetCount(OasiNonGainful oasiNonGainful)
    {
        var partnership = DetailCalculation.GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership);
        bool requiredSecondPerson = IsSecondPersonRequired(partnership);

        DateTime dateOfBirthLeading = DetailCalculation.GetDateOfBirth(oasiNonGainful, true) ?? throw new ArgumentException(nameof(oasiNonGainful.DateOfBirthLeading));

        if (requiredSecondPerson)
        {
            // The value is discarded; the call only enforces that the second birth date exists
            // before any period is built.
            _ = DetailCalculation.GetDateOfBirth(oasiNonGainful, false) ?? throw new ArgumentException(nameof(oasiNonGainful.DateOfBirthSecond));
        }

        // Gender is not checked here, only the birth date above, so a null gender is passed on to
        // CalculateRetiredDate as is.
        DateTime? retiredDateLeading = DetailCalculation.CalculateRetiredDate(DetailCalculation.GetGender(oasiNonGainful, true), dateOfBirthLeading);

        // period of analysis leading
        Period periodOfAnalysisLeading = DueDateCalculation.CalculatePeriodOfAnalysis(oasiNonGainful.Year, oasiNonGainful.ArrivalChLeading, oasiNonGainful.DepartureChLeading, oasiNonGainful.DeceaseDateLeading, oasiNonGainful.DeceaseDateSecond, retiredDateLeading);

        // period of analysis second
        Period? periodOfAnalysisSecond = null;
        // Asset periods of analysis take the partner's decease date as well as the person's own,
        // unlike the pension periods.
        if (requiredSecondPerson)
        {
            GenderType? genderSecond = DetailCalculation.GetGender(oasiNonGainful, false);
            DateTime? dateOfBirthSecond = DetailCalculation.GetDateOfBirth(oasiNonGainful, false);
            DateTime? retiredDateSecond = DetailCalculation.CalculateRetiredDate(genderSecond, dateOfBirthSecond);

            periodOfAnalysisSecond = DueDateCalculation.CalculatePeriodOfAnalysis(oasiNonGainful.Year, oasiNonGainful.ArrivalChSecond, oasiNonGainful.DepartureChSecond, oasiNonGainful.DeceaseDateSecond, oasiNonGainful.DeceaseDateLeading, retiredDateSecond);
        }

        // Combines both persons' periods; with no second person the second period of analysis is
        // passed as null.
        var periods = AssetCalculation.CalculateAssetPeriods(periodOfAnalysisLeading, periodOfAnalysisSecond);
        return periods.Count();
    }

    /// <summary>
    /// Counts the sequence from CalculatePensionPeriods; unlike CalculateAssetCount, no birth-date
    /// presence check runs before the periods are built.
    /// </summary>
    public static int CalculatePensionCount(OasiNonGainful oasiNonGainful)
    {
        var periods = CalculatePensionPeriods(oasiNonGainful);
        return periods.Count();
    }

    /// <summary>
    /// Builds the pension periods from each person's period of analysis; the pension variant takes
    /// no partner decease date, unlike the asset periods in CalculateAssetCount.
    /// </summary>
    public static IEnumerable<Period> CalculatePensionPeriods(OasiNonGainful oasiNonGainful)
    {
        bool requiredSecondPerson = IsSecondPersonRequired(DetailCalculation.GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership));

        GenderType? genderLeading = DetailCalculation.GetGender(oasiNonGainful, true);
        DateTime? dateOfBirthLeading = DetailCalculation.GetDateOfBirth(oasiNonGainful, true);
        DateTime? retiredDateLeading = DetailCalculation.CalculateRetiredDate(genderLeading, dateOfBirthLeading);

        // period of analysis leading
        Period periodOfAnalysisLeading = DueDateCalculation.CalculatePeriodOfAnalysisForPensions(oasiNonGainful.Year, oasiNonGainful.ArrivalChLeading, oasiNonGainful.DepartureChLeading, oasiNonGainful.DeceaseDateLeading, retiredDateLeading);

        // period of analysis second
        Period? periodOfAnalysisSecond = null;
        if (requiredSecondPerson)
        {
            GenderType? genderSecond = DetailCalculation.GetGender(oasiNonGainful, false);
            DateTime? dateOfBirthSecond = DetailCalculation.GetDateOfBirth(oasiNonGainful, false);
            DateTime? retiredDateSecond = DetailCalculation.CalculateRetiredDate(genderSecond, dateOfBirthSecond);

            periodOfAnalysisSecond = DueDateCalculation.CalculatePeriodOfAnalysisForPensions(oasiNonGainful.Year, oasiNonGainful.ArrivalChSecond, oasiNonGainful.DepartureChSecond, oasiNonGainful.DeceaseDateSecond, retiredDateSecond);
        }

        // Returns the sequence from PensionCalculation as it is; CalculatePensionCount counts it.
        var periods = PensionCalculation.CalculatePensionPeriods(periodOfAnalysisLeading, periodOfAnalysisSecond);

        return periods;
    }

    /// <summary>
    /// True for Marriage, Registered and Concubinage; every other partnership value means a single
    /// person is calculated.
    /// </summary>
    public static bool IsSecondPersonRequired(PartnershipType partnership)
    {
        if (partnership == PartnershipType.Marriage
            || partnership == PartnershipType.Registered
            || partnership == PartnershipType.Concubinage)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when a second person is required and either person died in the analysed year as
    /// judged by HasDiedInYearOfAnalyse; a single person is never treated as widowed.
    /// </summary>
    public static bool IsWidowed(OasiNonGainful oasiNonGainful)
    {
        if (IsSecondPersonRequired(DetailCalculation.GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership)))
        {
            if (DetailCalculation.HasDiedInYearOfAnalyse(oasiNonGainful.Year, oasiNonGainful.DeceaseDateLeading)
                || DetailCalculation.HasDiedInYearOfAnalyse(oasiNonGainful.Year, oasiNonGainful.DeceaseDateSecond))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks in order and returns at the first failure with a resource message: leading birth date
    /// and gender, then the second person's when required, then the year; on success the message is
    /// empty, and e.g. Year 2003 with complete data fails only on the year.
    /// </summary>
    public static bool IsValidDataStructure(OasiNonGainful oasiNonGainful, out string message)
    {
        bool requiredSecondPerson = IsSecondPersonRequired(DetailCalculation.GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership));

        if (!DetailCalculation.GetDateOfBirth(oasiNonGainful, true).HasValue
            || !DetailCalculation.GetGender(oasiNonGainful, true).HasValue)
        {
            message = Properties.Resources.ErrorPleaseEnterGenderDateOfBirth;
            return false;
        }

        if (requiredSecondPerson)
        {
            if (!DetailCalculation.GetDateOfBirth(oasiNonGainful, false).HasValue
                || !DetailCalculation.GetGender(oasiNonGainful, false).HasValue)
            {
                message = Properties.Resources.ErrorPleaseEnterGenderDateOfBirth;
                return false;
            }
        }

        if (oasiNonGainful.Year < 2004)
        {
            message = Properties.Resources.ErrorCalculationYearInvalid;
            return false;
        }

        message = string.Empty;
        return true;
    }

    /// <summary>
    /// Validates one birth date against the analysed year, comparing calendar years only; the
    /// message for a too young or too old date carries the violated bound year.
    /// </summary>
    public static bool IsValidDateOfBirth(OasiNonGainful oasiNonGainful, DateTime? dateOfBirth, out string message)
    {
        message = string.Empty;

        // Validate DOB is not empty
        if (!dateOfBirth.HasValue)
        {
            message = Properties.Resources.ErrorDateOfBirthMandatory;
            return false;
        }

        // Latest allowed birth year: if the provider returned 20 for year 2024, the bound is 2004,
        // so a person born in 2005 is rejected while one born in 2004 passes.
        var oldestAgeWhichIsPossible = oasiNonGainful.Year - ProvidenceDataProvider.Instance.GetOasiAdmissionAge(oasiNonGainful.Year);

        if (oldestAgeWhichIsPossible < dateOfBirth.Value.Year)
        {
            // The bound year is formatted into the resource message using the current culture.
            message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorDateOfBirthIsToYoung, oldestAgeWhichIsPossible);
            return false;
        }

        // 100 years ago
        var youngestAgeWhichIsPossible = oasiNonGainful.Year - MAXIMUM_AGE;

        // if borned before 100 years ago, throw error
        if (youngestAgeWhichIsPossible > dateOfBirth.Value.Year)
        {
            // Reached for a birth year below Year minus 100: for 2024 the bound is 1924, so 1923
            // fails and 1924 passes.
            message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorDateOfBirthIsToOld, youngestAgeWhichIsPossible);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Lowest selectable year is the provider's first contribution year; IsValidDataStructure
    /// separately rejects years before 2004.
    /// </summary>
    public static int GetMinCalculationYear()
    {
        return ProvidenceDataProvider.Instance.GetFirstYearContributions();
    }

    public static int GetMaxCalculationYear()
    {
        return CALCULATION_YEAR_MAX;
    }

    /// <summary>
    /// Looks up the provider's maximal administration-cost rate for the given year.
    /// </summary>
    public static decimal GetMaxAdministrationCostRate(int yearOfAnalysis)
    {
        return ProvidenceDataProvider.Instance.GetMaximalAdministrationCostsRate(yearOfAnalysis);
    }
    #endregion
}
