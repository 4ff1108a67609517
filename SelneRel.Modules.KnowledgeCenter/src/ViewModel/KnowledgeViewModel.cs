/*
 * Backs the knowledge center screen: on construction it resolves the start canton and which of the
 * four navigation sections are expanded, fills the canton, federal, general and provision analysis
 * page collections and the ordered content language list, then selects a start page. Selecting a
 * page refreshes it, clears the filter term and logs a statistics entry for the page type.
 * Changing the filter term runs the selected page's filter, and a short delay decides whether the
 * busy state is shown; changing the canton refreshes the selected page. Dragging within the
 * language list reorders it, renumbers each language's priority, saves the order to the knowledge
 * center settings and refreshes the page. Each page receives this instance when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.DataExchange;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Standard.Logic;
using GongSolutions.Wpf.DragDrop;
using SelneRel.Modules.KnowledgeCenter.Config;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages;
using SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items;
using StringCollection = System.Collections.Specialized.StringCollection;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel
{
    /// <summary>
    /// The knowledge view model.
    /// </summary>
    public class KnowledgeViewModel : ViewModelBase, IDropTarget
    {
        #region Fields

        /// <summary>
        /// The side menu starts expanded; KnowledgeCenterMenuOpenCommand flips it.
        /// </summary>
        private bool isNavigationMenuOpen = true;

        /// <summary>
        /// Written directly during initialization so that no page refresh runs before the pages
        /// exist; later changes go through SelectedCanton.
        /// </summary>
        private CantonType selectedCanton;
        
        /// <summary>
        /// Shared between a filter run and its delayed continuation. It is false while the selected
        /// page's filter is still running and true once it has finished, so the continuation can
        /// tell whether the busy state is still worth showing.
        /// </summary>
        private bool hasProcessedFiltering;
        #endregion
        
        #region Public Properties

        /// <summary>
        /// Gets the available cantons.
        /// </summary>
        public IList<EnumLocalized<CantonType>> AvailableCantons { get; } = new List<EnumLocalized<CantonType>>();

        /// <summary>
        /// Gets the knowledge pages canton.
        /// </summary>
        public ObservableCollection<KnowledgePageVm> KnowledgePagesCanton { get; } =
            new ObservableCollection<KnowledgePageVm>();

        /// <summary>
        /// Gets the knowledge pages federal.
        /// </summary>
        public ObservableCollection<KnowledgePageVm> KnowledgePagesFederal { get; } =
            new ObservableCollection<KnowledgePageVm>();

        /// <summary>
        /// Gets the knowledge pages provision analysis.
        /// </summary>
        public ObservableCollection<KnowledgePageVm> KnowledgePagesProvisionAnalysis { get; } =
            new ObservableCollection<KnowledgePageVm>();

        /// <summary>
        /// Gets the knowledge pages general.
        /// </summary>
        public ObservableCollection<KnowledgePageVm> KnowledgePagesGeneral { get; } =
            new ObservableCollection<KnowledgePageVm>();

        /// <summary>
        /// Gets the known languages.
        /// </summary>
        public ObservableCollection<LanguageVm> LanguageVms { get; } =
            new ObservableCollection<LanguageVm>();

        #endregion

        #region Construktors
        /// <summary>
        /// Initializes a new instance of the <see cref="KnowledgeViewModel"/> class.
        /// </summary>
        /// <param name="knowledgeCenterStartParams">The knowledge center start params.</param>
        public KnowledgeViewModel(StartParams knowledgeCenterStartParams)
        {
            // All setup runs here, including choosing the first page, so the view model is
            // complete before any view binds to it.
            this.Initialize(knowledgeCenterStartParams);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the knowledge center menu open command.
        /// </summary>
        public ICommand KnowledgeCenterMenuOpenCommand =>
            this.knowledgeCenterMenuOpenCommand
            ?? (this.knowledgeCenterMenuOpenCommand = new RelayCommand(o => this.IsNavigationMenuOpen = !this.IsNavigationMenuOpen));

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is navigation menu open.
        /// </summary>
        public bool IsNavigationMenuOpen
        {
            get => this.isNavigationMenuOpen;
            set
            {
                this.isNavigationMenuOpen = value;
                // Property-changed notification is raised on every set, even when the value is
                // unchanged.
                this.RaisePropertyChanged(nameof(this.IsNavigationMenuOpen));
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is canton navigation open.
        /// </summary>
        public bool IsCantonNavigationOpen
        {
            get => this.isCantonNavigationOpen;
            set
            {
                this.isCantonNavigationOpen = value;
                this.RaisePropertyChanged(nameof(this.IsCantonNavigationOpen));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is federal navigation open.
        /// </summary>
        public bool IsFederalNavigationOpen
        {
            get => this.isFederalNavigationOpen;
            set
            {
                this.isFederalNavigationOpen = value;
                this.RaisePropertyChanged(nameof(this.IsFederalNavigationOpen));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is general navigation open.
        /// </summary>
        public bool IsGeneralNavigationOpen
        {
            get => this.isGeneralNavigationOpen;
            set
            {
                this.isGeneralNavigationOpen = value;
                this.RaisePropertyChanged(nameof(this.IsGeneralNavigationOpen));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="KnowledgeViewModel"/> is is provision navigation open.
        /// </summary>
        public bool IsProvisionNavigationOpen
        {
            get => this.isProvisionNavigationOpen;
            set
            {
                this.isProvisionNavigationOpen = value;
                this.RaisePropertyChanged(nameof(this.IsProvisionNavigationOpen));
            }
        }

        /// <summary>
        /// Gets the filter command.
        /// </summary>
        /// <value>The filter command.</value>
        public ICommand FilterCommand =>
            this.filterCommand
            ?? (this.filterCommand = new RelayCommand(async param => await this.FilterItemsFromSelectedPage(), c => this.CanSelectedKnowledgePageFilterItems));

        /// <summary>
        /// Gets the clear filter command.
        /// </summary>
        /// <value>The clear filter command.</value>
        public ICommand ClearFilterCommand =>
            this.clearCommand
            ?? (this.clearCommand = new RelayCommand(param => this.ResetFilterTerm()));
        

        /// <summary>
        /// Gets or sets the filter term.
        /// </summary>
        public string FilterTerm
        {
            get => this.filterTerm;
            set
            {
                this.filterTerm = value;
                this.RaisePropertyChanged(nameof(this.FilterTerm));
                // Every change of the term, including the reset to null on a page change, starts a
                // filter run on the selected page. The returned task is not awaited here.
                this.FilterItemsFromSelectedPage();
            }
        }

        /// <summary>
        /// Gets the filter place holder.
        /// </summary>
        public string FilterTermPlaceHolder => this.SelectedKnowledgePage?.FilterPlaceHolderText;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filtered.
        /// </summary>
        public bool IsFiltering
        {
            get => this.isFiltering;
            set
            {
                this.isFiltering = value;
                this.RaisePropertyChanged(nameof(this.IsFiltering));
                // ShowClearSearchButton is derived from IsFiltering, so bindings to it must be
                // told when IsFiltering changes.
                this.RaisePropertyChanged(() => this.ShowClearSearchButton);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [show clear search button].
        /// </summary>
        /// <value><c>true</c> if [show clear search button]; otherwise, <c>false</c>.</value>
        public bool ShowClearSearchButton => !this.IsFiltering;

        private async Task FilterItemsFromSelectedPage()
        {
            // Marks the run as unfinished before the delay starts, so a continuation that fires
            // while the page is still filtering sees false.
            this.hasProcessedFiltering = false;
            // Waits about 50 ms and then calls ContinuationAction without awaiting it. If
            // filtering has already finished by then, the busy state is never set. For example, a
            // 10 ms filter shows no busy state, while a 500 ms filter turns IsFiltering on after
            // roughly 50 ms.
            Task.Run(() => System.Threading.Thread.Sleep(50))
                .ContinueWith(continuationAction: this.ContinuationAction);
            // The finally block clears the busy state and marks the run as finished even when
            // FilterItems throws, so a late continuation cannot switch IsFiltering back on
            // afterwards.
            try
            {
                await this.SelectedKnowledgePage.FilterItems(this.FilterTerm);
            }
            finally
            {
                this.IsFiltering = false;
                this.hasProcessedFiltering = true;
            }
        }

        /// <summary>
        /// Gets or sets the selected canton.
        /// </summary>
        public CantonType SelectedCanton
        {
            get => this.selectedCanton;
            set
            {
                this.selectedCanton = value;
                this.RaisePropertyChanged(nameof(SelectedCanton));
                // Refreshes the current page so it shows content for the new canton. With no page
                // selected, only the notification is raised.
                this.SelectedKnowledgePage?.Refresh();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="KnowledgeViewModel"/> is is can selected knowledge page filter items.
        /// </summary>
        public bool CanSelectedKnowledgePageFilterItems => this.SelectedKnowledgePage?.CanFilterItems ?? false;

        private KnowledgePageVm _selectedKnowledgePage;
        /// <summary>
        /// The selected knowledge page.
        /// </summary>
        public KnowledgePageVm SelectedKnowledgePage
        {
            get => this._selectedKnowledgePage;
            set
            {
                // Setting the field to null and raising the notification before assigning the real
                // value makes bound views see a change even when the same page is selected again.
                this._selectedKnowledgePage = null;
                this.RaisePropertyChanged("SelectedKnowledgePage");
                this._selectedKnowledgePage = value;
                this.RaisePropertyChanged("SelectedKnowledgePage");
                this.RaisePropertyChanged(() => this.CanSelectedKnowledgePageFilterItems);
                this.RaisePropertyChanged(() => this.FilterTermPlaceHolder);
                // The order matters. The page is refreshed first, then the filter term is reset,
                // which runs the new page's filter with a null term, and last the statistic is
                // logged for the page that is now selected.
                this._selectedKnowledgePage?.Refresh();
                this.ResetFilterTerm();
                this.LogPageInStatistics();
            }
        }
        #endregion

        /// <summary>
        /// Initializes the specified knowledge center start params.
        /// </summary>
        /// <param name="knowledgeCenterStartParams">The knowledge center start params.</param>
        private void Initialize(StartParams knowledgeCenterStartParams)
        {
            // A missing start parameter object is treated like a default one, so every later
            // access to its members goes through an instance.
            if (knowledgeCenterStartParams == null)
            {
                knowledgeCenterStartParams = new StartParams();
            }

            // The canton is chosen in this order: the start parameters, then the default canton of
            // the registered DataExchangeModule if one exists, and finally CantonType.GR.
            this.selectedCanton = knowledgeCenterStartParams.Canton ?? TaxModuleManager.Instance.GetRegisteredModule<DataExchangeModule>()?.DefaultValues?.DefaultCanton ?? CantonType.GR;

            // None expands all four sections. Otherwise only the sections whose flags are set are
            // expanded, so Canton|Federal leaves General and Provision collapsed.
            if (knowledgeCenterStartParams.PageCategories == PageCategoryType.None)
            {
                this.IsCantonNavigationOpen = true;
                this.IsFederalNavigationOpen = true;
                this.IsGeneralNavigationOpen = true;
                this.IsProvisionNavigationOpen = true;
            }
            else
            {
                this.IsCantonNavigationOpen = knowledgeCenterStartParams.PageCategories.HasFlag(PageCategoryType.Canton);
                this.IsFederalNavigationOpen = knowledgeCenterStartParams.PageCategories.HasFlag(PageCategoryType.Federal);
                this.IsGeneralNavigationOpen = knowledgeCenterStartParams.PageCategories.HasFlag(PageCategoryType.General);
                this.IsProvisionNavigationOpen = knowledgeCenterStartParams.PageCategories.HasFlag(PageCategoryType.Provision);
            }
           
            // Canton info link page
            var cantonInfoPage = new KnowledgePageCantonInfoVm(this);
            // The canton info page is kept in a local variable because it may become the start
            // page.
            this.KnowledgePagesCanton.Add(item: cantonInfoPage);

            // Canton Law Links Page
            this.KnowledgePagesCanton.Add(new KnowledgePageCantonLawLinksVm(this, knowledgeCenterStartParams.FilterValues));

            // Canton leaflet page
            this.KnowledgePagesCanton.Add(new KnowledgePageInstructionsVm(this, knowledgeCenterStartParams.FilterValues));
            // The instructions, leaflet and law links pages share the start parameters' filter
            // values, which lets a caller open them already narrowed down.
            this.KnowledgePagesCanton.Add(new KnowledgePageLeafletVm(this, knowledgeCenterStartParams.FilterValues));

            // Canton Tax coefficient links page
            this.KnowledgePagesCanton.Add(new KnowledgePageTaxCoefficientVm(this));

            // Federal Law Links Page
            this.KnowledgePagesFederal.Add(new KnowledgePageFederalLawLinksVm(this, knowledgeCenterStartParams.FilterValues));

            // Federal instructions
            this.KnowledgePagesFederal.Add(new KnowledgePageInstructionsFederalVm(this));

            // Calculator Pages
            this.KnowledgePagesGeneral.Add(new KnowledgePageTaxesVm(this));
            
            // Inheritance Law Page
            this.KnowledgePagesGeneral.Add(new KnowledgePageInheritanceLawVm(this));
          
            // Pillar 1
            var firstPillarPage = new KnowledgePageProvisionAnalysisFirstPillar(this);
            // The first pillar page is kept in a local variable because it is the start page
            // whenever the provision section is expanded.
            this.KnowledgePagesProvisionAnalysis.Add(firstPillarPage);
                      
            // Pillar 2 - LOB
            this.KnowledgePagesProvisionAnalysis.Add(new KnowledgePageProvisionAnalysisSecondPillarLob(this));
            
            // Pillar 2 - UVG
            this.KnowledgePagesProvisionAnalysis.Add(new KnowledgePageProvisionAnalysisSecondPillarAccidentInsurance(this));

            // Pillar 3
            this.KnowledgePagesProvisionAnalysis.Add(new KnowledgePageProvisionAnalysisThirdPillar(this));

            // Vorsorge Links
            this.KnowledgePagesProvisionAnalysis.Add(new KnowledgePageProvisionLinksVm(this));
            
            // Vorsorge Law Links
            this.KnowledgePagesProvisionAnalysis.Add(new KnowledgePageProvisionLawLinksVm(this, knowledgeCenterStartParams.FilterValues));
            
            // Canton Type Items
            var cantonLocalizer = new CantonTypeLocalizer();
            // Fills the canton choice list once, from the localized canton enum.
            this.AvailableCantons.AddRange(cantonLocalizer.GetLocalizedEnumList());

            // The languages are loaded before the first page is selected, so LanguageVms is
            // already filled when that page is refreshed.
            this.LoadContentLanguages();
            // The provision section takes precedence. With PageCategories None all sections are
            // open, so the first pillar page is chosen; with Canton alone it is the canton info
            // page. Assigning through the property triggers the refresh, the filter reset and the
            // statistic log.
            this.SelectedKnowledgePage = !this.IsProvisionNavigationOpen ? cantonInfoPage : firstPillarPage;
        }

        /// <summary>
        /// Loads the content languages.
        /// </summary>
        private void LoadContentLanguages()
        {
            // Collects language codes in priority order; a code's position in this collection
            // becomes its priority.
            var averageProtectionIndex = new Collection<string>();
            // With no saved order, the active language comes first and the other three follow in a
            // fixed order. An active language outside de-CH, fr-CH, it-CH and en-US yields a list
            // holding only that language.
            if (KnowledgeCenterSettings.Instance.OrderedContentLanguages == null)
            {
                var currentLanguage = ActiveLanguageConfiguration.GetActiveLanguage();
                averageProtectionIndex.Add(currentLanguage.LanguageCode);
                if (string.Equals(currentLanguage.LanguageCode, "de-CH", StringComparison.InvariantCultureIgnoreCase))
                {
                    averageProtectionIndex.AddRange(new[] { "fr-CH", "it-CH", "en-US" });
                }
                else if (string.Equals(currentLanguage.LanguageCode, "fr-CH", StringComparison.InvariantCultureIgnoreCase))
                {
                    averageProtectionIndex.AddRange(new[] { "de-CH", "it-CH", "en-US" });
                }
                else if (string.Equals(currentLanguage.LanguageCode, "it-CH", StringComparison.InvariantCultureIgnoreCase))
                {
                    averageProtectionIndex.AddRange(new[] { "de-CH", "fr-CH", "en-US" });
                }

                // This is a separate if rather than else-if, but the result is the same because
                // the codes compared are all different.
                if (string.Equals(currentLanguage.LanguageCode, "en-US", StringComparison.InvariantCultureIgnoreCase))
                {
                    averageProtectionIndex.AddRange(new[] { "de-CH", "fr-CH", "it-CH" });
                }
            }
            else
            {
                // A saved order holds language keys, which are converted to language codes here so
                // that both branches fill the collection with the same kind of value.
                foreach (var lang in KnowledgeCenterSettings.Instance.OrderedContentLanguages)
                {
                    averageProtectionIndex.Add(LanguageConfiguration.GetLanguageFromKey(lang).LanguageCode);
                }
            }

            foreach (var lang in averageProtectionIndex)
            {
                // Each code is looked up again to get its language object, and its index in the
                // collection becomes its priority. For example, fr-CH in [fr-CH, de-CH, it-CH,
                // en-US] gets priority 0.
                this.LanguageVms.Add(new LanguageVm(LanguageConfiguration.GetLanguageFromKey(lang), averageProtectionIndex.IndexOf(lang)));
            }
        }

        private void LogPageInStatistics()
        {
            // Cases are tested top to bottom and the first matching type wins, so a page whose
            // type derives from an earlier case's type is logged under that earlier case. A null
            // page, or one matching no case, logs nothing.
            switch (this.SelectedKnowledgePage)
            {
                case KnowledgePageTaxesVm _:
                    StatisticsManager.Instance.LogStatistic(8070, Properties.Resources.StatisticFederalInstructionPage);
                    break;
                case KnowledgePageCantonInfoVm _:
                    StatisticsManager.Instance.LogStatistic(8051, Properties.Resources.StatisticCantonInfoPage);
                    break;
                case KnowledgePageInheritanceLawVm _:
                    StatisticsManager.Instance.LogStatistic(8071, Properties.Resources.StatisticKnowledgeInheritanceLawPage);
                    break;
                case KnowledgePageInstructionsVm _:
                    StatisticsManager.Instance.LogStatistic(8053, Properties.Resources.StatisticCantonLeafLetPage);
                    break;
                case KnowledgePageLawLinksVm lawLinksPage:
                    // For law links pages, the federal flag and the area decide the entry. Federal
                    // pages with area Providence log 8085, other federal pages log 8060, and
                    // non-federal pages log 8052.
                    if (lawLinksPage.IsFederal)
                    {
                        if (lawLinksPage.AreaType == Five.Services.Knowledge.Core.Model.V1.Enums.AreaType.Providence)
                        {
                            StatisticsManager.Instance.LogStatistic(8085, Properties.Resources.StatisticProvisionLawLinkPage);
                        }
                        else
                        {
                            StatisticsManager.Instance.LogStatistic(8060, Properties.Resources.StatisticFederalLawLinksPage);
                        }
                    }
                    else
                    {
                        StatisticsManager.Instance.LogStatistic(8052, Properties.Resources.StatisticCantonLawLinksPage);
                    }
                    break;
                case KnowledgePageLeafletVm _:
                    StatisticsManager.Instance.LogStatistic(8054, Properties.Resources.StatisticCantonLeafLetPage);
                    break;
                case KnowledgePageProvisionAnalysisFirstPillar _:
                    StatisticsManager.Instance.LogStatistic(8080, Properties.Resources.StatisticProvisionFirstapillarPage);
                    break;
                case KnowledgePageProvisionLinksVm _:
                    StatisticsManager.Instance.LogStatistic(8084, Properties.Resources.StatisticProvisionInfoPage);
                    break;
                case KnowledgePageProvisionAnalysisSecondPillarAccidentInsurance _:
                    StatisticsManager.Instance.LogStatistic(8082, Properties.Resources.StatisticProvisionSecondPillarUVGPage);
                    break;
                case KnowledgePageProvisionAnalysisSecondPillarLob _:
                    StatisticsManager.Instance.LogStatistic(8081, Properties.Resources.StatisticProvisionSecondPillarBVGPage);
                    break;
                case KnowledgePageProvisionAnalysisThirdPillar _:
                    StatisticsManager.Instance.LogStatistic(8083, Properties.Resources.StatisticProvisionThirdPillarPage);
                    break;
                case KnowledgePageTaxCoefficientVm _:
                    StatisticsManager.Instance.LogStatistic(8055, Properties.Resources.StatisticCantonTaxCoefficientPage);
                    break;
            }
        }

        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            // Only a language dropped onto another language shows the insert adorner and the move
            // effect. Any other drag leaves the drop info untouched.
            if (dropInfo.Data is LanguageVm && dropInfo.TargetItem is LanguageVm)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = System.Windows.DragDropEffects.Move;
            }
        }

        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            // SourceIndex is where the dragged item sat. InsertIndex is the gap it was dropped
            // into, counted before the item is removed.
            var sourceIdx = dropInfo.DragInfo.SourceIndex;
            var destIdx = dropInfo.InsertIndex;

            // True when the item moves up the list. In that case the insert index can be used
            // unchanged.
            var move = sourceIdx > destIdx;

            // Swap them.
            var destinationIdx = Math.Min(Math.Max(0, move ? destIdx : destIdx - 1), this.LanguageVms.Count - 1);
            this.LanguageVms.Move(sourceIdx, destinationIdx);

            // Renumbers every language to its new index, so priorities stay 0 to n-1 in list order
            // and the one-based display numbers update.
            this.LanguageVms.ForEach(vm => vm.UpdatePriority(this.LanguageVms.IndexOf(vm)));

            // A fresh collection replaces the saved one, so the settings hold exactly the current
            // order. The short names are written in list order.
            KnowledgeCenterSettings.Instance.OrderedContentLanguages = new StringCollection();
            foreach (var vm in this.LanguageVms)
            {
                KnowledgeCenterSettings.Instance.OrderedContentLanguages.Add(vm.Language.ShortName);
            }

            // The order is saved immediately, and the current page is refreshed so it can pick up
            // the new language priority.
            KnowledgeCenterSettings.Instance.Save();
            this.SelectedKnowledgePage?.Refresh();
        }

        void IDropTarget.DragEnter(IDropInfo dropInfo)
        {
        }

        void IDropTarget.DragLeave(IDropInfo dropInfo)
        {
        }

        void IDropTarget.DropHint(IDropHintInfo dropHintInfo)
        {
        }

        #region Language

        /// <summary>
        /// Holds whether the language ordering panel is open; LanguageConfigurationCommand flips
        /// it.
        /// </summary>
        private bool isLanguageConfigurationOpen;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is language configuration open.
        /// </summary>
        public bool IsLanguageConfigurationOpen
        {
            get => this.isLanguageConfigurationOpen;
            set
            {
                this.isLanguageConfigurationOpen = value;
                this.RaisePropertyChanged(nameof(this.IsLanguageConfigurationOpen));
            }
        }

        private ICommand languageConfigurationCommand;
        /// <summary>
        /// Gets the language configuration command.
        /// </summary>
        public ICommand LanguageConfigurationCommand =>
            this.languageConfigurationCommand
            ?? (this.languageConfigurationCommand = new RelayCommand(o => this.IsLanguageConfigurationOpen = !this.IsLanguageConfigurationOpen));
        #endregion

        /// <summary>
        /// Setting the term to null goes through the FilterTerm setter, so it also starts a filter
        /// run with a null term on the selected page.
        /// </summary>
        private void ResetFilterTerm()
        {
            this.FilterTerm = null;
        }

        /// <summary>
        /// Runs after the delay started by FilterItemsFromSelectedPage. It turns on the busy state
        /// only if that filter run has not finished yet.
        /// </summary>
        private void ContinuationAction(Task obj)
        {
            if (!this.hasProcessedFiltering)
            {
                this.IsFiltering = true;
            }
        }
        #region Private Fields
        /// <summary>
        /// These are the backing fields for the lazily created commands and the notifying
        /// properties above. Each command is created on its first read and reused after that.
        /// </summary>
        private ICommand knowledgeCenterMenuOpenCommand;
        private ICommand filterCommand;
        private bool isCantonNavigationOpen;
        private bool isFederalNavigationOpen;
        private bool isGeneralNavigationOpen;
        private bool isProvisionNavigationOpen;
        private ICommand clearCommand;
        private string filterTerm;
        private bool isFiltering;
        #endregion
    }
}
