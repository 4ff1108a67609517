/*
 * Lets the user correct one imported domicile of one income variant that failed expert checks,
 * writing each edit straight into the shared IncomeDomicile and IncomeVariant. The setters
 * cascade: a chosen zip town sets city, zip, canton and municipality from DomicileLogic, and a
 * chosen canton reloads the municipality list and picks an entry. A chosen municipality clears the
 * zip town unless the zip town setter or initialization is doing the writing. The constructor
 * loads the year, zip town and canton lists before restoring the stored zip town and canton,
 * because those setters read the lists.
 */
namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.WpfControls.ViewModel;

    using DataImport.DataModel;

    using TaxCalculators.ViewModel;

    using SelneRel.BusinessObjects.Localization;

    using global::SelneRel.Modules.Utilities.Calculation;
    using SelneRel.TaxCalculation.BusinessObjects.Common;

    using CantonType = SelneRel.BusinessObjects.CantonType;

    public class ExpertErrorsItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Fiscal years offered for selection, labelled with invariant-culture numbers and filled
        /// once during construction.
        /// </summary>
        private readonly List<ComboboxItem<int>> availableYears = new List<ComboboxItem<int>>();

        /// <summary>
        /// Localized canton entries, filled once during initialization.
        /// </summary>
        private readonly List<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<CantonType>> availableCantonTypes =
            new List<LorroTia.EvriVia.UtilitiesStandard.Localization.EnumLocalized<CantonType>>();

        private readonly ICollection<string> errorInformationList;
        private readonly ICollection<string> additionalInformationList;

        /// <summary>
        /// Guard raised while the zip town setter or initialization writes the municipality, so
        /// that ResetSelectedZipTown leaves the zip town alone.
        /// </summary>
        private bool isSettingSelectedZipTownProperty;
        /// <summary>
        /// Canton, municipality and zip town saved when the domicile is switched to foreign and
        /// restored when it is switched back.
        /// </summary>
        private CantonType? beforeForeignCountryCanton;
        private string beforeForeignCountryMunicipality;
        private ZipCityViewModel beforeForeignCountrySelectedZipCity;
        private readonly IncomeVariant variant;
        /// <summary>
        /// Business-object canton kept here; the domicile holds the data-model canton, which the
        /// SelectedCanton setter keeps in step.
        /// </summary>
        private CantonType? selectedCanton;
        private ZipCityViewModel selectedZipTown;

        /// <summary>
        /// Rebuilt on every canton change; stays empty while no canton is selected or the canton
        /// value is undefined.
        /// </summary>
        public ObservableCollection<string> AvailableMunicipalities { get; } = new ObservableCollection<string>();

        public ExpertErrorsItemViewModel(string taxpayerDescription, IncomeVariant incomeVariant, IncomeDomicile incomeDomicile, ICollection<string> errorInformationList, ICollection<string> additionalInformationList)
        {
            variant = incomeVariant;
            IncomeDomicile = incomeDomicile;
            TaxpayerDescription = taxpayerDescription;

            this.errorInformationList = errorInformationList;
            this.additionalInformationList = additionalInformationList;
            // Runs after the fields are set, because initialization reads the tax year and the
            // stored zip, city and canton.
            InitializeCollections();
        }

        public IncomeDomicile IncomeDomicile { get; private set; }

        public string TaxpayerDescription { get; private set; }

        public List<CantonType> AvailableCantons { get; private set; }

        public IEnumerable<string> ErrorInformationList => errorInformationList;

        public IEnumerable<string> AdditionalInformationList => additionalInformationList;

        public bool HasAdditionalInformationList
        {
            get
            {
                return additionalInformationList != null && additionalInformationList.Count > 0;
            }
        }

        public IEnumerable<ComboboxItem<int>> AvailableYears => availableYears;

        public bool IsForeignCountry
        {
            get
            {
                return IncomeDomicile.DomicileData.IsForeignCountry;
            }

            // The flag is stored first so that the cascade below sees the new state. Switching on
            // saves the selection and clears the canton, which clears the municipality and in turn
            // the zip town, leaving zip 0 and no city. Switching off restores the saved zip town,
            // whose setter recomputes everything. Without a saved zip town, the saved municipality
            // is written directly, bypassing the zip-town reset, and this happens before the saved
            // canton is set so that the reload finds it listed and keeps it.
            set
            {
                IncomeDomicile.DomicileData.IsForeignCountry = value;

                if (value)
                {
                    beforeForeignCountryCanton = SelectedCanton;
                    beforeForeignCountryMunicipality = SelectedMunicipality;
                    beforeForeignCountrySelectedZipCity = SelectedZipTown;
                    SelectedCanton = null;
                }
                else
                {
                    if (beforeForeignCountrySelectedZipCity != null)
                    {
                        SelectedZipTown = beforeForeignCountrySelectedZipCity;
                    }
                    else
                    {
                        IncomeDomicile.DomicileData.Municipality = beforeForeignCountryMunicipality;
                        SelectedCanton = beforeForeignCountryCanton;
                    }
                }

                RaisePropertyChanged(() => IsForeignCountry);
            }
        }

        public bool IsMainTaxDomicile
        {
            get
            {
                return IncomeDomicile.IsMainTaxDomicile;
            }
        }

        public int? SelectedZip
        {
            get
            {
                return IncomeDomicile.DomicileData.ZipCode;
            }

            set
            {
                IncomeDomicile.DomicileData.ZipCode = value;
                RaisePropertyChanged(() => SelectedZip);
            }
        }

        public string SelectedCity
        {
            get
            {
                return IncomeDomicile.DomicileData.City;
            }

            set
            {
                IncomeDomicile.DomicileData.City = value;
                RaisePropertyChanged(() => SelectedCity);
            }
        }

        public ObservableCollection<ZipCityViewModel> AvailableZipTowns { get; private set; }

        public int SelectedTaxYear
        {
            get
            {
                return variant.Year;
            }
            // Changing the year does not reload the zip town, canton or municipality lists loaded
            // at construction.
            set
            {
                variant.Year = value;
                RaisePropertyChanged(() => SelectedTaxYear);
            }
        }

        /// <summary>
        /// Data-model canton stored on the domicile; SelectedCanton converts to it by numeric cast,
        /// so both enums must share values.
        /// </summary>
        private DataModel.CantonType? Canton
        {
            get
            {
                return IncomeDomicile.DomicileData.Canton;
            }

            set
            {
                IncomeDomicile.DomicileData.Canton = value;
                RaisePropertyChanged(() => Canton);
            }
        }

        public CantonType? SelectedCanton
        {
            get { return selectedCanton; }
            set
            {
                selectedCanton = value;
                Canton = (value == null) ? (DataModel.CantonType?)null : (DataModel.CantonType)value;
                ReloadMunicipalities();
                RaisePropertyChanged(() => SelectedCanton);
            }
        }

        public ZipCityViewModel SelectedZipTown
        {
            get
            {
                return selectedZipTown;
            }

            set
            {
                // Clearing sets zip 0 and no city but keeps canton and municipality. Setting
                // copies city and zip, then looks up canton and municipality for that zip, city
                // and year. The canton step already picks a municipality, which the explicit
                // lookup then overwrites.
                selectedZipTown = value;
                RaisePropertyChanged(() => SelectedZipTown);

                isSettingSelectedZipTownProperty = true;
                if (value == null)
                {
                    SelectedZip = 0;
                    SelectedCity = null;
                }
                else
                {
                    SelectedCity = value.Value.City;
                    SelectedZip = value.Value.Zip;
                    SelectedCanton = DomicileLogic.Instance.GetCantonFromZip(value.Value.Zip, SelectedTaxYear, value.Value.City);
                    SelectedMunicipality = DomicileLogic.Instance.GetMunicipalFromZip(
                        value.Value.Zip,
                        SelectedTaxYear,
                        value.Value.City);
                }

                isSettingSelectedZipTownProperty = false;
            }
        }

        public string SelectedMunicipality
        {
            get
            {
                return IncomeDomicile.DomicileData.Municipality;
            }

            set
            {
                IncomeDomicile.DomicileData.Municipality = value;
                ResetSelectedZipTown();
                RaisePropertyChanged(() => SelectedMunicipality);
            }
        }

        /// <summary>
        /// Captures the municipality before clearing the list, so that it can be kept if the new
        /// canton still lists it.
        /// </summary>
        private void ReloadMunicipalities()
        {
            var oldValueSelectedMunicipalities = SelectedMunicipality;
            AvailableMunicipalities.Clear();
            if (SelectedCanton != null)
            {
                if (Enum.IsDefined(typeof(BusinessObjects.CantonType), (BusinessObjects.CantonType)SelectedCanton))
                {
                    AvailableMunicipalities.AddRange(DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton((CantonType)SelectedCanton, SelectedTaxYear));
                }
            }

            if (SelectedCanton != null)
            {
                // A canton not in the available list is replaced on the domicile only, by the
                // first available canton or AG if there is none, so selectedCanton can differ from
                // the stored value.
                if (!AvailableCantons.Contains((CantonType)SelectedCanton))
                {
                    Canton = (DataModel.CantonType)(AvailableCantons.Count > 0 ? AvailableCantons[0] : CantonType.AG);
                }
            }

            // Selection order: none when foreign or without a canton; otherwise the previous
            // municipality if listed, then the principal city if listed, then the first entry,
            // else null. For example, moving to a canton that lists neither the old municipality
            // nor its principal city selects that canton's first municipality.
            if (IsForeignCountry || SelectedCanton == null)
            {
                SelectedMunicipality = null;
            }
            else if (AvailableMunicipalities.Contains(oldValueSelectedMunicipalities))
            {
                SelectedMunicipality = oldValueSelectedMunicipalities;
            }
            else
            {
                var principalCity = DomicileLogic.Instance.GetPrincipalCity((CantonType)SelectedCanton, SelectedTaxYear);
                if (AvailableMunicipalities.Contains(principalCity))
                {
                    SelectedMunicipality = principalCity;
                }
                else
                {
                    SelectedMunicipality = AvailableMunicipalities.Count > 0
                                              ? AvailableMunicipalities[0]
                                              : null;
                }
            }
            RaisePropertyChanged(() => SelectedMunicipality);
        }

        /// <summary>
        /// Called by the municipality setter, since a hand-picked municipality may no longer match
        /// the chosen zip town.
        /// </summary>
        private void ResetSelectedZipTown()
        {
            if (isSettingSelectedZipTownProperty)
            {
                return;
            }

            SelectedZipTown = null;
        }

        private void InitializeCollections()
        {
            foreach (int year in DomicileLogic.Instance.GetFiscalYearsIndividuals().ToList())
            {
                var comboboxItem =
                    new ComboboxItem<int>(
                        year,
                        year.ToString(CultureInfo.InvariantCulture));
                availableYears.Add(comboboxItem);
            }

            AvailableZipTowns = new ObservableCollection<ZipCityViewModel>();
            var existingZipCityList =
                DomicileLogic.Instance.ReloadZipCityList(SelectedTaxYear)
                    .Select(c =>
                        new ZipCityViewModel(c));
            AvailableZipTowns.AddRange(existingZipCityList);

            AvailableCantons = new List<CantonType>();
            AvailableCantons.Clear();
            AvailableCantons.AddRange(DomicileLogic.Instance.GetAvailableCantons());

            // Restores the zip town matching the stored zip and city; with no match the setter
            // receives null and writes zip 0 and a null city back to the domicile.
            SelectedZipTown = AvailableZipTowns.FirstOrDefault(z => z.Value.Zip == SelectedZip && z.Value.City == SelectedCity);

            // Raised so that choosing a municipality for the restored canton below does not clear
            // the zip town just restored.
            isSettingSelectedZipTownProperty = true;

            var cantonTypeLocalizer = new CantonTypeLocalizer();
            availableCantonTypes.AddRange(cantonTypeLocalizer.GetLocalizedEnumList());
            // Goes through the setter, which reloads the municipalities and may replace an
            // unlisted imported municipality with the principal city or the first entry.
            SelectedCanton = (CantonType?)Canton;
            if (SelectedCanton != null && AvailableMunicipalities.Count == 0)
            {
                // The canton setter already filled this list, so it is filled here only when that
                // left it empty.
                AvailableMunicipalities.AddRange(DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton((CantonType)SelectedCanton, SelectedTaxYear));
            }

            isSettingSelectedZipTownProperty = false;
        }
    }
}
