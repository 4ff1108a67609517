/*
 * Backs an overlay that shows one event's graphic, with its legend and a table of benefit rows,
 * for the selected provision variant of the parent container. It builds a list of person headers
 * and event entries, keeps one entry selected, and for that entry builds an OxyPlot model, legend
 * entries and benefit rows from the variant's results. The general-setting toggles hold no state
 * of their own: each reads and writes the parent's selected variant and then refreshes the parent.
 * A value-changed handler on the variant's Result property redraws everything when results change.
 * It also rebuilds the event list if the parent's partner flag has flipped. Closing the overlay
 * removes that handler before the parent closes the view; PlotLegendEntryViewModel is a read-only
 * wrapper over one legend entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Data;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using OxyPlot;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays {
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    /// Acts as the host passed to CalculationParameterViewModel; CloseParameterView and
    /// RefreshGeneralSettings are the public members that host exposes.
    /// </summary>
    public class GraphicDetailViewModel : CalculatableBaseViewModel, IParameterHostVm {
        /// <summary>
        /// Used both in PropertyChangedGroup attributes and in RaisePropertyChangedForGroup calls,
        /// so the attribute text and the call argument must stay identical.
        /// </summary>
        private const string GENERAL_SETTINGS = "GeneralSettings";
        private const string PARAMETER_VIEW = "ParameterView";
        /// <summary>
        /// Initialize and ReInitializeEventsIfRequired write this field directly, bypassing the
        /// setter, so those paths neither redraw nor announce SelectedEvent.
        /// </summary>
        private EventItemBaseViewModel selectedEvent;
        /// <summary>
        /// Holds the raw Parent.InclusivePartner value from the last event-list build;
        /// ReInitializeEventsIfRequired compares it with the current value to detect a change.
        /// </summary>
        private bool inclusivePartner;
        /// <summary>
        /// Source of RowDataItems; UpdatePlotAndResultList reuses its row objects in place instead
        /// of replacing the collection.
        /// </summary>
        private ObservableCollection<RowDataItemViewModel> detailListItems;
        private bool isDataViewOpen;
        /// <summary>
        /// Each command field is filled lazily on the first read of its property and then returned
        /// from the cache.
        /// </summary>
        private ICommand closeGraphicDetailViewCommand;
        private ICommand closeDataViewCommand;
        private ICommand openDataViewCommand;
        private ICommand openCalculationParameterViewCommand;

        // Konstruktor
        public GraphicDetailViewModel(MainContainerViewModel parent, VariantViewModel variantViewModel, bool? personLeadingSelection)
            : base(variantViewModel) {
            // Created once, before anything else; UpdatePlotAndResultList clears and refills these
            // same instances, so bindings never need a new collection.
            PlotLegendEntriesLeadingPerson = new ObservableCollection<PlotLegendEntryViewModel>();
            PlotLegendEntriesSecondPerson = new ObservableCollection<PlotLegendEntryViewModel>();

            // Parent must be assigned before Initialize, because Initialize and CreateEventItems
            // read Parent throughout.
            using (RecalcDelayed()) {
                Parent = parent;
                Initialize(personLeadingSelection);
                SubscribeEvents();
            }
        }

        // Eigenschaften
        public MainContainerViewModel Parent { get; }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithShortTermDisability {
            // Reads through Parent.SelectedVariantViewModel on every get, so the value follows
            // whichever variant is currently selected.
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithShortTermDisability; }
            set {
                using (RecalcDelayed()) {
                    // Only the assignment sits inside the RecalcDelayed scope; the change
                    // notification and the parent refresh run after the scope is disposed. The
                    // other toggles below follow the same order.
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithShortTermDisability = value;
                }
                RaisePropertyChanged(nameof(WithShortTermDisability));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithAssets {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithAssets; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithAssets = value;
                }
                RaisePropertyChanged(nameof(WithAssets));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithOffers {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithOffers; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithOffers = value;
                }
                RaisePropertyChanged(nameof(WithOffers));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithSpouseBenefits {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithSpouseBenefits; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithSpouseBenefits = value;
                }
                RaisePropertyChanged(nameof(WithSpouseBenefits));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool UsePartnerRegularBenefits {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.UsePartnerRegularBenefits = value;
                }
                RaisePropertyChanged(nameof(UsePartnerRegularBenefits));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithIncome {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithIncome; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithIncome = value;
                }
                RaisePropertyChanged(nameof(WithIncome));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool WithIntrest {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.WithIntrest; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.WithIntrest = value;
                }
                RaisePropertyChanged(nameof(WithIntrest));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool InclusiveTaxes {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.InclusiveTaxes; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.InclusiveTaxes = value;
                }
                RaisePropertyChanged(nameof(InclusiveTaxes));
                Parent.RefreshGeneralSettings();
            }
        }

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool UseCapitalAsPension {
            get { return Parent.SelectedVariantViewModel.GeneralSettingsVm.UseCapitalAsPension; }
            set {
                using (RecalcDelayed()) {
                    Parent.SelectedVariantViewModel.GeneralSettingsVm.UseCapitalAsPension = value;
                }
                RaisePropertyChanged(nameof(UseCapitalAsPension));
                Parent.RefreshGeneralSettings();
            }
        }

        /// <summary>
        /// Read from Parent, but tagged with the group so a general-settings refresh also re-reads
        /// it.
        /// </summary>
        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public bool IsLightVersion => Parent.IsLightVersion;

        public ObservableCollection<EventItemBaseViewModel> EventItems { get; set; }

        public EventItemBaseViewModel SelectedEvent {
            get { return selectedEvent; }

            set {
                // Only a real change acts: the plot and table are rebuilt, then every entry's
                // IsSelected is re-raised. Initialize bypasses this, so PlotModel stays null until
                // this setter or VariantResultsChanged runs UpdatePlotAndResultList.
                if (value != selectedEvent) {
                    selectedEvent = value;
                    RaisePropertyChanged(nameof(SelectedEvent));
                    UpdatePlotAndResultList();
                    RefreshSelectedEvent();
                }
            }
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public string GraphicTitle => SelectedEvent?.Description;

        [PropertyChangedGroup(GENERAL_SETTINGS)]
        public string CapitalTableHeaderDescription {
            get {
                // For example, with InclusiveTaxes true the after-taxes header text is returned;
                // otherwise the plain header text.
                return InclusiveTaxes ? Resources.DetailGraphicTableColumnHeaderCapitalDescriptionAfterTaxes : Resources.DetailGraphicTableColumnHeaderCapitalDescription;
            }
        }

        public PlotModel PlotModel { get; private set; }

        public ObservableCollection<PlotLegendEntryViewModel> PlotLegendEntriesLeadingPerson { get; }

        public ObservableCollection<PlotLegendEntryViewModel> PlotLegendEntriesSecondPerson { get; }

        public string NamePersonLeading { get; private set; }

        public string NamePersonSecond { get; private set; }

        public OxyColor LeadingPersonColor => ColorPalette.DefaultColorPalette.PersonLeading;

        public OxyColor SecondPersonColor => ColorPalette.DefaultColorPalette.PersonSecond;

        public bool IsDataViewOpen {
            get { return isDataViewOpen; }
            set {
                isDataViewOpen = value;
                RaisePropertyChanged(nameof(IsDataViewOpen));
            }
        }

        /// <summary>
        /// Recomputed from the selected variant's partnership on every read.
        /// </summary>
        public bool IsSecondPersonRequired => ProvisionAnalysisCalculator.IsSecondPersonRequired(Parent.SelectedVariantViewModel.SelectedPartnership);

        /// <summary>
        /// Reflects the legend filled by the last UpdatePlotAndResultList call.
        /// </summary>
        public bool HasLegendEntriesForSecondPerson => PlotLegendEntriesSecondPerson.Any();

        public ListCollectionView RowDataItems { get; set; }

        [PropertyChangedGroup(PARAMETER_VIEW)]
        public CalculationParameterViewModel CalculationParameterViewModel { get; set; }

        /// <summary>
        /// The parameter view counts as open exactly while a CalculationParameterViewModel instance
        /// exists.
        /// </summary>
        [PropertyChangedGroup(PARAMETER_VIEW)]
        public bool IsCalculationParameterViewOpen => CalculationParameterViewModel != null;

        public ICommand CloseGraphicDetailViewCommand => closeGraphicDetailViewCommand ?? (closeGraphicDetailViewCommand = new RelayCommand(CloseGraphicDetailView));

        private void CloseGraphicDetailView(object obj) {
            // AddValueChanged keeps the handler, and with it this view model, reachable from the
            // descriptor until it is removed, so removal comes before the parent closes the view.
            UnsubscribeEvents();
            Parent.CloseGraphicView();
        }

        public ICommand CloseDataViewCommand => closeDataViewCommand ?? (closeDataViewCommand = new RelayCommand(CloseDataView));

        private void CloseDataView(object obj) {
            IsDataViewOpen = false;
        }

        public ICommand OpenDataViewCommand => openDataViewCommand ?? (openDataViewCommand = new RelayCommand(OpenDataView));

        private void OpenDataView(object obj) {
            IsDataViewOpen = true;
        }

        public ICommand OpenCalculationParameterViewCommand => openCalculationParameterViewCommand ?? (openCalculationParameterViewCommand = new RelayCommand(OpenCalculationParameterView));

        private void OpenCalculationParameterView(object obj) {
            // A new instance is created on each open, with this view model as its host;
            // CloseParameterView drops it again.
            CalculationParameterViewModel = new CalculationParameterViewModel(this, Parent.SelectedVariantViewModel);
            RaisePropertyChangedForGroup(PARAMETER_VIEW);
        }

        /// <summary>
        /// A null argument picks the shared retirement entry, whose IsLeading is null. True or
        /// false picks the first entry of that person. With the partner excluded, true gives the
        /// leading person's retirement entry; with the partner included, it gives the leading
        /// person's DisabilityIllness entry. When nothing matches, for example null without a
        /// partner, the selection stays null.
        /// </summary>
        private void Initialize(bool? selctLeadingEvent) {
            detailListItems = new ObservableCollection<RowDataItemViewModel>();
            RowDataItems = new ListCollectionView(detailListItems);
            // Rows are grouped by PillarType; the null-conditional skips grouping if the view
            // exposes no group collection.
            RowDataItems.GroupDescriptions?.Add(new PropertyGroupDescription(PropertyHelper<RowDataItemViewModel>.GetPropertyName(rowDataItem => rowDataItem.PillarType)));
            EventItems = new ObservableCollection<EventItemBaseViewModel>();
            var eventItems = CreateEventItems();
            EventItems.AddRange(eventItems);
            selectedEvent = EventItems.OfType<EventItemViewModel>().FirstOrDefault(eventItem => eventItem.IsLeading == selctLeadingEvent);
            inclusivePartner = Parent.InclusivePartner;
        }

        private List<EventItemBaseViewModel> CreateEventItems() {
            // Single throws unless exactly one leading provision exists; SingleOrDefault yields a
            // null name when there is no second provision and throws when there are several.
            var personLeadingName = Parent.SelectedVariantViewModel.ProvisionViewModels.Single(i => i.IsLeading).FirstName;
            var personSecondName = Parent.SelectedVariantViewModel.ProvisionViewModels.SingleOrDefault(i => !i.IsLeading)?.FirstName;
            var eventItems = new List<EventItemBaseViewModel>();
            // This local shadows the field and is stricter: it is true only when a second person
            // is required and the parent includes the partner.
            var inclusivePartner = IsSecondPersonRequired && Parent.InclusivePartner;
            // Resulting layouts: with the partner included there is a combined header, one shared
            // retirement entry, then each person's header and four entries, 12 items. With a
            // second person but no partner inclusion there are two headers, each with retirement
            // and four entries, also 12. With one person there are 6.
            if (inclusivePartner) {
                var name = string.Format(CultureInfo.CurrentCulture, Resources.PersonLeadingPersonSecondDescription, personLeadingName, personSecondName);
                eventItems.Add(new EventItemBaseViewModel(name));
                eventItems.Add(new EventItemViewModel(this, EventType.Retirement, null, Resources.Retirement));
            }
            // Headers are plain EventItemBaseViewModel instances, so every
            // OfType<EventItemViewModel> query in this class skips them.
            eventItems.Add(new EventItemBaseViewModel(personLeadingName));
            if (!inclusivePartner) {
                eventItems.Add(new EventItemViewModel(this, EventType.Retirement, true, Resources.Retirement));
            }
            eventItems.Add(new EventItemViewModel(this, EventType.DisabilityIllness, true, Resources.DisabilityIllness));
            eventItems.Add(new EventItemViewModel(this, EventType.DisabilityAccident, true, Resources.DisabilityAccident));
            eventItems.Add(new EventItemViewModel(this, EventType.DeathIllness, true, Resources.DeathIllness));
            eventItems.Add(new EventItemViewModel(this, EventType.DeathAccident, true, Resources.DeathAccident));
            if (IsSecondPersonRequired) {
                eventItems.Add(new EventItemBaseViewModel(personSecondName));
                if (!inclusivePartner) {
                    eventItems.Add(new EventItemViewModel(this, EventType.Retirement, false, Resources.Retirement));
                }
                eventItems.Add(new EventItemViewModel(this, EventType.DisabilityIllness, false, Resources.DisabilityIllness));
                eventItems.Add(new EventItemViewModel(this, EventType.DisabilityAccident, false, Resources.DisabilityAccident));
                eventItems.Add(new EventItemViewModel(this, EventType.DeathIllness, false, Resources.DeathIllness));
                eventItems.Add(new EventItemViewModel(this, EventType.DeathAccident, false, Resources.DeathAccident));
            }
            return eventItems;
        }

        public void CloseParameterView() {
            CalculationParameterViewModel = null;
            RaisePropertyChangedForGroup(PARAMETER_VIEW);
        }

        /// <summary>
        /// Re-reads all general-setting properties here, then lets the parent refresh its own.
        /// </summary>
        public void RefreshGeneralSettings() {
            RaisePropertyChangedForGroup(GENERAL_SETTINGS);
            Parent.RefreshGeneralSettings();
        }

        private void SubscribeEvents() {
            // Attaches to the variant selected at construction time.
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(Parent.SelectedVariantViewModel, VariantResultsChanged);
        }

        private void UnsubscribeEvents() {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(Parent.SelectedVariantViewModel, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs eventArgs) {
            // The event list is rebuilt first so the redraw below uses the possibly moved
            // selection.
            ReInitializeEventsIfRequired();
            UpdatePlotAndResultList();
            var variant = Parent.SelectedVariantViewModel;
            foreach (var eventItem in EventItems.OfType<EventItemViewModel>()) {
                // A null IsLeading, the shared retirement entry, reads the leading person's
                // results; Single throws if an event type is missing or appears twice.
                var result = (eventItem.IsLeading ?? true ? variant.Result.ProvisionLeadingResult : variant.Result.ProvisionSecondResult).EventResults.Single(ev => ev.EventType == eventItem.EventType).FundingGapResult;
                eventItem.UpdateFundingGap(result);
            }
            RaisePropertyChanged(() => GraphicTitle);
            RaisePropertyChanged(() => IsSecondPersonRequired);
            RaisePropertyChanged(() => CapitalTableHeaderDescription);
        }

        private void UpdatePlotAndResultList() {
            var item = SelectedEvent;
            // A header or no selection clears the plot and the rows; the legend entries and person
            // names keep their previous values.
            if (!(item is EventItemViewModel currentEventViewModel)) {
                PlotModel = null;
                detailListItems.Clear();
            } else {
                var variant = Parent.SelectedVariantViewModel;
                // A null IsLeading maps to true here, so the leading person's side is passed on to
                // the plot and the table.
                var person = currentEventViewModel.IsLeading ?? true;
                // The language comes from the current thread's UI culture, so the plot texts
                // follow the UI language.
                var graphic = ProvisionAnalysisGraphics.CreateGraphicDetailPlot(variant.ProvisionVariant, variant.Result, currentEventViewModel.EventType, person, LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture), ColorPalette.DefaultColorPalette, StylePalette.DefaultStylePalette, true, true);
                PlotModel = graphic.PlotModel;
                var family = variant.ProvisionVariant.Family;
                PlotLegendEntriesLeadingPerson.Clear();
                PlotLegendEntriesSecondPerson.Clear();
                foreach (var entry in graphic.LegendInformation.PersonLeadingLegendEntries) {
                    PlotLegendEntriesLeadingPerson.Add(new PlotLegendEntryViewModel(entry));
                }
                foreach (var entry in graphic.LegendInformation.PersonSecondLegendEntries) {
                    PlotLegendEntriesSecondPerson.Add(new PlotLegendEntryViewModel(entry));
                }
                NamePersonLeading = graphic.LegendInformation.PersonLeadingName;
                // Without a required second person, NamePersonSecond keeps whatever value it had
                // before.
                if (IsSecondPersonRequired) {
                    NamePersonSecond = graphic.LegendInformation.PersonSecondName;
                }
                var eventResult = (person ? variant.Result.ProvisionLeadingResult : variant.Result.ProvisionSecondResult).EventResults.Single(evr => evr.EventType == currentEventViewModel.EventType);
                // The comparer is keyed by the id of the person shown, and it sets the row order
                // of the table.
                var comparer = new BenefitDefinitionResultComparerForDetailTable(person ? Parent.SelectedVariantViewModel.ProvisionVariant.Family.PersonLeading.Id : Parent.SelectedVariantViewModel.ProvisionVariant.Family.PersonSecond.Id);
                var result = eventResult.BenefitDefinitionResults.OrderBy(bdr => bdr, comparer);
                // Existing rows are reused in order and leftovers are dropped. For example, 5
                // existing rows and 3 results update the first 3 rows and remove 2; 2 existing
                // rows and 4 results update 2 rows and append 2 new ones.
                var restItems = new Queue<RowDataItemViewModel>(detailListItems);
                foreach (var bdrs in result) {
                    RowDataItemViewModel rowDataItemViewModel = null;
                    if (restItems.Count > 0) {
                        rowDataItemViewModel = restItems.Dequeue();
                    }
                    // Null only once the queue of reusable rows is empty.
                    if (rowDataItemViewModel == null) {
                        rowDataItemViewModel = new RowDataItemViewModel();
                        rowDataItemViewModel.SetData(bdrs, family, person);
                        detailListItems.Add(rowDataItemViewModel);
                    } else {
                        rowDataItemViewModel.SetData(bdrs, family, person);
                    }
                }
                // Whatever is still queued was not needed for this result set.
                detailListItems.RemoveRange(restItems);
            }
            // PlotModel and the legend names have no notifying setters, so their change is
            // announced here.
            RaisePropertyChanged(() => PlotModel);
            RaisePropertyChanged(() => GraphicTitle);
            RaisePropertyChanged(() => IsSecondPersonRequired);
            RaisePropertyChanged(() => HasLegendEntriesForSecondPerson);
            RaisePropertyChanged(() => NamePersonLeading);
            RaisePropertyChanged(() => NamePersonSecond);
        }

        private void ReInitializeEventsIfRequired() {
            // Nothing happens unless the parent's partner flag differs from the stored snapshot.
            if (inclusivePartner != Parent.InclusivePartner) {
                inclusivePartner = Parent.InclusivePartner;
                EventItems.Clear();
                EventItems.AddRange(CreateEventItems());
                var current = SelectedEvent;
                if (current is EventItemViewModel selectedItem) {
                    // Matching treats a null IsLeading as the leading person. A shared retirement
                    // selection maps to the leading person's retirement after partner inclusion is
                    // turned off, and the reverse. A second-person retirement selection finds no
                    // match once inclusion is turned on.
                    selectedEvent = EventItems.OfType<EventItemViewModel>().FirstOrDefault(item => item.IsLeading.GetValueOrDefault(true) == selectedItem.IsLeading.GetValueOrDefault(true) && item.EventType == selectedItem.EventType);
                } else {
                    // A header or empty selection falls back to the first leading entry.
                    selectedEvent = EventItems.OfType<EventItemViewModel>().FirstOrDefault(item => item.IsLeading.GetValueOrDefault(true));
                }
                // Final fallback: the first event entry of any person, or null if the list has
                // none.
                if (selectedEvent == null) {
                    selectedEvent = EventItems.OfType<EventItemViewModel>().FirstOrDefault();
                }
                // Only IsSelected is re-raised here, not SelectedEvent itself; the caller redraws
                // right afterwards.
                RefreshSelectedEvent();
            }
        }

        private void RefreshSelectedEvent() {
            // IsSelected is re-raised on every entry, since the selection may have moved between
            // any two of them.
            EventItems.OfType<EventItemViewModel>().ForEach(item => item.RaisePropertyChanged(() => item.IsSelected));
        }
    }

    /// <summary>
    /// Represents a view model for a legend entry in a plot, encapsulating the title, color, and line style.
    /// </summary>
    public class PlotLegendEntryViewModel : ViewModelBase {
        /// <summary>
        /// Every property reads straight from this entry, so a null entry makes each getter throw.
        /// </summary>
        private readonly LegendEntry entry;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotLegendEntryViewModel"/> class.
        /// </summary>
        /// <param name="entry">
        /// The legend entry. This entry contains the properties that describe the
        /// legend entry for a plot, such as the title, line color, and line style.
        /// </param>
        public PlotLegendEntryViewModel(LegendEntry entry) {
            this.entry = entry;
        }

        /// <summary>
        /// Gets the title associated with this legend entry.
        /// </summary>
        public string Title => entry.Title;

        /// <summary>
        /// Gets the color associated with this legend entry.
        /// </summary>
        /// <value>
        /// The color of the legend entry.
        /// </value>
        public OxyColor Color => entry.Color;

        /// <summary>
        /// Gets the line style associated with this legend entry, if applicable.
        /// </summary>
        /// <returns>
        /// Returns a nullable LineStyle representing the style of the line
        /// in the legend entry. Returns null if no line style is defined for the entry.
        /// </returns>
        public LineStyle? LineStyle => entry.LineStyle;
    }
}
