/*
 * Backs the options page where third-pillar products are edited in a grid with a detail area.
 * Products comes from SettingsHelper, and ProductViewModels is kept parallel to it, one
 * ProductViewModel per product, so adding and removing touch both. The grid's columns are built in
 * code: one description column per available language, then risk protection, product type and the
 * two yields. Save asks SettingsHelper to persist the internal products, and the apply command
 * lets SettingsHelper apply the shared products before the view models are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization;
using LorroTia.SelneRel.Config.ThirdPillarSettings;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;
using LorroTia.SelneRel.Standard.Logic;
using LorroTia.SelneRel.ViewModel;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    public class MainOptionsViewModel : ViewModelBase
    {
        private RelayCommand addProductCommand;
        private RelayCommand removeProductCommand;
        private RelayCommand applySharedSettingsButtonCommand;
        /// <summary>
        /// Read once in the constructor; its order fixes both the grid's language columns and each
        /// product's description list, and the two must match by index.
        /// </summary>
        private readonly IList<Language> sortedAvailableLanguages; 

        public Collection<EnumLocalized<ThirdPillarProductType>> ProductTypeLocalizedCollection { get; } = new Collection<EnumLocalized<ThirdPillarProductType>>();

        public Collection<EnumLocalized<ThirdPillarType>> PillarTypeLocalizedCollection { get; } = new Collection<EnumLocalized<ThirdPillarType>>();

        public MainOptionsViewModel()
        {
            // The language list must exist before Load, because the column bindings and the
            // product view models are built from it.
            sortedAvailableLanguages = LanguageConfiguration.GetAvailableLanguages().ToList();

            var productTypeLocalizer = new ProductTypeLocalizer();
            ProductTypeLocalizedCollection.AddRange(productTypeLocalizer.GetLocalizedEnumList());

            var pillarTypeLocalizer = new PillarTypeLocalizer();
            PillarTypeLocalizedCollection.AddRange(pillarTypeLocalizer.GetLocalizedEnumList());

            Load();
        }

        public ICommand AddProductCommand => addProductCommand ??
                                                      (addProductCommand =
                                                          new RelayCommand(param => AddProduct()));

        public ICommand RemoveProductCommand => removeProductCommand ??
                                                    (removeProductCommand =
                                                        new RelayCommand(param => RemoveProduct(), CanRemoveProduct));

        public ICommand ApplySharedSettingsButtonCommand => applySharedSettingsButtonCommand ??
                                                     (applySharedSettingsButtonCommand =
                                                         new RelayCommand(param => ApplySharedSettings()));

        private void ApplySharedSettings()
        {
            // After SettingsHelper applies the shared products, the view models are rebuilt and
            // the first product is selected; the button's visibility is raised again so the view
            // re-reads it.
            SettingsHelper.Instance.ApplySharedSettingsProducts();
            
            InitializeProducts();
            SelectedProductViewModel = ProductViewModels.FirstOrDefault();
            RaisePropertyChanged(() => IsApplySharedSettingsButtonVisible);
        }

        /// <summary>
        /// Used as the command's CanExecute, so removal is offered only while a product is
        /// selected.
        /// </summary>
        private bool CanRemoveProduct(object o)
        {
            return SelectedProductViewModel != null;
        }

        private void RemoveProduct()
        {
            // The index is taken before removal so the selection can move to a neighbour: removing
            // index 2 of 4 selects the new index 1, and removing index 0 selects the product that
            // moved into index 0.
            var index = ProductViewModels.IndexOf(SelectedProductViewModel);

            // The product is removed from both collections to keep them parallel.
            Products.Remove(SelectedProductViewModel.Product);
            ProductViewModels.Remove(SelectedProductViewModel);
            if (ProductViewModels.Any())
            {
                SelectedProductViewModel = index != 0
                    ? ProductViewModels.ElementAt(index = index - 1)
                    : ProductViewModels.ElementAt(index);
            }
            else
            {
                SelectedProductViewModel = null;
            }
        }

        private void AddProduct()
        {
            var importProduct = new ThirdPillarProduct
            {
                Id = Guid.NewGuid()
            };
            var productViewModel = new ProductViewModel(importProduct, sortedAvailableLanguages);
            // Inserted at position 0 in both lists so the new product appears first and the two
            // collections stay aligned by index.
            Products.Insert(0, importProduct);
            ProductViewModels.Insert(0, productViewModel);

            SelectedProductViewModel = productViewModel;
        }

        public ObservableCollection<ProductViewModel> ProductViewModels { get; set; }

        public Collection<GridColumn> DataGridColumns { get; set; }

        public Collection<ThirdPillarProduct> Products { get; set; }

        public ProductViewModel SelectedProductViewModel
        {
            get { return selectedProductViewModel; }
            // Setting the selection also notifies IsDetailControlEnabled, which depends on it.
            set
            {
                selectedProductViewModel = value;
                RaisePropertyChanged(() => SelectedProductViewModel);
                RaisePropertyChanged(() => IsDetailControlEnabled);
            }
        }

        public bool IsDetailControlEnabled => SelectedProductViewModel != null;

        public bool IsSharedSettingProductsEnabled => SettingsHelper.Instance.IsProductViewEnabled;

        public bool IsApplySharedSettingsButtonVisible => SettingsHelper.Instance.IsApplySharedSettingsButtonForProductsVisible;

        private ProductViewModel selectedProductViewModel;

        /// <summary>
        /// Persists the internal products through SettingsHelper; this view model writes nothing
        /// itself.
        /// </summary>
        public void Save()
        {
            SettingsHelper.Instance.SaveData(SettingsType.InternalProducts);
        }

        private void Load()
        {
            // ProductViewModels is created here once; InitializeProducts only clears and refills
            // it, so bindings to this collection stay on the same object.
            ProductViewModels = new ObservableCollection<ProductViewModel>();

            InitializeProducts();

            InitializeDataGridColumns();

            SelectedProductViewModel = ProductViewModels.FirstOrDefault();

            RaisePropertyChanged(() => IsSharedSettingProductsEnabled);
            RaisePropertyChanged(() => IsApplySharedSettingsButtonVisible);
        }

        private void InitializeProducts()
        {
            // Products is re-read from SettingsHelper on each call, so after applying shared
            // settings the list reflects what SettingsHelper then returns.
            Products = SettingsHelper.Instance.Products;

            ProductViewModels.Clear();
            // An empty list gets one blank product with a fresh Id, so after each call the grid
            // has at least one row.
            if (!Products.Any())
            {
                Products.Add(new ThirdPillarProduct
                {
                    Id = Guid.NewGuid()
                });
            }
            foreach (var product in Products)
            {
                ProductViewModels.Add(new ProductViewModel(product, sortedAvailableLanguages));
            }
        }

        private void InitializeDataGridColumns()
        {
            DataGridColumns = new Collection<GridColumn>();

            // Builds paths of the form list name, index in brackets, then the description property
            // name, so index 1 addresses the second language's description view model; index i
            // relies on each ProductViewModel building its descriptions in this same language
            // order.
            for (var i = 0; i < sortedAvailableLanguages.Count; i++)
            {
                var languageName = sortedAvailableLanguages[i].Name;
                var descriptionContent = PropertyHelper<LocalizableStringViewModel>.GetPropertyName(lSVm => lSVm.LocalizedDescription);
                var localizableStringViewModels = PropertyHelper<ProductViewModel>.GetPropertyName(rVm => rVm.LocalizableStringViewModels);

                var col = new GridColumn { Header = languageName };
                col.Binding = new System.Windows.Data.Binding(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}[{1}].{2}", localizableStringViewModels, i, descriptionContent));
                
                DataGridColumns.Add(col);
            }

            // One mask settings object is shared by both yield columns: a numeric percent mask
            // with three decimals, also used for display, with the editor disabled.
            var textEditMask = new TextEditSettings
            {
                Mask = "p3",
                MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                MaskUseAsDisplayFormat = true,
                MaskShowPlaceHolders = true,
                IsEnabled = false,
            };

            DataGridColumns.Add(new GridColumn
            {
                Binding = new System.Windows.Data.Binding(PropertyHelper<ProductViewModel>.GetPropertyName(rVm => rVm.IsRiskProtection)),
                Header = Resources.ColumnHeaderRiskProtection
            });
            DataGridColumns.Add(new GridColumn
            {
                Binding = new System.Windows.Data.Binding(PropertyHelper<ProductViewModel>.GetPropertyName(rVm => rVm.LocalizedProductType)),
                Header = Resources.ColumnHeaderProductType
            });
            DataGridColumns.Add(new GridColumn
            {
                Binding = new System.Windows.Data.Binding(PropertyHelper<ProductViewModel>.GetPropertyName(rVm => rVm.YieldMan)),
                Header = Resources.ColumnHeaderYieldMan,
                EditSettings = textEditMask
            });
            DataGridColumns.Add(new GridColumn
            {
                Binding = new System.Windows.Data.Binding(PropertyHelper<ProductViewModel>.GetPropertyName(rVm => rVm.YieldWomen)),
                Header = Resources.ColumnHeaderYieldWomen,
                EditSettings = textEditMask
            });
            
        }
    }
}
