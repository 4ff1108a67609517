using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Classes;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Logic;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties.Resources;

    /// <summary>
    /// Class TaxCalculatorViewModel
    /// </summary>
    internal class TaxCalculatorViewModel : ViewModelBase
    {
        /// <summary>
        /// The do show ask dialog property
        /// </summary>
        public static readonly DependencyProperty DoShowAskDialogProperty =
            DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DoShowAskDialog),
                typeof(bool), typeof(TaxCalculatorViewModel), new PropertyMetadata(true));

        /// <summary>
        /// The close button visibility property
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CloseButtonVisibility),
                typeof(Visibility), typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The ok button visibility property
        /// </summary>
        public static readonly DependencyProperty OkBttonVisibilityProperty = DependencyProperty.Register(
            PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.OkBttonVisibility), typeof(Visibility),
            typeof(TaxCalculatorViewModel), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The reset button visibility property
        /// </summary>
        public static readonly DependencyProperty ResetButtonVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.ResetButtonVisibility),
                typeof(Visibility), typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The cancel button visibility property
        /// </summary>
        public static readonly DependencyProperty CancelButtonVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CancelButtonVisibility),
                typeof(Visibility), typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The variants property
        /// </summary>
        public static readonly DependencyProperty VariantsProperty =
            DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.Variants),
                typeof(ObservableCollection<VariantViewModel>),
                typeof(TaxCalculatorViewModel), new PropertyMetadata(new ObservableCollection<VariantViewModel>()));

        /// <summary>
        /// The edit view model property
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel),
                typeof(object), typeof(TaxCalculatorViewModel), new PropertyMetadata(null));

        /// <summary>
        /// The edit view title property
        /// </summary>
        public static readonly DependencyProperty EditViewTitleProperty =
            DependencyProperty.Register(PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle),
                typeof(string), typeof(TaxCalculatorViewModel), new PropertyMetadata(null));

        public static readonly DependencyProperty EditModeLayoutProperty =
            DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditModeLayout),
                typeof(LayoutMode),
                typeof(TaxCalculatorViewModel), new PropertyMetadata(LayoutMode.Panel));

        private BackupEnterprise backupEnterprise;
        private Action restoreTaxPayerLegalForm;
        private bool isSpecialFieldRowHidden;

        private bool isVariantDifferenceRowHidden;

        private bool isTaxPayerTotalRowHidden;

        private bool isRealEstateActive;

        private bool isProportionalCapitalActive;

        private bool isDividendNextYearActive;

        private bool isProfitRealEstateActive;

        private bool isProfitAtSpecialRateCantonActive;

        private bool isTaxableSpecialRateActive;

        private bool isTaxableRegularRateActive;

        public bool IsSpecialFieldRowHidden
        {
            get { return isSpecialFieldRowHidden; }
            set
            {
                isSpecialFieldRowHidden = value;
                RaisePropertyChanged(() => IsSpecialFieldRowHidden);
            }
        }

        public bool IsVariantDifferenceRowHidden
        {
            get { return isVariantDifferenceRowHidden; }
            set
            {
                isVariantDifferenceRowHidden = value;
                RaisePropertyChanged(() => IsVariantDifferenceRowHidden);
            }
        }

        public bool IsTaxPayerTotalRowHidden
        {
            get { return isTaxPayerTotalRowHidden; }
            set
            {
                isTaxPayerTotalRowHidden = value;
                RaisePropertyChanged(() => IsTaxPayerTotalRowHidden);
            }
        }

        public bool IsRealEstateActive
        {
            get { return isRealEstateActive; }
            set
            {
                isRealEstateActive = value;
                RaisePropertyChanged(() => IsRealEstateActive);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is proportional capital active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is proportional capital active; otherwise, <c>false</c>.
        /// </value>
        public bool IsProportionalCapitalActive
        {
            get { return isProportionalCapitalActive; }
            set
            {
                isProportionalCapitalActive = value;
                RaisePropertyChanged(() => IsProportionalCapitalActive);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dividend next year active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is dividend next year active; otherwise, <c>false</c>.
        /// </value>
        public bool IsDividendNextYearActive
        {
            get { return isDividendNextYearActive; }
            set
            {
                isDividendNextYearActive = value;
                RaisePropertyChanged(() => IsDividendNextYearActive);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is profit real estate active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is profit real estate active; otherwise, <c>false</c>.
        /// </value>
        public bool IsProfitRealEstateActive
        {
            get { return isProfitRealEstateActive; }
            set
            {
                isProfitRealEstateActive = value;
                RaisePropertyChanged(() => IsProfitRealEstateActive);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is profit at special rate canton active.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is profit at special rate canton active; otherwise, <c>false</c>.
        /// </value>
        public bool IsProfitAtSpecialRateCantonActive
        {
            get { return isProfitAtSpecialRateCantonActive; }
            set
            {
                isProfitAtSpecialRateCantonActive = value;
                RaisePropertyChanged(() => IsProfitAtSpecialRateCantonActive);
            }
        }

        public bool IsTaxableSpecialRateActive
        {
            get { return isTaxableSpecialRateActive; }
            set
            {
                isTaxableSpecialRateActive = value;
                RaisePropertyChanged(() => IsTaxableSpecialRateActive);
            }
        }

        public bool IsTaxableRegularRateActive
        {
            get { return isTaxableRegularRateActive; }
            set
            {
                isTaxableRegularRateActive = value;
                RaisePropertyChanged(() => IsTaxableRegularRateActive);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [do show ask dialog].
        /// </summary>
        /// <value><c>true</c> if [do show ask dialog]; otherwise, <c>false</c>.</value>
        public bool DoShowAskDialog
        {
            get { return (bool)GetValue(DoShowAskDialogProperty); }
            set { SetValue(DoShowAskDialogProperty, value); }
        }

        /// <summary>
        /// Gets or sets the reset button visibility.
        /// </summary>
        /// <value>The reset button visibility.</value>
        public Visibility ResetButtonVisibility
        {
            get { return (Visibility)GetValue(ResetButtonVisibilityProperty); }
            set { SetValue(ResetButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ok button visibility.
        /// </summary>
        /// <value>The ok button visibility.</value>
        public Visibility OkBttonVisibility
        {
            get { return (Visibility)GetValue(OkBttonVisibilityProperty); }
            set { SetValue(OkBttonVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the close button visibility.
        /// </summary>
        /// <value>The close button visibility.</value>
        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the cancel button visibility.
        /// </summary>
        /// <value>The cancel button visibility.</value>
        public Visibility CancelButtonVisibility
        {
            get { return (Visibility)GetValue(CancelButtonVisibilityProperty); }
            set { SetValue(CancelButtonVisibilityProperty, value); }
        }

        public TaxCalculatorViewModel()
        {
            Variants = new ObservableCollection<VariantViewModel>();

            // Register collection changed to get variant changes
            Variants.CollectionChanged += OnVariantsCollectionChanged;

            // Load variants initially
            LoadVariants();

            // Register on repository loaded event to load variants
            DataManager.Repository.Instance.RepositoryLoaded += OnRepositoryLoaded;
        }

        /// <summary>
        /// Gets or sets the variants.
        /// </summary>
        /// <value>The variants.</value>
        public ObservableCollection<VariantViewModel> Variants
        {
            get { return (ObservableCollection<VariantViewModel>)GetValue(VariantsProperty); }
            set { SetValue(VariantsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the edit view model.
        /// </summary>
        /// <value>The edit view model.</value>
        public object EditViewModel
        {
            get { return GetValue(EditViewModelProperty); }
            set { SetValue(EditViewModelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the edit view title.
        /// </summary>
        /// <value>The edit view title.</value>
        public string EditViewTitle
        {
            get { return (string)GetValue(EditViewTitleProperty); }
            set { SetValue(EditViewTitleProperty, value); }
        }
        /// <summary>
        /// The cancel command
        /// </summary>
        private ICommand cancelCommand;

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(param => CancelEdit())); }
        }

        /// <summary>
        /// The ok command
        /// </summary>
        private ICommand okCommand;

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OkCommand
        {
            get { return okCommand ?? (okCommand = new RelayCommand(param => OkEdit())); }
        }

        /// <summary>
        /// The reset command
        /// </summary>
        private ICommand resetCommand;

        /// <summary>
        /// Gets the reset command.
        /// </summary>
        /// <value>The reset command.</value>
        public ICommand ResetCommand
        {
            get { return resetCommand ?? (resetCommand = new RelayCommand(param => ResetEdit())); }
        }

        /// <summary>
        /// Gets or sets the edit mode layout.
        /// </summary>
        /// <value>The edit mode layout.</value>
        public LayoutMode EditModeLayout
        {
            get { return (LayoutMode)GetValue(EditModeLayoutProperty); }
            set { SetValue(EditModeLayoutProperty, value); }
        }

        /// <summary>
        /// Sets the variant difference.
        /// </summary>
        private void SetVariantDifference()
        {
            // First() throws on an empty collection. The only caller runs this when more than one
            // variant exists, and LoadVariants always ends with at least one variant.
            var firsVariantViewModel = Variants.First();
            firsVariantViewModel.IsVariantDifferenceVisible = false;

            // Variants are matched on Variant.Id rather than on reference. Any further variant
            // sharing the first one's Id would also be treated as the baseline and would get no
            // difference.
            foreach (
                VariantViewModel variantViewModel in
                    Variants.Where(variant => (variant.Variant.Id != firsVariantViewModel.Variant.Id)))
            {
                // Each difference is measured against the first variant, not against its
                // neighbour. For example, with summaries 100, 130 and 90, the second and third
                // variants show +30 and -10.
                variantViewModel.VariantDifference = variantViewModel.TaxVariantSummary -
                                                     firsVariantViewModel.TaxVariantSummary;
                variantViewModel.IsVariantDifferenceVisible = true;
            }
        }

        /// <summary>
        /// Called when [variants collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="notifyCollectionChangedEventArgs">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnVariantsCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Clear() raises a Reset event with OldItems set to null, so handlers on cleared items
            // are not removed here. Items added again afterwards are subscribed anew.
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (var item in notifyCollectionChangedEventArgs.OldItems)
                {
                    ((VariantViewModel)item).ResultChanged -= OnResultChanged;
                }
            }


            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (var item in notifyCollectionChangedEventArgs.NewItems)
                {
                    ((VariantViewModel)item).ResultChanged += OnResultChanged;
                }
            }

            // Recomputed on every add and remove, so during LoadVariants this runs once per added
            // variant.
            SetRowVisibility();
        }

        private void OnResultChanged(object sender, EventArgs e)
        {
            SetRowVisibility();
        }

        private void SetRowVisibility()
        {
            // All flags are reset first and then OR-ed across every domicile of every variant.
            // Removing a domicile or variant can therefore turn a row off again, which plain
            // assignment inside the loop would not allow.
            IsDividendNextYearActive = false;
            IsProportionalCapitalActive = false;
            IsRealEstateActive = false;
            IsProfitRealEstateActive = false;
            IsProfitAtSpecialRateCantonActive = false;
            // The total row is hidden only while every variant has at most one taxpayer and every
            // taxpayer has at most one domicile.
            IsTaxPayerTotalRowHidden = true;

            foreach (var variant in Variants)
            {
                foreach (var taxPayer in variant.TaxPayerCollection)
                {
                    foreach (var domicile in taxPayer.DomicileCollection)
                    {
                        // The OR keeps a flag true once any domicile has set it. The order of
                        // operands does not affect the result.
                        IsDividendNextYearActive = domicile.IsDividendNextYearActive || IsDividendNextYearActive;
                        IsProportionalCapitalActive = domicile.IsProportionalCapitalActive ||
                                                      IsProportionalCapitalActive;
                        IsRealEstateActive = domicile.IsRealEstateActive || IsRealEstateActive;
                        IsProfitRealEstateActive = domicile.IsProfitRealEstateActive || IsProfitRealEstateActive;
                        IsProfitAtSpecialRateCantonActive = domicile.IsProfitAtSpecialRateCantonActive ||
                                                            IsProfitAtSpecialRateCantonActive;
                        // Runs inside the loop with the flags accumulated so far, so each
                        // domicile's SetIsSpecialEnabled sees only the domiciles before it and
                        // itself. The last domicile sees the full result.
                        SpecialFieldsVisibility(domicile);
                    }
                    if (taxPayer.DomicileCollection.Count > 1)
                        IsTaxPayerTotalRowHidden = false;
                }
                if (variant.TaxPayerCollection.Count > 1)
                    IsTaxPayerTotalRowHidden = false;
            }

            // With a single variant there is nothing to compare, so the difference row stays
            // hidden and SetVariantDifference is skipped.
            IsVariantDifferenceRowHidden = Variants.Count <= 1;
            if (!IsVariantDifferenceRowHidden)
            {
                SetVariantDifference();
            }
        }

        private void SpecialFieldsVisibility(DomicileViewModel domicileViewModel)
        {
            // IsTaxableRegularRateActive and IsTaxableSpecialRateActive are not reset in
            // SetRowVisibility, so their current values always count here.
            if (IsDividendNextYearActive || IsProportionalCapitalActive || IsRealEstateActive
                || IsProfitRealEstateActive || IsProfitAtSpecialRateCantonActive
                || IsTaxableRegularRateActive || IsTaxableSpecialRateActive)
            {
                IsSpecialFieldRowHidden = false;
            }
            else
            {
                IsSpecialFieldRowHidden = true;
            }
            domicileViewModel.SetIsSpecialEnabled();
        }

        private void LoadVariants()
        {
            // Clearing the edit view first means a reload never leaves an edit panel bound to a
            // variant that is about to be replaced.
            EditViewModel = null;

            Variants.Clear();

            // Variants are shown in ascending Sequence order, which also decides which variant is
            // the baseline for the differences.
            foreach (var variant in Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants().OrderBy(variant => variant.Sequence))
            {
                Variants.Add(new VariantViewModel(this, variant));
            }

            // An empty repository always gets one fresh variant, so the view never shows zero
            // variants.
            if (Variants.Count == 0)
            {
                // Create initial variant and add it to the repository
                var initialVariant = Repository.Instance.LegalBodyVariants.CreateProfitCapitalVariant();

                // The variant is added to the repository before defaults are loaded into it, and
                // before the view model is created from it.
                Repository.Instance.LegalBodyVariants.AddProfitCapitalVariant(initialVariant);

                // Load values according to default or last values saved
                LoadDefaultValues(initialVariant);

                var variantViewModel = new VariantViewModel(this, initialVariant);
                Variants.Add(variantViewModel);
            }
        }

        private static void LoadDefaultValues(ProfitCapitalVariant newVariant)
        {
            ExchangeAndDefaultValues.Instance.LoadDefaultValues(newVariant);
        }

        /// <summary>
        /// Finalizes the editing.
        /// </summary>
        /// <param name="cancel">if set to <c>true</c> [cancel].</param>
        private void FinalizingEditMode(bool cancel)
        {
            // The enterprise is finalized while EditViewModel still holds the editor, because
            // FinalizeEditEnterprise does nothing unless EditViewModel is a
            // LegalBodyManagerViewModel.
            FinalizeEditEnterprise(cancel);
            EditViewModel = null;
        }

        private void FinalizeEditEnterprise(bool cancel)
        {
            var enterpriseBodyViewModel = EditViewModel as LegalBodyManagerViewModel;
            // Other editors started through StartCommonEditMode have no enterprise backup to
            // restore or commit.
            if (enterpriseBodyViewModel == null)
                return;
            if (backupEnterprise != null)
            {
                if (cancel)
                {
                    // Recalculation is postponed until both enterprise references point back to
                    // the backup, so no calculation runs with the two out of step.
                    using (backupEnterprise.TaxPayerViewModel.VariantViewModel.RecalcDelayed())
                    {
                        // The backup may be null when the taxpayer had no enterprise before
                        // editing; in that case cancelling removes the enterprise created for the
                        // edit.
                        backupEnterprise.TaxPayerViewModel.VariantViewModel.Variant.Enterprise =
                            backupEnterprise.Enterprise;
                        backupEnterprise.TaxPayerViewModel.VariantViewModel.Enterprise = backupEnterprise.Enterprise;
                        if (restoreTaxPayerLegalForm != null)
                            restoreTaxPayerLegalForm();
                    }
                }
                else
                {
                    // OK keeps the edited enterprise in place and only triggers a recalculation
                    // and refresh.
                    backupEnterprise.TaxPayerViewModel.VariantViewModel.Recalc();
                    backupEnterprise.TaxPayerViewModel.OverriddenPropertiesChanged();
                }
            }
            // Cleared in every path so that a later edit cannot restore a stale backup.
            backupEnterprise = null;
            restoreTaxPayerLegalForm = null;
        }

        private void ResetEnterprise()
        {
            if (backupEnterprise == null)
                return;
            // Reset removes the enterprise entirely instead of restoring the backup; ResetEdit
            // then finalizes as OK, so the removal is kept.
            backupEnterprise.TaxPayerViewModel.VariantViewModel.Enterprise = null;
            backupEnterprise.TaxPayerViewModel.VariantViewModel.Variant.Enterprise = null;
        }

        /// <summary>
        /// Called when [repository loaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnRepositoryLoaded(object sender, EventArgs args)
        {
            LoadVariants();
        }

        /// <summary>
        /// Starts the edit mode.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="editViewTitle">The edit view title.</param>
        /// <param name="layoutMode">The layout mode.</param>
        /// <param name="useOkCancelReset">if set to <c>true</c> [use ok cancel reset].</param>
        public void StartCommonEditMode(object view, string editViewTitle, LayoutMode layoutMode, bool useOkCancelReset)
        {
            EditViewModel = view;
            EditViewTitle = editViewTitle;
            EditModeLayout = layoutMode;
            // OK, cancel and reset are shown together, and Close is shown only when they are
            // hidden.
            CancelButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            OkBttonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            ResetButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            CloseButtonVisibility = useOkCancelReset ? Visibility.Collapsed : Visibility.Visible;
            DoShowAskDialog = useOkCancelReset;
        }

        /// <summary>
        /// Starts the edit mode.
        /// </summary>
        /// <param name="taxPayerViewModel">The tax payer view model.</param>
        public void StartEditMode(TaxPayerViewModel taxPayerViewModel)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // The existing enterprise is edited in place. A clone is taken before editing so
                // that cancel can put the earlier state back.
                var enterprise = taxPayerViewModel.VariantViewModel.Variant.Enterprise;

                Enterprise tempEnterprise = null;
                if (enterprise != null)
                {
                    tempEnterprise = enterprise.Clone();
                }

                // The backup is created even when there was no enterprise, holding null, so that
                // cancel can return to having none.
                backupEnterprise = new BackupEnterprise(tempEnterprise, taxPayerViewModel);
                restoreTaxPayerLegalForm = null;

                if (enterprise == null)
                {
                    enterprise = Repository.Instance.EnterpriseHelper.CreateEnterprise();

                    // A legal form stored on the taxpayer is moved into the new enterprise and
                    // then cleared on the taxpayer, so it is held in one place only. This happens
                    // only when a new enterprise is created.
                    if (taxPayerViewModel.TaxPayer.LegalForm != null)
                    {
                        var legalForm = taxPayerViewModel.TaxPayer.LegalForm;
                        restoreTaxPayerLegalForm = () => taxPayerViewModel.TaxPayer.LegalForm = legalForm;
                        enterprise.LegalForm = (LegalFormType)taxPayerViewModel.TaxPayer.LegalForm;
                        taxPayerViewModel.TaxPayer.LegalForm = null;
                    }
                }

                // Both the variant and its view model must refer to the same enterprise;
                // FinalizeEditEnterprise and ResetEnterprise keep the two in step.
                taxPayerViewModel.VariantViewModel.Variant.Enterprise = enterprise;
                taxPayerViewModel.VariantViewModel.Enterprise = enterprise;

                var enterpriseBodyViewModel = new LegalBodyManagerViewModel(enterprise);
                StartCommonEditMode(enterpriseBodyViewModel, Resources.EditModeEnterpriseTitle, LayoutMode.Panel, true);
            }
        }

        /// <summary>
        /// Resets the edit.
        /// </summary>
        private void ResetEdit()
        {
            ResetEnterprise();
            FinalizingEditMode(false);
        }

        /// <summary>
        /// Oks the edit.
        /// </summary>
        private void OkEdit()
        {
            FinalizingEditMode(false);
        }

        /// <summary>
        /// Cancels the edit.
        /// </summary>
        private void CancelEdit()
        {
            FinalizingEditMode(true);
        }
    }
}
