/*
 * Exposes a provision variant's return-on-investment result to WPF bindings and lets the user pick
 * the income variant whose leading taxpayer's main tax domicile is shown beside it. Two event
 * sources drive it once SubscribeEvents has run. Changes of the parent's ResultProperty reload
 * Result, the two person results and the per-year tax-saving rows. Repository changes reload the
 * list of income variants and re-resolve the selection by Id. Properties are tagged with one of
 * two change groups, so one RaisePropertyChangedForGroup call refreshes a whole block of read-only
 * values, and Dispose removes both subscriptions.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ReturnOnInvestment;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using System;
using System.Linq;
using System.Windows;
using LorroTia.SelneRel.DataManager;
using System.ComponentModel;
using LorroTia.SelneRel.BusinessObjects;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.ReturnOnInvestments
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class ReturnOnInvestmentsViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Registered under the name taken from the Result property expression, so a rename keeps
        /// the two in sync; its default is null, and every RESULT_GROUP getter turns that null into
        /// a null value.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<ReturnOnInvestmentsViewModel>.GetPropertyName(p => p.Result),
                                        typeof (ReturnOnInvestmentResult), typeof (ReturnOnInvestmentsViewModel),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Group names for the change notifications; several attributes below spell "ROI_IA"
        /// literally, so changing ROI_IA_GROUP would split them from the group raised in
        /// RefreshIncomeVariants and ProvisionResultChanged.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        private const string ROI_IA_GROUP = "ROI_IA";

        /// <summary>
        /// UpdateTaxSavingInvestments updates these rows in place rather than replacing the
        /// collections, so bindings keep the same collection instances.
        /// </summary>
        public ObservableCollection<TaxSavingInvestmentsViewModel> TaxSavingsLeading { get; set; } = new ObservableCollection<TaxSavingInvestmentsViewModel>();
        public ObservableCollection<TaxSavingInvestmentsViewModel> TaxSavingsSecond { get; set; } = new ObservableCollection<TaxSavingInvestmentsViewModel>();

        /// <summary>
        /// Main tax domicile of the selected variant's leading taxpayer, recomputed in the
        /// SelectedVariant setter; it feeds MunicipalityCanton, SelectedIncomeCanton and
        /// CantonFlagVisible.
        /// </summary>
        private IncomeDomicile selectedIncomeDomicile;
        /// <summary>
        /// Supplies both the provision variant that stores the chosen income variant id and the
        /// result that this view model mirrors.
        /// </summary>
        private readonly DetailVmBVG parent;

        [PropertyChangedGroup(ROI_IA_GROUP)]
        public ObservableCollection<IncomeVariant> AvailableIncomeVariants { get; } = new ObservableCollection<IncomeVariant>();

        private IncomeVariant selectedVariant;
        public ReturnOnInvestmentsViewModel(DetailVmBVG parent)
            : base(parent)
        {
            this.parent = parent;
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalPurchases
        {
            // Reads the same TotalExpense value as the TotalExpense property further down.
            get { return Result?.TotalExpense; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalTaxSavings
        {
            get { return Result?.TotalTaxSavings; }
        }
        [PropertyChangedGroup("ROI_IA")]
        public IncomeVariant SelectedVariant
        {
            get { return selectedVariant; }
            set
            {
                // The assignments and the notification run inside the RecalcDelayed scope, which
                // is disposed only after RaisePropertyChanged.
                using (RecalcDelayed())
                {
                    selectedVariant = value;
                    // Writes the choice back to the provision variant so that it is stored; a null
                    // selection clears the stored id.
                    parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.IncomeAssetVariantId = selectedVariant?.Id;
                    // SingleOrDefault throws if more than one domicile is flagged as main tax
                    // domicile, and yields null when none is flagged or when the taxpayer or
                    // domicile list is missing.
                    selectedIncomeDomicile = selectedVariant?.TaxPayerLeading?.Domiciles?.SingleOrDefault(domicile => domicile.IsMainTaxDomicile);
                    RaisePropertyChanged(nameof(SelectedVariant));
                }
            }
        }
        [PropertyChangedGroup("ROI_IA")]
        public string MunicipalityCanton
        {
            get
            {
                // Empty text when no main domicile was found, for example when no variant is
                // selected.
                if (selectedIncomeDomicile == null)
                {
                    return string.Empty;
                }

                return IACalculator.GetDomicileDisplayText(selectedIncomeDomicile.Description, false, default(CountryType?), selectedIncomeDomicile.DomicileData.Municipality, selectedIncomeDomicile.DomicileData.Canton);
            }
        }

        [PropertyChangedGroup("ROI_IA")]
        public int? IncomeVariantYear { get { return SelectedVariant?.Year; } }

        [PropertyChangedGroup("ROI_IA")]
        public CantonType? SelectedIncomeCanton { get { return selectedIncomeDomicile?.DomicileData?.Canton; } }

        /// <summary>
        /// True only when a main domicile with domicile data exists, which matches the cases in
        /// which SelectedIncomeCanton can be non-null.
        /// </summary>
        [PropertyChangedGroup("ROI_IA")]
        public bool CantonFlagVisible { get { return selectedIncomeDomicile?.DomicileData != null; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxableIncomeCanton
        {
            get
            {
                return Result?.TaxableIncomeCanton;
            }
        }
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxableIncomeFederation
        {
            get
            {
                return Result?.TaxableIncomeFederation;
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalPayments => Result?.Payments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalInvestments
        {
            get { return Result?.TotalInvestments; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesForAdditionalCapital
        {
            get { return Result?.AdditionalTaxesOnRetirementCapital; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ReinvestmentCapital
        {
            get { return Result?.ReinvestmentCapital; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalExpense
        {
            get { return Result?.TotalExpense; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TotalReturn
        {
            get { return Result?.TotalReturn; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetGain
        {
            get { return Result?.NetGain; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? YearlyExpenses
        {
            get { return Result?.YearlyExpenses; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? NetCapitalAfterTaxes
        {
            get { return Result?.NetCapitalAfterTaxes; }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ExpectedYieldRate
        {
            get { return Result?.ExpectedYieldRate; }
        }

        /// <summary>
        /// Each leading-person value is null while ReturnOnInvestmentPersonResultLeading is null;
        /// the same holds for the second-person values below.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ExistingCapitalLeading => ReturnOnInvestmentPersonResultLeading?.ExistingCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ProjectedCapital => ReturnOnInvestmentPersonResultLeading?.ProjectedCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InvestmentsLeading => ReturnOnInvestmentPersonResultLeading?.Investments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InterstsRateLeading => ReturnOnInvestmentPersonResultLeading?.InterstsRate;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ProjectedCapitalAfterInvestsLeading => ReturnOnInvestmentPersonResultLeading?.ProjectedCapitalAfterInvests;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ReturnOnInvestmentsLeading => ReturnOnInvestmentPersonResultLeading?.ReturnOnInvestments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ReinvestmentCapitalLeading => ReturnOnInvestmentPersonResultLeading?.ReinvestmentCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesForProjectedRetirementCapitalLeading => ReturnOnInvestmentPersonResultLeading?.TaxesForProjectedRetirementCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesForProjectedRetirementCapitalInvestmentsLeading => ReturnOnInvestmentPersonResultLeading?.TaxesForProjectedRetirementCapitalInvestments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AdditionalTAxesOnRetirementCapitalLeading => ReturnOnInvestmentPersonResultLeading?.AdditionalTAxesOnRetirementCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ExistingCapitalSecond => ReturnOnInvestmentPersonResultSecond?.ExistingCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ProjectedCapitalSecond => ReturnOnInvestmentPersonResultSecond?.ProjectedCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InvestmentsSecond => ReturnOnInvestmentPersonResultSecond?.Investments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? InterstsRateSecond => ReturnOnInvestmentPersonResultSecond?.InterstsRate;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ProjectedCapitalAfterInvestsSecond => ReturnOnInvestmentPersonResultSecond?.ProjectedCapitalAfterInvests;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ReturnOnInvestmentsSecond => ReturnOnInvestmentPersonResultSecond?.ReturnOnInvestments;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? ReinvestmentCapitalSecond => ReturnOnInvestmentPersonResultSecond?.ReinvestmentCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesForProjectedRetirementCapitalSecond => ReturnOnInvestmentPersonResultSecond?.TaxesForProjectedRetirementCapital;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? TaxesForProjectedRetirementCapitalInvestmentsSecond => ReturnOnInvestmentPersonResultSecond?.TaxesForProjectedRetirementCapitalInvestments;

        /// <summary>
        /// ProvisionResultChanged assigns both of these; they raise no notification of their own,
        /// so the derived values refresh through the RESULT_GROUP raise there, and when Result
        /// becomes null they keep their previous values.
        /// </summary>
        public ReturnOnInvestmentPersonResult ReturnOnInvestmentPersonResultLeading { get; set; }
        public ReturnOnInvestmentPersonResult ReturnOnInvestmentPersonResultSecond { get; set; }

        public ReturnOnInvestmentResult Result
        {
            get { return (ReturnOnInvestmentResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// Removes the handlers on the parent's descriptor and on the repository, whose event would
        /// otherwise keep a reference to this view model.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        public override string this[string columnName]
        {
            get
            {
                // Validation for a bound column: only a query for SelectedVariant while it is null
                // fails here; for example, "SelectedVariant" with no selection returns
                // RequiredVariantErrorText, while "TotalReturn" or a filled selection falls
                // through to the base rules.
                bool requiredVariantFilled = !(columnName == PropertyHelper<ReturnOnInvestmentsViewModel>.GetPropertyName(x => x.SelectedVariant) && SelectedVariant == null);
                if (!requiredVariantFilled)
                {
                    return Resources.RequiredVariantErrorText;
                }

                return base[columnName];
            }
        }

        private void Initialize()
        {
            RefreshIncomeVariants();
            SubscribeEvents();
        }

        private void OnIncomeVariantsRepositoryChanged(object sender, RepositoryChangedEventArgs<IncomeVariant> e)
        {
            RefreshIncomeVariants();
        }

        /// <summary>
        /// Rebuilds the list from the repository and then re-resolves the selection against the new
        /// items, because after Clear the previously selected object is no longer in the list.
        /// </summary>
        private void RefreshIncomeVariants()
        {
            AvailableIncomeVariants.Clear();

            AvailableIncomeVariants.AddRange(Repository.Instance.IncomeVariants.GetIncomeVariants().ToList());

            if (SelectedVariant != null)
            {
                // An existing selection is matched by Id; if that variant was deleted,
                // FirstOrDefault gives null, and the setter then also clears IncomeAssetVariantId.
                SelectedVariant = AvailableIncomeVariants.FirstOrDefault(variant => variant.Id == SelectedVariant.Id);
            }
            else
            {
                // With no selection yet, the id stored on the provision variant restores it;
                // SingleOrDefault throws if two variants share that id.
                SelectedVariant = AvailableIncomeVariants.SingleOrDefault(variant => variant.Id == parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.IncomeAssetVariantId);
            }

            // Refreshes every ROI_IA property, including the AvailableIncomeVariants binding.
            RaisePropertyChangedForGroup(ROI_IA_GROUP);
        }

        private void SubscribeEvents()
        {
            // Listens for value changes of the parent's ResultProperty; UnsubscribeEvents removes
            // the same handler from the same parent.
            DependencyPropertyDescriptor.FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG)).AddValueChanged(parent, ProvisionResultChanged);
            Repository.Instance.IncomeVariants.RepositoryChanged += OnIncomeVariantsRepositoryChanged;
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG)).RemoveValueChanged(parent, ProvisionResultChanged);
            Repository.Instance.IncomeVariants.RepositoryChanged -= OnIncomeVariantsRepositoryChanged;
        }

        private void ProvisionResultChanged(object sender, EventArgs e)
        {
            // The trigger is the parent's ResultProperty, but the value is read from the provision
            // variant view model's result; a missing result gives null.
            Result = parent.ProvisionViewModel.VariantViewModel.Result?.ReturnOnInvestmentResult;

            if (Result == null)
            {
                // With no result the rows are emptied and the method stops, so the person-result
                // assignments and group notifications below are skipped.
                TaxSavingsLeading.Clear();
                TaxSavingsSecond.Clear();
                return;
            }

            ReturnOnInvestmentPersonResultLeading = Result.ReturnOnInvestmentPersonResultLeading;
            ReturnOnInvestmentPersonResultSecond = Result.ReturnOnInvestmentPersonResultSecond;

            UpdateTaxSavingInvestments(ReturnOnInvestmentPersonResultLeading.TaxSavingInvestmentResults, TaxSavingsLeading);
            UpdateTaxSavingInvestments(ReturnOnInvestmentPersonResultSecond.TaxSavingInvestmentResults, TaxSavingsSecond);

            RaisePropertyChangedForGroup(ROI_IA_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        private void UpdateTaxSavingInvestments(Collection<TaxSavingInvestmentResult> taxSavingInvestmentResults, ObservableCollection<TaxSavingInvestmentsViewModel> collectionToSync)
        {
            // Existing row view models are reused in order: each result takes the next queued one,
            // a new one is created only when the queue is empty, and whatever stays queued is
            // removed at the end. For example, 3 rows and 2 results reuse the first two and remove
            // the third, while 3 rows and 5 results reuse all three and add two.
            var queue = new Queue<TaxSavingInvestmentsViewModel>(collectionToSync);
            foreach (var  taxSavingInvestmentResult in taxSavingInvestmentResults)
            {
                var vm = queue.Count > 0 ? queue.Dequeue() : null;
                if (vm == null)
                {
                    vm = new TaxSavingInvestmentsViewModel();
                    collectionToSync.Add(vm);
                }
                vm.SetTaxsavingResult(taxSavingInvestmentResult);
            }
            collectionToSync.RemoveRange(queue);
        }
    }
}
