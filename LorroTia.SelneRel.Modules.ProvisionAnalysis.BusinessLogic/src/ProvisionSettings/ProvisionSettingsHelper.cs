/*
 * Builds provision settings objects for an analysis by getting each one from the repository's
 * provision variants and then copying the current values from the ProvisionSettingsHandler
 * singleton into it. The two static methods are independent of each other. The handler's values at
 * the time of the call are what end up in the returned object. The light-version flag changes only
 * the taxes option.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings
{
    public class ProvisionSettingsHelper
    {
        public static ProvisionGeneralSettings CreateProvisionGeneralSettings(bool isLightVersion)
        {
            ProvisionGeneralSettings generalSettings = Repository.Instance.ProvisionVariants.CreateProvisionGeneralSettings();
            generalSettings.WithAssets = ProvisionSettingsHandler.Instance.InclusiveAssets;
            generalSettings.InflationRate = ProvisionSettingsHandler.Instance.InflationRate;
            generalSettings.InterestOnCapitalRate = ProvisionSettingsHandler.Instance.InterestOnCapitalRate;
            generalSettings.WithOffers = ProvisionSettingsHandler.Instance.WithOffers;
            generalSettings.WithIncome = ProvisionSettingsHandler.Instance.WithIncome;
            generalSettings.WithIntrest = ProvisionSettingsHandler.Instance.WithIntrest;
            generalSettings.UseCapitalAsPension = ProvisionSettingsHandler.Instance.UseCapitalAsPension;
            // Taxes are forced off in the light version. With isLightVersion true the result is
            // false whatever the handler holds; with false it takes the handler's InclusiveTaxes
            // value.
            generalSettings.InclusiveTaxes = !isLightVersion && ProvisionSettingsHandler.Instance.InclusiveTaxes;
            generalSettings.WithShortTermDisability = ProvisionSettingsHandler.Instance.WithShortTermDisability;
            generalSettings.WithSpouseBenefits = ProvisionSettingsHandler.Instance.WithSpouseBenefits;
            generalSettings.UsePartnerRegularBenefits = ProvisionSettingsHandler.Instance.UsePartnerRegularBenefits;
            // An explicit enum cast does not check the value, so an out-of-range handler value
            // becomes an undefined enum member rather than throwing.
            generalSettings.GapCalculationTypeRetirement = (GapCalculationTypeRetirement)ProvisionSettingsHandler.Instance.GapCalculationTypeRetirement;
            generalSettings.GapCalculationRetirementUntilAge = ProvisionSettingsHandler.Instance.GapCalculationRetirementUntilAge;
            return generalSettings;
        }

        /// <summary>
        /// Copies the needs rates for retirement, disability, short-term disability and death, plus
        /// the gap-calculation ages and types. Unlike the general settings, no value here depends
        /// on a light-version flag.
        /// </summary>
        public static ProvisionPersonalSettings CreateProvisionPersonalSettings()
        {
            ProvisionPersonalSettings personalSettings = Repository.Instance.ProvisionVariants.CreateAProvisionPersonalSettings();
            personalSettings.RetirementNeedsRate = ProvisionSettingsHandler.Instance.RetirementNeedsRate;
            personalSettings.DisabilityNeedsRate = ProvisionSettingsHandler.Instance.DisabilityNeedsRate;
            personalSettings.DisabilityShortTermNeedsRate = ProvisionSettingsHandler.Instance.DisabilityShortTermNeedsRate;
            personalSettings.DeathNeedsRate = ProvisionSettingsHandler.Instance.DeathNeedsRate;
            personalSettings.GapCalculationDisabilityUntilAge = ProvisionSettingsHandler.Instance.GapCalculationDisabilityUntilAge;
            personalSettings.GapCalculationDeathUntilAgeSpouse = ProvisionSettingsHandler.Instance.GapCalculationDeathUntilAgeSpouse;
            // The same unchecked enum casts apply here as for the retirement gap type.
            personalSettings.GapCalculationTypeDisability = (GapCalculationTypeDisability)ProvisionSettingsHandler.Instance.GapCalculationTypeDisability;
            personalSettings.GapCalculationTypeDeath = (GapCalculationTypeDeath)ProvisionSettingsHandler.Instance.GapCalculationTypeDeath;
            return personalSettings;
        }
    }
}
