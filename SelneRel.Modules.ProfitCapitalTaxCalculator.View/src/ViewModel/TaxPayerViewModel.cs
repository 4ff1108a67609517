using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// View model for one taxpayer inside a variant. It holds no result of its own until the
    /// variant's result arrives, then picks its own entry by taxpayer id.
    /// </summary>
    internal class TaxPayerViewModel : ViewModelBase
    {
        private RelayCommand startEnterpriseEditModeCommand;

        private readonly IList<EnumLocalized<LegalFormType>> legalFormTypList = new List<EnumLocalized<LegalFormType>>();

        /// <summary>
        /// Collection containing the domiciles
        /// </summary>
        public ObservableCollection<DomicileViewModel> DomicileCollection { get; } = new ObservableCollection<DomicileViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxPayerViewModel"/> class.
        /// </summary>
        /// <param name="taxPayer">The tax payer.</param>
        /// <param name="variantVm">The variant view model.</param>
        public TaxPayerViewModel(ProfitCapitalTaxPayer taxPayer, VariantViewModel variantVm)
        {
            // The variant must be set before Initialize, because the domicile view models and the
            // event subscriptions both use it.
            VariantViewModel = variantVm;

            TaxPayer = taxPayer;

            // Initialize subscribes to the variant's dependency properties and never unsubscribes,
            // so this instance stays reachable for as long as the variant view model is.
            Initialize();
        }

        /// <summary>
        /// Gets the view model of the variant this tax payer is part of.
        /// </summary>
        public VariantViewModel VariantViewModel { get; private set; }

        /// <summary>
        /// Gets the result of the tax payer calculation.
        /// </summary>
        private ProfitCapitalTaxPayerResult TaxPayerResult { get; set; }

        /// <summary>
        /// Gets the calculated tax payer.
        /// </summary>
        public ProfitCapitalTaxPayer TaxPayer { get; private set; }

        /// <summary>
        /// Gets the tax liability of the tax payer.
        /// </summary>
        public decimal TaxPayerSummary => TaxPayerResult == null ? 0 : TaxPayerResult.TaxPayerTotal;

        /// <summary>
        /// Gets the tax payer's legal body type.
        /// </summary>
        public LegalFormType LegalFormTyp => TaxPayerResult == null ? 0 : TaxPayerResult.LegalFormType;

        /// <summary>
        /// Gets or sets the legal form typ overridden.
        /// </summary>
        /// <value>The legal form typ overridden.</value>
        public LegalFormType? LegalFormTypOverridden
        {
            // Null means the legal form is not overridden and the calculated value in LegalFormTyp
            // applies.
            get { return TaxPayer.LegalForm; }
            set
            {
                // Disposing the delayed block triggers one recalculation after the change, rather
                // than one per property touched.
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.LegalForm = value;
                    // Both the overridden and the calculated legal form, and the description, are
                    // raised because each can change with this value.
                    OverriddenPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Is true if the variant has an enterprise.
        /// </summary>
        public bool IsLegalFormTypOverridden => Enterprise != null;

        /// <summary>
        /// Gets the collection of all available legal entity types
        /// </summary>
        public IEnumerable<EnumLocalized<LegalFormType>> LegalFormTypList
        {
            get { return legalFormTypList; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tax payer pursues an ideal ("ideell") corporate purpose.
        /// </summary>
        public bool IsIdealPurpose
        {
            get { return TaxPayer.IsIdealPurpose; }
            set
            {
                // The flag feeds the calculation, so the change is wrapped in a delayed
                // recalculation like the legal form.
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.IsIdealPurpose = value;
                    RaisePropertyChanged(() => IsIdealPurpose);
                }
            }
        }

        public string Description
        {
            // The description is always derived from the variant's enterprise and the taxpayer, so
            // the value stored by the setter shows only as far as that logic uses it.
            get { return GetTaxPayerDescription(); }
            set
            {
                TaxPayer.Description = value;

                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Is true if the variant has an enterprise.
        /// </summary>
        public bool IsEditModeEnterpriseDataModified => Enterprise != null;

        private string GetTaxPayerDescription()
        {
            return PCLogic.GetTaxpayerDescription(VariantViewModel.Variant.Enterprise, TaxPayer);
        }

        /// <summary>
        /// Performs the various initializations needed.
        /// </summary>
        private void Initialize()
        {
            InitializeCollections();

            // Set all domiciles
            foreach (var domicile in TaxPayer.Domiciles.OrderBy(domicile => domicile.Sequence))
            {
                // Domiciles without this object get an empty one before their view models are
                // built, so those view models can rely on it being present.
                if (domicile.ProfitCapitalTaxReformOasiFinancing == null)
                    domicile.ProfitCapitalTaxReformOasiFinancing =
                        new ProfitCapitalTaxReformOasiFinancing();
                DomicileCollection.Add(new DomicileViewModel(domicile, VariantViewModel, this));
            }

            // Subscribing comes last so that no result or enterprise change is handled before the
            // domicile collection is filled.
            SubscribeEvents();
        }

        private void InitializeCollections()
        {
            LegalFormTypeLocalizer legalFormLocalizer = new LegalFormTypeLocalizer();
            legalFormTypList.AddRange(legalFormLocalizer.GetLocalizedEnumList());
        }

        /// <summary>
        /// Subscribes to the needed property changed events.
        /// </summary>
        private void SubscribeEvents()
        {
            // Variant results changed
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(VariantViewModel, VariantResultsChanged);

            // Variant enterprise changed
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.EnterpriseProperty, typeof(VariantViewModel))
                .AddValueChanged(VariantViewModel, OnVariantEnterpriseChanged);
        }

        /// <summary>
        /// Is called when the variants enterprise changed.
        /// </summary>
        private void OnVariantEnterpriseChanged(object sender, EventArgs e)
        {
            // The enterprise flags and description depend on the variant's enterprise, so they are
            // raised again when it is replaced.
            RaisePropertyChanged(() => Enterprise);
            RaisePropertyChanged(() => IsEditModeEnterpriseDataModified);

            OverriddenPropertiesChanged();
            RefreshProperties();
        }

        /// <summary>
        /// Is called when an overriden properties changed.
        /// </summary>
        public void OverriddenPropertiesChanged()
        {
            RaisePropertyChanged(() => LegalFormTyp);

            RaisePropertyChanged(() => LegalFormTypOverridden);
            RaisePropertyChanged(() => IsLegalFormTypOverridden);
            RaisePropertyChanged(() => Description);
        }

        /// <summary>
        /// Refreshes the view model data and calls the INPC of these properties.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged(() => Description);
            RaisePropertyChanged(() => TaxPayerSummary);
        }

        /// <summary>
        /// Handles the tax results changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void VariantResultsChanged(object sender, EventArgs eventArgs)
        {
            // SingleOrDefault throws if two results carry this taxpayer's id; an id with no result
            // keeps the previous result in place.
            var result =
                VariantViewModel.Result.TaxPayerResults.SingleOrDefault(
                    profitCapitalTaxPayerResult => profitCapitalTaxPayerResult.TaxPayerId == TaxPayer.Id);

            // Without a matching result, TaxPayerSummary would dereference a null result, so the
            // old one is kept and nothing is raised.
            if (result == null)
                return;

            TaxPayerResult = result;

            OverriddenPropertiesChanged();
            RefreshProperties();
        }

        /// <summary>
        /// Gets the command to start editing the enterprise.
        /// </summary>
        public ICommand StartEnterpriseEditModeCommand
        {
            get
            {
                return startEnterpriseEditModeCommand ??
                       (startEnterpriseEditModeCommand = new RelayCommand(param => StartEnterpriseEditMode(), null));
            }
        }

        /// <summary>
        /// Gets the enterprise.
        /// </summary>
        private Enterprise Enterprise => VariantViewModel.Enterprise;

        private void StartEnterpriseEditMode()
        {
            // The using block times how long opening edit mode takes and logs it to statistics
            // under this id.
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(5001, "open profit capital enterprise"))
            {
                VariantViewModel.MainViewModel.StartEditMode(this);
            }
        }
    }
}
