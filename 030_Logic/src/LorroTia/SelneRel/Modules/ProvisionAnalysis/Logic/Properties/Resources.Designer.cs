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
    }
}
