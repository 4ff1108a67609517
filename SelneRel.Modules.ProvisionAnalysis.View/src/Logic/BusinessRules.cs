using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using Providence.Calculation.Logic;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    /// This class contains only static functions.
    /// The reason for this is that defaults have to be updated in single
    /// User Interface elements,
    /// depending on other User Interface elements
    /// and when opening a new provision analysis file.
    /// Therefore the method to to so is set as static in this shared repository and called from different locations.
    /// </summary>
    internal static class BusinessRules
    {
        #region Public methods

        /// <summary>
        /// Validate all provision variant properties affected by retirement dates.
        /// </summary>
        /// <param name="variant">Provision analysis variant.</param>
        public static void ValidateValuesAffectedByRetirementDates(ProvisionVariant variant)
        {
            // The leading person is always validated. The second person is validated only when the
            // partnership requires one, so the second person's data is not read for single-person
            // analyses.
            ValidateValuesAffectedByRetirementDates(variant, variant.ProvisionLeading, variant.Family.PersonLeading, variant.DateOfAnalysis);
            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValidateValuesAffectedByRetirementDates(variant, variant.ProvisionSecond, variant.Family.PersonSecond, variant.DateOfAnalysis);
        }

        /// <summary>
        /// Validate all individual account values affected by the regular retirement year (19th payment of contributions).
        /// </summary>
        /// <param name="variant">Provision analysis variant.</param>
        public static void ValidateIndividualAccountValuesAffectedByRegularRetirementDate(ProvisionVariant variant)
        {
            ValidateIndividualAccountValuesAffectedByRegularRetirementDateForPerson(variant.ProvisionLeading, variant.Family.PersonLeading, variant.DateOfAnalysis.Year);

            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValidateIndividualAccountValuesAffectedByRegularRetirementDateForPerson(variant.ProvisionSecond, variant.Family.PersonSecond, variant.DateOfAnalysis.Year);
        }

        /// <summary>
        /// Validates all values affected by the date of analysis.
        /// </summary>
        /// <param name="variant">Providence analysis variant.</param>
        public static void ValidateValuesAffecteByDateOfAnalysis(ProvisionVariant variant)
        {
            // The date of analysis is corrected first, because every later step clamps dates and
            // ages against it.
            ValidateDateOfAnalysis(variant);
            ValidateAssetsRealEstateDates(variant);
            ValidateAssetsSecurityDates(variant);
            ValiddateLobBridgingPensionsDates(variant);
            // Retirement dates come last, since they also revalidate employments against the date
            // of analysis that has just been corrected.
            ValidateValuesAffectedByRetirementDates(variant);
        }

        /// <summary>
        /// Validates the date of analysis (within acceptable range).
        /// </summary>
        /// <param name="variant">Provision variant.</param>
        public static void ValidateDateOfAnalysis(ProvisionVariant variant)
        {
            variant.DateOfAnalysis = ProvisionAnalysisCalculator.GetValidDateOfAnalysis(variant.DateOfAnalysis);
        }

        /// <summary>
        /// Validates all provision variant properties affected by employments.
        /// </summary>
        /// <param name="variant">Provision analysis variant.</param>
        public static void ValidateStructureAffectedByEmployments(ProvisionVariant variant)
        {
            // The employment values are corrected before orphans are removed. The LOB plan loop
            // inside it matches plans to employments by Id.
            ValidateEmployments(variant, variant.ProvisionLeading);
            ValidateStructureAffectedByEmployment(variant.ProvisionLeading);

            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
            {
                ValidateEmployments(variant, variant.ProvisionSecond);
                ValidateStructureAffectedByEmployment(variant.ProvisionSecond);
            }
        }

        /// <summary>
        /// Validates the real estate dates.
        /// </summary>
        /// <param name="variant">Provision variant.</param>
        public static void ValidateAssetsRealEstateDates(ProvisionVariant variant)
        {
            ValidateAssetRealEstateDates(variant.ProvisionLeading.AssetsDetail, variant.DateOfAnalysis);
            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValidateAssetRealEstateDates(variant.ProvisionSecond.AssetsDetail, variant.DateOfAnalysis);
        }

        /// <summary>
        /// Validates the security dates.
        /// </summary>
        /// <param name="variant">Provision variant.</param>
        public static void ValidateAssetsSecurityDates(ProvisionVariant variant)
        {
            ValidateAssetSecurityDates(variant.ProvisionLeading.AssetsDetail, variant.DateOfAnalysis);
            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValidateAssetSecurityDates(variant.ProvisionSecond.AssetsDetail, variant.DateOfAnalysis);
        }

        /// <summary>
        /// Validates the settings gap until dates.
        /// </summary>
        /// <param name="variant">Provision variant.</param>
        public static void ValidateSettingsGapUntilDates(ProvisionVariant variant)
        {
            ValidateSettingsGapUntilDates(variant.GeneralSettings);
            ValidateSettingsGapUntilDates(variant.ProvisionLeading.PersonalSettings);

            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValidateSettingsGapUntilDates(variant.ProvisionSecond.PersonalSettings);
        }

        /// <summary>
        /// Validates the bridging pension dates.
        /// </summary>
        /// <param name="variant">Provision variant.</param>
        public static void ValiddateLobBridgingPensionsDates(ProvisionVariant variant)
        {
            ValiddateLobBridgingPensionDates(variant.ProvisionLeading.LobDetails, variant.DateOfAnalysis);
            if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                ValiddateLobBridgingPensionDates(variant.ProvisionSecond.LobDetails, variant.DateOfAnalysis);
        }

        /// <summary>
        /// Validates the expiration years of third pillar benefits policy.
        /// </summary>
        /// <param name="thirdPillarPolicy">The third pillar policy.</param>
        /// <param name="person">The person.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        public static void ValidateExpirationYearThirdPillarBenefitsPolicy(ThirdPillarPolicy thirdPillarPolicy, Person person, DateTime dateOfAnalysis)
        {
            ValidateExpirationYearThirdPillarBenefitsPolicy(person, thirdPillarPolicy, dateOfAnalysis);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Validates all provision variant properties affected by employments.
        /// </summary>
        /// <param name="variant">Provision analysis variant.</param>
        private static void ValidateEmployments(ProvisionVariant variant, BusinessObjects.Provision.Provision provision)
        {
            // Null employment details or a null list mean that there is nothing to validate. Plans
            // are left untouched here and are handled by the structure validation.
            if (provision.EarnedIncomeDetails?.Employments != null)
            {
                foreach (Employment employment in provision.EarnedIncomeDetails.Employments)
                {
                    // Validate the retirement age for every employment
                    employment.FinalRetirementAge = employment.FinalRetirementAge.HasValue ? (int?)ProvisionAnalysisCalculator.GetValidLobRetirementAge(variant.DateOfAnalysis, employment.FinalRetirementAge.Value) : null;

                    // Validate employment rate.
                    employment.EmploymentRate = employment.EmploymentRate.HasValue ? (decimal?)ProvisionAnalysisCalculator.GetValidEmploymentRate(employment.EmploymentRate.Value) : null;

                    // Get the person gender.
                    var personGender = provision.IsLeading ? variant.Family.PersonLeading.Gender : variant.Family.PersonSecond.Gender;

                    // Get the person birthday.
                    var personBirthday = provision.IsLeading ? variant.Family.PersonLeading.DateOfBirth : variant.Family.PersonSecond.DateOfBirth;

                    // Get employment retirement age
                    var employmentRetirementAge = ProvisionAnalysisCalculator.GetFinalEmploymentRetirementAge(employment, provision.PersonalSettings, personGender.Value, personBirthday.Value, variant.DateOfAnalysis.Year);

                    // Validate partial retirement
                    PartialRetirement partialRetirement = employment.PartialRetirements?.SingleOrDefault();
                    // The call above uses SingleOrDefault, which throws when more than one partial
                    // retirement exists. At most one per employment is expected.
                    if (partialRetirement != null)
                    {
                        // If a partial retirement is defined and the employment retirement age is identical with the regular retirement,
                        // then remove the empty partial retirement.
                        if (employmentRetirementAge == ProvisionAnalysisCalculator.GetLobRetirementMinAge(variant.DateOfAnalysis))
                        {
                            // Removing the only partial retirement and nulling the local variable
                            // makes every LOB plan of this employment below take the branch for no
                            // partial retirement, so first desired values are cleared there.
                            employment.PartialRetirements.Remove(partialRetirement);
                            partialRetirement = null;
                        }
                        else if (partialRetirement.EmploymentFrom >= employmentRetirementAge)
                            partialRetirement.EmploymentFrom = employmentRetirementAge - 1;

                        if (partialRetirement != null)
                        {
                            // The partial start is clamped to the range from the minimum LOB
                            // retirement age up to one year below the employment retirement age.
                            // With a minimum of 58, a retirement age of 65 and a stored start of
                            // 55, the result is Max(58, Min(64, 55)) = 58. If the retirement age
                            // is at or below the minimum plus one, the minimum wins.
                            int partialRetirementValue = Math.Min(employmentRetirementAge - 1, partialRetirement.EmploymentFrom);
                            int unpartialRetirementValue = ProvisionAnalysisCalculator.GetLobRetirementMinAge(variant.DateOfAnalysis);
                            partialRetirement.EmploymentFrom = Math.Max(unpartialRetirementValue, partialRetirementValue);
                            // The rate is recalculated after the start age is settled, because it
                            // takes the employment rate together with the corrected partial
                            // retirement.
                            partialRetirement.EmploymentRate = ProvisionAnalysisCalculator.GetValidPartialEmploymentRate(employment.EmploymentRate, partialRetirement);
                        }
                    }

                    // The partial retirement from the block above is reused for every plan of this
                    // employment, so it has to be fully validated before this loop starts.
                    if (provision.LobDetails?.LobPlans != null)
                    {
                        // Validate the LOB plan retirement ages for this employment.
                        foreach (var currentPlan in provision.LobDetails.LobPlans.Where(lp => lp.Employment.Id == employment.Id))
                        {
                            // Set retirement values to null if plan is full.
                            if (currentPlan.LobRegistrationType == LobRegistrationType.PlanDefinition)
                            {
                                // Full registration plans keep no retirement benefit values. The
                                // checks further down only create values for optional plans, so a
                                // full plan's values stay null after this reset.
                                currentPlan.RetirementBenefitsAtRegularRetirement = null;
                                currentPlan.RetirementBenefitsAtFirstDesiredRetirementAge = null;
                                currentPlan.RetirementBenefitsAtFinalDesiredRetirementAge = null;
                            }

                            // Create retirement values if plan is optional.
                            if (currentPlan.RetirementBenefitsAtRegularRetirement == null && currentPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
                                currentPlan.RetirementBenefitsAtRegularRetirement = BusinessObjectFactory.CreateLobPlanRetirementBenefits(LobPlanRetirementBenefitsType.RegularRetirement);

                            // Get the retirement age
                            // This is needed to do the validation and check if final and first desired retirement age are identical with regular one,
                            // because if this is true for plan without rate reduction, the final entry must be set to null.
                            int retirementAgeRegular = RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(personGender.GetValueOrDefault(), personBirthday?.Year ?? DateTime.Today.Year, variant.DateOfAnalysis.Year);

                            // The final desired age and its conversion rates are only meaningful
                            // when the employment ends at a different age than the regular
                            // retirement, or when a partial retirement exists.
                            if (partialRetirement == null && employmentRetirementAge == retirementAgeRegular)
                            {
                                // If final regular retirement age is identical with on of regular retirement age then...
                                currentPlan.PensionConversionRateMandatoryAtFinalDesiredRetirementAge = null;
                                // Only the final desired benefit values raise a warning. The rates
                                // and the age are cleared silently, because they are not benefit
                                // values.
                                currentPlan.PensionConversionRateSupplementaryAtFinalDesiredRetirementAge = null;
                                currentPlan.RetirementFinalDesiredAge = null;

                                // The user is warned only when benefit values actually existed, so
                                // repeated validation runs on data that is already clean raise no
                                // message.
                                if (currentPlan.RetirementBenefitsAtFinalDesiredRetirementAge != null)
                                {
                                    // Remove values if defined.
                                    currentPlan.RetirementBenefitsAtFinalDesiredRetirementAge = null;

                                    // The UI needs to be refreshed -> Warn the user here.
                                    NotificationService.Instance.ShowMessage(NotificationType.Temporary, AlertType.Warning, MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.NotificationRemoveFinalRetirement, LobPlanDescriptionGenerator.GenerateDescription(currentPlan), currentPlan.Employment.Description),
                                        TaxModuleManager.Instance.ActiveModule.Id, true);
                                }
                            }
                            else
                            {
                                // Create retirement values if final desired retirement age is defined and values are null. 
                                if (currentPlan.RetirementBenefitsAtFinalDesiredRetirementAge == null && currentPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
                                    currentPlan.RetirementBenefitsAtFinalDesiredRetirementAge = BusinessObjectFactory.CreateLobPlanRetirementBenefits(LobPlanRetirementBenefitsType.FinalDesiredRetirement);

                                // The final desired age is clamped into the span between the
                                // regular retirement age and the employment retirement age,
                                // whichever of the two is lower. With a regular age of 65, an
                                // employment age of 62 and an entry of 66, the result is
                                // Max(Min(66, 65), 62) = 65.
                                if (currentPlan.RetirementFinalDesiredAge.HasValue)
                                {
                                    // The valid values for the field Retirement age is between the Min (Retirement age PPLOB 23) and the Max (Retirement age PPLOB 21) age of the occupation at the date of analysis.
                                    currentPlan.RetirementFinalDesiredAge = Math.Min(currentPlan.RetirementFinalDesiredAge.Value, Math.Max(retirementAgeRegular, employmentRetirementAge));
                                    // Math.Max is applied after Math.Min, so the lower bound takes
                                    // precedence if the two bounds are ever out of order.
                                    currentPlan.RetirementFinalDesiredAge = Math.Max(currentPlan.RetirementFinalDesiredAge.Value, Math.Min(retirementAgeRegular, employmentRetirementAge));
                                }
                            }

                            // Validate empty retirement ages, where partial retirements is not defined.
                            if (partialRetirement == null)
                            {
                                // Without a partial retirement, the plan cannot have a first
                                // retirement step, so every first desired value is reset.
                                currentPlan.RetirementFirstDesiredAge = null;
                                currentPlan.DrawingRetirementBenefitsFirstDesiredRate = null;
                                currentPlan.PensionConversionRateMandatoryAtFirstDesiredRetirementAge = null;
                                currentPlan.PensionConversionRateSupplementaryAtFirstDesiredRetirementAge = null;

                                if (currentPlan.RetirementBenefitsAtFirstDesiredRetirementAge != null)
                                {
                                    // Remove retirement values if defined.
                                    currentPlan.RetirementBenefitsAtFirstDesiredRetirementAge = null;

                                    // The UI needs to be refreshed -> Warn the user here.
                                    NotificationService.Instance.ShowMessage(NotificationType.Temporary, AlertType.Warning, MultiLanguageHelper.GetFormattedMultiLanguageMessage(() => Resources.NotificationRemoveFirstRetirement, LobPlanDescriptionGenerator.GenerateDescription(currentPlan), currentPlan.Employment.Description),
                                        TaxModuleManager.Instance.ActiveModule.Id, true);
                                }
                            }
                            else
                            {
                                // The partial start age was already clamped above, so it lies
                                // between the minimum LOB age and the employment retirement age
                                // minus one.
                                int partialRetirementFrom = partialRetirement.EmploymentFrom;

                                // Create retirement values if first desired retirement age is defined and values are null. 
                                if (currentPlan.RetirementBenefitsAtFirstDesiredRetirementAge == null && currentPlan.LobRegistrationType == LobRegistrationType.InsuranceCertificate)
                                    currentPlan.RetirementBenefitsAtFirstDesiredRetirementAge = BusinessObjectFactory.CreateLobPlanRetirementBenefits(LobPlanRetirementBenefitsType.FirstDesiredRetirement);

                                // The first desired age is clamped between the regular retirement
                                // age and the partial retirement start, in the same way as the
                                // final desired age.
                                if (currentPlan.RetirementFirstDesiredAge.HasValue)
                                {
                                    // The valid values for the field Retirement age is between the Min (Retirement age PPLOB 23) and the Max (Retirement age PPLOB 21) age of the occupation at the date of analysis.
                                    currentPlan.RetirementFirstDesiredAge = Math.Min(currentPlan.RetirementFirstDesiredAge.Value, Math.Max(retirementAgeRegular, partialRetirementFrom));
                                    currentPlan.RetirementFirstDesiredAge = Math.Max(currentPlan.RetirementFirstDesiredAge.Value, Math.Min(retirementAgeRegular, partialRetirementFrom));
                                }

                                // Validate the final retirement age against the "retirement age".
                                int finalRetirementAge = ProvisionAnalysisCalculator.GetFinalLobRetirementAge(currentPlan, provision.PersonalSettings, personGender.Value, personBirthday.Value, variant.DateOfAnalysis.Year);
                                // The first step must come strictly before the final LOB
                                // retirement age. With a final age of 65 and a first desired age
                                // of 65, the first desired age becomes 64. This runs after the
                                // clamp above and can move the value below that range.
                                if (currentPlan.RetirementFirstDesiredAge >= finalRetirementAge)
                                    currentPlan.RetirementFirstDesiredAge = finalRetirementAge - 1;

                                // The drawing rate is held between 0 and the maximum that the
                                // employment allows. A null rate is left null.
                                if (currentPlan.DrawingRetirementBenefitsFirstDesiredRate.HasValue)
                                {
                                    // Validate the min and the max value.
                                    currentPlan.DrawingRetirementBenefitsFirstDesiredRate = Math.Max(0m, currentPlan.DrawingRetirementBenefitsFirstDesiredRate.Value);
                                    // The maximum depends on the employment and not on the plan,
                                    // so all plans of one employment share the same ceiling.
                                    currentPlan.DrawingRetirementBenefitsFirstDesiredRate = Math.Min(ProvisionAnalysisCalculator.GetMaxFirstLobRetirementDrawingRate(employment), currentPlan.DrawingRetirementBenefitsFirstDesiredRate.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates the general settings.
        /// </summary>
        /// <param name="generalSettings">General settings.</param>
        private static void ValidateSettingsGapUntilDates(ProvisionGeneralSettings generalSettings)
        {
            // An until age applies only to capital-based gap types. For every other type it is set
            // to null, so stale ages do not survive a change of type.
            if (generalSettings.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAge ||
                generalSettings.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAgeOfSpouse)
                generalSettings.GapCalculationRetirementUntilAge = ProvisionAnalysisCalculator.GetValidSettingsGapUntilAge(generalSettings.GapCalculationRetirementUntilAge);
            else
                generalSettings.GapCalculationRetirementUntilAge = null;
        }

        /// <summary>
        /// Validates the settings.
        /// </summary>
        /// <param name="personalSettings">Personal settings.</param>
        private static void ValidateSettingsGapUntilDates(ProvisionPersonalSettings personalSettings)
        {
            // The disability and death until ages are handled independently, each according to its
            // own gap type.
            if (personalSettings.GapCalculationTypeDisability == GapCalculationTypeDisability.UntilCertainAge)
                personalSettings.GapCalculationDisabilityUntilAge = ProvisionAnalysisCalculator.GetValidSettingsGapUntilAge(personalSettings.GapCalculationDisabilityUntilAge);
            else
                personalSettings.GapCalculationDisabilityUntilAge = null;

            if (personalSettings.GapCalculationTypeDeath == GapCalculationTypeDeath.UntilCertainAgeOfSpouse)
                personalSettings.GapCalculationDeathUntilAgeSpouse = ProvisionAnalysisCalculator.GetValidSettingsGapUntilAge(personalSettings.GapCalculationDeathUntilAgeSpouse);
            else
                personalSettings.GapCalculationDeathUntilAgeSpouse = null;
        }

        /// <summary>
        /// Validates the asset real estate dates.
        /// </summary>
        /// <param name="assetsDetail">Assets detail.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        private static void ValidateAssetRealEstateDates(AssetsDetail assetsDetail, DateTime dateOfAnalysis)
        {
            // An empty real estate list returns early. A null RealEstates collection would throw
            // here.
            if (assetsDetail == null || !assetsDetail.RealEstates.Any())
                return;

            foreach (AssetRealEstate currentEstate in assetsDetail.RealEstates)
            {
                // A sell date cannot lie before the date of analysis. A null sell date fails the
                // comparison and stays null.
                if (currentEstate.SellDate < dateOfAnalysis)
                    currentEstate.SellDate = dateOfAnalysis;
            }
        }

        /// <summary>
        /// Validates the asset security dates.
        /// </summary>
        /// <param name="assetsDetail">Assets detail.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        private static void ValidateAssetSecurityDates(AssetsDetail assetsDetail, DateTime dateOfAnalysis)
        {
            if (assetsDetail == null || !assetsDetail.Securities.Any())
                return;

            foreach (AssetSecurity currentSecurity in assetsDetail.Securities)
            {
                // The reporting date may not lie after the date of analysis, and the liquidation
                // date may not lie before it. Null dates are left unchanged.
                if (currentSecurity.ReportingDate > dateOfAnalysis)
                    currentSecurity.ReportingDate = dateOfAnalysis;
                if (currentSecurity.LiquidationDate < dateOfAnalysis)
                    currentSecurity.LiquidationDate = dateOfAnalysis;
            }
        }

        /// <summary>
        /// Validates the bridging pension dates.
        /// </summary>
        /// <param name="lobDetails">Lob details.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        private static void ValiddateLobBridgingPensionDates(LobDetails lobDetails, DateTime dateOfAnalysis)
        {
            if (lobDetails == null || !lobDetails.BridgingPensions.Any())
                return;

            foreach (BridgingPension currentBridgingPension in lobDetails.BridgingPensions)
            {
                // A start date in the past is moved to the date of analysis. A null start date
                // stays null.
                if (currentBridgingPension.StartDate < dateOfAnalysis)
                    currentBridgingPension.StartDate = dateOfAnalysis;

                if (currentBridgingPension.EndDate != null)
                {
                    // A missing start date falls back to the date of analysis. An end date before
                    // that is raised to it. Because maxDate is never smaller than the end date
                    // itself, the upper clamp never changes it.
                    DateTime minDate = currentBridgingPension.StartDate.GetValueOrDefault(dateOfAnalysis);
                    DateTime maxDate = currentBridgingPension.EndDate.Value.Max(minDate);
                    if (currentBridgingPension.EndDate < minDate)
                        currentBridgingPension.EndDate = minDate;
                    if (currentBridgingPension.EndDate > maxDate)
                        currentBridgingPension.EndDate = maxDate;
                }
            }
        }

        /// <summary>
        /// Validates all provision variant properties affected by retirement dates.
        /// </summary>
        /// <param name="provisionVariant">Provision analysis variant.</param>
        /// <param name="provision">Provision to validate.</param>
        /// <param name="person">Person for validation.</param>
        /// <param name="dateOfAnalysis">Date of analysis for validation.</param>
        private static void ValidateValuesAffectedByRetirementDates(ProvisionVariant provisionVariant, BusinessObjects.Provision.Provision provision, Person person, DateTime dateOfAnalysis)
        {
            // Employments are validated first, because the settings and pillar checks below read
            // retirement ages that depend on them.
            ValidateEmployments(provisionVariant, provision);
            if (provision.PersonalSettings != null)
                ValidateSettingsRetirementAge(dateOfAnalysis, person, provision.PersonalSettings);

            if (provision.FirstPillarDetails != null)
                ValidateFirstPillarRetirementAge(dateOfAnalysis, person, provision.FirstPillarDetails);

            if (provision.FirstPillarDetails?.SimplifiedData != null)
            {
                // The admission year is checked before the missing years. The missing years are
                // recalculated from the birth date rather than from the stored admission year.
                provision.FirstPillarDetails.SimplifiedData.AdmissionYearEffective = ValidateAdmissionYearEffective(person, provision.FirstPillarDetails.SimplifiedData, dateOfAnalysis.Year);
                provision.FirstPillarDetails.SimplifiedData.MissingYearsBefore1979 = ValidateMissingYearsBefore1979(person, provision.FirstPillarDetails.SimplifiedData, dateOfAnalysis.Year);
                provision.FirstPillarDetails.SimplifiedData.MissingYearsAfter1979 = ValidateMissingYearsAfter1979(person, provision.FirstPillarDetails.SimplifiedData, dateOfAnalysis);
            }

            if (provision.FirstPillarDetails?.IndividualAccountData != null)
                provision.FirstPillarDetails.IndividualAccountData.AdmissionYearEffective = ValidateAdmissionYearEffective(person, provision.FirstPillarDetails.IndividualAccountData, dateOfAnalysis.Year);

            // VestedBenefitsAccounts and the other collections are assumed to be non-null whenever
            // their parent object exists.
            provision.LobDetails?.VestedBenefitsAccounts.ForEach(v => ValidateClosureYearVestedBenefitsAccount(dateOfAnalysis, person, v));

            provision.LobDetails?.VestedBenefitsPolicies.ForEach(p => ValidateVestedBenefitsPolicyExperiationDate(dateOfAnalysis, person, p));

            provision.ThirdPillarDetails?.ThirdPillarAccounts.ForEach(t => ValidateLiquidationYearThirdPillarBenefitsAccount(person, t, dateOfAnalysis));

            provision.ThirdPillarDetails?.ThirdPillarPolicies.ForEach(tpp => ValidateExpirationYearThirdPillarBenefitsPolicy(person, tpp, dateOfAnalysis));
        }

        /// <summary>
        /// Validates the effective year of admission of the staircase procedure.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="oasiSimplified">The simplified data.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns>Nullable int.</returns>
        private static int? ValidateAdmissionYearEffective(Person person, OasiSimplified oasiSimplified, int yearOfAnalysis)
        {
            int? admissionYearEffective = oasiSimplified.AdmissionYearEffective;

            // The effective admission year may not come before the earliest admission year allowed
            // for the birth date. A null year or a missing birth date gives null.
            return admissionYearEffective == null || person.DateOfBirth == null ? (int?)null : Math.Max(ProvisionAnalysisCalculator.GetAdmissionYear(person.DateOfBirth.Value, yearOfAnalysis), admissionYearEffective.Value);
        }

        /// <summary>
        /// Validates the effective year of admission of the individual account.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="individualAccount">The individual account.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns>Nullable int.</returns>
        private static int? ValidateAdmissionYearEffective(Person person, OasiIndividualAccount individualAccount, int yearOfAnalysis)
        {
            int? admissionYearEffective = individualAccount.AdmissionYearEffective;

            // The same lower bound as for the simplified data, applied here to the individual
            // account.
            return admissionYearEffective == null || person.DateOfBirth == null ? (int?)null : Math.Max(ProvisionAnalysisCalculator.GetAdmissionYear(person.DateOfBirth.Value, yearOfAnalysis), admissionYearEffective.Value);
        }

        /// <summary>
        /// Validates the missing years after1979.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="simplifiedData">The simplified data.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <returns>Int32.</returns>
        private static int ValidateMissingYearsAfter1979(Person person, OasiSimplified simplifiedData, DateTime dateOfAnalysis)
        {
            // A missing birth date resets the missing years to 0.
            if (person.DateOfBirth == null)
                return 0;

            var startYear = ProvisionAnalysisCalculator.GetStartYearOfPensionableIncome(person.DateOfBirth.Value, dateOfAnalysis.Year);
            // Missing years after 1979 are counted from the later of the income start year and the
            // reference year up to the year of analysis. With a reference year of 1979 and an
            // analysis year of 2024, at most 45 years are possible. The stored value is capped at
            // that number.
            var endYear = Math.Max(startYear, ProvisionAnalysisCalculator.GetOasiYearOfReferenceAhvvArt52D(dateOfAnalysis.Year));
            return Math.Min(Math.Max(0, dateOfAnalysis.Year - endYear), simplifiedData.MissingYearsAfter1979);
        }

        /// <summary>
        /// Validates the missing years before1979.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="simplifiedData">The simplified data.</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns>Int32.</returns>
        private static int ValidateMissingYearsBefore1979(Person person, OasiSimplified simplifiedData, int yearOfAnalysis)
        {
            if (person.DateOfBirth == null)
                return 0;

            var startYear = ProvisionAnalysisCalculator.GetStartYearOfPensionableIncome(person.DateOfBirth.Value, yearOfAnalysis);
            // Missing years before 1979 are capped at the number of years between the income start
            // year and the reference year, and never go below 0. With a start year of 1970 and a
            // reference year of 1979, at most 9 years are allowed.
            var endYear = ProvisionAnalysisCalculator.GetOasiYearOfReferenceAhvvArt52D(yearOfAnalysis);
            return Math.Min(Math.Max(0, endYear - startYear), simplifiedData.MissingYearsBefore1979);
        }

        /// <summary>
        /// Validates the vested benefits policy expiration date.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="person">The person.</param>
        /// <param name="vestedBenefitsPolicy">The vested benefits policy.</param>
        private static void ValidateVestedBenefitsPolicyExperiationDate(DateTime dateOfAnalysis, Person person, VestedBenefitsPolicy vestedBenefitsPolicy)
        {
            // A missing gender or birth date leaves the expiration date unchanged, because the
            // valid range cannot be determined.
            if (person.Gender != null)
            {
                if (vestedBenefitsPolicy.ExpirationDateRetirement != null)
                {
                    if (person.DateOfBirth != null)
                        vestedBenefitsPolicy.ExpirationDateRetirement = ProvisionAnalysisCalculator.GetValidVestedBenefitExperiationDate(dateOfAnalysis, person.Gender.Value, person.DateOfBirth.Value, vestedBenefitsPolicy.ExpirationDateRetirement.Value);
                }
            }
        }

        /// <summary>
        /// Validates the first pillar retirement age.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="person">The person.</param>
        /// <param name="firstPillarDetails">The first pillar details.</param>
        private static void ValidateFirstPillarRetirementAge(DateTime dateOfAnalysis, Person person, FirstPillarDetails firstPillarDetails)
        {
            // The age and the month are only corrected when the gender, the birth date and an age
            // are all present. Otherwise the stored values are left as they are.
            if (person.Gender == null)
                return;

            if (person.DateOfBirth == null)
                return;

            if (firstPillarDetails.RetirementAge == null)
                return;

            var retirement = ProvisionAnalysisCalculator.GetValidFirstPillarRetirementAge(dateOfAnalysis, person.Gender.Value, person.DateOfBirth.Value, firstPillarDetails.RetirementAge.Value, firstPillarDetails.RetirementMonth);
            // The calculator can change the age and the month together, so both are written back.
            firstPillarDetails.RetirementAge = retirement.Item1;
            firstPillarDetails.RetirementMonth = retirement.Item2;
        }

        /// <summary>
        /// Validates the settings retirement age.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="person">The person.</param>
        /// <param name="personalSettings">The personal settings.</param>
        private static void ValidateSettingsRetirementAge(DateTime dateOfAnalysis, Person person, ProvisionPersonalSettings personalSettings)
        {
            if (person.Gender == null)
                return;

            if (person.DateOfBirth == null)
                return;

            if (personalSettings.RetirementAge == null)
                return;

            personalSettings.RetirementAge = ProvisionAnalysisCalculator.GetValidSettingsRetirementAge(dateOfAnalysis, person.Gender.Value, person.DateOfBirth.Value, personalSettings.RetirementAge.Value);
        }

        /// <summary>
        /// Validates the liquidation year third pillar benefits account.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="thirdPillarAccount">The third pillar account.</param>
        private static void ValidateLiquidationYearThirdPillarBenefitsAccount(Person person, ThirdPillarAccount thirdPillarAccount, DateTime dateOfAnalysis)
        {
            // Pillar 3a dates are limited by the person's retirement rules. For other accounts,
            // the date only may not lie before the date of analysis.
            if (thirdPillarAccount.LiquidationDate != null && thirdPillarAccount.IsPillar3a)
            {
                if (person.Gender != null)
                {
                    if (person.DateOfBirth != null)
                        thirdPillarAccount.LiquidationDate = ProvisionAnalysisCalculator.GetValidThirdPillarLiquidationDate(person.Gender.Value, person.DateOfBirth.Value, thirdPillarAccount.LiquidationDate.Value, dateOfAnalysis.Year);
                }
            }
            else if (thirdPillarAccount.LiquidationDate != null && !thirdPillarAccount.IsPillar3a)
                thirdPillarAccount.LiquidationDate = dateOfAnalysis.Max(thirdPillarAccount.LiquidationDate.Value);
        }

        /// <summary>
        /// Validates the expiration years of third pillar benefits policy.
        /// </summary>
        /// <param name="person">The person.</param>
        /// <param name="thirdPillarPolicy">The third pillar policy.</param>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        private static void ValidateExpirationYearThirdPillarBenefitsPolicy(Person person, ThirdPillarPolicy thirdPillarPolicy, DateTime dateOfAnalysis)
        {
            // The same rule as for third pillar accounts. A pillar 3a policy reuses the
            // liquidation date calculation.
            if (thirdPillarPolicy.ExpirationDate != null && thirdPillarPolicy.IsPillar3a)
            {
                if (person.Gender != null)
                {
                    if (person.DateOfBirth != null)
                        thirdPillarPolicy.ExpirationDate = ProvisionAnalysisCalculator.GetValidThirdPillarLiquidationDate(person.Gender.Value, person.DateOfBirth.Value, thirdPillarPolicy.ExpirationDate.Value, dateOfAnalysis.Year);
                }
            }
            else if (thirdPillarPolicy.ExpirationDate != null && !thirdPillarPolicy.IsPillar3a)
                thirdPillarPolicy.ExpirationDate = dateOfAnalysis.Max(thirdPillarPolicy.ExpirationDate.Value);
        }

        /// <summary>
        /// Validates the closure year vested benefits account.
        /// </summary>
        /// <param name="dateOfAnalysis">The date of analysis.</param>
        /// <param name="person">The person.</param>
        /// <param name="vestedBenefitAccount">The vested benefit account.</param>
        private static void ValidateClosureYearVestedBenefitsAccount(DateTime dateOfAnalysis, Person person, VestedBenefitsAccount vestedBenefitAccount)
        {
            if (person.Gender != null)
            {
                if (person.DateOfBirth != null)
                {
                    if (vestedBenefitAccount.ClosureDate != null)
                        vestedBenefitAccount.ClosureDate = ProvisionAnalysisCalculator.GetValidVestedBenefitExperiationDate(dateOfAnalysis, person.Gender.Value, person.DateOfBirth.Value, vestedBenefitAccount.ClosureDate.Value);
                }
            }
        }

        /// <summary>
        /// Validates all individual account values affected by the regular retirement year (19th payment of contributions).
        /// </summary>
        /// <param name="provision">The provision.</param>
        /// <param name="person">The person.</param>
        /// <param name="yearOfAnalysis">The date of analysis.</param>
        private static void ValidateIndividualAccountValuesAffectedByRegularRetirementDateForPerson(BusinessObjects.Provision.Provision provision, Person person, int yearOfAnalysis)
        {
            OasiIndividualAccount individualAccountData = provision.FirstPillarDetails?.IndividualAccountData;

            if (individualAccountData == null)
                return;

            if (person.DateOfBirth == null)
            {
                // Without a birth date, no admission year or retirement year can be derived, so
                // every entry is dropped.
                provision.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries.Clear();
                return;
            }

            int admissionYear = ProvisionAnalysisCalculator.GetAdmissionYear(person.DateOfBirth.Value, yearOfAnalysis);
            int yearOfRetirement = ProvisionAnalysisCalculator.GetRetirementYear(person.Gender, person.DateOfBirth.Value, yearOfAnalysis);

            // Entries outside the span from the admission year to the retirement year are
            // discarded. The gaps at both ends of the list are then filled, but gaps inside the
            // range are not. This relies on the entries being ordered by year, because new entries
            // are inserted at the ends.
            var individualAccountEntries = individualAccountData.IndividualAccountEntries.Where(individualAccountEntry => individualAccountEntry.Year >= admissionYear && individualAccountEntry.Year <= yearOfRetirement).ToList();
            // Add missing entries, where none exists
            if (individualAccountEntries.Any())
            {
                // Add entries between admission year and year of retirement, where entry exists
                int minimumUserEntry = individualAccountEntries.Min(entry => entry.Year);
                // Years are prepended down to the admission year. With an admission year of 2000
                // and a first entry in 2003, entries for 2002, 2001 and 2000 are added.
                while (admissionYear < minimumUserEntry)
                {
                    OasiIndividualAccountEntry individualAccountEntry = BusinessObjectFactory.CreateOasiIndividualAccountEntry();
                    individualAccountEntry.Year = --minimumUserEntry;
                    individualAccountEntries.Insert(0, individualAccountEntry);
                }

                int maximumUserEntry = individualAccountEntries.Max(entry => entry.Year);
                // Years are appended up to the retirement year, in the same way as at the front.
                while (maximumUserEntry < yearOfRetirement)
                {
                    OasiIndividualAccountEntry individualAccountEntry = BusinessObjectFactory.CreateOasiIndividualAccountEntry();
                    individualAccountEntry.Year = ++maximumUserEntry;
                    individualAccountEntries.Insert(individualAccountEntries.Count, individualAccountEntry);
                }
            }
            else
            {
                // With no entries left in range, one empty entry is created for every year from
                // admission to retirement, inclusive. If the admission year is after the
                // retirement year, the list stays empty.
                for (int currentYear = admissionYear; currentYear <= yearOfRetirement; currentYear++)
                {
                    OasiIndividualAccountEntry individualAccountEntry = BusinessObjectFactory.CreateOasiIndividualAccountEntry();
                    individualAccountEntry.Year = currentYear;
                    individualAccountEntries.Insert(individualAccountEntries.Count, individualAccountEntry);
                }
            }

            // A new collection replaces the old one, so the discarded entries are no longer
            // referenced.
            individualAccountData.IndividualAccountEntries = new Collection<OasiIndividualAccountEntry>(individualAccountEntries);
        }

        /// <summary>
        /// Validates the structure affected by employments.
        /// </summary>
        /// <param name="provision">The provision.</param>
        private static void ValidateStructureAffectedByEmployment(BusinessObjects.Provision.Provision provision)
        {
            if (provision.AccidentInsuranceDetails?.AccidentInsurances != null)
            {
                // Clear entries, where no employment exists.
                if (provision.EarnedIncomeDetails == null)
                    provision.AccidentInsuranceDetails = null;
                else
                {
                    // Accident insurances that point to an employment Id which no longer exists
                    // are removed. A null Employments list would throw here.
                    var removeAccidentInsurances = provision.AccidentInsuranceDetails.AccidentInsurances.Where(ai => provision.EarnedIncomeDetails.Employments.All(e => e.Id != ai.EmploymentId)).ToList();
                    provision.AccidentInsuranceDetails.AccidentInsurances.RemoveRange(removeAccidentInsurances);
                }
            }

            if (provision.LobDetails?.LobPlans != null)
            {
                // Clear entries, where no employment exists.
                if (provision.EarnedIncomeDetails == null)
                    provision.LobDetails.LobPlans.Clear();
                else
                {
                    // LOB plans are matched through EmploymentId here, while the employment
                    // validation uses Employment.Id.
                    var removeLobPlans = provision.LobDetails.LobPlans.Where(lp => provision.EarnedIncomeDetails.Employments.All(e => e.Id != lp.EmploymentId)).ToList();
                    provision.LobDetails.LobPlans.RemoveRange(removeLobPlans);
                }

                // Clear LOB details
                if (!provision.LobDetails.LobPlans.Any() && !provision.LobDetails.VestedBenefitsAccounts.Any() && !provision.LobDetails.VestedBenefitsPolicies.Any())
                    provision.LobDetails = null;
            }
        }

        #endregion
    }
}
