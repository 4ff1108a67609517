/*
 * Wraps one ThirdPillarProduct for the options grid and detail view, passing each edited value
 * straight into the product and raising a change notification. On construction it first makes sure
 * the product has a description entry for every available language, then builds one
 * LocalizableStringViewModel per language in the given order, which the grid's language columns
 * address by index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings.Localization;
using LorroTia.SelneRel.ViewModel;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    public class ProductViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only to turn ProductType into the text shown in the grid's product type column.
        /// </summary>
        private readonly ProductTypeLocalizer productTypeLocalizer = new ProductTypeLocalizer();

        public ProductViewModel(ThirdPillarProduct product, IList<Language> sortedAvailableLanguages)
        {
            Product = product;
            Initialize(sortedAvailableLanguages);
        }

        /// <summary>
        /// Private setter: the wrapped product is fixed at construction, and the properties below
        /// read and write it directly.
        /// </summary>
        public ThirdPillarProduct Product { get; private set; }

        public ObservableCollection<LocalizableStringViewModel> LocalizableStringViewModels { get; set; }
        
        public bool IsRiskProtection
        {
            get { return Product.HasRiskProtection; }
            set
            {
                Product.HasRiskProtection = value;
                RaisePropertyChanged(() => IsRiskProtection);
            }
        }

        public decimal YieldMan
        {
            get { return Product.YieldMan; }
            set
            {
                Product.YieldMan = value;
                RaisePropertyChanged(() => YieldMan);
            }
        }

        public decimal YieldWomen
        {
            get { return Product.YieldWomen; }
            set
            {
                Product.YieldWomen = value;
                RaisePropertyChanged(() => YieldWomen);
            }
        }

        public ThirdPillarProductType ProductType
        {
            get { return Product.ProductType; }
            set
            {
                Product.ProductType = value;
                RaisePropertyChanged(() => ProductType);
            }
        }

        public string LocalizedProductType => productTypeLocalizer.GetLocalizedString(ProductType);

        public ThirdPillarType PillarType
        {
            get { return Product.PillarType; }
            set
            {
                Product.PillarType = value;
                RaisePropertyChanged(() => PillarType);
            }
        }

        private void Initialize(IList<Language> sortedAvailableLanguages)
        {
            // Order matters: InitializeProducts adds any missing language entries so the lookup in
            // InitializeDesriptions finds the product's own entry for each language.
            InitializeProducts(sortedAvailableLanguages);
            InitializeDesriptions(sortedAvailableLanguages);
        }

        private void InitializeDesriptions(IList<Language> sortedAvailableLanguages)
        {
            LocalizableStringViewModels = new ObservableCollection<LocalizableStringViewModel>();
            foreach (var availableLanguage in sortedAvailableLanguages)
            {
                // SingleOrDefault throws InvalidOperationException if the product holds two
                // entries whose codes match the language ignoring case.
                var localizedString = Product.LocalizedDescriptions.LocalizedStrings.SingleOrDefault(
                        i => string.Equals(availableLanguage.LanguageCode, i.LanguageCode,
                            StringComparison.OrdinalIgnoreCase)) ??
                                      new LocalizedString
                                      {
                                          LanguageCode = availableLanguage.Name
                                      };

                // One view model per language, in the order of sortedAvailableLanguages, so
                // position i matches grid column i.
                LocalizableStringViewModels.Add(new LocalizableStringViewModel(localizedString, sortedAvailableLanguages));
            }
        }

        private void InitializeProducts(IList<Language> sortedAvailableLanguages)
        {
            foreach (var language in sortedAvailableLanguages)
            {
                // Codes compare ignoring case: with languages de and fr and a product holding only
                // an entry coded DE, that entry is kept and a new empty fr entry is created.
                var localizedString =
                    Product.LocalizedDescriptions.LocalizedStrings.FirstOrDefault(l => string.Equals(l.LanguageCode, language.LanguageCode, StringComparison.OrdinalIgnoreCase)) ??
                    new LocalizedString
                    {
                        LanguageCode = language.LanguageCode,
                        Text = string.Empty
                    };
                // An entry found by the lookup is already in the list, so only a newly created one
                // passes this check and is appended.
                if (!Product.LocalizedDescriptions.LocalizedStrings.Contains(localizedString))
                {
                    Product.LocalizedDescriptions.LocalizedStrings.Add(localizedString);
                }
            }
        }
    }
}
