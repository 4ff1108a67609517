/*
 * Drives the popup that stores a plan definition as a template, either as a new one or in place of
 * an existing plan chosen from the definitions available at the analysis date. Construction picks
 * the first localized save type, fills description entries for every configured language and loads
 * the replaceable plans. Description editors are built over the same LocalizedString objects held
 * by the item being saved, so edits go straight into it. Accept and cancel both end by reloading
 * the parent's plan list from LobPlanDefinitionManager and closing the popup through the parent's
 * flag.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;
using LorroTia.SelneRel.Standard.Logic;
using LorroTia.SelneRel.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class PlanDefinitionPopupViewModel : CalculatableBaseViewModel
    {
        /// <summary>
        /// Group name shared by SelectedSaveAsType and IsToSaveAsReplacement, marking them as
        /// properties that change together.
        /// </summary>
        private const string PROPERTY_CHANGED_GROUP_SAVE_AS_TYPE = "SaveAsType";

        private readonly BvgPlanViewModel parent;

        private readonly DateTime dateOfAnalysis;

        private ICommand acceptCommand;

        private ICommand cancelCommand;

        private LobPlanDefinitionItem lobPlanDefinitionToSave;

        private SavePlanDefinitionAsType selectedSaveAsType;

        private LobPlanDefinitionItem selectedLobPlanDefinitionToReplace;

        public PlanDefinitionPopupViewModel(BvgPlanViewModel parent, DateTime dateOfAnalysis, LobPlanDefinitionItem lobPlanDefinitionItemToSave)
            :base(parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (lobPlanDefinitionItemToSave == null)
            {
                throw new ArgumentNullException("lobPlanDefinitionItemToSave");
            }

            this.parent = parent;
            this.dateOfAnalysis = dateOfAnalysis;
            LobPlanDefinitionToSave = lobPlanDefinitionItemToSave;
            Initialize();
        }

        public List<LobPlanDefinitionViewModel> AvailableReplaceablePlanDefinitions { get; } = new List<LobPlanDefinitionViewModel>();

        /// <summary>
        /// Created once on first read; RelayCommand asks CanSave, so Accept stays disabled while a
        /// replacement is chosen without a target plan.
        /// </summary>
        public ICommand AcceptCommand => acceptCommand ?? (acceptCommand =
                                     new RelayCommand(param => Save(), param => CanSave()));

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(param => Cancel(), null));

        private void Save()
        {

            // The save, the parent's selection change and the list reload all run inside the scope
            // RecalcDelayed returns, which ends when the using block disposes it.
            using (RecalcDelayed())
            {
                switch (SelectedSaveAsType)
                {
                    case SavePlanDefinitionAsType.NewTemplate:
                        LobPlanDefinitionManager.Instance.SavePlanDefinition(LobPlanDefinitionToSave);
                        break;
                    case SavePlanDefinitionAsType.TemplateReplacement:
                        // Replacement passes the Id of the chosen plan; CanSave keeps the command
                        // from reaching this branch with no plan selected.
                        LobPlanDefinitionManager.Instance.SavePlanDefinition(LobPlanDefinitionToSave, SelectedLobPlanDefinitionToReplace.Id);
                        break;
                }

                // Set before CleanUpValuesAndClosePopup rebuilds the parent's plan list, so the
                // parent's selection points at the item just saved.
                parent.SelectedLobPlanDefinition = LobPlanDefinitionToSave;
                CleanUpValuesAndClosePopup();
            }
        }

        private bool CanSave()
        {
            // True for a new template whatever is selected; for a replacement only once a target
            // plan is selected.
            return !IsToSaveAsReplacement || SelectedLobPlanDefinitionToReplace != null;
        }

        private void Cancel()
        {
            using (RecalcDelayed())
            {
                CleanUpValuesAndClosePopup();
            }
        }

        public LobPlanDefinitionItem LobPlanDefinitionToSave
        {
            get { return lobPlanDefinitionToSave; }
            set
            {
                lobPlanDefinitionToSave = value;
                RaisePropertyChanged("LobPlanDefinitionToSave");
            }
        }

        public IList<EnumLocalized<SavePlanDefinitionAsType>> AvailableSaveTypes { get; private set; }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_SAVE_AS_TYPE)]
        public SavePlanDefinitionAsType SelectedSaveAsType
        {
            get { return selectedSaveAsType; }
            set
            {
                selectedSaveAsType = value;
                RaisePropertyChanged("SelectedSaveAsType");
                // IsToSaveAsReplacement is derived from this value, so its change is raised here
                // as well.
                RaisePropertyChanged(() => IsToSaveAsReplacement);
            }
        }

        [PropertyChangedGroup(PROPERTY_CHANGED_GROUP_SAVE_AS_TYPE)]
        public bool IsToSaveAsReplacement
        {
            get { return SelectedSaveAsType == SavePlanDefinitionAsType.TemplateReplacement; }
        }

        public ObservableCollection<LocalizableStringViewModel> LocalizedDescriptionViewModels { get; set; }

        public LobPlanDefinitionItem SelectedLobPlanDefinitionToReplace
        {
            get { return selectedLobPlanDefinitionToReplace; }
            set
            {
                selectedLobPlanDefinitionToReplace = value;
                // Picking a target copies a clone of its description over the item being saved, so
                // the saved template takes the replaced plan's texts while later edits leave that
                // plan's own description untouched; the editors are then rebuilt over the new
                // strings.
                this.LobPlanDefinitionToSave.Description = value.Description.Clone();
                InitializeDescriptionViewModels();
                RaisePropertyChanged("SelectedLobPlanDefinitionToReplace");
            }
        }

        private void Initialize()
        {
            SavePlanDefinitionAsTypeLocalizer savePlanDefinitionAsTypeLocalizer = new SavePlanDefinitionAsTypeLocalizer();
            AvailableSaveTypes = savePlanDefinitionAsTypeLocalizer.GetLocalizedEnumListOrderBySequence();
            // First throws if the localizer returns no save types; the order by sequence decides
            // which type is the default.
            SelectedSaveAsType = AvailableSaveTypes.First().Value;

            InitializeDescriptions();

            // The replace list is filled once here and is not refreshed while the popup is open.
            IList<LobPlanDefinitionItem> availablePlanDefinitions = LobPlanDefinitionManager.Instance.GetPlanDefinitions(dateOfAnalysis, true);
            AvailableReplaceablePlanDefinitions.AddRange(availablePlanDefinitions.Select(plan => new LobPlanDefinitionViewModel(plan)));
        }

        private void InitializeDescriptions()
        {
            // Resolved once before the loop and used as the starting text for every language the
            // description lacks. For example, with languages de, fr and it and only a de entry, fr
            // and it each get a new entry holding this text.
            string localizedDescription = LanguageHelper.GetText(LobPlanDefinitionToSave.Description);

            foreach (Language language in LanguageConfiguration.GetAvailableLanguages())
            {
                // Language codes are compared case-insensitively here, as when building the
                // editors.
                if (LobPlanDefinitionToSave.Description.LocalizedStrings.All(desc => !string.Equals(desc.LanguageCode, language.LanguageCode, StringComparison.OrdinalIgnoreCase)))
                {
                    LocalizedString locDesription = new LocalizedString
                                                    {
                                                        LanguageCode = language.LanguageCode,
                                                        Text = localizedDescription,
                                                    };

                    this.LobPlanDefinitionToSave.Description.LocalizedStrings.Add(locDesription);
                }
            }

            InitializeDescriptionViewModels();
        }

        private void InitializeDescriptionViewModels()
        {
            List<Language> availableLanguages = LanguageConfiguration.GetAvailableLanguages().ToList();

            // The existing collection is cleared rather than replaced, because the property setter
            // raises no change notification and bound views would keep the first instance.
            if (LocalizedDescriptionViewModels == null)
            {
                LocalizedDescriptionViewModels = new ObservableCollection<LocalizableStringViewModel>();
            }
            else
            {
                LocalizedDescriptionViewModels.Clear();
            }

            foreach (Language language in availableLanguages)
            {
                // SingleOrDefault throws if two strings share a language code ignoring case.
                LocalizedString currentDescription = LobPlanDefinitionToSave.Description.LocalizedStrings.SingleOrDefault(desc => string.Equals(language.LanguageCode, desc.LanguageCode, StringComparison.OrdinalIgnoreCase));
                // Fallback entries are created with the language code and added to the
                // description, so text typed into them is saved.
                if (currentDescription == null)
                {
                    currentDescription = new LocalizedString();
                    currentDescription.LanguageCode = language.LanguageCode;
                    LobPlanDefinitionToSave.Description.LocalizedStrings.Add(currentDescription);
                }

                // Each editor gets the full language list along with its own string.
                LocalizedDescriptionViewModels.Add(new LocalizableStringViewModel(currentDescription, availableLanguages));
            }
        }

        private void CleanUpValuesAndClosePopup()
        {
            // Reloaded from the manager after any save so the parent's list includes the stored
            // template; the parent's list is cleared and refilled rather than replaced.
            IList<LobPlanDefinitionItem> plans = LobPlanDefinitionManager.Instance.GetPlanDefinitions(dateOfAnalysis);
            parent.SavingsPlanList.Clear();
            parent.SavingsPlanList.AddRange(plans.Select(plan => new LobPlanDefinitionViewModel(plan)));
            parent.RaisePropertyChanged(() => parent.LobPlanDefinitionName);
            // The popup is closed through this parent flag.
            parent.IsSavePlanDefinitionTemplatePopupOpen = false;
        }
    }
}
