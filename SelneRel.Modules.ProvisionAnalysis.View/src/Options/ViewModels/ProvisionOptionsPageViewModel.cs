/*
 * Backs an options page for provision settings by copying values out of the
 * ProvisionSettingsHandler singleton and plan definitions out of LobPlanDefinitionManager, letting
 * bindings edit the copies, and writing them back only when Save is called. The constructor runs
 * Load, which fills the backing fields directly, so the page starts with no value marked as
 * changed. Each property setter stores its value, sets its own HasChanged flag and raises
 * PropertyChanged. Save then writes back only the flagged settings, and skips the settings
 * entirely while shared settings are locked. Each gap calculation type is paired with an optional
 * until-age that is cleared whenever the chosen type does not need one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels
{
    /// <summary>
    /// The ViewModel for Provision Options
    /// </summary>
    public class ProvisionOptionsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields for the bound properties; Load assigns them directly so that loading
        /// neither raises PropertyChanged nor sets any HasChanged flag.
        /// </summary>
        private GapCalculationTypeDisability gapCalculationTypeDisability;
        private GapCalculationTypeRetirement gapCalculationTypeRetirement;
        private GapCalculationTypeDeath gapCalculationTypesDeath;
        private decimal inflationRate;
        private decimal capitalizationInterest;
        private bool inclusivePartner;
        private bool usePartnerRegularBenefits;
        private bool inclusiveOffers;
        private bool inclusiveAssets;
        private bool disabilityShortTerm;
        private bool withIncome;
        private bool withIntrest;
        bool inclusiveTaxes;
        bool useCapitalAsPension;
        int pensionAgeMale;
        int pensionAgeFemale;
        decimal retirementRequirement;
        decimal deathRequirement;
        decimal disabilityRequirement;
        decimal disabilityShortTermNeedsRate;
        /// <summary>
        /// Nullable so the page can show an empty age; the type setters set these to null when the
        /// selected type needs no age, and Save turns null into 0 through GetValueOrDefault.
        /// </summary>
        int? gapRetirementAge;
        int? gapDisabilityAge;
        int? gapDeathAge;

        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapCalculationTypeDisabilityHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapCalculationTypeRetirementHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapCalculationTypesDeathHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool inflationRateHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool capitalizationInterestHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool inclusivePartnerHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool usePartnerRegularBenefitsHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool inclusiveOffersHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool inclusiveAssetsHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool disabilityShortTermHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool withIncomeHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool withIntrestHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool inclusiveTaxesHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool useCapitalAsPensionHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool pensionAgeMaleHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool pensionAgeFemaleHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool retirementRequirementHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool deathRequirementHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool disabilityRequirementHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool disabilityShortTermNeedsRateHasChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapRetirementAgeChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapDisabilityAgeChanged;
        /// <summary>
        /// indicates if settings value changed
        /// </summary>
        private bool gapDeathAgeChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvisionOptionsPageViewModel"/> class. 
        /// </summary>
        /// <param name="isLightVersion">Indicates, if the ProvisionOption is grayed out to indicate, that the provision optionpages will not influence the calculation.</param>
        public ProvisionOptionsPageViewModel(bool isLightVersion)
        {
            // Must be created before Load runs, because Load appends the plan definition view
            // models to this collection and would fail on a null collection.
            LobPlanDefinitions = new ObservableCollection<LobPlanDefinitionViewModel>();

            // The localized choice lists for the three gap type selectors are built once here;
            // they are independent of the stored settings and can be set before or after Load.
            GapCalculationTypesDeath = new GapCalculationTypeDeathLocalizer().GetLocalizedEnumList();
            GapCalculationTypesDisability = new GapCalculationTypeDisabilityLocalizer().GetLocalizedEnumList();
            GapCalculationTypesRetirement = new GapCalculationTypeRetirementLocalizer().GetLocalizedEnumList();

            // Only stored for binding; nothing else in this class reads it, and Save behaves the
            // same whatever it holds.
            IsLightVersion = isLightVersion;

            // Load runs last so the collection above exists; it reads every setting through the
            // handler singleton at construction time, so later changes made elsewhere are not seen
            // by this instance.
            this.Load();
        }

        /// <summary>
        /// The GapCalculationTypesRetirementList
        /// </summary>
        public IList<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<GapCalculationTypeRetirement>> GapCalculationTypesRetirement { get; set; }

        /// <summary>
        /// The currently selected GapCalculationTypeRetirement
        /// </summary>
        public GapCalculationTypeRetirement GapCalculationTypeRetirement
        {
            get
            {
                return this.gapCalculationTypeRetirement;
            }

            set
            {
                // Writes the field and sets the change flag even when the new value equals the old
                // one, so re-selecting the same type still makes Save write it back.
                this.gapCalculationTypeRetirement = value;
                this.gapCalculationTypeRetirementHasChanged = true;
                RaisePropertyChanged("GapCalculationTypeRetirement");
                // The required flag is derived from the type, so bindings must re-read it whenever
                // the type changes.
                RaisePropertyChanged(() => this.IsGapCalculationTypeRetirementRequired);

                // Goes through the GapRetirementAge property rather than the field, so its change
                // flag is set too. Example: switching away from UntilCertainAge makes the age
                // null, and Save then stores 0 as the retirement until-age.
                if(! this.IsGapCalculationTypeRetirementRequired)
                {
                    this.GapRetirementAge = null;
                }
            }
        }

        /// <summary>
        /// The GapRetirementAge
        /// </summary>
        public int? GapRetirementAge
        {
            get
            {
                return this.gapRetirementAge;
            }

            set
            {
                // Any write marks the age as changed, including the null written by the type
                // setter above.
                this.gapRetirementAge = value;
                this.gapRetirementAgeChanged = true;
                this.RaisePropertyChanged("GapRetirementAge");
                // The required flag does not depend on the age, but it is raised again here so
                // validation bound to the pair can refresh together.
                this.RaisePropertyChanged(() => this.IsGapCalculationTypeRetirementRequired);
            }
        }

        /// <summary>
        /// Is the Gap-Retirement-Age required?
        /// </summary>
        public bool IsGapCalculationTypeRetirementRequired
        {
            get
            {
                // Of the retirement types shown here, only these two need an age. Disability and
                // death each need one only with their own until-age type.
                return this.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAge ||
                this.GapCalculationTypeRetirement == GapCalculationTypeRetirement.UntilCertainAgeOfSpouse;
            }
        }

        /// <summary>
        /// The GapCalculationTypesDisabilityList
        /// </summary>
        public IList<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<GapCalculationTypeDisability>> GapCalculationTypesDisability { get; set; }

        /// <summary>
        /// The currently selected GapCalculationTypeDisability
        /// </summary>
        public GapCalculationTypeDisability GapCalculationTypeDisability
        {
            get
            {
                return this.gapCalculationTypeDisability;
            }

            set
            {
                // Same pattern as the retirement type: store, flag as changed, notify, then clear
                // the age when it is no longer needed.
                this.gapCalculationTypeDisability = value;
                this.gapCalculationTypeDisabilityHasChanged = true;
                RaisePropertyChanged("GapCalculationTypeDisability");
                RaisePropertyChanged(() => this.IsGapCalculationTypeDisabilityRequired);

                // Example: moving from UntilCertainAge to any other disability type sets
                // GapDisabilityAge to null, and Save later writes 0 to
                // GapCalculationDisabilityUntilAge.
                if(! this.IsGapCalculationTypeDisabilityRequired)
                {
                    this.GapDisabilityAge = null;
                }
            }
        }

        /// <summary>
        /// The GapDisabilityAge
        /// </summary>
        public int? GapDisabilityAge
        {
            get
            {
                return this.gapDisabilityAge;
            }

            set
            {
                // Also reached from the disability type setter, so a cleared age is flagged and
                // saved like a user edit.
                this.gapDisabilityAge = value;
                this.gapDisabilityAgeChanged = true;
                this.RaisePropertyChanged("GapDisabilityAge");
                this.RaisePropertyChanged(() => this.IsGapCalculationTypeDisabilityRequired);
            }
        }

        /// <summary>
        /// Is the Gap-Disability-Age required?
        /// </summary>
        public bool IsGapCalculationTypeDisabilityRequired
        {
            get
            {
                // Only UntilCertainAge makes the disability age required; for every other
                // disability type the age is cleared by the type setter.
                return this.GapCalculationTypeDisability == GapCalculationTypeDisability.UntilCertainAge;
            }
        }

        /// <summary>
        /// The GapCalculationTypesDeadthList
        /// </summary>
        public IList<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<GapCalculationTypeDeath>> GapCalculationTypesDeath { get; set; }

        /// <summary>
        /// The currently selected GapCalculationTypeDeath
        /// </summary>
        public GapCalculationTypeDeath GapCalculationTypeDeath
        {
            get
            {
                return this.gapCalculationTypesDeath;
            }

            set
            {
                // The backing field carries a plural name, but it holds the single selected death
                // type.
                this.gapCalculationTypesDeath = value;
                this.gapCalculationTypesDeathHasChanged = true;
                RaisePropertyChanged("GapCalculationTypeDeath");
                RaisePropertyChanged(() => this.IsGapCalculationTypeDeathRequired);

                // A death type other than UntilCertainAgeOfSpouse clears the spouse age, which
                // Save then stores as 0.
                if(! this.IsGapCalculationTypeDeathRequired)
                {
                    this.GapDeathAge = null;
                }
            }
        }

        /// <summary>
        /// The GapDeathAge
        /// </summary>
        public int? GapDeathAge
        {
            get
            {
                return this.gapDeathAge;
            }

            set
            {
                // Sets the flag that makes Save write GapCalculationDeathUntilAgeSpouse.
                this.gapDeathAge = value;
                this.gapDeathAgeChanged = true;
                this.RaisePropertyChanged("GapDeathAge");
                this.RaisePropertyChanged(() => this.IsGapCalculationTypeDeathRequired);
            }
        }

        /// <summary>
        /// Is the Gap-Death-Age required?
        /// </summary>
        public bool IsGapCalculationTypeDeathRequired
        {
            get
            {
                // The death age is tied to the spouse's age, matching the handler property
                // GapCalculationDeathUntilAgeSpouse that Save writes it to.
                return this.GapCalculationTypeDeath == GapCalculationTypeDeath.UntilCertainAgeOfSpouse;
            }
        }

        /// <summary>
        /// The InflationRate
        /// </summary>
        public decimal InflationRate
        {
            get { return this.inflationRate; }
            set
            {
                // No range check is made here; any decimal the binding delivers is kept and later
                // written to the handler.
                this.inflationRate = value;
                this.inflationRateHasChanged = true;
                RaisePropertyChanged("InflationRate");
            }
        }

        /// <summary>
        /// The InterestOnCapitalRate (CapitalizationInterest)
        /// </summary>
        public decimal CapitalizationInterest
        {
            get { return this.capitalizationInterest; }
            set
            {
                // Save writes this to the handler's InterestOnCapitalRate, so the page name and
                // the stored name differ.
                this.capitalizationInterest = value;
                this.capitalizationInterestHasChanged = true;
                RaisePropertyChanged("CapitalizationInterest");
            }
        }

        /// <summary>
        /// Indicates, if the ProvisionOption is grayed out.
        /// </summary>
        public bool IsLightVersion { get; private set;}

        /// <summary>
        /// The InclusivePartner
        /// </summary>
        public bool InclusivePartner
        {
            get { return this.inclusivePartner; }
            set
            {
                // Save writes this to the handler's WithSpouseBenefits.
                this.inclusivePartner = value;
                this.inclusivePartnerHasChanged = true;
                RaisePropertyChanged("InclusivePartner");
            }
        }

        /// <summary>
        /// The UsePartnerRegularBenefits
        /// </summary>
        public bool UsePartnerRegularBenefits
        {
            get { return this.usePartnerRegularBenefits; }
            set
            {
                this.usePartnerRegularBenefits = value;
                this.usePartnerRegularBenefitsHasChanged = true;
                RaisePropertyChanged("UsePartnerRegularBenefits");
            }
        }

        /// <summary>
        /// The InclusiveOffers
        /// </summary>
        public bool InclusiveOffers
        {
            get { return this.inclusiveOffers; }
            set
            {
                // Save writes this to the handler's WithOffers.
                this.inclusiveOffers = value;
                this.inclusiveOffersHasChanged = true;
                RaisePropertyChanged("InclusiveOffers");
            }
        }

        /// <summary>
        /// The InclusiveAssets
        /// </summary>
        public bool InclusiveAssets
        {
            get { return this.inclusiveAssets; }
            set
            {
                this.inclusiveAssets = value;
                this.inclusiveAssetsHasChanged = true;
                RaisePropertyChanged("InclusiveAssets");
            }
        }

        /// <summary>
        /// The DisabilityShortTerm
        /// </summary>
        public bool DisabilityShortTerm
        {
            get { return this.disabilityShortTerm; }
            set
            {
                // Save writes this to the handler's WithShortTermDisability.
                this.disabilityShortTerm = value;
                this.disabilityShortTermHasChanged = true;
                RaisePropertyChanged("DisabilityShortTerm");
            }
        }

        /// <summary>
        /// The WithIncome
        /// </summary>
        public bool WithIncome
        {
            get { return this.withIncome; }
            set
            {
                this.withIncome = value;
                this.withIncomeHasChanged = true;
                RaisePropertyChanged("WithIncome");
            }
        }

        /// <summary>
        /// The WithIntrest
        /// </summary>
        public bool WithIntrest
        {
            get { return this.withIntrest; }
            set
            {
                this.withIntrest = value;
                this.withIntrestHasChanged = true;
                RaisePropertyChanged("WithIntrest");
            }
        }

        /// <summary>
        /// The InclusiveTaxes
        /// </summary>
        public bool InclusiveTaxes
        {
            get { return this.inclusiveTaxes; }
            set
            {
                this.inclusiveTaxes = value;
                this.inclusiveTaxesHasChanged = true;
                RaisePropertyChanged("InclusiveTaxes");
            }
        }

        /// <summary>
        /// The UseCapitalAsPension
        /// </summary>
        public bool UseCapitalAsPension
        {
            get { return this.useCapitalAsPension; }
            set
            {
                this.useCapitalAsPension = value;
                this.useCapitalAsPensionHasChanged = true;
                RaisePropertyChanged("UseCapitalAsPension");
            }
        }

        /// <summary>
        /// The PensionAge (Male)
        /// </summary>
        public int PensionAgeMale
        {
            get { return this.pensionAgeMale; }
            set
            {
                // Stored as given, with no check against the female pension age or any limit.
                this.pensionAgeMale = value;
                this.pensionAgeMaleHasChanged = true;
                RaisePropertyChanged("PensionAgeMale");
            }
        }

        /// <summary>
        /// The PensionAge (Female)
        /// </summary>
        public int PensionAgeFemale
        {
            get { return this.pensionAgeFemale; }
            set
            {
                this.pensionAgeFemale = value;
                this.pensionAgeFemaleHasChanged = true;
                RaisePropertyChanged("PensionAgeFemale");
            }
        }

        /// <summary>
        /// The RetirementNeedsRate (RetirementRequirement in Provision-Options)
        /// </summary>
        public decimal RetirementRequirement
        {
            get { return this.retirementRequirement; }
            set
            {
                // Save writes this to the handler's RetirementNeedsRate.
                this.retirementRequirement = value;
                this.retirementRequirementHasChanged = true;
                RaisePropertyChanged("RetirementRequirement");
            }
        }

        /// <summary>
        /// The DeathNeedsRate (DeathRequirement in Provision-Options)
        /// </summary>
        public decimal DeathRequirement
        {
            get { return this.deathRequirement; }
            set
            {
                // Save writes this to the handler's DeathNeedsRate.
                this.deathRequirement = value;
                this.deathRequirementHasChanged = true;
                RaisePropertyChanged("DeathRequirement");
            }
        }

        /// <summary>
        /// The DisabilityNeedsRate (DisabilityRequirement in Provision-Options)
        /// </summary>
        public decimal DisabilityRequirement
        {
            get { return this.disabilityRequirement; }
            set
            {
                // Save writes this to the handler's DisabilityNeedsRate.
                this.disabilityRequirement = value;
                this.disabilityRequirementHasChanged = true;
                RaisePropertyChanged("DisabilityRequirement");
            }
        }

        /// <summary>
        /// The DisabilityShortTermNeedsRate
        /// </summary>
        public decimal DisabilityShortTermNeedsRate
        {
            get { return this.disabilityShortTermNeedsRate; }
            set
            {
                // Save writes this to the handler property of the same name.
                this.disabilityShortTermNeedsRate = value;
                this.disabilityShortTermNeedsRateHasChanged = true;
                RaisePropertyChanged("DisabilityShortTermNeedsRate");
            }
        }

        /// <summary>
        /// The ObservableCollection of LobPlanDefinitions
        /// </summary>
        public ObservableCollection<LobPlanDefinitionViewModel> LobPlanDefinitions { get; set; }

        /// <summary>
        /// Indicates, if the provision settings are Shared or not
        /// </summary>
        public bool IsSharedSettingProvisionLocked
        {
            get
            {
                // Read live from the handler on each access and never cached; no PropertyChanged
                // is raised for it, so bindings see a new value only when they re-read it.
                return ProvisionSettingsHandler.Instance.IsSharedSettingProvisionLocked;
            }
        }

        /// <summary>
        /// Deletes a LobPlanDefinition
        /// </summary>
        /// <param name="lobPlanDefinitionViewModel">LobPlanDefinitionViewModel to delete</param>
        public void DeleteLobPlanDefinition(LobPlanDefinitionViewModel lobPlanDefinitionViewModel)
        {
            // Only removes the entry from the page's collection; storage is touched later, when
            // Save finds that a stored custom definition has no matching editable entry left.
            // Removing a read-only default entry changes nothing in storage, because Save only
            // deletes ids taken from the custom list.
            this.LobPlanDefinitions.Remove(lobPlanDefinitionViewModel);
        }

        /// <summary>
        /// Save the Provision-Options
        /// </summary>
        public void Save()
        {
            // Walks the stored custom definitions, the same set that Load wrapped as editable
            // entries, to find those the user removed from the page.
            foreach (var lobPlanDefinition in LobPlanDefinitionManager.Instance.GetPlanDefinitions(DateTime.Today, true))
            {
                // A stored definition is kept only when an editable entry with the same Id is
                // still in the collection; a read-only entry with that Id does not count.
                var planDefinition = this.LobPlanDefinitions.FirstOrDefault(p => p.LobPlanDefinition.Id == lobPlanDefinition.Id && !p.IsReadOnly);

                if (planDefinition == null)
                {
                    // Deletes immediately through the manager, before the remaining definitions
                    // are saved below.
                    LobPlanDefinitionManager.Instance.DeletePlanDefinion(lobPlanDefinition.Id);
                }
            }

            // Every editable entry is passed on, including entries added on the page that have no
            // stored counterpart yet.
            var customPlanDefinitions = this.LobPlanDefinitions.Where(p => !p.IsReadOnly).ToList();

            // Hands over the LobPlanDefinition objects held by the view models, which in Load were
            // built from Clone() results and carry any edits made on the page.
            LobPlanDefinitionManager.Instance.SavePlanDefinitions(customPlanDefinitions.Select(p => p.LobPlanDefinition).ToList());

            // Plan definitions above are saved even while shared settings are locked; only the
            // provision settings below are skipped, and in that case the handler's Save is not
            // called either.
            if (ProvisionSettingsHandler.Instance.IsSharedSettingProvisionLocked)
            {
                return;
            }

            // Each setting is written only when its flag was set by a property setter, so values
            // the user never touched are not assigned back to the handler.
            if (this.inflationRateHasChanged)
            {
                ProvisionSettingsHandler.Instance.InflationRate = this.InflationRate;
            }

            if (this.capitalizationInterestHasChanged)
            {
                ProvisionSettingsHandler.Instance.InterestOnCapitalRate = this.CapitalizationInterest;
            }

            if (this.inclusivePartnerHasChanged)
            {
                ProvisionSettingsHandler.Instance.WithSpouseBenefits = this.InclusivePartner;
            }

            if (this.usePartnerRegularBenefitsHasChanged)
            {
                ProvisionSettingsHandler.Instance.UsePartnerRegularBenefits = this.UsePartnerRegularBenefits;
            }

            if (this.inclusiveOffersHasChanged)
            {
                ProvisionSettingsHandler.Instance.WithOffers = this.InclusiveOffers;
            }

            if (this.inclusiveAssetsHasChanged)
            {
                ProvisionSettingsHandler.Instance.InclusiveAssets = this.InclusiveAssets;
            }

            if (this.disabilityShortTermHasChanged)
            {
                ProvisionSettingsHandler.Instance.WithShortTermDisability = this.DisabilityShortTerm;
            }

            if (this.withIncomeHasChanged)
            {
                ProvisionSettingsHandler.Instance.WithIncome = this.WithIncome;
            }

            if (this.withIntrestHasChanged)
            {
                ProvisionSettingsHandler.Instance.WithIntrest = this.WithIntrest;
            }

            if (this.inclusiveTaxesHasChanged)
            {
                ProvisionSettingsHandler.Instance.InclusiveTaxes = this.InclusiveTaxes;
            }

            if (this.useCapitalAsPensionHasChanged)
            {
                ProvisionSettingsHandler.Instance.UseCapitalAsPension = this.UseCapitalAsPension;
            }

            if (this.gapCalculationTypeDisabilityHasChanged)
            {
                // The enum is stored as its int value, the reverse of the cast in Load.
                ProvisionSettingsHandler.Instance.GapCalculationTypeDisability = (int)this.GapCalculationTypeDisability;
            }

            if (this.gapCalculationTypeRetirementHasChanged)
            {
                ProvisionSettingsHandler.Instance.GapCalculationTypeRetirement = (int)this.GapCalculationTypeRetirement;
            }

            if (this.gapCalculationTypesDeathHasChanged)
            {
                ProvisionSettingsHandler.Instance.GapCalculationTypeDeath = (int)this.GapCalculationTypeDeath;
            }

            if (this.gapRetirementAgeChanged)
            {
                // A cleared age is null here, so GetValueOrDefault writes 0. Example: the type was
                // switched away from UntilCertainAge, the setter nulled the age, and 0 is stored.
                ProvisionSettingsHandler.Instance.GapCalculationRetirementUntilAge = this.GapRetirementAge.GetValueOrDefault();
            }

            if (this.gapDisabilityAgeChanged)
            {
                ProvisionSettingsHandler.Instance.GapCalculationDisabilityUntilAge = this.GapDisabilityAge.GetValueOrDefault();
            }

            if (this.gapDeathAgeChanged)
            {
                // The death age goes to the spouse-based until-age property, matching the only
                // death type that requires it.
                ProvisionSettingsHandler.Instance.GapCalculationDeathUntilAgeSpouse = this.GapDeathAge.GetValueOrDefault();
            }

            if (this.pensionAgeMaleHasChanged)
            {
                ProvisionSettingsHandler.Instance.PensionAgeMale = this.PensionAgeMale;
            }

            if (this.pensionAgeFemaleHasChanged)
            {
                ProvisionSettingsHandler.Instance.PensionAgeFemale = this.PensionAgeFemale;
            }

            if (this.retirementRequirementHasChanged)
            {
                ProvisionSettingsHandler.Instance.RetirementNeedsRate = this.RetirementRequirement;
            }

            if (this.deathRequirementHasChanged)
            {
                ProvisionSettingsHandler.Instance.DeathNeedsRate = this.DeathRequirement;
            }

            if (this.disabilityRequirementHasChanged)
            {
                ProvisionSettingsHandler.Instance.DisabilityNeedsRate = this.DisabilityRequirement;
            }

            if (this.disabilityShortTermNeedsRateHasChanged)
            {
                ProvisionSettingsHandler.Instance.DisabilityShortTermNeedsRate = this.DisabilityShortTermNeedsRate;
            }

            // Persists the handler after all assignments above. The HasChanged flags are not
            // reset, so a second Save on the same instance writes the same fields again.
            ProvisionSettingsHandler.Instance.Save();
        }

        /// <summary>
        /// Load the Provision-Options
        /// </summary>
        private void Load()
        {
            // Fields are assigned directly instead of through the properties, so no change flag is
            // set, no notification is raised, and the type setters' age clearing does not run.
            this.inflationRate = ProvisionSettingsHandler.Instance.InflationRate;
            this.capitalizationInterest = ProvisionSettingsHandler.Instance.InterestOnCapitalRate;
            this.inclusivePartner = ProvisionSettingsHandler.Instance.WithSpouseBenefits;
            this.usePartnerRegularBenefits = ProvisionSettingsHandler.Instance.UsePartnerRegularBenefits;
            this.inclusiveOffers = ProvisionSettingsHandler.Instance.WithOffers;
            this.inclusiveAssets = ProvisionSettingsHandler.Instance.InclusiveAssets;
            this.disabilityShortTerm = ProvisionSettingsHandler.Instance.WithShortTermDisability;
            this.withIncome = ProvisionSettingsHandler.Instance.WithIncome;
            this.withIntrest = ProvisionSettingsHandler.Instance.WithIntrest;
            this.inclusiveTaxes = ProvisionSettingsHandler.Instance.InclusiveTaxes;
            this.useCapitalAsPension = ProvisionSettingsHandler.Instance.UseCapitalAsPension;
            this.pensionAgeMale = ProvisionSettingsHandler.Instance.PensionAgeMale;
            this.pensionAgeFemale = ProvisionSettingsHandler.Instance.PensionAgeFemale;
            this.retirementRequirement = ProvisionSettingsHandler.Instance.RetirementNeedsRate;
            this.deathRequirement = ProvisionSettingsHandler.Instance.DeathNeedsRate;
            this.disabilityRequirement = ProvisionSettingsHandler.Instance.DisabilityNeedsRate;
            this.disabilityShortTermNeedsRate = ProvisionSettingsHandler.Instance.DisabilityShortTermNeedsRate;
            // Ages are loaded as stored even when the loaded type does not require one; they are
            // only cleared later if the user changes the type.
            this.gapRetirementAge = ProvisionSettingsHandler.Instance.GapCalculationRetirementUntilAge;
            this.gapDisabilityAge = ProvisionSettingsHandler.Instance.GapCalculationDisabilityUntilAge;
            this.gapDeathAge = ProvisionSettingsHandler.Instance.GapCalculationDeathUntilAgeSpouse;

            // The stored int is cast to the enum without checking that it names a defined member;
            // Save casts it back to int unchanged.
            this.gapCalculationTypeDisability = (GapCalculationTypeDisability)ProvisionSettingsHandler.Instance.GapCalculationTypeDisability;
            this.gapCalculationTypeRetirement = (GapCalculationTypeRetirement)ProvisionSettingsHandler.Instance.GapCalculationTypeRetirement;
            this.gapCalculationTypesDeath = (GapCalculationTypeDeath)ProvisionSettingsHandler.Instance.GapCalculationTypeDeath;

            // Passing false returns the default definitions and true returns the custom ones; Save
            // fetches with true in the same way to find removed custom entries.
            var defaultLobPlanDefinitions = LobPlanDefinitionManager.Instance.GetPlanDefinitions(DateTime.Today, false);
            var customLobPlanDefinitions = LobPlanDefinitionManager.Instance.GetPlanDefinitions(DateTime.Today, true);

            // Defaults are added first and wrapped with true as the third constructor argument,
            // custom ones after them with false. Save selects entries whose IsReadOnly is false
            // and matches them against the custom list, so this pairing decides which entries can
            // be saved or deleted.
            this.LobPlanDefinitions.AddRange(defaultLobPlanDefinitions.Select(plan => new LobPlanDefinitionViewModel(this, plan.Clone(), true)));
            this.LobPlanDefinitions.AddRange(customLobPlanDefinitions.Select(plan => new LobPlanDefinitionViewModel(this, plan.Clone(), false)));            
        }
    }
}
