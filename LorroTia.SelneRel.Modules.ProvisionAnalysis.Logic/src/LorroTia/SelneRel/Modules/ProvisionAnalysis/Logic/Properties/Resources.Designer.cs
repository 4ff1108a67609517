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
        /// Looks up a localized string similar to Pensionskasse
        /// </summary>
        internal static string BenefitBvg => ResourceManager.GetString("BenefitBvg", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vermögen
        /// </summary>
        internal static string BenefitDescriptionTypeAsset => ResourceManager.GetString("BenefitDescriptionTypeAsset", Culture);

        /// <summary>
        /// Looks up a localized string similar to Einkommen
        /// </summary>
        internal static string BenefitIncome => ResourceManager.GetString("BenefitIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to 3. Säule
        /// </summary>
        internal static string BenefitThirdPillar => ResourceManager.GetString("BenefitThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0:d} ({1} Jahre)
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
        /// Looks up a localized string similar to Säule 3a
        /// </summary>
        internal static string ThirdPillarDescriptionAddition3a => ResourceManager.GetString("ThirdPillarDescriptionAddition3a", Culture);

        /// <summary>
        /// Looks up a localized string similar to Säule 3b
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
        /// Looks up a localized string similar to Nicht festgelegt
        /// </summary>
        internal static string PillarTypeNotSet => ResourceManager.GetString("PillarTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to 1. Säule
        /// </summary>
        internal static string PillarTypeFirstPillar => ResourceManager.GetString("PillarTypeFirstPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to 2. Säule
        /// </summary>
        internal static string PillarTypeSecondPillar => ResourceManager.GetString("PillarTypeSecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to 3. Säule
        /// </summary>
        internal static string PillarTypeThirdPillar => ResourceManager.GetString("PillarTypeThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vermögen
        /// </summary>
        internal static string PillarTypeFinance => ResourceManager.GetString("PillarTypeFinance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Einkommen
        /// </summary>
        internal static string PillarTypeIncome => ResourceManager.GetString("PillarTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Nicht festgelegt
        /// </summary>
        internal static string BenefitTypeNotSet => ResourceManager.GetString("BenefitTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vermögen
        /// </summary>
        internal static string BenefitTypeAsset => ResourceManager.GetString("BenefitTypeAsset", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bankkonto
        /// </summary>
        internal static string BenefitTypeBankAccount => ResourceManager.GetString("BenefitTypeBankAccount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invalidenrente
        /// </summary>
        internal static string BenefitTypeDisabilityPension => ResourceManager.GetString("BenefitTypeDisabilityPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invaliden-Kinderrente
        /// </summary>
        internal static string BenefitTypeDisabilityChildrenPension => ResourceManager.GetString("BenefitTypeDisabilityChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Todesfallkapital
        /// </summary>
        internal static string BenefitTypeDeathCapital => ResourceManager.GetString("BenefitTypeDeathCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invaliditätskapital
        /// </summary>
        internal static string BenefitTypeDisabilityCapital => ResourceManager.GetString("BenefitTypeDisabilityCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Einkommen
        /// </summary>
        internal static string BenefitTypeIncome => ResourceManager.GetString("BenefitTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to BVG-Minimalrente
        /// </summary>
        internal static string BenefitTypeLobMinimalPension => ResourceManager.GetString("BenefitTypeLobMinimalPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Waisenrente
        /// </summary>
        internal static string BenefitTypeOrphanPension => ResourceManager.GetString("BenefitTypeOrphanPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Alterskapital
        /// </summary>
        internal static string BenefitTypeRetirementCapital => ResourceManager.GetString("BenefitTypeRetirementCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensionierten-Kinderrente
        /// </summary>
        internal static string BenefitTypeRetirementChildrenPension => ResourceManager.GetString("BenefitTypeRetirementChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Altersrente
        /// </summary>
        internal static string BenefitTypeRetirementPension => ResourceManager.GetString("BenefitTypeRetirementPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Abfindung an Hinterlassene
        /// </summary>
        internal static string BenefitTypeSurvivorIndemnification => ResourceManager.GetString("BenefitTypeSurvivorIndemnification", Culture);

        /// <summary>
        /// Looks up a localized string similar to Hinterlassenenrente
        /// </summary>
        internal static string BenefitTypeSurvivorPension => ResourceManager.GetString("BenefitTypeSurvivorPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Lohnfortzahlung
        /// </summary>
        internal static string BenefitTypeWageContinuation => ResourceManager.GetString("BenefitTypeWageContinuation", Culture);

        /// <summary>
        /// Looks up a localized string similar to Taggeld
        /// </summary>
        internal static string BenefitTypeDailyAllowance => ResourceManager.GetString("BenefitTypeDailyAllowance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vermögensertrag
        /// </summary>
        internal static string BenefitTypeAssetIncome => ResourceManager.GetString("BenefitTypeAssetIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Rückkaufswert
        /// </summary>
        internal static string BenefitTypeSurrenderValue => ResourceManager.GetString("BenefitTypeSurrenderValue", Culture);

        /// <summary>
        /// Looks up a localized string similar to Überbrückungsrente
        /// </summary>
        internal static string BenefitTypeBridgingPension => ResourceManager.GetString("BenefitTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Nicht festgelegt
        /// </summary>
        internal static string ProviderTypeNotSet => ResourceManager.GetString("ProviderTypeNotSet", Culture);

        /// <summary>
        /// Looks up a localized string similar to AHV/IV
        /// </summary>
        internal static string ProviderTypeOasi => ResourceManager.GetString("ProviderTypeOasi", Culture);

        /// <summary>
        /// Looks up a localized string similar to Unfallversicherung
        /// </summary>
        internal static string ProviderTypeAccidentInsurance => ResourceManager.GetString("ProviderTypeAccidentInsurance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Unfall-Zusatzversicherung
        /// </summary>
        internal static string ProviderTypeAdditionalAccidentInsurance => ResourceManager.GetString("ProviderTypeAdditionalAccidentInsurance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensionskasse
        /// </summary>
        internal static string ProviderTypeLob => ResourceManager.GetString("ProviderTypeLob", Culture);

        /// <summary>
        /// Looks up a localized string similar to Kaderpensionskasse
        /// </summary>
        internal static string ProviderTypeLobCadre => ResourceManager.GetString("ProviderTypeLobCadre", Culture);

        /// <summary>
        /// Looks up a localized string similar to Einkommen
        /// </summary>
        internal static string ProviderTypeIncome => ResourceManager.GetString("ProviderTypeIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensionskasse (umhüllend)
        /// </summary>
        internal static string ProviderTypeLobEnclosing => ResourceManager.GetString("ProviderTypeLobEnclosing", Culture);

        /// <summary>
        /// Looks up a localized string similar to Liegenschaften
        /// </summary>
        internal static string ProviderTypeFinanceRealEstate => ResourceManager.GetString("ProviderTypeFinanceRealEstate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Wertschriften
        /// </summary>
        internal static string ProviderTypeFinanceSecurity => ResourceManager.GetString("ProviderTypeFinanceSecurity", Culture);

        /// <summary>
        /// Looks up a localized string similar to Übriges Vermögen
        /// </summary>
        internal static string ProviderTypeFinanceMisc => ResourceManager.GetString("ProviderTypeFinanceMisc", Culture);

        /// <summary>
        /// Looks up a localized string similar to Police
        /// </summary>
        internal static string ProviderTypePolicy => ResourceManager.GetString("ProviderTypePolicy", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bankkonto
        /// </summary>
        internal static string ProviderTypeBank => ResourceManager.GetString("ProviderTypeBank", Culture);

        /// <summary>
        /// Looks up a localized string similar to Überbrückungsrente
        /// </summary>
        internal static string ProviderTypeBridgingPension => ResourceManager.GetString("ProviderTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Erste Person
        /// </summary>
        internal static string PersonSelectionTypeLeading => ResourceManager.GetString("PersonSelectionTypeLeading", Culture);

        /// <summary>
        /// Looks up a localized string similar to Zweite Person
        /// </summary>
        internal static string PersonSelectionTypeSecond => ResourceManager.GetString("PersonSelectionTypeSecond", Culture);

        /// <summary>
        /// Looks up a localized string similar to Beide Personen
        /// </summary>
        internal static string PersonSelectionTypeBoth => ResourceManager.GetString("PersonSelectionTypeBoth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Freizügigkeitskonto
        /// </summary>
        internal static string ProviderTypeBankSecondPillar => ResourceManager.GetString("ProviderTypeBankSecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Säule-3a-Konto
        /// </summary>
        internal static string ProviderTypeBankThirdPillar => ResourceManager.GetString("ProviderTypeBankThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Freizügigkeitspolice
        /// </summary>
        internal static string ProviderTypePolicySecondPillar => ResourceManager.GetString("ProviderTypePolicySecondPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Säule-3-Police
        /// </summary>
        internal static string ProviderTypePolicyThirdPillar => ResourceManager.GetString("ProviderTypePolicyThirdPillar", Culture);

        /// <summary>
        /// Looks up a localized string similar to Kein Ereignis
        /// </summary>
        internal static string EventTypeNone => ResourceManager.GetString("EventTypeNone", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensionierung
        /// </summary>
        internal static string EventTypeRetirement => ResourceManager.GetString("EventTypeRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invalidität durch Krankheit
        /// </summary>
        internal static string EventTypeDisabilityIllness => ResourceManager.GetString("EventTypeDisabilityIllness", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invalidität durch Unfall
        /// </summary>
        internal static string EventTypeDisabilityAccident => ResourceManager.GetString("EventTypeDisabilityAccident", Culture);

        /// <summary>
        /// Looks up a localized string similar to Tod durch Krankheit
        /// </summary>
        internal static string EventTypeDeathIllness => ResourceManager.GetString("EventTypeDeathIllness", Culture);

        /// <summary>
        /// Looks up a localized string similar to Tod durch Unfall
        /// </summary>
        internal static string EventTypeDeathAccident => ResourceManager.GetString("EventTypeDeathAccident", Culture);

        /// <summary>
        /// Looks up a localized string similar to Heute
        /// </summary>
        internal static string TotalisationTypeToday => ResourceManager.GetString("TotalisationTypeToday", Culture);

        /// <summary>
        /// Looks up a localized string similar to Nach Ende der Kinderrenten
        /// </summary>
        internal static string TotalisationTypeAfterChildren => ResourceManager.GetString("TotalisationTypeAfterChildren", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bei Pensionierung
        /// </summary>
        internal static string TotalisationTypeRetirement => ResourceManager.GetString("TotalisationTypeRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bei Pensionierung beider Personen
        /// </summary>
        internal static string TotalisationTypeRetirementBoth => ResourceManager.GetString("TotalisationTypeRetirementBoth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bis zur Pensionierung
        /// </summary>
        internal static string FundingGapUntilRetirement => ResourceManager.GetString("FundingGapUntilRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bis zur Pensionierung des Ehegatten/Partners
        /// </summary>
        internal static string FundingGapUntilRetirementOfSpouse => ResourceManager.GetString("FundingGapUntilRetirementOfSpouse", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bis Alter {0}
        /// </summary>
        internal static string FundingGapUntilCertainAge => ResourceManager.GetString("FundingGapUntilCertainAge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bis der Ehegatte/Partner Alter {0} erreicht
        /// </summary>
        internal static string FundingGapUntilCertainAgeOfSpouse => ResourceManager.GetString("FundingGapUntilCertainAgeOfSpouse", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bis zum Ende der Kinderrenten
        /// </summary>
        internal static string FundingGapUntilEndOfChildrenPension => ResourceManager.GetString("FundingGapUntilEndOfChildrenPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Lebenslang nach der Pensionierung
        /// </summary>
        internal static string FundingGapAfterRetirement => ResourceManager.GetString("FundingGapAfterRetirement", Culture);

        /// <summary>
        /// Looks up a localized string similar to Hauptplan
        /// </summary>
        internal static string PlanTypeCentralPlan => ResourceManager.GetString("PlanTypeCentralPlan", Culture);

        /// <summary>
        /// Looks up a localized string similar to Zwischenplan
        /// </summary>
        internal static string PlanTypeIntermediatePlan => ResourceManager.GetString("PlanTypeIntermediatePlan", Culture);

        /// <summary>
        /// Looks up a localized string similar to Vorjahre
        /// </summary>
        internal static string PlanTypePreviousYears => ResourceManager.GetString("PlanTypePreviousYears", Culture);

        /// <summary>
        /// Looks up a localized string similar to Überbrückungsrente
        /// </summary>
        internal static string PlanTypeBridgingPension => ResourceManager.GetString("PlanTypeBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Freizügigkeitskonto
        /// </summary>
        internal static string PlanTypeVestedBenefitAccount => ResourceManager.GetString("PlanTypeVestedBenefitAccount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Freizügigkeitspolice
        /// </summary>
        internal static string PlanTypeVestedBenefitPolice => ResourceManager.GetString("PlanTypeVestedBenefitPolice", Culture);
    }
}
