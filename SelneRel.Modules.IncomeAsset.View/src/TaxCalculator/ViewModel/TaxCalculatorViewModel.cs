/*
 * Presents the income and asset tax variants as a list of view models and runs the edit areas that
 * open over them. The constructor fills Variants from the repository singleton and rebuilds it
 * whenever the repository reports it has loaded, while a collection-changed handler attaches
 * per-variant events that recompute the row-visibility flags. Credits and payments, family and
 * repartition editing share one slot, EditViewModel, opened through StartCommonEditMode and closed
 * through OkEdit, CancelEdit or ResetEdit. Those route to finalizers that each act only when the
 * slot holds their own view model type. Domicile special-value editing is separate: it snapshots
 * domiciles into clonedDomiciles on start and restores them on cancel. Family editing keeps a
 * backupFamily between its start and its finalizing.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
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
using LorroTia.SelneRel.Modules.IncomeAsset.View.Enums;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// Every tab has is own view. All these views are set with the content property in the form of the view-Model.
    /// </summary>
    public class TaxCalculatorViewModel : ViewModelBase
    {

        #region public properties

        private ICommand cancelEditCommand;

        /// <summary>
        ///   Gets the command which cancels the current edit mode.
        /// </summary>
        public ICommand CancelEditCommand
        {
            // Built on first read and then cached in the field, so every binding that reads the
            // property gets the same command instance.
            get { return cancelEditCommand ?? (cancelEditCommand = new RelayCommand(param => CancelEdit(), null)); }
        }

        private ICommand okEditCommand;

        /// <summary>
        ///   Gets the command which accepts the current edit mode.
        /// </summary>
        public ICommand OkEditCommand
        {
            get { return okEditCommand ?? (okEditCommand = new RelayCommand(param => OkEdit(), null)); }
        }

        private ICommand resetEditCommand;

        /// <summary>
        ///   Gets the command which resets the current edit mode.
        /// </summary>
        public ICommand ResetEditCommand
        {
            get { return resetEditCommand ?? (resetEditCommand = new RelayCommand(param => ResetEdit(), null)); }
        }

        private ICommand cancelEditDomicileCommand;

        /// <summary>
        ///   Gets the command which cancels the domicile editing.
        /// </summary>
        public ICommand CancelEditDomicileCommand
        {
            // Cancel and OK of the domicile editor both go through FinalizeEditDomicile; passing
            // true selects the path that restores the cloned domiciles.
            get { return cancelEditDomicileCommand ?? (cancelEditDomicileCommand = new RelayCommand(param => FinalizeEditDomicile(true), null)); }
        }

        private ICommand okEditDomicileCommand;

        /// <summary>
        ///   Gets the command which accepts the domicile editing.
        /// </summary>
        public ICommand OkEditDomicileCommand
        {
            get { return okEditDomicileCommand ?? (okEditDomicileCommand = new RelayCommand(param => FinalizeEditDomicile(false), null)); }
        }

        private ICommand resetEditDomicileCommand;

        /// <summary>
        ///   Gets the command which resets the domicile editing.
        /// </summary>
        public ICommand ResetEditDomicileCommand
        {
            // Reset clears the special values of the edited domicile and then finalizes as if OK
            // had been pressed; see ResetDomicile.
            get { return resetEditDomicileCommand ?? (resetEditDomicileCommand = new RelayCommand(param => ResetDomicile(), null)); }
        }

        /// <summary>
        /// Handles the editing of special values.
        /// </summary>
        internal EditTaxCalculatorViewModel EditTaxCalculatorViewModel { get; set; }

        /// <summary>
        /// A WPF dependency property's default value is one object shared by every instance, so the
        /// constructor assigns a fresh collection before attaching its collection-changed handler.
        /// </summary>
        public static readonly DependencyProperty VariantsProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.Variants),
                typeof (ObservableCollection<VariantViewModel>),
                typeof (TaxCalculatorViewModel),
                new PropertyMetadata(new ObservableCollection<VariantViewModel>()));


        /// <summary>
        ///   Gets or sets Variants.
        /// </summary>
        public ObservableCollection<VariantViewModel> Variants
        {
            get { return (ObservableCollection<VariantViewModel>)GetValue(VariantsProperty); }
            set { SetValue(VariantsProperty, value); }
        }

        /// <summary>
        /// Holds the view model shown in the common edit area, or null when nothing is open. Its
        /// runtime type decides which of the reset and finalize methods below act, so it must still
        /// be set while FinalizingEditMode runs.
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewModel),
                typeof (object),
                typeof (TaxCalculatorViewModel));
        /// <summary>
        ///   Gets or sets EditViewModel.
        /// </summary>
        public object EditViewModel
        {
            get { return GetValue(EditViewModelProperty); }
            set { SetValue(EditViewModelProperty, value); }
        }


        /// <summary>
        /// StartCommonEditMode sets Cancel, OK and Reset visibility together from one flag and
        /// gives Close the opposite value.
        /// </summary>
        public static readonly DependencyProperty CancelButtonVisibilityProperty
           = DependencyProperty.Register(
               PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CancelButtonVisibility),
               typeof(Visibility),
               typeof(TaxCalculatorViewModel),
               new PropertyMetadata(Visibility.Visible));

        /// <summary>
        ///   Gets or sets Visibility.
        /// </summary>
        public Visibility CancelButtonVisibility
        {
            get { return (Visibility)GetValue(CancelButtonVisibilityProperty); }
            set { SetValue(CancelButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty CloseButtonVisibilityProperty
           = DependencyProperty.Register(
               PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.CloseButtonVisibility),
               typeof(Visibility),
               typeof(TaxCalculatorViewModel),
               new PropertyMetadata(Visibility.Visible));

        /// <summary>
        ///   Gets or sets CloseButtonVisibility.
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty OkBttonVisibilityProperty
           = DependencyProperty.Register(
               PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.OkBttonVisibility),
               typeof(Visibility),
               typeof(TaxCalculatorViewModel),
               new PropertyMetadata(Visibility.Visible));

        /// <summary>
        ///   Gets or sets Visibility.
        /// </summary>
        public Visibility OkBttonVisibility
        {
            get { return (Visibility)GetValue(OkBttonVisibilityProperty); }
            set { SetValue(OkBttonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty ResetButtonVisibilityProperty
           = DependencyProperty.Register(
               PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.ResetButtonVisibility),
               typeof(Visibility),
               typeof(TaxCalculatorViewModel),
               new PropertyMetadata(Visibility.Visible));

        /// <summary>
        ///   Gets or sets Visibility.
        /// </summary>
        public Visibility ResetButtonVisibility
        {
            get { return (Visibility)GetValue(ResetButtonVisibilityProperty); }
            set { SetValue(ResetButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty EditViewTitleProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditViewTitle),
                typeof(string),
                typeof(TaxCalculatorViewModel));
        /// <summary>
        ///   Gets or sets Title.
        /// </summary>
        public string EditViewTitle
        {
            get { return (string)GetValue(EditViewTitleProperty); }
            set { SetValue(EditViewTitleProperty, value); }
        }

        public static readonly DependencyProperty EditModeLayoutProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditModeLayout),
                typeof (LayoutMode),
                typeof (TaxCalculatorViewModel),
                new PropertyMetadata(LayoutMode.Wide));

        /// <summary>
        ///   Gets or sets LayoutMode.
        /// </summary>
        public LayoutMode EditModeLayout
        {
            get { return (LayoutMode)GetValue(EditModeLayoutProperty); }
            set { SetValue(EditModeLayoutProperty, value); }
        }

        /// <summary>
        /// Set by StartCommonEditMode to the same value as its useOkCancelReset argument; the
        /// registered default is true.
        /// </summary>
        public static readonly DependencyProperty DoShowAskDialogProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DoShowAskDialog),
                typeof(bool),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(true));

        /// <summary>
        ///   Gets or sets DoShowAskDialog.
        /// </summary>
        public bool DoShowAskDialog
        {
            get { return (bool)GetValue(DoShowAskDialogProperty); }
            set { SetValue(DoShowAskDialogProperty, value); }
        }

        /// <summary>
        /// Created once, on the first domicile edit, with its DataContext fixed to
        /// EditTaxCalculatorViewModel, and reused after that; IsDomicileEditViewVisible decides
        /// whether it is shown.
        /// </summary>
        public static readonly DependencyProperty DomicileEditViewProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.DomicileEditView),
                typeof(EditDomicileView),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata());


        /// <summary>
        ///   Gets or sets DomicileEditView.
        /// </summary>
        public EditDomicileView DomicileEditView
        {
            get { return (EditDomicileView)GetValue(DomicileEditViewProperty); }
            set { SetValue(DomicileEditViewProperty, value); }
        }

        /// <summary>
        /// Set true when domicile editing starts and false by FinalizeEditDomicile and by
        /// LoadVariants.
        /// </summary>
        public static readonly DependencyProperty IsDomicileEditViewVisibleProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.IsDomicileEditViewVisible),
                typeof(bool),
                typeof(TaxCalculatorViewModel),
                new PropertyMetadata(false));

        /// <summary>
        ///   Gets or sets IsDomicileEditViewVisible.
        /// </summary>
        public bool IsDomicileEditViewVisible
        {
            get { return (bool)GetValue(IsDomicileEditViewVisibleProperty); }
            set { SetValue(IsDomicileEditViewVisibleProperty, value); }
        }


        public static readonly DependencyProperty EditDomicileViewTitleProperty
            = DependencyProperty.Register(
                PropertyHelper<TaxCalculatorViewModel>.GetPropertyName(p => p.EditDomicileViewTitle),
                typeof(string),
                typeof(TaxCalculatorViewModel));
        /// <summary>
        ///   Gets or sets Title.
        /// </summary>
        public string EditDomicileViewTitle
        {
            get { return (string)GetValue(EditDomicileViewTitleProperty); }
            set { SetValue(EditDomicileViewTitleProperty, value); }
        }

        /// <summary>
        /// Filled from the canton of the selected domicile when domicile editing starts.
        /// </summary>
        private string editCanton;

        /// <summary>
        ///   Gets or sets the canton of the edited domicile.
        /// </summary>
        public string EditCanton
        {
            get { return editCanton; }
            set
            {
                editCanton = value;
                RaisePropertyChanged(() => EditCanton);
            }
        }

        /// <summary>
        /// Filled from the selected domicile's country when domicile editing starts; null stands
        /// for no foreign country.
        /// </summary>
        private CountryType? editCountry;

        /// <summary>
        ///   Gets or sets the country of the edited domicile.
        /// </summary>
        public CountryType? EditCountry
        {
            get { return editCountry; }
            set
            {
                editCountry = value;
                RaisePropertyChanged(() => EditCountry);
                // EditIsForeignCountry is computed from this field and has no setter, so its
                // change notice must be raised here or bindings to it would go stale.
                RaisePropertyChanged(() => EditIsForeignCountry);
            }
        }

        /// <summary>
        ///   Gets whether the edited domicile is in a foreign country.
        /// </summary>
        public bool EditIsForeignCountry
        {
            // For example, null gives false, and any CountryType value gives true.
            get { return EditCountry.HasValue; }
        }

        /// <summary>
        /// Snapshot taken by StartFamilyEditMode and read by ResetFamily and FinalizeEditFamily;
        /// FinalizeEditFamily sets it back to null.
        /// </summary>
        private BackupFamily backupFamily;

        /// <summary>
        /// Used when domicile is opened for special fields editing or income allocation.
        /// Else all changes on this collection are ignored.
        /// </summary>
        private readonly Collection<IncomeDomicile> clonedDomiciles = new Collection<IncomeDomicile>();

        /// <summary>
        /// This flag and the other Is...Active flags below are recomputed by SetRowVisibility as a
        /// logical OR over every domicile of every tax payer of every variant.
        /// </summary>
        private bool isInvestmentIncomeActive;

        public bool IsInvestmentIncomeActive
        {
            get { return isInvestmentIncomeActive; }
            set
            {
                isInvestmentIncomeActive = value;
                RaisePropertyChanged(() => IsInvestmentIncomeActive);
            }
        }

        private bool isNetIncomeActive;

        public bool IsNetIncomeActive
        {
            get { return isNetIncomeActive; }
            set
            {
                isNetIncomeActive = value;
                RaisePropertyChanged(() => IsNetIncomeActive);
            }
        }

        private bool isNetIncomeDeductedActive;

        public bool IsNetIncomeDeductedActive
        {
            get { return isNetIncomeDeductedActive; }
            set
            {
                isNetIncomeDeductedActive = value;
                RaisePropertyChanged(() => IsNetIncomeDeductedActive);
            }
        }

        private bool isRebateGeActive;
        public bool IsRebateGeActive
        {
            get { return isRebateGeActive; }
            set
            {
                isRebateGeActive = value;
                RaisePropertyChanged(() => IsRebateGeActive);
            }
        }

        private bool isMovablePropertyIncomeActive;
        public bool IsMovablePropertyIncomeActive
        {
            get { return isMovablePropertyIncomeActive; }
            set
            {
                isMovablePropertyIncomeActive = value;
                RaisePropertyChanged(() => IsMovablePropertyIncomeActive);
            }
        }

        private bool isSecondIncomeActive;

        public bool IsSecondIncomeActive
        {
            get { return isSecondIncomeActive; }
            set
            {
                isSecondIncomeActive = value;
                RaisePropertyChanged(() => IsSecondIncomeActive);
            }
        }

        private bool isTotalSocialDeductionsActive;

        public bool IsTotalSocialDeductionsActive
        {
            get { return isTotalSocialDeductionsActive; }
            set
            {
                isTotalSocialDeductionsActive = value;
                RaisePropertyChanged(() => IsTotalSocialDeductionsActive);
            }
        }

        private bool isSecondPersonActive;

        public bool IsSecondPersonActive
        {
            get { return isSecondPersonActive; }
            set
            {
                isSecondPersonActive = value;
                RaisePropertyChanged(() => IsSecondPersonActive);
            }
        }

        private bool isPrivilegedDividendActive;

        public bool IsPrivilegedDividendActive
        {
            get { return isPrivilegedDividendActive; }
            set
            {
                isPrivilegedDividendActive = value;
                // Raised by name as a string, unlike the other flags, so this text has to be
                // changed along with any rename of the property.
                RaisePropertyChanged("IsPrivilegedDividendActive");
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxCalculatorViewModel"/> class.
        /// </summary>
        public TaxCalculatorViewModel()
        {
            // Replaces the shared default collection and hooks the handler before LoadVariants, so
            // each variant added during loading gets its events attached.
            Variants = new ObservableCollection<VariantViewModel>();
            Variants.CollectionChanged += OnVariantsCollectionChanged;
            LoadVariants();
            // Only RepositoryLoaded leads to a reload; both handlers stay attached to the
            // repository singleton.
            Repository.Instance.IncomeVariants.RepositoryChanged += IncomeVariantsRepositoryChanged;
            Repository.Instance.RepositoryLoaded += RepositoryRepositoryLoaded;
        }
        #endregion

        #region public methods


        /// <summary>
        /// For example, useOkCancelReset true shows Cancel, OK and Reset, hides Close and sets
        /// DoShowAskDialog true; false shows only Close. Each caller in this class passes true.
        /// </summary>
        public void StartCommonEditMode(object view, string editViewTitle, LayoutMode layoutMode, bool useOkCancelReset)
        {
            EditViewModel = view;
            EditViewTitle = editViewTitle;
            EditModeLayout = layoutMode;
            CancelButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            OkBttonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            ResetButtonVisibility = useOkCancelReset ? Visibility.Visible : Visibility.Collapsed;
            CloseButtonVisibility = useOkCancelReset ? Visibility.Collapsed : Visibility.Visible;
            DoShowAskDialog = useOkCancelReset;
        }

        /// <summary>
        /// Starts the dialogue for editing the special fields of a domicile.
        /// </summary>
        /// <param name="selectedDomicileViewModel">
        /// Clicked domicile.
        /// </param>
        /// <param name="editMode">
        /// <see cref="EditMode"/> which should be selected for editing the domicile.
        /// </param>
        public void StartDomicileEditMode(DomicileViewModel selectedDomicileViewModel, EditMode? editMode)
        {            
            // The progress indicator stays up until this using block ends, which is after every
            // domicile change below.
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // All the domicile resets, clones and the repartition-canton call below happen
                // inside the RecalcDelayed scope of the selected domicile's variant.
                using (selectedDomicileViewModel.VariantViewModel.RecalcDelayed())
                {                    
                    // Drops snapshots from any earlier session, so a later cancel restores only
                    // what this call cloned.
                    clonedDomiciles.Clear();
                    selectedDomicileViewModel.IsInEditMode = true;

                    // The selected domicile is cloned first even when it already has income
                    // details, because the cancel path in FinalizeEditDomicile looks up its clone
                    // with Single and throws if it is missing.
                    clonedDomiciles.Add(selectedDomicileViewModel.Domicile.Clone());
                    // Only special values which are null should be edited.
                    // So make all other domiciles available for editing by clearing the special incomes of the domicile details.
                    foreach (var domicileViewModel in selectedDomicileViewModel.TaxPayerViewModel.Domiciles.Where(dom => dom.Domicile.IncomeDetails == null))
                    {
                        //add to the clone collection all domiciles with no number allocations as TaxPayerViewModel.SetValidRepartitionCanton
                        //modifies the domicile
                        if (domicileViewModel.Domicile.Id != selectedDomicileViewModel.Domicile.Id)
                        {
                            // The selected domicile is skipped because it was cloned above; a
                            // second clone with the same Id would make the SingleOrDefault lookup
                            // in FinalizeEditDomicile throw.
                            var clone = domicileViewModel.Domicile.Clone();
                            clonedDomiciles.Add(clone);
                        }

                        // Reset special incomes of the domicile view model so that they are empty for the editing.
                        domicileViewModel.ResetTaxableValues();
                        // Set a new domicile details so that the default dependent 
                        // values (like exchange rates) are loaded correctly.
                        domicileViewModel.Domicile.IncomeDetails = Repository.Instance.IncomeVariants.CreateDomicileDetails();
                        // The view model caches values from the old details, so it is refreshed
                        // right after the details object is replaced.
                        domicileViewModel.RefreshDomicileDetailsProperties();
                    }

                    // One editor view model is created on first use and reused for every later
                    // domicile edit, because DomicileEditView keeps the instance it was given as
                    // its DataContext.
                    if (EditTaxCalculatorViewModel == null)
                    {
                        EditTaxCalculatorViewModel = new EditTaxCalculatorViewModel();
                    }
                    // Refreshing after calculation is turned on while the editor is open;
                    // FinalizeEditDomicile turns it off again.
                    EditTaxCalculatorViewModel.SuspendRefreshAfterCalculation = false;
                    // The domicile, its tax payer and its variant must be set before SetEditMode,
                    // which picks the mode for the domicile just given.
                    EditTaxCalculatorViewModel.SetEditDomicile(
                        selectedDomicileViewModel.Domicile,
                        selectedDomicileViewModel.TaxPayerViewModel,
                        selectedDomicileViewModel.VariantViewModel);
                    EditTaxCalculatorViewModel.SetEditMode(editMode);
                    if (DomicileEditView == null)
                    {
                        DomicileEditView = new EditDomicileView() { DataContext = EditTaxCalculatorViewModel };
                    }

                    IsDomicileEditViewVisible = true;

                    string variantDescription = string.Empty;
                    string taxPayerDescription = string.Empty;
                    // The variant part of the title is filled only when there is more than one
                    // variant; with a single variant it stays empty.
                    if (Variants.Count > 1 && Variants != null)
                    {
                        variantDescription = string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.DescriptionSeparator,
                            selectedDomicileViewModel.VariantViewModel.Variant.Description);
                    }

                    // The title resource receives three arguments: the domicile name, the tax
                    // payer description and the variant description.
                    EditDomicileViewTitle = string.Format(
                        CultureInfo.CurrentCulture,
                        Resources.EditModeDomicileTitle,
                        selectedDomicileViewModel.DomicileName,
                        taxPayerDescription,
                        variantDescription);

                    EditCanton = selectedDomicileViewModel.Domicile.DomicileData.Canton.ToString();
                    EditCountry = selectedDomicileViewModel.SelectedCountry;
                    // Runs last, after the clones above have been taken, so a cancel can return
                    // every affected domicile to its state before this call.
                    selectedDomicileViewModel.TaxPayerViewModel.SetValidRepartitionCanton();
                }
            }
        }

        /// <summary>
        /// Starts the credits and payments edit mode.
        /// </summary>
        /// <param name="domicile">
        /// <see cref="DomicileViewModel"/> of which to edit the credits payments.
        /// </param>
        public void StartCreditsEditMode(DomicileViewModel domicile)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // A new view model is built over the given domicile on every call; its changes are
                // applied only when FinalizeEditCreditsPayments calls FinalizeCreditsPayments.
                var creditsVm = new EditCreditsPaymentsViewModel(domicile);
                StartCommonEditMode(
                    creditsVm,
                    Resources.DialogTitleCreditsPayments,
                    LayoutMode.Wide,
                    true);
            }
        }

        /// <summary>
        /// Opens the family editor for one variant. The backup is built before a missing family is
        /// created, because CreateFamilyAndCleanupRelated clears tax payer fields that
        /// FinalizeEditFamily writes back from the backup on cancel.
        /// </summary>
        public void StartFamilyEditMode(VariantViewModel variantViewModelParam)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                var family = variantViewModelParam.Variant.Family;
                Family clonedFamily = null;
                if (family != null)
                {
                    // The clone, not the live family, goes into the backup, so edits made in the
                    // family manager do not reach the copy used to restore on cancel.
                    clonedFamily = family.Clone();
                }
                backupFamily = new BackupFamily(clonedFamily, variantViewModelParam);
                if (family == null)
                {
                    // With no family yet, one is built from the tax payer data and attached to the
                    // variant, so the editor always receives a family.
                    family = CreateFamilyAndCleanupRelated(variantViewModelParam);
                }
                string editViewTitle = string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.FamilyEditModeTitle,
                    variantViewModelParam.Variant.Description);
                FamilyManagerViewModel familyVm = new FamilyManagerViewModel(family);
                StartCommonEditMode(familyVm, editViewTitle, LayoutMode.Wide, true);
            }
        }

        /// <summary>
        /// Opens the repartition view for one tax payer and domicile. This view model is passed
        /// along so the container can reach back into the edit area.
        /// </summary>
        public void StartRepartitionView(
            TaxPayerViewModel taxPayerVm, 
            int domicileId, 
            IncomeAssetCalculationLogic calculationLogic)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                RepartitionContainerViewModel repartitionVm = 
                    new SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition.RepartitionContainerViewModel(taxPayerVm, domicileId, calculationLogic, this);
                // For example, a window title resource "Repartition" and a tax payer description
                // "Tax payer 1" give "Repartition Tax payer 1".
                string editViewTitle = string.Format(
                    CultureInfo.CurrentCulture, "{0} {1}", Resources.RepartitionWindowTitle, taxPayerVm.Description);
                StartCommonEditMode(repartitionVm, editViewTitle, LayoutMode.Wide, true);
            }
        }

        /// <summary>
        /// Resets the repartition values of all domiciles shown in the repartition view.
        /// </summary>
        private void ResetRepartition()
        {
            // Acts only when the repartition view is open; for any other edit view this is a
            // no-op.
            var repartitionVm = EditViewModel as RepartitionContainerViewModel;
            if (repartitionVm == null)
            {
                return;
            }
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // Each domicile shown in the container resets its repartition values inside one
                // RecalcDelayed scope of the container.
                using (repartitionVm.RecalcDelayed())
                {
                    repartitionVm.Domiciles.ForEach(rcVm => rcVm.ResetRepartitionValues());
                }
            }            
        }

        private void ResetCreditsPayments()
        {
            var creditsVm = EditViewModel as EditCreditsPaymentsViewModel;
            if (creditsVm == null)
            {
                return;
            }
            // Replacing the list with an empty one is what ResetEdit then commits: it finalizes
            // without cancel, so FinalizeCreditsPayments runs on the empty list.
            creditsVm.CreditsPayments = new ObservableCollection<CreditPaymentEditViewModel>();
        }


        /// <summary>
        /// Resets all values changed in the current Var-Window.
        /// </summary>
        public void ResetEdit()
        {
            // The three reset calls each return early unless their own kind of edit is open;
            // ResetFamily checks backupFamily instead of the view type.
            ResetRepartition();
            ResetCreditsPayments();
            ResetFamily();
            var closeWindow = true;
            // The repartition view stays open after a reset so the cleared values can be edited
            // further; every other view closes.
            if (EditViewModel is RepartitionContainerViewModel)
            {
                closeWindow = false;
            }

            // Finalizes as a save, not a cancel, so the reset state is what gets applied.
            FinalizingEditMode(false, closeWindow);            
        }

        /// <summary>
        /// Tries to save any changes made in the dialog.
        /// </summary>
        public void OkEdit()
        {
            FinalizingEditMode(false);
        }

        public void CancelEdit()
        {
            FinalizingEditMode(true);
        }

        /// <summary>
        /// The three finalizers run in this order and each checks the type of EditViewModel, so at
        /// most one of them acts. EditViewModel is cleared only afterwards because all three read
        /// it.
        /// </summary>
        private void FinalizingEditMode(bool cancel, bool closeWindow=true)
        {
            // Receives closeWindow rather than cancel: the repartition view is disposed whenever
            // it closes, whether the edit was saved or cancelled.
            FinalizeEditRepartition(closeWindow);
            FinalizeEditFamily(cancel);
            FinalizeEditCreditsPayments(cancel);

            if (closeWindow)
            {
                EditViewModel = null;
                EditModeLayout = LayoutMode.Wide;
            } 
        }

        private void FinalizeEditRepartition(bool closeWindow)
        {
            var repartitionVm = EditViewModel as RepartitionContainerViewModel;
            // When the window stays open, as after a repartition reset, the container is kept
            // alive and not disposed.
            if ((repartitionVm == null) || (!closeWindow))
            {
                return;
            }

            repartitionVm.Dispose();
        }

        private void FinalizeEditCreditsPayments(bool cancel)
        {
            var creditsVm = EditViewModel as EditCreditsPaymentsViewModel;
            // On cancel the credits view model is simply dropped when EditViewModel is cleared, so
            // none of its changes are applied.
            if ((creditsVm == null) || (cancel))
            {
                return;
            }

            creditsVm.FinalizeCreditsPayments();
        }

        /// <summary>
        /// Finalizes the changes of the <see cref="EditTaxCalculatorViewModel"/>.
        /// </summary>
        /// <param name="cancel">True if changes should be canceled.</param>
        private void FinalizeEditDomicile(bool cancel)
        {                                 
            // Returns without any change if domicile editing was never started in this instance.
            if (EditTaxCalculatorViewModel == null)
            {
                return;
            }
            var domicileEditVm = EditTaxCalculatorViewModel.EditDomicile;
            IsDomicileEditViewVisible = false;
            // Single throws unless the edited domicile appears exactly once in its tax payer's
            // list; this view model is refreshed at the end on both paths.
            var domicileVm =
                domicileEditVm.TaxPayerViewModel.Domiciles.Single(p => p.Domicile.Id == domicileEditVm.Domicile.Id);

            if (cancel)
            {
                using (ProgressIndicator.ShowProgressIndicator())
                {
                    using (EditTaxCalculatorViewModel.EditDomicile.TaxPayerViewModel.VariantViewModel.RecalcDelayed())
                    {
                        // Cancel this domicile and also reset all others that where cleared before.
                        var domiciles = EditTaxCalculatorViewModel.EditDomicile.TaxPayerViewModel.Domiciles.ToList();
                        // restore all other domiciles
                        foreach (var domicileViewModel in domiciles)
                        {
                            // The loop walks a ToList copy because it removes and inserts view
                            // models in the live Domiciles collection; domiciles with no clone had
                            // income details and were not the one selected, so they are left
                            // untouched.
                            var clonedDomicile = clonedDomiciles.SingleOrDefault(
                                cd => cd.Id == domicileViewModel.Domicile.Id);
                            if (clonedDomicile != null)
                            {
                                // Restore the previous status of the domicile
                                domicileViewModel.IsInEditMode = false;
                                // The clone taken at the start now replaces the current domicile
                                // both in the tax payer model and in the view-model list.
                                IncomeDomicile originalDom = clonedDomicile;
                                // Re-insert the previous domicile.
                                domicileViewModel.TaxPayerViewModel.TaxPayer.Domiciles.Remove(domicileViewModel.Domicile);
                                domicileViewModel.TaxPayerViewModel.TaxPayer.Domiciles.Add(originalDom);
                                // The index is read before the removal, so the rebuilt view model
                                // returns to the same place; for example, an item at index 2 of 4
                                // is removed, leaving 3, and is inserted again at index 2.
                                var index = domicileViewModel.TaxPayerViewModel.Domiciles.IndexOf(domicileViewModel);

                                // The old view model is disposed before it leaves the list, and a
                                // new DomicileViewModel is built around the restored clone.
                                domicileViewModel.Dispose();

                                domicileViewModel.TaxPayerViewModel.Domiciles.Remove(domicileViewModel);
                                var domicileViewModelToInsert = new DomicileViewModel(
                                    originalDom, 
                                    domicileViewModel.VariantViewModel, 
                                    domicileViewModel.TaxPayerViewModel);
                                domicileViewModel.TaxPayerViewModel.Domiciles.Insert(index, domicileViewModelToInsert);
                            }
                        }

                        // Reset the domicile we are editing to the original state.
                        var editedDomicileViewModel = domiciles.Single(dom => dom.Domicile.Id == domicileVm.Domicile.Id);
                        // Single relies on the clone added first in StartDomicileEditMode. If that
                        // original had income details, the editor is pointed at the restored
                        // clone; otherwise it is given no domicile at all.
                        var editedClonedDomicile = clonedDomiciles.Single(dom => dom.Id == domicileVm.Domicile.Id);
                        if (editedClonedDomicile.IncomeDetails != null)
                        {
                            // Restore domicile even when it was edited to make special fide 
                            EditTaxCalculatorViewModel.SetEditDomicile(
                            editedClonedDomicile,
                            editedDomicileViewModel.TaxPayerViewModel,
                            editedDomicileViewModel.VariantViewModel);
                        }
                        else
                        {
                            // Make all special fides be edited.
                            EditTaxCalculatorViewModel.SetEditDomicile(null, null, null);
                        }
                    }
                }                
            }
            else
            {              
                // On OK the edited values stay in place and only the variant is recalculated.
                domicileEditVm.VariantViewModel.Recalc();
            }
            // Both paths end here: refreshing after calculation is switched off, the edited
            // domicile's properties are refreshed and the snapshots are dropped, so no later
            // cancel can restore stale clones.
            EditTaxCalculatorViewModel.SuspendRefreshAfterCalculation = true;
            domicileVm.RefreshDomicileDetailsProperties();
            clonedDomiciles.Clear();
        }

        /// <summary>
        /// Resets the special values of the edited domicile and finalizes the domicile editing.
        /// </summary>
        private void ResetDomicile()
        {
            if (clonedDomiciles == null)
            {
                return;
            }

            if (EditTaxCalculatorViewModel == null)
            {
                return;
            }
            // Clearing the details and the object lists, and the finalize call, all run inside one
            // RecalcDelayed scope of the edited domicile's variant.
            using (
                EditTaxCalculatorViewModel.EditDomicile.VariantViewModel.
                    RecalcDelayed())
            {
                // Without a repartition the domicile is left with no special values at all. With
                // one, it gets fresh default details and empty object lists instead, because the
                // repartition still needs a details object.
                if (!IACalculator.HasRepartition(EditTaxCalculatorViewModel.EditDomicile.TaxPayerViewModel.TaxPayer))
                {
                    EditTaxCalculatorViewModel.EditDomicile.Domicile.IncomeDetails = null;
                }
                else
                {
                    EditTaxCalculatorViewModel.EditDomicile.Domicile.IncomeDetails =
                        Repository.Instance.IncomeVariants.CreateDomicileDetails();
                    EditTaxCalculatorViewModel.EditDomicile.RealEstateObjects.Clear();
                    EditTaxCalculatorViewModel.EditDomicile.ThirdPartyChildCareObjects.Clear();
                    EditTaxCalculatorViewModel.EditDomicile.BusinessObjects.Clear();
                    EditTaxCalculatorViewModel.EditDomicile.DebtObjects.Clear();
                    EditTaxCalculatorViewModel.EditDomicile.CorrectionObjects.Clear();
                    EditTaxCalculatorViewModel.EditDomicile.AssetObjects.Clear();
                }
                // Finalizes without cancel, so the cleared state is kept and the variant is
                // recalculated.
                FinalizeEditDomicile(false);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Acts only when the family manager is open. On cancel the family from before the edit
        /// goes back on both the variant model and its view model; on OK SetFamily receives the
        /// backup and the edited family. The manager is disposed and the backup dropped either way.
        /// </summary>
        private void FinalizeEditFamily(bool cancel)
        {
            var familyManager = EditViewModel as FamilyManagerViewModel;
            if (familyManager == null)
            {
                return;
            }

            if (backupFamily != null)
            {
                using (backupFamily.VariantViewModel.RecalcDelayed())
                {
                    if (cancel)
                    {                        
                        backupFamily.VariantViewModel.Variant.Family = backupFamily.Family;
                        backupFamily.VariantViewModel.Family = backupFamily.Family;
                        // A null backup family means CreateFamilyAndCleanupRelated built the
                        // edited family from tax payer fields and cleared them, so those fields
                        // are written back from the backup here.
                        if (backupFamily.Family == null)
                        {
                            backupFamily.VariantViewModel.Variant.TaxPayerLeading.DenominationLeading =
                                backupFamily.LeadingTaxPayerDenominationLeading;
                            backupFamily.VariantViewModel.Variant.TaxPayerLeading.DenominationSecond =
                                backupFamily.LeadingTaxPayerDenominationSecond;

                            backupFamily.VariantViewModel.Variant.TaxPayerLeading.ChildrenCount =
                                backupFamily.ChildrenCount;
                            backupFamily.VariantViewModel.Variant.TaxPayerLeading.ChildrenResponsibility =
                                backupFamily.ChildrenResponsibility;

                            var taxpayerSecond = backupFamily.VariantViewModel.Variant.TaxPayerSecond;
                            // The second tax payer can be absent, in which case only the leading
                            // tax payer's fields are restored.
                            if (taxpayerSecond != null)
                            {
                                taxpayerSecond.DenominationLeading =
                                    backupFamily.SecondTaxPayerDenominationLeading;
                                taxpayerSecond.ChildrenCount =
                                    backupFamily.SecondTaxPayerChildrenCount;
                            }

                        }
                        // Runs whether or not a family existed before, since
                        // CreateFamilyAndCleanupRelated can move a partnership override into the
                        // new family and clear it on the variant.
                        backupFamily.VariantViewModel.Variant.Partnership = backupFamily.Partnership;
                    }
                    else
                    {
                        // After ResetEdit has run ResetFamily, the second argument here is null,
                        // so the variant is saved without a family.
                        backupFamily.VariantViewModel.SetFamily(
                            backupFamily.Family,
                            backupFamily.VariantViewModel.Family);
                    }
                }
                
            }
            // Disposed even when no backup exists, so the manager never outlives the edit area.
            familyManager.Dispose();
            backupFamily = null;

        }

        /// <summary>
        /// Called when the Variants collection has changed. 
        /// Used to register handlers for property changed for variant items.
        /// </summary>
        /// <param name="sender">
        /// Variant collection.
        /// </param>
        /// <param name="notifyCollectionChangedEventArgs">
        /// Event args.
        /// </param>
        private void OnVariantsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Old items are detached before new ones are attached, so a variant moved out of the
            // list stops driving the row flags.
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (VariantViewModel viewModel in notifyCollectionChangedEventArgs.OldItems)
                {
                    viewModel.YearChanged -= OnSpecialValuesChanged;
                    viewModel.VariantCantonChanged -= OnSpecialValuesChanged;
                    viewModel.PartnershipChanged -= OnPartnershipChanged;
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (VariantViewModel viewModel in notifyCollectionChangedEventArgs.NewItems)
                {
                    viewModel.YearChanged += OnSpecialValuesChanged;
                    viewModel.VariantCantonChanged += OnSpecialValuesChanged;
                    viewModel.PartnershipChanged += OnPartnershipChanged;
                }
            }

            // Runs after every change to the list, including each single Add while LoadVariants
            // fills it.
            SetRowVisibility();
        }

        /// <summary>
        /// The first variant is the baseline. Every other variant shows its summary minus the
        /// baseline's; for example, 12,500 against a first variant of 10,000 gives 2,500. Called
        /// only when there are at least two variants, so First does not fail.
        /// </summary>
        private void SetVariantDifference()
        {
            var firsVariantViewModel = Variants.First();
            firsVariantViewModel.IsVariantDifferenceVisible = false;
            // Variants are compared by Id, so any entry with the same Id as the first is treated
            // as the baseline too and gets no difference.
            var variantsToProceed = Variants.Where(variant => variant.Variant.Id != firsVariantViewModel.Variant.Id);
            foreach (var variantViewModel in variantsToProceed)
            {
                variantViewModel.TaxVariantDifference = variantViewModel.TaxVariantSummary - firsVariantViewModel.TaxVariantSummary;
                variantViewModel.IsVariantDifferenceVisible = true;
            }
        }

        private void OnPartnershipChanged(object sender, EventArgs e)
        {
            // A partnership change can affect only the second-person column, so the special-field
            // flags are kept as they are.
            SetRowVisibility(true);
        }

        /// <summary>
        /// Called when a <see cref="VariantViewModel"/> has changed. Checks whether special income fields
        /// are active and thus need to be displayed.
        /// </summary>
        /// <param name="sender">
        /// VariantViewModel that has changed.
        /// </param>
        /// <param name="eventArgs">
        /// EventArgs
        /// </param>
        private void OnSpecialValuesChanged(object sender, EventArgs eventArgs)
        {
            SetRowVisibility();
        }

        private bool isSpecialFieldsRowHidden;
        public bool IsSpecialFieldsRowHidden
        {
            get { return isSpecialFieldsRowHidden; }
            set
            {
                isSpecialFieldsRowHidden = value;
                RaisePropertyChanged(() => IsSpecialFieldsRowHidden);
            }
        }

        /// <summary>
        /// In full mode every flag is cleared and then ORed over all domiciles, so one active
        /// domicile anywhere turns its row on; with the argument true, only the second-person flag
        /// and the total and difference rows are recomputed.
        /// </summary>
        private void SetRowVisibility(bool onlySetVisibilityToIsSecondPersonActive = false)
        {
            if (!onlySetVisibilityToIsSecondPersonActive)
            {
                IsInvestmentIncomeActive = false;
                IsNetIncomeActive = false;
                IsNetIncomeDeductedActive = false;
                IsRebateGeActive = false;
                IsMovablePropertyIncomeActive = false;
                IsSecondIncomeActive = false;
                IsTotalSocialDeductionsActive = false;
                IsPrivilegedDividendActive = false;
            }

            IsSecondPersonActive = false;
            IsTaxPayerTotalRowHidden = true;

            foreach (VariantViewModel variantViewModel in Variants)
            {
                foreach (TaxPayerViewModel taxPayerViewModel in variantViewModel.TaxPayers)
                {
                    foreach (DomicileViewModel domicileViewModel in taxPayerViewModel.Domiciles)
                    {
                        // The OR keeps a flag true once any earlier domicile set it; for example,
                        // domiciles with false, true, false leave it true.
                        IsSecondPersonActive = domicileViewModel.IsSecondPersonActive || IsSecondPersonActive;
                        if (!onlySetVisibilityToIsSecondPersonActive)
                        {
                            IsInvestmentIncomeActive = domicileViewModel.IsInvestmentIncomeActive || IsInvestmentIncomeActive;
                            IsNetIncomeActive = domicileViewModel.IsNetIncomeActive || IsNetIncomeActive;
                            IsNetIncomeDeductedActive = domicileViewModel.IsNetIncomeDeductedActive ||
                                                        IsNetIncomeDeductedActive;
                            IsRebateGeActive = domicileViewModel.IsRebateGeActive || IsRebateGeActive;
                            IsMovablePropertyIncomeActive = domicileViewModel.IsMovablePropertyIncomeActive ||
                                                            IsMovablePropertyIncomeActive;
                            IsSecondIncomeActive = domicileViewModel.IsSecondIncomeActive || IsSecondIncomeActive;
                            IsTotalSocialDeductionsActive = domicileViewModel.IsTotalSocialDeductionsActive || IsTotalSocialDeductionsActive;
                            IsPrivilegedDividendActive = domicileViewModel.IsPrivilegedDividendActive || IsPrivilegedDividendActive;

                            // Recomputed after each domicile from the running flags, so after the
                            // last domicile it reflects all of them; with no domiciles at all it
                            // keeps its previous value.
                            if (IsInvestmentIncomeActive || IsNetIncomeActive || IsNetIncomeDeductedActive || IsRebateGeActive || IsSecondIncomeActive || IsTotalSocialDeductionsActive || IsMovablePropertyIncomeActive || IsPrivilegedDividendActive)
                            {
                                IsSpecialFieldsRowHidden = false;
                            }
                            else
                            {
                                IsSpecialFieldsRowHidden = true;
                            }
                        }
                    }

                    // The tax payer total row is shown once any tax payer has more than one
                    // domicile, or any variant has more than one tax payer.
                    if ((taxPayerViewModel.Domiciles.Count > 1))
                    {
                        IsTaxPayerTotalRowHidden = false;
                    }
                }

                if (variantViewModel.TaxPayers.Count > 1)
                {
                    IsTaxPayerTotalRowHidden = false;
                }
            }

            // One variant has nothing to compare with, so the difference row is hidden and
            // SetVariantDifference is not called.
            IsVariantDifferenceRowHidden = Variants.Count <= 1;
            if (!IsVariantDifferenceRowHidden)
            {
                SetVariantDifference();
            }
        }

        private bool isVariantDifferenceRowHidden;

        public bool IsVariantDifferenceRowHidden
        {
            get { return isVariantDifferenceRowHidden; }
            set
            {
                isVariantDifferenceRowHidden = value;
                RaisePropertyChanged(()=>IsVariantDifferenceRowHidden);
            }
        }
  
        private bool isTaxPayerTotalRowHidden;

        public bool IsTaxPayerTotalRowHidden
        {
            get { return isTaxPayerTotalRowHidden; }
            set
            {
                isTaxPayerTotalRowHidden = value;
                RaisePropertyChanged(() => IsTaxPayerTotalRowHidden);
            }
        }

        /// <summary>
        /// Loads the income and asset variants from the repository
        /// and fills the list of <see cref="VariantViewModel"/>.
        /// </summary>
        private void LoadVariants()
        {
            // Reloading discards any open edit area and the domicile editor, because their view
            // models point at variants that are about to be replaced.
            EditViewModel = null;
            IsDomicileEditViewVisible = false;
            Variants.Clear();

            var incomeVariants = Repository.Instance.IncomeVariants.GetIncomeVariants();
            // Variants are wrapped in ascending Sequence order, which makes the lowest Sequence
            // the baseline for SetVariantDifference.
            foreach (var variant in incomeVariants.OrderBy(v => v.Sequence))
            {
                var variantViewModel = new VariantViewModel(this, variant);
                Variants.Add(variantViewModel);
            }

            // With no stored variants, one is created, filled with default values and added to the
            // repository before it is wrapped, so the list never ends up empty.
            if (Variants.Count == 0)
            {
                var newVariant = Repository.Instance.IncomeVariants.CreateIncomeVariant();
                LoadDefaultValues(newVariant);
                Repository.Instance.IncomeVariants.AddIncomeVariant(newVariant);
                var variantViewModel = new VariantViewModel(this, newVariant);
                Variants.Add(variantViewModel);
            }           
        }

        /// <summary>
        /// Both loaders pass the object to the ExchangeAndDefaultValues singleton, which fills in
        /// its default values.
        /// </summary>
        protected internal void LoadDefaultValues(IncomeVariant variant)
        {
            ExchangeAndDefaultValues.Instance.LoadDefaultValues(variant);
        }

        protected internal void LoadDefaultValuesForDomicile(IncomeDomicile domicile)
        {
            ExchangeAndDefaultValues.Instance.LoadDefaultDomicileValues(domicile);
        }

        /// <summary>
        /// Handles the repository loaded event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Event args.</param>
        private void RepositoryRepositoryLoaded(object sender, System.EventArgs args)
        {            
            // Every repository load rebuilds the whole list and drops the current variant view
            // models.
            LoadVariants();
        }

        /// <summary>
        /// This method is no longer used, because after every change of the variants commit is invoked and thus sends the repository loaded event
        /// which in turns loads the variants again. 
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Event args.</param>
        private void IncomeVariantsRepositoryChanged(object sender, RepositoryChangedEventArgs<IncomeVariant> args)
        {
            var repositoryChanged = args.ChangeType;
        }

        /// <summary>
        /// Detaches the family from the variant but keeps backupFamily, so the following
        /// FinalizeEditFamily still has the variant view model and the pre-edit family.
        /// </summary>
        private void ResetFamily()
        {
            if (backupFamily == null)
            {
                return;
            }
            backupFamily.VariantViewModel.Variant.Family = null;
            backupFamily.VariantViewModel.Family = null;
        }

        /// <summary>
        /// Builds a new family from the variant's tax payer fields, clearing each field as it
        /// moves, and attaches the family to the variant and its view model.
        /// </summary>
        private Family CreateFamilyAndCleanupRelated(VariantViewModel variantViewModel)
        {
            var family = Repository.Instance.FamilyHelper.CreateFamily();

            var taxpayer1 = variantViewModel.Variant.TaxPayerLeading;
            if (taxpayer1.DenominationLeading != null)
            {
                family.PersonLeading.Denomination = variantViewModel.Variant.TaxPayerLeading.DenominationLeading;
                taxpayer1.DenominationLeading = null;
            }

            // When the second tax payer is active, the second person's name comes from that tax
            // payer's leading denomination; otherwise it comes from the leading tax payer's second
            // denomination.
            var isSecondPartner = CommonHelper.IsSecondTaxPayerActive(
                CommonHelper.GetPartnership(null, variantViewModel.Variant.Partnership));
            if (isSecondPartner)
            {
                if (variantViewModel.Variant.TaxPayerSecond != null)
                {
                    if (variantViewModel.Variant.TaxPayerSecond.DenominationLeading != null)
                    {
                        family.PersonSecond.Denomination = variantViewModel.Variant.TaxPayerSecond.DenominationLeading;
                    }
                }
            }
            else
            {
                if (taxpayer1.DenominationSecond != null)
                {
                    family.PersonSecond.Denomination = variantViewModel.Variant.TaxPayerLeading.DenominationSecond;
                }
            }

            // Cleared whichever branch ran, since the second person's name now lives only in the
            // family.
            taxpayer1.DenominationSecond = null;
            if (variantViewModel.Variant.TaxPayerSecond != null)
            {
                variantViewModel.Variant.TaxPayerSecond.DenominationLeading = null;
                variantViewModel.Variant.TaxPayerSecond.ChildrenCount = null;
            }

            // A partnership override moves into the family and is removed from the variant;
            // RefreshPartnership then updates the view model.
            if (variantViewModel.PartnershipOverridden != null)
            {
                family.Partnership = variantViewModel.Partnership;
                variantViewModel.Variant.Partnership = null;
                variantViewModel.RefreshPartnership();
            }

            // ChildrenCount is nullable, so null and 0 both create no children; for example, 2
            // creates two children, each with the family's default child values.
            if (variantViewModel.Variant.TaxPayerLeading.ChildrenCount > 0)
            {
                for (int index = 0; index < variantViewModel.Variant.TaxPayerLeading.ChildrenCount; index++)
                {
                    var child = Repository.Instance.FamilyHelper.CreateChild();
                    CommonHelper.SetChildDefaultValuesForFamily(family, child);
                    Repository.Instance.FamilyHelper.AddChildToFamily(family, child);
                }
            }

            // The count and responsibility are cleared only after the children loop, which reads
            // the count.
            variantViewModel.Variant.TaxPayerLeading.ChildrenCount = null;
            variantViewModel.Variant.TaxPayerLeading.ChildrenResponsibility = null;
            variantViewModel.Variant.Family = family;
            variantViewModel.Family = family;
            return family;
        }
        #endregion
    }
}
