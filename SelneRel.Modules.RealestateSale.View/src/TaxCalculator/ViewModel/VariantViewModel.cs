/*
 * Wraps one RealestateSaleVariant as a bindable item for the tax calculator, exposing its inputs
 * as properties and its latest calculation result through the Result dependency property. Setters
 * that change calculation inputs, the constructor and the clear and clone commands run inside a
 * RecalcDelayed scope so that several changes are grouped under one delayed calculation. New
 * results arrive through the calculation logic's ResultChanged event; the handler adds or removes
 * the second taxpayer view model, stores the result, raises this class's own ResultChanged and
 * re-raises the derived properties. The clear, clone and delete commands change both the
 * repository and MainViewModel.Variants, then show a notification for the active module.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.RealestateSale.View.Properties;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;
using SelneRel.Modules.Utilities.Calculation;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.RealestateSale.View.Properties.Resources;

    /// <summary>
    /// Provides bindable properties and commands for variant item view
    /// </summary>
    public class VariantViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Depenecy properti of current result
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Result),
                                                                                               typeof (RealestateSaleVariantResult),
                                                                                               typeof (VariantViewModel),
                                                                                               new PropertyMetadata(null));

        /// <summary>
        /// Dependency property of current family
        /// </summary>
        public static readonly DependencyProperty FamilyProperty = DependencyProperty.Register(PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Family),
                                                                                              typeof (Family),
                                                                                              typeof (VariantViewModel),
                                                                                              new PropertyMetadata(null, FamilyChanged));

        #endregion

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="VariantViewModel" /> class.
        /// </summary>
        /// <param name="mainViewModel">The main view model.</param>
        /// <param name="variant">The variant.</param>
        /// <exception cref="System.ArgumentNullException">
        /// mainViewModel
        /// or
        /// variant
        /// </exception>
        public VariantViewModel(TaxCalculatorViewModel mainViewModel, RealestateSaleVariant variant)
        {
            if (mainViewModel == null)
            {
                throw new ArgumentNullException("mainViewModel");
            }

            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            Variant = variant;
            // The calculation logic must exist before the using block below, because RecalcDelayed
            // delegates to it and would otherwise dereference a null field.
            calculationLogic = new RealestateCalculationLogic(variant);

            // Everything set during construction happens inside one delayed-calculation scope, so
            // the property sets below are grouped instead of each one triggering its own
            // calculation.
            using (RecalcDelayed())
            {
                // MainViewModel has to be assigned before InitializeDescription, which searches
                // MainViewModel.Variants for a free description.
                MainViewModel = mainViewModel;

                // Assigning Family goes through the dependency property, so a non-null family runs
                // FamilyChanged, which re-raises the derived properties.
                Family = variant.Family;

                Language = LanguageUtils.GetLanguage(Thread.CurrentThread.CurrentUICulture);

                InitializeDescription();
                // From here on every result the calculation logic reports passes through
                // CalculationLogicResultChanged, which is the only place that fills Result.
                calculationLogic.ResultChanged += CalculationLogicResultChanged;

                LoadAvaiablePartnerships();

                // Only the leading taxpayer is shown at first; a second taxpayer view model is
                // added later by the result handler when the calculated partnership needs it.
                TaxPayers = new ObservableCollection<TaxPayerViewModel> {new TaxPayerViewModel(variant.TaxPayerLeading, this)};
            }
        }

        /// <summary>
        /// Builds the partnership choices in localized order but moves MarriageSeparate directly in
        /// front of Marriage, e.g. Single, Marriage, MarriageSeparate becomes Single,
        /// MarriageSeparate, Marriage.
        /// </summary>
        private void LoadAvaiablePartnerships()
        {
            var partnerships = new Collection<EnumLocalized<RealEstatePartnershipType>>(new RealEstatePartnershipTypeLocalizer().GetLocalizedEnumList());
            AvailablePartnerships = new Collection<EnumLocalized<RealEstatePartnershipType>>();

            foreach (var partnership in partnerships)
            {
                // MarriageSeparate is skipped in its own position because it is inserted ahead of
                // Marriage below.
                if (partnership.Value == RealEstatePartnershipType.MarriageSeparate)
                {
                    continue;
                }

                if (partnership.Value == RealEstatePartnershipType.Marriage)
                {
                    // First throws if the localized list holds Marriage but not MarriageSeparate,
                    // so both values are expected to be present together.
                    AvailablePartnerships.Add(partnerships.First(a => a.Value == RealEstatePartnershipType.MarriageSeparate));
                }

                AvailablePartnerships.Add(partnership);
            }
        }

        #endregion

        #region Result

        /// <summary>
        /// Gets result
        /// </summary>
        public RealestateSaleVariantResult Result
        {
            // Stays null until the calculation logic delivers its first result.
            get { return (RealestateSaleVariantResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        #endregion

        #region Family

        /// <summary>
        /// Gets family
        /// </summary>
        public Family Family
        {
            get { return (Family) GetValue(FamilyProperty); }
            set { SetValue(FamilyProperty, value); }
        }

        /// <summary>
        /// Gets if datas in edit mode are modified
        /// </summary>
        public bool IsEditModeFamilyDataModified
        {
            // True exactly when a family is set; nothing here tracks whether its data was changed.
            get { return Family != null; }
        }

        #endregion

        #region Variant

        /// <summary>
        /// Gets current variant
        /// </summary>
        public RealestateSaleVariant Variant { get; private set; }

        #endregion

        #region MainViewModel

        /// <summary>
        /// Gets main view model
        /// </summary>
        public TaxCalculatorViewModel MainViewModel { get; private set; }

        #endregion

        #region AvailablePartnerships

        /// <summary>
        /// Gets collection with available real estate partnerships
        /// </summary>
        public Collection<EnumLocalized<RealEstatePartnershipType>> AvailablePartnerships { get; private set; }

        #endregion

        #region TaxPayers

        /// <summary>
        /// Gets tax payers
        /// </summary>
        public ObservableCollection<TaxPayerViewModel> TaxPayers { get; private set; }

        #endregion

        #region Language

        /// <summary>
        /// Gets language
        /// </summary>
        public Language Language { get; private set; }

        #endregion

        #region Description

        /// <summary>
        /// Gets or sets description
        /// </summary>
        public string Description
        {
            get { return Variant.Description; }
            // Unlike the other input setters, this one is not wrapped in RecalcDelayed, so
            // changing the text does not go through a delayed calculation scope.
            set
            {
                Variant.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        #endregion

        #region TransferTaxPayerType

        /// <summary>
        /// Gets or sets the transfer tax payer flag for the variant
        /// </summary>
        public RealestateTransferTaxPayerType TransferTaxPayerType
        {
            get
            {
                return Variant.RealestateTransferTaxPayerType;
            }

            set
            {
                // The delayed scope covers both the variant change and the notification, so
                // bindings see the new value while the recalculation is still grouped.
                using (RecalcDelayed())
                {
                    Variant.RealestateTransferTaxPayerType = value;
                    RaisePropertyChanged("TransferTaxPayerType");
                }
            }
        }

        #endregion

        #region IsLegalBody

        /// <summary>
        /// Gets or sets value indicating if its legal body
        /// </summary>
        public bool IsLegalBody
        {
            get { return Variant.IsLegalBody; }
            set
            {
                using (RecalcDelayed())
                {
                    Variant.IsLegalBody = value;
                    RaisePropertyChanged(() => IsLegalBody);
                }
            }
        }

        /// <summary>
        /// Gets if legal body can be executed
        /// </summary>
        public bool CanExecuteLegalBody
        {
            get
            {
                // The legal-body option is offered only when the calculated partnership is Single;
                // this reads Result directly.
                return Result.Partnership == RealEstatePartnershipType.Single;
            }
        }
        #endregion

        #region Summary

        /// <summary>
        /// Gets summary of variant taxes
        /// </summary>
        public decimal TaxVariantSummary
        {
            // The total comes from the latest calculation result rather than being computed here.
            get { return Result.VariantTotal; }
        }

        /// <summary>
        /// Variant difference to first variant
        /// </summary>
        public decimal VariantDifference
        {
            get
            {
                return variantDifference;
            }

            set
            {
                // Nothing in this class computes the difference; it is only stored and announced
                // when set from outside.
                variantDifference = value;
                RaisePropertyChanged(() => VariantDifference);
            }
        }

        /// <summary>
        /// Flag if variant difference shall be visible
        /// </summary>
        public bool IsVariantDifferenceVisible
        {
            get { return isVariantDifferenceVisible; }
            set
            {
                isVariantDifferenceVisible = value;
                RaisePropertyChanged(() => IsVariantDifferenceVisible);
            }
        }

        #endregion

        #region Partnership

        /// <summary>
        /// Gets current partnership type
        /// </summary>
        public RealEstatePartnershipType Partnership
        {
            get
            {
                // Falls back to Single while no calculation result exists yet.
                return Result != null ? Result.Partnership : RealEstatePartnershipType.Single;
            }
        }

        /// <summary>
        /// Gets or sets current partnership override
        /// </summary>
        public RealEstatePartnershipType? PartnershipOverridden
        {
            // A null value means no override; the effective partnership is then decided by
            // RGCalculator.GetPartnership from the family alone.
            get { return Variant.RealEstatePartnership; }
            set
            {
                using (RecalcDelayed())
                {
                    // The override is stored first, because SetSecondTaxPayer and
                    // UpdateFamilyRelatedStuff both read it from the variant to work out the
                    // effective partnership.
                    Variant.RealEstatePartnership = value;
                    SetSecondTaxPayer();
                    UpdateFamilyRelatedStuff();

                    RaisePropertyChanged(() => PartnershipOverridden);
                }
            }
        }

        /// <summary>
        /// Gets if partnership is overridden
        /// </summary>
        public bool IsPartnershipOverridden
        {
            // Checks whether the variant has a family, not whether PartnershipOverridden holds a
            // value.
            get { return Variant.Family != null; }
        }

        /// <summary>
        /// Updates all stuff which depends on the family
        /// </summary>
        public void UpdateFamilyRelatedStuff()
        {
            // Computes the effective partnership from Family and the override, resets the leading
            // taxpayer's assigned persons, lets the main view model add a second taxpayer, then
            // refreshes dependent data in every taxpayer view model.
            var partnership = RGCalculator.GetPartnership(Family, PartnershipOverridden);

            Variant.TaxPayerLeading.AssignedPersons = RGLogic.GetAssignedPersonForLeadingTaxPayer();

            TaxCalculatorViewModel.AddSecondTaxPayer(partnership, Variant);

            foreach (var taxPayer in TaxPayers)
            {
                foreach (var domicileViewModel in taxPayer.Domiciles)
                {
                    // Parish lists are reloaded for each domicile because they can depend on the
                    // family and partnership just changed.
                    domicileViewModel.ReloadParishs();
                }

                // Each taxpayer's description is re-announced after the assignment changes above.
                taxPayer.RaisePropertyChanged(() => taxPayer.Description);
            }
        }

        #endregion

        #region commands

        #region Clear

        /// <summary>
        /// Gets clear variant command
        /// </summary>
        public ICommand ClearVariantCommand
        {
            // The command is created on first access and cached in its field, so bindings keep
            // receiving the same instance.
            get { return _clearVariantCommand ?? (_clearVariantCommand = new RelayCommand(param => ClearVariant())); }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Gets clone variant command
        /// </summary>
        public ICommand CloneVariantCommand
        {
            get { return _cloneVariantCommand ?? (_cloneVariantCommand = new RelayCommand(param => CloneVariant())); }
        }

        #endregion

        #region Delete

        /// <summary>
        /// Gets delete variant command
        /// </summary>
        public ICommand DeleteVariantCommand
        {
            // Deleting is allowed only while more than one variant exists, so the last variant can
            // never be removed.
            get { return _deleteVariantCommand ?? (_deleteVariantCommand = new RelayCommand(param => DeleteVariant(), CanDelete)); }
        }

        #endregion

        #region StartFamilyEditMode

        /// <summary>
        /// gets start family edit mode command
        /// </summary>
        public ICommand StartFamilyEditModeCommand
        {
            get { return _familyEditModeCommand ?? (_familyEditModeCommand = new RelayCommand(param => StartFamilyEditMode())); }
        }
        #endregion

        #endregion

        #region IVariantViewModel

        /// <summary>
        /// Recalculates the variant
        /// </summary>
        public void Recalc()
        {
            // Starts a calculation right away, in contrast to RecalcDelayed, which hands back a
            // scope object for grouping changes.
            calculationLogic.Recalculate();
        }

        /// <summary>
        /// Sets a delayed recalc on true and returns and <see cref="DelayedCalculation{TResult}"/> object that on dispose sets the value
        /// for recalc_on back to false after if was determined that calculation shall be invoked
        /// </summary>
        /// <returns><see cref="DelayedCalculation{TResult}"/> Object</returns>
        public DelayedCalculation<RealestateSaleVariantResult> RecalcDelayed()
        {
            return calculationLogic.RecalculateDelayed();
        }

        /// <summary>
        /// Invoked when result has been changed
        /// </summary>
        /// <param name="sender">Object this event was raised by</param>
        /// <param name="e">Event arguments</param>
        private void CalculationLogicResultChanged(object sender, ResultChangedEventArgs<RealestateSaleVariantResult> e)
        {
            var calcResults = e.Results;

            // add or remove second TaxPayer from CalculationResult
            if (Variant.TaxPayerSecond != null)
            {
                // The handler is detached while the taxpayer list is changed and attached again
                // afterwards, so any result raised during that change does not re-enter this
                // method.
                calculationLogic.ResultChanged -= CalculationLogicResultChanged;
                // SingleOrDefault throws if more than one view model has the second taxpayer's id,
                // so the list is expected to hold it at most once.
                TaxPayerViewModel taxPayerSecond = TaxPayers.SingleOrDefault(tp => tp.TaxPayer.Id == Variant.TaxPayerSecond.Id);

                // When the calculated partnership activates the second taxpayer, a view model is
                // added if missing and seeded with its matching entry from TaxPayerResults, which
                // can be null if no result has that id.
                if (RGCalculator.IsSecondTaxPayerActive(calcResults.Partnership))
                {
                    if (taxPayerSecond == null)
                    {
                        RealestateSaleTaxPayerResult pResult = calcResults.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == Variant.TaxPayerSecond.Id);

                        TaxPayers.Add(new TaxPayerViewModel(Variant.TaxPayerSecond, this) { Result = pResult });
                    }
                }
                else
                {
                    if (taxPayerSecond != null)
                    {
                        // The view model is disposed before it is removed from the list.
                        taxPayerSecond.Dispose();
                        TaxPayers.Remove(taxPayerSecond);
                    }
                }

                calculationLogic.ResultChanged += CalculationLogicResultChanged;
            }

            // Result is stored only after the taxpayer list matches it, then listeners are told
            // and the derived properties are re-raised.
            Result = calcResults;

            if(ResultChanged != null)
            {
                ResultChanged(this, new EventArgs());
            }

            RefreshProperties();
        }

        #endregion

        #region helper

        /// <summary>
        /// Static dependency-property callback; it re-raises the derived properties on the instance
        /// whose Family changed and ignores any other object type.
        /// </summary>
        private static void FamilyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var variant = dependencyObject as VariantViewModel;
            if (variant == null)
            {
                return;
            }

            variant.RefreshProperties();
        }

        /// <summary>
        /// Initializes description of the variant if it does not exists yet
        /// </summary>
        private void InitializeDescription()
        {
            // An existing description is kept; otherwise the resource text is formatted with 1, 2,
            // 3 and so on until no variant in MainViewModel.Variants has the same text, ignoring
            // case; if the texts for 1 and 2 are taken, 3 is used.
            if (!String.IsNullOrEmpty(Variant.Description))
            {
                return;
            }

            // search for unique name for variant
            int count = 1;
            string proposedDescription = Resources.ViewVariantDescriptionText;
            string description;

            do
            {
                description = string.Format(CultureInfo.CurrentCulture, proposedDescription, count++);
            } while(MainViewModel.Variants.Any(a => String.Equals(a.Description, description, StringComparison.CurrentCultureIgnoreCase)));

            Variant.Description = description;
        }

        /// <summary>
        /// Clears current variant
        /// </summary>
        private void ClearVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                using (RecalcDelayed())
                {
                    // The position is taken before this view model is removed, so the replacement
                    // can be inserted at the same place.
                    int index = MainViewModel.Variants.IndexOf(this);

                    // The family's exchange object is reset before a fresh variant with default
                    // values replaces this one in the repository.
                    ExchangeAndDefaultValues.Instance.ResetExchangeObject(Variant.Family, false);

                    RealestateSaleVariant newV = Repository.Instance.RealestateSaleVariants.CreateRealestatSaleVariant(null);
                    ExchangeAndDefaultValues.Instance.LoadDefaultValues(newV);

                    Repository.Instance.RealestateSaleVariants.RemoveRealestateSaleVariant(Variant);
                    Repository.Instance.RealestateSaleVariants.AddRealestateSaleVariant(newV);

                    // The transfer taxpayer type is read while this view model still wraps the old
                    // variant, so the one setting carried over to the cleared variant is kept.
                    RealestateTransferTaxPayerType trfType = TransferTaxPayerType;

                    MainViewModel.Variants.Remove(this);

                    // The object initializer sets the transfer type after the new view model's
                    // constructor has finished its own initialization.
                    var variant = new VariantViewModel(MainViewModel, newV) {TransferTaxPayerType = trfType};

                    MainViewModel.Variants.Insert(index, variant);
                }
            }

            // show notification
            LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.NotificationTextVariantCleared);
            // The notification is shown after the progress indicator is closed; the cast requires
            // the active module to implement ILicensedModule and throws otherwise.
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule) TaxModuleManager.Instance.ActiveModule).Id);
        }

        /// <summary>
        /// Clones current variant
        /// </summary>
        private void CloneVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                using (RecalcDelayed())
                {
                    // The clone's description is cleared so its new view model generates a unique
                    // one, and it gets the sequence number right after this variant.
                    RealestateSaleVariant variant = Repository.Instance.RealestateSaleVariants.CloneRealestateSaleVariant(Variant);
                    variant.Description = null;
                    variant.Sequence = Variant.Sequence + 1;

                    // Existing variants from that sequence on are shifted before the clone is
                    // added; the clone's view model is not in MainViewModel.Variants yet, so it
                    // keeps its number.
                    ResetVariantsSequence(variant.Sequence);
                    Repository.Instance.RealestateSaleVariants.AddRealestateSaleVariant(variant);

                    int index = MainViewModel.Variants.IndexOf(this) + 1;
                    // The clone is placed directly after this variant in the list.
                    MainViewModel.Variants.Insert(index, new VariantViewModel(MainViewModel, variant));
                }
            }

            // show notification
            LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageVariantCloned);
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
        }

        /// <summary>
        /// Resets variants sequence numbers to avoid duplicates
        /// </summary>
        /// <param name="sequence">Current Sequence number of cloned variant</param>
        private void ResetVariantsSequence(int sequence)
        {
            // reset sequence number
            foreach(var v in MainViewModel.Variants.OrderBy(v => v.Variant.Sequence))
            {
                // Example: sequences 1, 2, 3 and a clone of 1 with sequence 2; variant 1 is
                // skipped, 2 becomes 3 and 3 becomes 4, leaving 1, 2 for the clone, 3 and 4
                // without duplicates. OrderBy buffers its input, so renumbering during the loop
                // does not change the iteration order.
                if(v.Variant.Sequence >= sequence)
                {
                    v.Variant.Sequence = ++sequence;
                }
            }
        }

        /// <summary>
        /// Deletes current variant
        /// </summary>
        private void DeleteVariant()
        {
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                // The variant is removed from the repository first, then its view model from the
                // list.
                Repository.Instance.RealestateSaleVariants.RemoveRealestateSaleVariant(Variant);
                MainViewModel.Variants.Remove(this);
            }

            // show notification
            LocalizableString message = MultiLanguageHelper.GetMultiLanguageMessage(() => Resources.MessageVariantRemoved);
            NotificationService.Instance.ShowMessage(message, ((ILicensedModule)TaxModuleManager.Instance.ActiveModule).Id);
        }

        private bool CanDelete(object o)
        {
            return MainViewModel.Variants.Count > 1;
        }

        /// <summary>
        /// Sets or removes second tax payer
        /// </summary>
        private void SetSecondTaxPayer()
        {
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                // Only creates a second taxpayer; when the partnership no longer needs one,
                // TaxPayerSecond stays on the variant and just its view model is removed by the
                // result handler.
                RealEstatePartnershipType partnership = RGCalculator.GetPartnership(Variant.Family, Variant.RealEstatePartnership);

                if (Variant.TaxPayerSecond == null && RGCalculator.IsSecondTaxPayerActive(partnership))
                {
                    // The second taxpayer starts as a copy of the leading one, marked as Second,
                    // with no description and a fresh taxable value per domicile, so the copied
                    // amounts do not carry over.
                    Variant.TaxPayerSecond = Repository.Instance.RealestateSaleVariants.CloneRealestateSaleTaxPayer(Variant.TaxPayerLeading);
                    Variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
                    Variant.TaxPayerSecond.Description = null;

                    foreach (var domicile in Variant.TaxPayerSecond.Domiciles)
                    {
                        domicile.TaxableValue = new RealestateSaleTaxableValue();
                    }
                }
            }
        }

        private void StartFamilyEditMode()
        {
            // Hands this variant to the main view model, which runs the family edit mode.
            MainViewModel.StartEditMode(this);
        }

        private void RefreshProperties()
        {
            // Raising Partnership also fires PartnershipChanged through OnPropertyChanged below.
            RaisePropertyChanged(() => Partnership);
            RaisePropertyChanged(() => PartnershipOverridden);
            RaisePropertyChanged(() => IsPartnershipOverridden);
            RaisePropertyChanged(() => TaxVariantSummary);
            RaisePropertyChanged(() => CanExecuteLegalBody);
            RaisePropertyChanged(() => IsEditModeFamilyDataModified);
            RaisePropertyChanged(() => TransferTaxPayerType);
        }

        #endregion

        #region events

        #region PartnershipChanged

        /// <summary>
        /// Invoked when partnership has been changed
        /// </summary>
        public event EventHandler<EventArgs> PartnershipChanged;

        #endregion

        #region ResultChanged

        /// <summary>
        /// Invoked when result has been changed
        /// </summary>
        public event EventHandler<EventArgs> ResultChanged;

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Invoked when property has been changed
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only the Partnership property name is forwarded as PartnershipChanged, and only when
            // someone has subscribed.
            if (propertyName != PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Partnership) || PartnershipChanged == null)
            {
                return;
            }

            PartnershipChanged(this, new EventArgs());
        }

        #endregion

        #endregion

        #region fields

        /// <summary>
        /// current calculation logic
        /// </summary>
        private readonly RealestateCalculationLogic calculationLogic;

        /// <summary>
        /// Variant difference
        /// </summary>
        private decimal variantDifference;

        /// <summary>
        /// Flag if variant difference shall be visible
        /// </summary>
        private bool isVariantDifferenceVisible;

        /// <summary>
        /// ClearVariant Command
        /// </summary>
        private ICommand _clearVariantCommand;

        /// <summary>
        /// CloneVariant Command
        /// </summary>
        private ICommand _cloneVariantCommand;

        /// <summary>
        /// DeleteVariant Command
        /// </summary>
        private ICommand _deleteVariantCommand;

        /// <summary>
        /// StartFamilyEditMode command
        /// </summary>
        private ICommand _familyEditModeCommand;

        #endregion
    }
}
