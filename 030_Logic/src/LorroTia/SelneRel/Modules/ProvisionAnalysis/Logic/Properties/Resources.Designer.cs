namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Pension fund
        /// </summary>
        internal static string BenefitBvg => ResourceManager.GetString("BenefitBvg", Culture);

        /// <summary>
        /// Looks up a localized string similar to Assets
        /// </summary>
        internal static string BenefitDescriptionTypeAsset => ResourceManager.GetString("BenefitDescriptionTypeAsset", Culture);

        /// <summary>
        /// Looks up a localized string similar to Income
        /// </summary>
        internal static string BenefitIncome => ResourceManager.GetString("BenefitIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Third pillar
        /// </summary>
        internal static string BenefitThirdPillar => ResourceManager.GetString("BenefitThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0:d} ({1} years)
        /// </summary>
        internal static string DateOfBirthAndAgeDescription => ResourceManager.GetString("DateOfBirthAndAgeDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to The date of birth must be after {0}: the person has already reached the retirement age.
        /// </summary>
        internal static string ErrorDateOfBirthIsPensioned => ResourceManager.GetString("ErrorDateOfBirthIsPensioned", Culture);

        /// <summary>
        /// Looks up a localized string similar to The date of birth must be on or before {0}: the person is not yet of age.
        /// </summary>
        internal static string ErrorDateOfBirthIsToYoung => ResourceManager.GetString("ErrorDateOfBirthIsToYoung", Culture);

        /// <summary>
        /// Looks up a localized string similar to The date of birth of {0} is invalid.
        /// </summary>
        internal static string ErrorDateOfBirthLeadingInvalid => ResourceManager.GetString("ErrorDateOfBirthLeadingInvalid", Culture);

        /// <summary>
        /// Looks up a localized string similar to Please enter the date of birth.
        /// </summary>
        internal static string ErrorDateOfBirthMandatory => ResourceManager.GetString("ErrorDateOfBirthMandatory", Culture);

        /// <summary>
        /// Looks up a localized string similar to The partnership began before the person was of age.
        /// </summary>
        internal static string ErrorPersonToYoungToMarriage => ResourceManager.GetString("ErrorPersonToYoungToMarriage", Culture);

        /// <summary>
        /// Looks up a localized string similar to Please enter the gender and the date of birth.
        /// </summary>
        internal static string ErrorPleaseEnterGenderDateOfBirth => ResourceManager.GetString("ErrorPleaseEnterGenderDateOfBirth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Please enter the gender, the date of birth and the date the partnership began.
        /// </summary>
        internal static string ErrorPleaseEnterGenderDateOfBirthPartnershipSince => ResourceManager.GetString("ErrorPleaseEnterGenderDateOfBirthPartnershipSince", Culture);

        /// <summary>
        /// Looks up a localized string similar to Please enter the date the partnership began.
        /// </summary>
        internal static string ErrorPleaseEnterPartnershipSince => ResourceManager.GetString("ErrorPleaseEnterPartnershipSince", Culture);

        /// <summary>
        /// Looks up a localized string similar to The date of birth and the gender are required for the provision analysis.
        /// </summary>
        internal static string ExceptionTextDateOfBirthAndGenderRequired => ResourceManager.GetString("ExceptionTextDateOfBirthAndGenderRequired", Culture);

        /// <summary>
        /// Looks up a localized string similar to The OASI calculation method is invalid.
        /// </summary>
        internal static string ExceptionTextInvalidOasiCalculationMethodType => ResourceManager.GetString("ExceptionTextInvalidOasiCalculationMethodType", Culture);

        /// <summary>
        /// Looks up a localized string similar to The pension type is invalid.
        /// </summary>
        internal static string ExceptionTextInvalidPensionType => ResourceManager.GetString("ExceptionTextInvalidPensionType", Culture);

        /// <summary>
        /// Looks up a localized string similar to The salary definition type of the pension fund plan is invalid.
        /// </summary>
        internal static string ExceptionTextLobPlanSalaryTypeInvalid => ResourceManager.GetString("ExceptionTextLobPlanSalaryTypeInvalid", Culture);

        /// <summary>
        /// Looks up a localized string similar to The data for the simplified OASI calculation is missing.
        /// </summary>
        internal static string ExceptionTextOasiCalculationDataMissingForTypeSimplified => ResourceManager.GetString("ExceptionTextOasiCalculationDataMissingForTypeSimplified", Culture);

        /// <summary>
        /// Looks up a localized string similar to The data of the individual OASI account is missing.
        /// </summary>
        internal static string Exception_message_IndividualAccountCalacultationMethodMissingData => ResourceManager.GetString("Exception_message_IndividualAccountCalacultationMethodMissingData", Culture);

        /// <summary>
        /// Looks up a localized string similar to BVG-Obligatorium
        /// </summary>
        internal static string LobMandatoryMinimumDeDescription => ResourceManager.GetString("LobMandatoryMinimumDeDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Mandatory LOB minimum
        /// </summary>
        internal static string LobMandatoryMinimumEnDescription => ResourceManager.GetString("LobMandatoryMinimumEnDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Minimum LPP obligatoire
        /// </summary>
        internal static string LobMandatoryMinimumFrDescription => ResourceManager.GetString("LobMandatoryMinimumFrDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Minimo LPP obbligatorio
        /// </summary>
        internal static string LobMandatoryMinimumItDescription => ResourceManager.GetString("LobMandatoryMinimumItDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0} {1} ({2})
        /// </summary>
        internal static string ThirdPillarDescription => ResourceManager.GetString("ThirdPillarDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to pillar 3a
        /// </summary>
        internal static string ThirdPillarDescriptionAddition3a => ResourceManager.GetString("ThirdPillarDescriptionAddition3a", Culture);

        /// <summary>
        /// Looks up a localized string similar to pillar 3b
        /// </summary>
        internal static string ThirdPillarDescriptionAddition3b => ResourceManager.GetString("ThirdPillarDescriptionAddition3b", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0} ({1})
        /// </summary>
        internal static string ThirdPillarShortDescription => ResourceManager.GetString("ThirdPillarShortDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0} {1}
        /// </summary>
        internal static string ZipCityDescription => ResourceManager.GetString("ZipCityDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Not set
        /// </summary>
        internal static string PillarTypeNotSet => ResourceManager.GetString("PillarTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to 1st pillar
        /// </summary>
        internal static string PillarTypeFirstPillar => ResourceManager.GetString("PillarTypeFirstPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to 2nd pillar
        /// </summary>
        internal static string PillarTypeSecondPillar => ResourceManager.GetString("PillarTypeSecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to 3rd pillar
        /// </summary>
        internal static string PillarTypeThirdPillar => ResourceManager.GetString("PillarTypeThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Assets
        /// </summary>
        internal static string PillarTypeFinance => ResourceManager.GetString("PillarTypeFinance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Income
        /// </summary>
        internal static string PillarTypeIncome => ResourceManager.GetString("PillarTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Not set
        /// </summary>
        internal static string BenefitTypeNotSet => ResourceManager.GetString("BenefitTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to Asset
        /// </summary>
        internal static string BenefitTypeAsset => ResourceManager.GetString("BenefitTypeAsset", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bank account
        /// </summary>
        internal static string BenefitTypeBankAccount => ResourceManager.GetString("BenefitTypeBankAccount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Disability pension
        /// </summary>
        internal static string BenefitTypeDisabilityPension => ResourceManager.GetString("BenefitTypeDisabilityPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Disability children's pension
        /// </summary>
        internal static string BenefitTypeDisabilityChildrenPension => ResourceManager.GetString("BenefitTypeDisabilityChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Death capital
        /// </summary>
        internal static string BenefitTypeDeathCapital => ResourceManager.GetString("BenefitTypeDeathCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Disability capital
        /// </summary>
        internal static string BenefitTypeDisabilityCapital => ResourceManager.GetString("BenefitTypeDisabilityCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Income
        /// </summary>
        internal static string BenefitTypeIncome => ResourceManager.GetString("BenefitTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Minimal pension fund pension
        /// </summary>
        internal static string BenefitTypeLobMinimalPension => ResourceManager.GetString("BenefitTypeLobMinimalPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Orphan's pension
        /// </summary>
        internal static string BenefitTypeOrphanPension => ResourceManager.GetString("BenefitTypeOrphanPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Retirement capital
        /// </summary>
        internal static string BenefitTypeRetirementCapital => ResourceManager.GetString("BenefitTypeRetirementCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Retirement children's pension
        /// </summary>
        internal static string BenefitTypeRetirementChildrenPension => ResourceManager.GetString("BenefitTypeRetirementChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Retirement pension
        /// </summary>
        internal static string BenefitTypeRetirementPension => ResourceManager.GetString("BenefitTypeRetirementPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Survivor indemnification
        /// </summary>
        internal static string BenefitTypeSurvivorIndemnification => ResourceManager.GetString("BenefitTypeSurvivorIndemnification", Culture);

        /// <summary>
        /// Looks up a localized string similar to Survivor's pension
        /// </summary>
        internal static string BenefitTypeSurvivorPension => ResourceManager.GetString("BenefitTypeSurvivorPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Wage continuation
        /// </summary>
        internal static string BenefitTypeWageContinuation => ResourceManager.GetString("BenefitTypeWageContinuation", Culture);

        /// <summary>
        /// Looks up a localized string similar to Daily allowance
        /// </summary>
        internal static string BenefitTypeDailyAllowance => ResourceManager.GetString("BenefitTypeDailyAllowance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Income from assets
        /// </summary>
        internal static string BenefitTypeAssetIncome => ResourceManager.GetString("BenefitTypeAssetIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Surrender value
        /// </summary>
        internal static string BenefitTypeSurrenderValue => ResourceManager.GetString("BenefitTypeSurrenderValue", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bridging pension
        /// </summary>
        internal static string BenefitTypeBridgingPension => ResourceManager.GetString("BenefitTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Not set
        /// </summary>
        internal static string ProviderTypeNotSet => ResourceManager.GetString("ProviderTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to OASI/DI
        /// </summary>
        internal static string ProviderTypeOasi => ResourceManager.GetString("ProviderTypeOasi", Culture);

        /// <summary>
        /// Looks up a localized string similar to Accident insurance
        /// </summary>
        internal static string ProviderTypeAccidentInsurance => ResourceManager.GetString("ProviderTypeAccidentInsurance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Supplementary accident insurance
        /// </summary>
        internal static string ProviderTypeAdditionalAccidentInsurance => ResourceManager.GetString("ProviderTypeAdditionalAccidentInsurance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pension fund
        /// </summary>
        internal static string ProviderTypeLob => ResourceManager.GetString("ProviderTypeLob", Culture);

        /// <summary>
        /// Looks up a localized string similar to Executive pension fund
        /// </summary>
        internal static string ProviderTypeLobCadre => ResourceManager.GetString("ProviderTypeLobCadre", Culture);

        /// <summary>
        /// Looks up a localized string similar to Income
        /// </summary>
        internal static string ProviderTypeIncome => ResourceManager.GetString("ProviderTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pension fund (enclosing)
        /// </summary>
        internal static string ProviderTypeLobEnclosing => ResourceManager.GetString("ProviderTypeLobEnclosing", Culture);

        /// <summary>
        /// Looks up a localized string similar to Real estate
        /// </summary>
        internal static string ProviderTypeFinanceRealEstate => ResourceManager.GetString("ProviderTypeFinanceRealEstate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Securities
        /// </summary>
        internal static string ProviderTypeFinanceSecurity => ResourceManager.GetString("ProviderTypeFinanceSecurity", Culture);

        /// <summary>
        /// Looks up a localized string similar to Other assets
        /// </summary>
        internal static string ProviderTypeFinanceMisc => ResourceManager.GetString("ProviderTypeFinanceMisc", Culture);

        /// <summary>
        /// Looks up a localized string similar to Policy
        /// </summary>
        internal static string ProviderTypePolicy => ResourceManager.GetString("ProviderTypePolicy", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bank account
        /// </summary>
        internal static string ProviderTypeBank => ResourceManager.GetString("ProviderTypeBank", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bridging pension
        /// </summary>
        internal static string ProviderTypeBridgingPension => ResourceManager.GetString("ProviderTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Leading person
        /// </summary>
        internal static string PersonSelectionTypeLeading => ResourceManager.GetString("PersonSelectionTypeLeading", Culture);

        /// <summary>
        /// Looks up a localized string similar to Second person
        /// </summary>
        internal static string PersonSelectionTypeSecond => ResourceManager.GetString("PersonSelectionTypeSecond", Culture);

        /// <summary>
        /// Looks up a localized string similar to Both persons
        /// </summary>
        internal static string PersonSelectionTypeBoth => ResourceManager.GetString("PersonSelectionTypeBoth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vested benefits account
        /// </summary>
        internal static string ProviderTypeBankSecondPillar => ResourceManager.GetString("ProviderTypeBankSecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pillar 3a account
        /// </summary>
        internal static string ProviderTypeBankThirdPillar => ResourceManager.GetString("ProviderTypeBankThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vested benefits policy
        /// </summary>
        internal static string ProviderTypePolicySecondPillar => ResourceManager.GetString("ProviderTypePolicySecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pillar 3 policy
        /// </summary>
        internal static string ProviderTypePolicyThirdPillar => ResourceManager.GetString("ProviderTypePolicyThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to No event
        /// </summary>
        internal static string EventTypeNone => ResourceManager.GetString("EventTypeNone", Culture);

        /// <summary>
        /// Looks up a localized string similar to Retirement
        /// </summary>
        internal static string EventTypeRetirement => ResourceManager.GetString("EventTypeRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Disability due to illness
        /// </summary>
        internal static string EventTypeDisabilityIllness => ResourceManager.GetString("EventTypeDisabilityIllness", Culture);

        /// <summary>
        /// Looks up a localized string similar to Disability due to accident
        /// </summary>
        internal static string EventTypeDisabilityAccident => ResourceManager.GetString("EventTypeDisabilityAccident", Culture);

        /// <summary>
        /// Looks up a localized string similar to Death due to illness
        /// </summary>
        internal static string EventTypeDeathIllness => ResourceManager.GetString("EventTypeDeathIllness", Culture);

        /// <summary>
        /// Looks up a localized string similar to Death due to accident
        /// </summary>
        internal static string EventTypeDeathAccident => ResourceManager.GetString("EventTypeDeathAccident", Culture);

        /// <summary>
        /// Looks up a localized string similar to Today
        /// </summary>
        internal static string TotalisationTypeToday => ResourceManager.GetString("TotalisationTypeToday", Culture);

        /// <summary>
        /// Looks up a localized string similar to After the children's pensions end
        /// </summary>
        internal static string TotalisationTypeAfterChildren => ResourceManager.GetString("TotalisationTypeAfterChildren", Culture);

        /// <summary>
        /// Looks up a localized string similar to At retirement
        /// </summary>
        internal static string TotalisationTypeRetirement => ResourceManager.GetString("TotalisationTypeRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to At retirement of both persons
        /// </summary>
        internal static string TotalisationTypeRetirementBoth => ResourceManager.GetString("TotalisationTypeRetirementBoth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Until retirement
        /// </summary>
        internal static string FundingGapUntilRetirement => ResourceManager.GetString("FundingGapUntilRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Until the spouse's retirement
        /// </summary>
        internal static string FundingGapUntilRetirementOfSpouse => ResourceManager.GetString("FundingGapUntilRetirementOfSpouse", Culture);

        /// <summary>
        /// Looks up a localized string similar to Until age {0}
        /// </summary>
        internal static string FundingGapUntilCertainAge => ResourceManager.GetString("FundingGapUntilCertainAge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Until the spouse reaches age {0}
        /// </summary>
        internal static string FundingGapUntilCertainAgeOfSpouse => ResourceManager.GetString("FundingGapUntilCertainAgeOfSpouse", Culture);

        /// <summary>
        /// Looks up a localized string similar to Until the children's pensions end
        /// </summary>
        internal static string FundingGapUntilEndOfChildrenPension => ResourceManager.GetString("FundingGapUntilEndOfChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Lifelong after retirement
        /// </summary>
        internal static string FundingGapAfterRetirement => ResourceManager.GetString("FundingGapAfterRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Central plan
        /// </summary>
        internal static string PlanTypeCentralPlan => ResourceManager.GetString("PlanTypeCentralPlan", Culture);

        /// <summary>
        /// Looks up a localized string similar to Intermediate plan
        /// </summary>
        internal static string PlanTypeIntermediatePlan => ResourceManager.GetString("PlanTypeIntermediatePlan", Culture);

        /// <summary>
        /// Looks up a localized string similar to Previous years
        /// </summary>
        internal static string PlanTypePreviousYears => ResourceManager.GetString("PlanTypePreviousYears", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bridging pension
        /// </summary>
        internal static string PlanTypeBridgingPension => ResourceManager.GetString("PlanTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vested benefit account
        /// </summary>
        internal static string PlanTypeVestedBenefitAccount => ResourceManager.GetString("PlanTypeVestedBenefitAccount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vested benefit policy
        /// </summary>
        internal static string PlanTypeVestedBenefitPolice => ResourceManager.GetString("PlanTypeVestedBenefitPolice", Culture);
    }
}
