namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;

    using global::LorroTia.EvriVia.WpfControls.Commands;
    using global::LorroTia.EvriVia.WpfControls.UserControls;
    using global::LorroTia.EvriVia.WpfControls.ViewModel;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.DataManager;
    using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Logic;

    using Reflection = global::LorroTia.EvriVia.UtilitiesStandard.Reflection;

    /// <summary>
    /// TaxCalculatorViewModel
    /// </summary>
    public class TaxCalculatorViewModel : ViewModelBase
    {
        /// <summary>
        /// DoShowAskDialog Property
        /// </summary>
        public static readonly DependencyProperty DoShowAskDialogProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DoShowAskDialog),
                typeof(bool),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(true));

        /// <summary>
        /// CloseButtonVisibility Property
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibilityProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CloseButtonVisibility),
                typeof(Visibility),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// OKButtonVisibility Property
        /// </summary>
        public static readonly DependencyProperty OkBttonVisibilityProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.OkBttonVisibility),
                typeof(Visibility),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// ResetButtonVisibility Property
        /// </summary>
        public static readonly DependencyProperty ResetButtonVisibilityProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.ResetButtonVisibility),
                typeof(Visibility),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// CancelButtonVisibility Property
        /// </summary>
        public static readonly DependencyProperty CancelButtonVisibilityProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CancelButtonVisibility),
                typeof(Visibility),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Variants Property
        /// </summary>
        public static readonly DependencyProperty VariantsProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.Variants),
                typeof(ObservableCollection<VariantViewModel>),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(new ObservableCollection<VariantViewModel>()));

        /// <summary>
        /// EditModeLayout Property
        /// </summary>
        public static readonly DependencyProperty EditModeLayoutProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditModeLayout),
                typeof(LayoutMode),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(LayoutMode.Horizontal));

        /// <summary>
        /// EditViewModel Property
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel),
                typeof(object),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(null));

        /// <summary>
        /// EditViewTitle Property
        /// </summary>
        public static readonly DependencyProperty EditViewTitleProperty =
            DependencyProperty.Register(
                Reflection.PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle),
                typeof(string),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(null));

        /// <summary>Whether the variant difference row is hidden.</summary>
        private bool isVariantDifferenceRowHidden;

        /// <summary>Whether the tax payer total row is hidden.</summary>
        private bool isTaxPayerTotalRowHidden;

        /// <summary>The cancel command.</summary>
        private ICommand cancelCommand;

        /// <summary>The ok command.</summary>
        private ICommand okCommand;

        /// <summary>The reset command.</summary>
        private ICommand resetCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxCalculatorViewModel"/> class.
        /// </summary>
        public TaxCalculatorViewModel()
        {
            // The progress indicator stays up while the variants load; it closes when the using
            // block leaves, even if loading throws.
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // Subscribe before loading so the variants added by LoadVariants get their
                // ResultChanged handlers and the summary is refreshed for each one.
                this.Variants = new ObservableCollection<VariantViewModel>();
                this.Variants.CollectionChanged += this.OnVariantsCollectionChanged;
                this.LoadVariants();
                // When the repository reloads, the whole variant list is rebuilt. The handler is
                // never removed, so the repository keeps this view model alive.
                Repository.Instance.RepositoryLoaded += this.RepositoryRepositoryLoaded;
            }
        }

        /// <summary> Starts the common edit mode. </summary>
        /// <param name="view">The view.</param>
        /// <param name="editViewTitle">The title.</param>
        /// <param name="layoutMode">The layout mode.</param>
        /// <param name="useOkCancelReset">Using o k cancel reset.</param>
        public void StartCommonEditMode(object view, string editViewTitle, LayoutMode layoutMode, bool useOkCancelReset)
        {
            // Setting a non-null EditViewModel is what opens the edit panel; setting it back to
            // null is what closes it.
            this.EditViewModel = view;

            this.EditViewTitle = editViewTitle;
            this.EditModeLayout = layoutMode;

            // With useOkCancelReset, the Ok, Cancel and Reset buttons show and Close is hidden;
            // without it, only Close shows.
            this.CancelButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            this.OkBttonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            this.ResetButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            this.CloseButtonVisibility = useOkCancelReset ? Visibility.Collapsed : Visibility.Visible;

            // The ask dialog is only asked for in the Ok/Cancel/Reset mode.
            this.DoShowAskDialog = useOkCancelReset;
        }

        /// <summary>
        /// Gets or sets the value of DoShowAskDialog.
        /// Determines the current Question dialog should be shown or not.
        /// </summary>
        public bool DoShowAskDialog
        {
            get
            {
                return (bool)this.GetValue(DoShowAskDialogProperty);
            }

            set
            {
                this.SetValue(DoShowAskDialogProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of ResetButtonVisibility.
        /// Determines if the reset(cancel) button should be shown on the form.
        /// </summary>
        public Visibility ResetButtonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(ResetButtonVisibilityProperty);
            }

            set
            {
                this.SetValue(ResetButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of OkBttonVisibility.
        /// Determines if the ok button should be shown on the form.
        /// </summary>
        public Visibility OkBttonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(OkBttonVisibilityProperty);
            }

            set
            {
                this.SetValue(OkBttonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of CloseButtonVisibility.
        /// Determines if the close button should be shown on the form.
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(CloseButtonVisibilityProperty);
            }

            set
            {
                this.SetValue(CloseButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of CancelButtonVisibility.
        /// Determines if the cancel button should be shown on the form.
        /// </summary>
        public Visibility CancelButtonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(CancelButtonVisibilityProperty);
            }

            set
            {
                this.SetValue(CancelButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value of IsVariantDifferenceRowHidden.
        /// Determines if the row should be shown if there is more then one variant.
        /// </summary>
        public bool IsVariantDifferenceRowHidden
        {
            get
            {
                return this.isVariantDifferenceRowHidden;
            }

            set
            {
                // The property change is raised on every set, even when the value is the same.
                this.isVariantDifferenceRowHidden = value;
                this.RaisePropertyChanged(() => this.IsVariantDifferenceRowHidden);
            }
        }

        /// <summary>
        /// Gets or sets the value of IsTaxPayerTotalRowHidden.
        /// Determines if the row should be shown if there is more then one tax payer.
        /// </summary>
        public bool IsTaxPayerTotalRowHidden
        {
            get
            {
                return this.isTaxPayerTotalRowHidden;
            }

            set
            {
                // RefreshSummary sets this to true and then possibly false, so bound views can get
                // two notifications in one refresh.
                this.isTaxPayerTotalRowHidden = value;
                this.RaisePropertyChanged(() => this.IsTaxPayerTotalRowHidden);
            }
        }

        /// <summary>
        /// Gets or sets the variants.
        /// </summary>
        /// <value>
        /// The variants.
        /// </value>
        public ObservableCollection<VariantViewModel> Variants
        {
            // Each instance sets its own collection in the constructor; the default collection in
            // the metadata is one shared instance and is never used.
            get { return (ObservableCollection<VariantViewModel>)this.GetValue(VariantsProperty); }
            set { this.SetValue(VariantsProperty, value); }
        }

        /// <summary>Gets or sets the value of the EditModeLayout</summary>
        public LayoutMode EditModeLayout
        {
            get { return (LayoutMode)this.GetValue(EditModeLayoutProperty); }
            set { this.SetValue(EditModeLayoutProperty, value); }
        }

        /// <summary>Gets or sets the value of the EditViewModel</summary>
        public object EditViewModel
        {
            get { return this.GetValue(EditViewModelProperty); }
            set { this.SetValue(EditViewModelProperty, value); }
        }

        /// <summary>Gets or sets the value of the EditViewTitle</summary>
        public string EditViewTitle
        {
            get { return (string)this.GetValue(EditViewTitleProperty); }
            set { this.SetValue(EditViewTitleProperty, value); }
        }

        /// <summary>Gets the value of the CancelCommand</summary>
        public ICommand CancelCommand => this.cancelCommand
            ?? (this.cancelCommand = new RelayCommand(param => this.CancelEdit()));

        /// <summary>Cancels the edit action.</summary>
        private void CancelEdit() =>
            this.EditViewModel = null;

        /// <summary>Gets the value of the OkCommand</summary>
        public ICommand OkCommand => this.okCommand
            ?? (this.okCommand = new RelayCommand(param => this.OkEdit()));

        /// <summary>Confirms the edit action.</summary>
        private void OkEdit() =>
            this.EditViewModel = null;

        /// <summary>Gets the value of the ResetCommand</summary>
        public ICommand ResetCommand => this.resetCommand
            ?? (this.resetCommand = new RelayCommand(param => this.ResetEdit()));

        /// <summary>Resets the edit action.</summary>
        private void ResetEdit() =>
            this.EditViewModel = null;

        /// <summary>
        /// Loads the variants.
        /// </summary>
        private void LoadVariants()
        {
            // Closing any open edit panel first keeps a panel from pointing at a variant that is
            // about to be removed.
            this.EditViewModel = null;
            // Clear raises Reset with OldItems null, so the ResultChanged handlers of the removed
            // variants are not detached here.
            this.Variants.Clear();

            // Variants are shown in stored Sequence order; the first one becomes the baseline for
            // the differences.
            foreach (InheritanceGiftVariant variant in Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants().OrderBy(v => v.Sequence))
            {
                this.Variants.Add(new VariantViewModel(this, variant));
            }

            // The screen always holds at least one variant. When the repository has none, a new
            // one is created, stored and filled with default values before its view model is
            // built.
            if (this.Variants.Count == 0)
            {
                InheritanceGiftVariant variant = Repository.Instance.InheritanceGiftVariants.CreateInheritanceGiftVariant();
                Repository.Instance.InheritanceGiftVariants.AddInheritanceGiftVariant(variant);

                // Defaults are loaded before the VariantViewModel is built so that the view model
                // starts from the filled values.
                this.LoadDefaultValues(variant);

                VariantViewModel variantViewModel = new VariantViewModel(this, variant);
                this.Variants.Add(variantViewModel);
            }
        }

        /// <summary>
        /// Called when [variants collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="notifyCollectionChangedEventArgs">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnVariantsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Removed variants are unsubscribed so a dropped variant no longer triggers refreshes.
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (var oldItem in notifyCollectionChangedEventArgs.OldItems)
                {
                    var variantViewModel = (VariantViewModel)oldItem;
                    variantViewModel.ResultChanged -= this.OnVariantResultChanged;
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (var newItem in notifyCollectionChangedEventArgs.NewItems)
                {
                    var variantViewModel = (VariantViewModel)newItem;
                    variantViewModel.ResultChanged += this.OnVariantResultChanged;
                }
            }

            // The summary is refreshed after every change, including each single Add during
            // loading.
            this.RefreshSummary();
        }

        /// <summary>
        /// Called when [variant result changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnVariantResultChanged(object sender, EventArgs e)
        {
            this.RefreshSummary();
        }

        /// <summary>
        /// Refreshes the summary.
        /// </summary>
        public void RefreshSummary()
        {
            // Start hidden and show the total row as soon as any variant has more than one tax
            // payer.
            this.IsTaxPayerTotalRowHidden = true;
            foreach (VariantViewModel viewModel in this.Variants)
            {
                if (viewModel.TaxPayers.Count > 1)
                {
                    this.IsTaxPayerTotalRowHidden = false;
                }
            }

            // The difference row only makes sense with two or more variants.
            this.IsVariantDifferenceRowHidden = this.Variants.Count <= 1;

            if (!this.IsVariantDifferenceRowHidden)
            {
                this.SetVariantDifference();
            }
        }

        /// <summary>
        /// Sets the variant difference.
        /// </summary>
        private void SetVariantDifference()
        {
            // The first variant in the list is the baseline and gets no difference of its own.
            var firsVariantViewModel = this.Variants.First();
            firsVariantViewModel.IsVariantDifferenceVisible = false;

            // Variants are matched by Id rather than by reference. A variant with the same Id as
            // the first is skipped.
            foreach (var variantViewModel in this.Variants.Where(variant => variant.Variant.Id != firsVariantViewModel.Variant.Id))
            {
                // Difference from the baseline: with a first total of 1,000 and this total of
                // 1,250, the result is 250. A negative value means the variant is cheaper.
                variantViewModel.VariantDifference = variantViewModel.TaxVariantSummary - firsVariantViewModel.TaxVariantSummary;
                variantViewModel.IsVariantDifferenceVisible = true;
            }
        }

        /// <summary>
        /// Loads the default values.
        /// </summary>
        /// <param name="variant">The variant. </param>
        protected internal void LoadDefaultValues(InheritanceGiftVariant variant) =>
            ExchangeAndDefaultValues.Instance.LoadDefaultValues(variant);

        /// <summary>
        /// Repositories the repository loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RepositoryRepositoryLoaded(object sender, EventArgs args)
        {
            // A reload discards all variant view models and builds them again from the repository.
            this.LoadVariants();
        }
    }
}
