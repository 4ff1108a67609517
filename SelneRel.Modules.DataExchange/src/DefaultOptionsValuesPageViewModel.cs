using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.ModuleHandler;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    /// <summary>
    /// Edits the default values (year, canton, municipality, denomination, parish). The choices offered
    /// follow each other: a new canton or year offers its municipalities, a new municipality or
    /// denomination its parishes. <see cref="Save"/> stores them as the user's settings.
    /// </summary>
    internal class DefaultOptionsValuesPageViewModel : ViewModelBase
    {
        private int selectedYear;
        private CantonType selectedCanton;
        private string selectedMunicipality;
        private DenominationType selectedDenomination;
        private string selectedParish;
        private ICommand resetUserSettingsCommand;

        /// <summary>
        /// The year, canton and denomination lists are fixed for the life of the page; only
        /// municipalities and parishes change with the selection.
        /// </summary>
        public DefaultOptionsValuesPageViewModel()
        {
            AvailableYears = DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList();
            AvailableCantons = new CantonTypeLocalizer().GetLocalizedEnumList();
            AvailableDenominations = new DenominationTypeLocalizer().GetLocalizedEnumList();
            Load();
        }

        public IList<int> AvailableYears { get; }

        public IList<EnumLocalized<CantonType>> AvailableCantons { get; }

        public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; }

        public ObservableCollection<string> AvailableMunicipalities { get; } = new ObservableCollection<string>();

        public ObservableCollection<string> AvailableParishes { get; } = new ObservableCollection<string>();

        public int SelectedYear
        {
            get => selectedYear;
            // There is no change check: setting any value, even the same one, rebuilds the
            // municipalities and, through them, the parishes.
            set
            {
                selectedYear = value;
                RaisePropertyChanged(() => SelectedYear);
                ReloadMunicipalities();
            }
        }

        public CantonType SelectedCanton
        {
            get => selectedCanton;
            set
            {
                selectedCanton = value;
                RaisePropertyChanged(() => SelectedCanton);
                ReloadMunicipalities();
            }
        }

        public string SelectedMunicipality
        {
            get => selectedMunicipality;
            // The parish reload runs from here, so when ReloadMunicipalities sets this property it
            // also refreshes the parishes.
            set
            {
                selectedMunicipality = value;
                RaisePropertyChanged(() => SelectedMunicipality);
                ReloadParishes();
            }
        }

        public DenominationType SelectedDenomination
        {
            get => selectedDenomination;
            set
            {
                selectedDenomination = value;
                RaisePropertyChanged(() => SelectedDenomination);
                ReloadParishes();
            }
        }

        public string SelectedParish
        {
            get => selectedParish;
            set
            {
                selectedParish = value;
                RaisePropertyChanged(() => SelectedParish);
            }
        }

        /// <summary>
        /// True when the customer's shared settings hold default values the user can go back to.
        /// </summary>
        public bool HasSharedSettings => DataExchangeSettings.Instance.HasSharedSettings;

        public ICommand ResetUserSettingsCommand => resetUserSettingsCommand ??= new RelayCommand(param => ResetUserSettings());

        /// <summary>
        /// Writes all five as the user's settings and persists them. The year is stored with the
        /// invariant culture and the enums by name, the forms DefaultValues parses back.
        /// </summary>
        public void Save()
        {
            var settings = DataExchangeSettings.Instance;
            settings.DefaultYear = SelectedYear.ToString(CultureInfo.InvariantCulture);
            settings.DefaultCanton = SelectedCanton.ToString();
            settings.DefaultMunicipality = SelectedMunicipality;
            settings.DefaultDenomination = SelectedDenomination.ToString();
            settings.DefaultParish = SelectedParish;
            settings.Save();

            // Drops the values the module's DefaultValues has cached, so new calculations read the
            // saved ones; skipped when the module or its values are absent.
            TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>()?.DefaultValues?.ClearValues();
        }

        /// <summary>
        /// Fields are set directly so the setters don't reload lists from a half-set state. The one
        /// reload at the end sets the municipality and, through its setter, the parishes and the
        /// parish, raising their change events; the other three are raised here by hand.
        /// </summary>
        private void Load()
        {
            var defaults = new DefaultValues();
            selectedYear = defaults.DefaultYear;
            selectedCanton = defaults.DefaultCanton;
            selectedDenomination = defaults.DefaultDenomination;
            selectedMunicipality = defaults.DefaultMunicipality;
            selectedParish = defaults.DefaultParish;
            ReloadMunicipalities();

            RaisePropertyChanged(() => SelectedYear);
            RaisePropertyChanged(() => SelectedCanton);
            RaisePropertyChanged(() => SelectedDenomination);
        }

        /// <summary>
        /// Only the in-memory user values are reset; they are persisted, and the module's cached
        /// values cleared, only when Save runs.
        /// </summary>
        private void ResetUserSettings()
        {
            DataExchangeSettings.Instance.ResetUserSettings();
            Load();
        }

        /// <summary>
        /// Keeps the municipality if the canton has it in the year, else takes the canton's principal
        /// town.
        /// </summary>
        private void ReloadMunicipalities()
        {
            AvailableMunicipalities.Clear();
            foreach (var municipality in DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(SelectedCanton, SelectedYear))
                AvailableMunicipalities.Add(municipality);

            SelectedMunicipality = AvailableMunicipalities.Contains(selectedMunicipality)
                ? selectedMunicipality
                : DomicileLogic.Instance.GetPrincipalCity(SelectedCanton, SelectedYear);
        }

        /// <summary>
        /// Keeps the parish if it is offered, else takes the first one.
        /// </summary>
        private void ReloadParishes()
        {
            AvailableParishes.Clear();
            foreach (var parish in DomicileLogic.Instance.GetAvailableParishs(SelectedCanton, SelectedYear, SelectedMunicipality, SelectedDenomination))
                AvailableParishes.Add(parish);

            // Null when no parish is offered.
            SelectedParish = AvailableParishes.Contains(selectedParish) ? selectedParish : AvailableParishes.FirstOrDefault();
        }
    }
}
