/*
 * Base view model for a ranking grid: it builds the grid columns once, rebuilds the row collection
 * for each new ranking result, and exposes a filtered collection view over those rows.
 * RefreshDataTable drives the flow. It stores the result, and on the first call only it adds the
 * shared base columns followed by the subclass's columns. It then asks the subclass for rows,
 * wraps them in a default view and installs Filter on that view. Filtering passes each row to
 * RankingHelper together with the show type held in the TemporarySavedRankingData singleton, and a
 * FilterChangedMessage from the messenger re-runs that filter on the current view.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Interface;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Messages;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.TaxCalculators.Properties.Resources;

    public abstract class RankingDataTableViewModelBase<TRankingResult, TRankingRowResult, TRankingRow>
        : ViewModelBase, IExcelHeaderProvider
        where TRankingResult : RankingResult<TRankingRowResult>
        where TRankingRowResult : RankingRowResult
        where TRankingRow : RankingRow
    {
        /// <summary>
        /// Set by the first RefreshDataTable call so columns are added only once; later calls keep
        /// the columns built then and only replace the rows.
        /// </summary>
        private bool isInitialized = false;
        private ICollectionView rankingFilterView;
        protected RankingDataTableViewModelBase(Messenger messenger)
        {
            Messenger = messenger;
            // Registration happens in the constructor, so filter-change messages can arrive before
            // the first RefreshDataTable; that is why OnMessage checks for a null view.
            Messenger.Register<FilterChangedMessage>(this, OnMessage);
            ColumnsSource = new ObservableCollection<GridColumn>();
        }

        public abstract string GetExcelExportHeaderText();

        public ObservableCollection<GridColumn> ColumnsSource { get; set; }

        public ObservableCollection<TRankingRow> RankingSource { get; set; }

        public ICollectionView RankingFilterView
        {
            get
            {
                return this.rankingFilterView;
            }
            // Raises change notification so a bound grid switches to the new view that
            // RefreshDataTable creates for each new row collection.
            set
            {
                this.rankingFilterView = value;
                RaisePropertyChanged(() => RankingFilterView);
            }
        }

        protected Messenger Messenger { get; private set; }

        protected TRankingResult Result { get; set; }

        public void RefreshDataTable(TRankingResult rankingResult)
        {
            // Result is assigned before columns and rows are built, so overrides of GetColumns and
            // GetRankingRows see this result and not the previous one.
            Result = rankingResult;

            if (!this.isInitialized)
            {
                ColumnsSource.AddRange(GetBaseGridColumns());
                // The subclass columns start after the base ones: GetBaseGridColumns returns seven
                // columns, so GetColumns receives 7 when ColumnsSource was empty.
                ColumnsSource.AddRange(GetColumns(ColumnsSource.Count));
                this.isInitialized = true;
            }

            RankingSource = GetRankingRows();

            // Each new row collection gets its own default view, so the Filter delegate has to be
            // set again on every call rather than once.
            RankingFilterView = CollectionViewSource.GetDefaultView(RankingSource);
            RankingFilterView.Filter = Filter;

            RaisePropertyChanged(() => RankingSource);
            RaisePropertyChanged(() => ColumnsSource);

            // Refresh re-evaluates Filter for every row after the bindings have been notified of
            // the new source and columns.
            RankingFilterView.Refresh();
        }

        protected abstract ObservableCollection<TRankingRow> GetRankingRows();

        protected abstract ObservableCollection<GridColumn> GetColumns(int startColumnIndex);

        /// <summary>
        /// Bound as the view's Filter predicate; the item is cast directly, so anything other than
        /// a TRankingRow in the source throws InvalidCastException.
        /// </summary>
        public bool Filter(object item)
        {
            return FilterItem((TRankingRow) item);
        }

        /// <summary>
        /// Virtual so subclasses can change the rule; the default reads the show type from a shared
        /// singleton, so changing what is shown only needs a FilterChangedMessage that triggers
        /// Refresh.
        /// </summary>
        public virtual bool FilterItem(TRankingRow item)
        {
            return RankingHelper.FilterItem(item.RankingRowResult, TemporarySavedRankingData.Instance.RankingShowType);
        }

        private void OnMessage(FilterChangedMessage message)
        {
            if (RankingFilterView != null)
            {
                RankingFilterView.Refresh();
            }
        }

        private const double STANDARDCOLUMNWIDTH = 75;

        private ObservableCollection<GridColumn> GetBaseGridColumns()
        {
            var columns = new ObservableCollection<GridColumn>();
            // One numeric settings instance, using the thousand-separator mask from the resources,
            // is shared by the TotalTax, Difference and Bfs columns.
            TextEditSettings currencyEditSettings = CreateEditSettings(DevExpress.Xpf.Editors.MaskType.Numeric, Resources.MaskThousandSeparator);

            // The dictionary is loaded from the assembly's component resource path; because this
            // method runs only on the first refresh, it is loaded once per view model.
            ResourceDictionary rankingDictionary = new ResourceDictionary { Source = new Uri("/SelneRel.Modules.TaxCalculators;component/Addons/Ranking/View/RankingRessources.xaml", UriKind.RelativeOrAbsolute) };

            GridColumn rankingColumn = CreateGridColumn(
                Resources.RankingColumnHeaderRank,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.Rank),
                0,
                null,
                columnWidth: 35);

            // If the dictionary has no DataTemplate under RankTemplate, the as-cast yields null
            // and the rank column keeps the grid's default cell display.
            DataTemplate rankingTemplate = rankingDictionary["RankTemplate"] as DataTemplate;

            if (rankingTemplate != null)
            {
                rankingColumn.CellTemplate = rankingTemplate;
            }

            columns.Add(rankingColumn);
            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderCantonType,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.CantonType),
                0,
                CreateEditSettings(DevExpress.Xpf.Editors.MaskType.None, string.Empty, DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Default),
                columnWidth: STANDARDCOLUMNWIDTH));

            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderMunicipality,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.Municipality),
                1,
                CreateEditSettings(DevExpress.Xpf.Editors.MaskType.None, string.Empty, DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Default),
                columnWidth: STANDARDCOLUMNWIDTH));

            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderTaxTotal,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.TotalTax),
                2,
                currencyEditSettings,
                columnWidth: STANDARDCOLUMNWIDTH));

            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderDifference,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.Difference),
                3,
                currencyEditSettings,
                columnWidth: STANDARDCOLUMNWIDTH));

            // The Bfs and IsCapital columns are created hidden by passing isVisible as false, but
            // they are still bound to their fields.
            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderBfs,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.Bfs),
                4,
                currencyEditSettings,
                false,
                columnWidth: STANDARDCOLUMNWIDTH));

            columns.Add(CreateGridColumn(
                Resources.RankingColumnHeaderIsCapital,
                PropertyHelper<RankingRow>.GetPropertyName(p => p.IsCapital),
                5,
                CreateEditSettings(DevExpress.Xpf.Editors.MaskType.None, string.Empty, DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right),
                false,
                columnWidth: STANDARDCOLUMNWIDTH
            ));

            return columns;
        }

        /// <summary>
        /// Only copies the arguments into a new GridColumn, so when they are omitted the column is
        /// visible and STANDARDCOLUMNWIDTH wide.
        /// </summary>
        protected static GridColumn CreateGridColumn(string header, string fieldName, int visibleIndex, TextEditSettings textEditSettings, bool isVisible = true, double columnWidth = STANDARDCOLUMNWIDTH)
        {
            GridColumn column = new GridColumn
            {
                Header = header,
                FieldName = fieldName,
                EditSettings = textEditSettings,
                VisibleIndex = visibleIndex,
                Visible = isVisible,
                Width = columnWidth
            };
            return column;
        }

        /// <summary>
        /// Settings are display-only: IsEnabled is false and the mask serves as the display format.
        /// The mask text is applied only for MaskType.Numeric, so for MaskType.None the mask
        /// argument is ignored. A converter replaces the display text only when one is passed.
        /// </summary>
        protected virtual TextEditSettings CreateEditSettings(DevExpress.Xpf.Editors.MaskType maskType, string mask, DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment horizontalAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Right, IValueConverter valueConverter = null)
        {
            TextEditSettings levelPercentEditSettings =
                new TextEditSettings
                {
                    MaskType = maskType,
                    MaskUseAsDisplayFormat = true,
                    MaskShowPlaceHolders = false,
                    IsEnabled = false,
                    HorizontalContentAlignment = horizontalAlignment

                };

            if (maskType == DevExpress.Xpf.Editors.MaskType.Numeric)
            {
                levelPercentEditSettings.Mask = mask;
            }

            if (valueConverter != null)
            {
                levelPercentEditSettings.DisplayTextConverter = valueConverter;
            }

            return levelPercentEditSettings;
        }
    }
}
