/*
 * Keeps an ordered list of variant view models loaded from the shared repository and runs one edit
 * session at a time, which the view reads through dependency properties. When the repository
 * raises its loaded event, RefreshView rebuilds the list, creating and storing a variant if the
 * repository has none. It then works out row visibility and each variant's difference from the
 * first variant, and clears any open edit view. StartCommonEditMode opens a session by setting the
 * edited object, title, layout and button visibility. The Ok, Cancel and Reset commands lead to
 * FinalizeEditProvidenceCapitalPayments, which commits payments only for a VariantManagerViewModel
 * that was not cancelled, and then closes the session.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Edit;
using LorroTia.SelneRel.DataManager;
namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.IxsaNia.View.Properties.Resources;

    public class TaxCalculatorViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command is created on first access and cached here, so the view always binds to the
        /// same instance.
        /// </summary>
        private ICommand _cancelEditCommand;
        private ICommand _okCommandEditCommand;
        private ICommand _resetEditCommand;

        #region ViewModelEditProperties

        /// <summary>
        /// Null means no edit session is open; any object can be hosted, but commit and reset logic
        /// only act on a VariantManagerViewModel.
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel), typeof(object), typeof (TaxCalculatorViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty EditViewTitleProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle), typeof (string), typeof (TaxCalculatorViewModel), new PropertyMetadata(null));
        
        /// <summary>
        /// The button visibilities default to Visible until StartCommonEditMode sets them as a
        /// group.
        /// </summary>
        public static readonly DependencyProperty CancelButtonVisibilityProperty =  DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CancelButtonVisibility), typeof (Visibility), typeof (TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty CloseButtonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CloseButtonVisibility), typeof(Visibility), typeof(TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty OkBttonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.OkBttonVisibility), typeof(Visibility), typeof(TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ResetButtonVisibilityProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.ResetButtonVisibility), typeof(Visibility), typeof(TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty EditModeLayoutProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditModeLayout), typeof (LayoutMode), typeof (TaxCalculatorViewModel), new PropertyMetadata(LayoutMode.Simple));

        /// <summary>
        /// Defaults to true and is set to the same value as useOkCancelReset each time a session
        /// starts.
        /// </summary>
        public static readonly DependencyProperty DoShowAskDialogProperty = DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DoShowAskDialog), typeof (bool), typeof (TaxCalculatorViewModel), new PropertyMetadata(true));

        public bool DoShowAskDialog
        {
            get { return (bool)GetValue(DoShowAskDialogProperty); }
            set { SetValue(DoShowAskDialogProperty, value); }
        }

        public Visibility ResetButtonVisibility
        {
            get { return (Visibility)GetValue(ResetButtonVisibilityProperty); }
            set { SetValue(ResetButtonVisibilityProperty, value); }
        }

        public Visibility OkBttonVisibility
        {
            get { return (Visibility)GetValue(OkBttonVisibilityProperty); }
            set { SetValue(OkBttonVisibilityProperty, value); }
        }

        public Visibility CloseButtonVisibility
        {
            get { return (Visibility) GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }

        public Visibility CancelButtonVisibility
        {
            get { return (Visibility) GetValue(CancelButtonVisibilityProperty); }
            set { SetValue(CancelButtonVisibilityProperty, value); }
        }
        
        public LayoutMode EditModeLayout
        {
            get { return (LayoutMode) GetValue(EditModeLayoutProperty); }
            set { SetValue(EditModeLayoutProperty, value); }
        }

        public object EditViewModel
        {
            get { return GetValue(EditViewModelProperty); }
            set { SetValue(EditViewModelProperty, value); }
        }

        public string EditViewTitle
        {
            get { return (string) GetValue(EditViewTitleProperty); }
            set { SetValue(EditViewTitleProperty, value); }
        }

        public ICommand CancelEditCommand
        {
            // The relay ignores its command parameter and always calls CancelEdit.
            get { return _cancelEditCommand ?? (_cancelEditCommand = new RelayCommand(param => CancelEdit())); }
        }

        public ICommand OkEditCommand
        {
            get { return _okCommandEditCommand ?? (_okCommandEditCommand = new RelayCommand(param => OkEdit())); }
        }

        public ICommand ResetEditCommand
        {
            get { return _resetEditCommand ?? (_resetEditCommand = new RelayCommand(param => ResetEdit())); }
        }

        #endregion

        /// <summary>
        /// Variants stays empty until the repository raises RepositoryLoaded or RefreshView is
        /// called directly.
        /// </summary>
        public TaxCalculatorViewModel()
        {
            Variants = new ObservableCollection<VariantViewModel>();
            // The handler is attached to the singleton repository, so every reload there rebuilds
            // this view model's variants.
            Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
        }

        public ObservableCollection<VariantViewModel> Variants { get; set; }

        /// <summary>
        /// Neither flag notifies on set; SetRowVisibilityAndVariantDifference raises the change
        /// notification after assigning it.
        /// </summary>
        public bool IsVariantDifferenceRowHidden { get; set; }

        public bool IsTaxPayerTotalRowHidden { get; set; }

        public void RefreshView()
        {
            // Reloading comes first, then the edit view is cleared, which closes any session
            // without committing it.
            LoadVariants();
            EditViewModel = null;
        }

        public void StartProvidenceCapitalPaymentsEditMode(VariantViewModel variant)
        {
            // The progress indicator stays up while the VariantManagerViewModel is built and is
            // removed when the using block ends.
            using (ProgressIndicator.ShowProgressIndicator(null)) // Zeigt den ProgressIndicator an
            {
                var view = new VariantManagerViewModel(variant);
                StartCommonEditMode(view, Resources.EditModeViewTitle, LayoutMode.Simple, true);
            }
        }

        public void StartCommonEditMode(object view, string editViewTitle, LayoutMode layoutMode, bool useOkCancelReset)
        {
            EditViewModel = view;
            EditViewTitle = editViewTitle;
            EditModeLayout = layoutMode;
            // With useOkCancelReset true, Cancel, Ok and Reset are Visible and Close is Collapsed;
            // with false it is the reverse, so exactly one of the two button sets is shown.
            CancelButtonVisibility = OkBttonVisibility = ResetButtonVisibility = (useOkCancelReset ? Visibility.Visible: Visibility.Collapsed);
            CloseButtonVisibility = useOkCancelReset ? Visibility.Collapsed : Visibility.Visible;

            DoShowAskDialog = useOkCancelReset;
        }

        /// <summary>
        /// The payments are reset before finalizing. For a VariantManagerViewModel, isCancel is
        /// false, so the reset values are committed. Any other edit object is treated as a cancel.
        /// In both cases the session closes.
        /// </summary>
        public void ResetEdit()
        {
            ResetProvidenceCapitalPayments();
            var isCancel = !(EditViewModel is VariantManagerViewModel);
            FinalizeEditProvidenceCapitalPayments(isCancel);
        }

        public void OkEdit()
        {
            FinalizeEditProvidenceCapitalPayments(false);
        }

        public void CancelEdit()
        {
            FinalizeEditProvidenceCapitalPayments(true);
        }

        /// <summary>
        /// The first variant is the baseline. With summaries 100, 120 and 90, the second variant
        /// gets 20 and the third gets -10, and the first shows no difference. With zero or one
        /// variant the row is hidden and no variant is changed.
        /// </summary>
        private void SetVariantDifference()
        {
            IsVariantDifferenceRowHidden = Variants.Count <= 1;
            RaisePropertyChanged(() => IsVariantDifferenceRowHidden);
            if (!IsVariantDifferenceRowHidden)
            {
                var firsVariantViewModel = Variants.First();
                firsVariantViewModel.IsVariantDifferenceVisible = false;
                firsVariantViewModel.RaisePropertyChanged(() => firsVariantViewModel.IsVariantDifferenceVisible);

                // Variants are excluded by Id rather than by reference, so any other variant with
                // the first one's Id also gets no difference computed.
                var variantsWithoutFirst = Variants.Where(variant => variant.RoiVariant.Id != firsVariantViewModel.RoiVariant.Id);
                foreach (var variantViewModel in variantsWithoutFirst)
                {
                    variantViewModel.TaxVariantDifference = variantViewModel.TaxVariantSummary - firsVariantViewModel.TaxVariantSummary;
                    variantViewModel.RaisePropertyChanged(() => variantViewModel.TaxVariantDifference);
                    variantViewModel.IsVariantDifferenceVisible = true;
                    variantViewModel.RaisePropertyChanged(() => variantViewModel.IsVariantDifferenceVisible);
                }
            }
        }

        public void SetRowVisibilityAndVariantDifference()
        {
            // The total row is hidden only when both tests pass. Some variant must have at most
            // one tax payer, and some tax payer in any variant, not necessarily the same one, must
            // have at most one contract. If a variant has one payer and every payer has two
            // contracts, the row stays visible.
            IsTaxPayerTotalRowHidden = Variants.Any(a => a.TaxPayers.Count <= 1) && Variants.Any(a => a.TaxPayers.Any(b => b.Contracts.Count <= 1));
            RaisePropertyChanged(() => IsTaxPayerTotalRowHidden);
            // Differences are recomputed on every call, so this must run again after summaries or
            // the variant list change.
            SetVariantDifference();
        }

        #region private methods

        private void RepositoryRepositoryLoaded(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void ResetProvidenceCapitalPayments()
        {
            var viewModel = EditViewModel as VariantManagerViewModel;
            if (viewModel == null) return;
            viewModel.Variants.ForEach(variant => variant.ResetProvidenceCapitalPayments());
        }

        /// <summary>
        /// closeWindow defaults to true and no caller here passes it, so every finalize also closes
        /// the session and resets the layout to Simple.
        /// </summary>
        private void FinalizeEditProvidenceCapitalPayments(bool cancel, bool closeWindow = true)
        {
            var viewModel = EditViewModel as VariantManagerViewModel;
            // Commit happens only when the edit object is a VariantManagerViewModel and the edit
            // was not cancelled; otherwise the edited values are left as they are.
            if (viewModel != null && cancel == false)
            {
                viewModel.Variants.ForEach(variant => variant.FinalizeProvidenceCapitalPayments());
            }
            if (closeWindow)
            {
                EditViewModel = null;
                EditModeLayout = LayoutMode.Simple;
            }
        }

        private void LoadVariants()
        {
            // Existing variants are disposed before the collection is cleared, so each one is
            // disposed before it is dropped.
            Variants.ForEach(v => v.Dispose());
            Variants.Clear();

            // Variants are added in ascending Sequence order, which decides which variant becomes
            // the baseline for differences.
            foreach (var roiVariant in Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants().OrderBy(v => v.Sequence))
            {
                var variant = new VariantViewModel(this, roiVariant);
                Variants.Add(variant);
            }

            // Guarantees at least one variant; the new variant is also added to the repository,
            // not only to this list.
            if (Variants.Count == 0)
            {
                var roiVariant = Repository.Instance.Providence3aRoiVariants.CreateProvidence3ARoiVariant();
                Repository.Instance.Providence3aRoiVariants.AddProvidence3ARoiVariant(roiVariant);
                var variant = new VariantViewModel(this, roiVariant);
                Variants.Add(variant);
            }

            // Runs once, after the list is complete, so visibility and differences reflect the
            // final set of variants.
            SetRowVisibilityAndVariantDifference();
        }

        #endregion
    }
}
