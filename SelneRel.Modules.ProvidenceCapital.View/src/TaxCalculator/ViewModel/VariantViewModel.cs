/*
 * Wraps one ProvidenceCapitalVariant for the tax calculator view, owning the calculation logic for
 * that variant and exposing its latest result through the Result dependency property. Edits that
 * change several values run inside a disposable scope from RecalcDelayed, and results come back
 * through the logic's ResultChanged event, which updates Result, the TaxPayers list and the
 * derived property notifications. The partnership decides whether the variant has a second tax
 * payer: one is cloned from the leading payer and split, or merged back into the leading payer.
 * Clone, clear and delete commands change both the repository and MainViewModel.Variants, and a
 * clone or clear builds a fresh view model for the new variant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Notification;
using LorroTia.SelneRel.Standard.Notification.Helper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using SelneRel.Modules.Utilities.Calculation;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.ProvidenceCapital.View.Properties.Resources;

    internal class VariantViewModel : ViewModelBase
    {
        #region static members

        /// <summary>
        /// No change callback; the private setter is only called from
        /// CalculationLogicResultChanged, so Result stays null until the first calculation result
        /// arrives.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Result),
            typeof(ProvidenceCapitalVariantResult),
            typeof(VariantViewModel),
            new PropertyMetadata(null));

        /// <summary>
        /// Any change of Family runs FamilyChanged, which re-raises the derived properties such as
        /// Partnership and IsEditModeFamilyDataModified.
        /// </summary>
        public static readonly DependencyProperty FamilyProperty = DependencyProperty.Register(
            PropertyHelper<VariantViewModel>.GetPropertyName(p => p.Family),
            typeof(Family),
            typeof(VariantViewModel),
            new PropertyMetadata(null, FamilyChanged));

        #endregion

        #region events

        /// <summary>
        /// Raised from OnPropertyChanged whenever a change of Partnership is announced, which
        /// happens on every RefreshProperties call.
        /// </summary>
        public event EventHandler<EventArgs> PartnershipChanged;

        #endregion

        #region member

        /// <summary>
        /// One logic instance per variant, built in the constructor; every recalculation and result
        /// for this view model goes through it.
        /// </summary>
        private readonly ProvidenceCapitalCalculationLogic _calculationLogic;
        private ICommand _cloneVariantCommand;
        private bool _isVariantDifferenceVisible;
        private ICommand _clearVariantCommand;
        private ICommand _deleteVariantCommand;
        private decimal _variantDifference;
        private ICommand _startFamilyEditModeCommand;

        #endregion

        #region constructor

        /// <summary>
        /// Variant and _calculationLogic are assigned before RecalcDelayed is called, because that
        /// call uses _calculationLogic. MainViewModel must be set before InitializeDescription,
        /// which searches MainViewModel.Variants for names already in use.
        /// </summary>
        public VariantViewModel( TaxCalculatorViewModel mainViewModel, ProvidenceCapitalVariant variant )
        {

            Variant = variant;
            this._calculationLogic = new ProvidenceCapitalCalculationLogic( variant );
            using ( RecalcDelayed() )
            {
                MainViewModel = mainViewModel;
                Family        = variant.Family;

                // The language comes from the UI culture of the constructing thread, not from the
                // variant.
                Language = LanguageUtils.GetLanguage( System.Threading.Thread.CurrentThread.CurrentUICulture );
                InitializeDescription();
                _calculationLogic.ResultChanged += CalculationLogicResultChanged;

                var localizer = new PartnershipTypeLocalizer();
                AvailablePartnerships = new List<EnumLocalized<PartnershipType>>( localizer.GetLocalizedEnumList() );

                // The list starts with the leading tax payer only; a second payer's view model is
                // added later, in CalculationLogicResultChanged, once a result shows that payer is
                // active.
                TaxPayers = new System.Collections.ObjectModel.ObservableCollection<TaxPayerViewModel>
                {
                    new TaxPayerViewModel( variant.TaxPayerLeading, this ),
                };
            }
        }

        #endregion

        #region properties

        public ProvidenceCapitalVariantResult Result
        {
            get => (ProvidenceCapitalVariantResult)GetValue( ResultProperty );

            private set => SetValue( ResultProperty, value );
        }

        public Family Family
        {
            get => (Family)GetValue( FamilyProperty );
            set => SetValue( FamilyProperty, value );
        }

        public ProvidenceCapitalVariant Variant { get; private set; }

        public TaxCalculatorViewModel MainViewModel { get; private set; }

        public string Description
        {
            get => Variant.Description;

            set
            {
                Variant.Description = value;
                RaisePropertyChanged( () => Description );
            }
        }

        public List<EnumLocalized<PartnershipType>> AvailablePartnerships { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<TaxPayerViewModel> TaxPayers { get; private set; }

        public Language Language { get; private set; }

        public bool IsEditModeFamilyDataModified => Family != null;

        /// <summary>
        /// Read straight from Result with no null check, so it only has a value after the first
        /// calculation result.
        /// </summary>
        public decimal TaxVariantSummary => Result.VariantTotal;

        public decimal VariantDifference
        {
            get => _variantDifference;
            set
            {
                _variantDifference = value;
                RaisePropertyChanged( () => VariantDifference );
            }
        }

        public bool IsVariantDifferenceVisible
        {
            get => _isVariantDifferenceVisible;
            set
            {
                _isVariantDifferenceVisible = value;
                RaisePropertyChanged( () => IsVariantDifferenceVisible );
            }
        }

        /// <summary>
        /// The effective partnership comes from the last result and falls back to the enum's
        /// default value before any result exists.
        /// </summary>
        public PartnershipType Partnership => Result?.Partnership ?? default;

        /// <summary>
        /// The stored override is nullable and is combined with the family by
        /// CommonHelper.GetPartnership to get the partnership that decides on the second tax payer.
        /// The changes run in one delayed scope, and RefreshProperties is called only after that
        /// scope is disposed.
        /// </summary>
        public PartnershipType? PartnershipOverridden
        {
            get => Variant.Partnership;
            set
            {
                using ( RecalcDelayed() )
                {
                    Variant.Partnership = value;
                    var partnership = CommonHelper.GetPartnership( Variant.Family, value );

                    SetSecondTaxPayer( partnership );
                    UpdateFamilyRelatedStuff();
                }
                RefreshProperties();
            }
        }

        /// <summary>
        /// True whenever the variant has a family, whether or not an override value is set.
        /// </summary>
        public bool IsPartnershipOverridden => Variant.Family != null;

        /// <summary>
        /// Recomputes the partnership from Family and the override and reassigns the leading
        /// payer's persons. It then adds or merges the second tax payer, and finally reloads the
        /// parishes of every domicile and refreshes each payer's Description.
        /// </summary>
        public void UpdateFamilyRelatedStuff()
        {
            var partnership = CommonHelper.GetPartnership( Family, Variant.Partnership );
            Variant.TaxPayerLeading.AssignedPersons = CommonHelper.GetAssignedPersonForLeadingTaxPayer( Family, Variant.Partnership );

            // Only Concubinage and Separated create a second payer here. Unlike
            // CreateSecondTaxPayer, the clone keeps the leading payer's Description.
            if ( partnership == PartnershipType.Concubinage || partnership == PartnershipType.Separated )
            {
                if ( Variant.TaxPayerSecond == null )
                {
                    Variant.TaxPayerSecond                = Repository.Instance.ProvidenceCapitalVariants.CloneProvidencecapitalTaxPayer( Variant.TaxPayerLeading );
                    Variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
                    SplitValueToSecondTaxPayer();
                }
            }
            else if ( Variant.TaxPayerSecond != null && partnership != PartnershipType.Concubinage &&
                      partnership != PartnershipType.Separated )
            {
                MergeSecondTaxPayerToLeading();
            }


            foreach ( var taxPayer in TaxPayers )
            {
                foreach ( var domicile in taxPayer.Domiciles )
                {
                    domicile.ReloadParishs();
                }

                taxPayer.RaisePropertyChanged( () => taxPayer.Description );
            }
        }

        #endregion

        #region commands

        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance; apart from delete, none has a can-execute check.
        /// </summary>
        public ICommand CloneVariantCommand =>
            _cloneVariantCommand ?? ( _cloneVariantCommand = new RelayCommand( param => CloneVariant(), null ) );

        public ICommand ClearVariantCommand =>
            _clearVariantCommand ?? ( _clearVariantCommand = new RelayCommand( param => ClearVariant(), null ) );

        /// <summary>
        /// CanDelete keeps the last remaining variant from being deleted.
        /// </summary>
        public ICommand DeleteVariantCommand =>
            _deleteVariantCommand ?? ( _deleteVariantCommand = new RelayCommand( param => DeleteVariant(), CanDelete ) );

        public ICommand StartFamilyEditModeCommand =>
            _startFamilyEditModeCommand ??
            ( _startFamilyEditModeCommand = new RelayCommand( param => StartFamilyEditMode(), null ) );

        #endregion

        #region methods

        public void Recalc()
        {
            _calculationLogic.Recalculate();
        }

        public DelayedCalculation<ProvidenceCapitalVariantResult> RecalcDelayed()
        {
            return _calculationLogic.RecalculateDelayed();
        }

        /// <summary>
        /// Adjusts TaxPayers to match the partnership in the new result before storing it. A view
        /// model for the second payer is added when that payer is active and has none yet, and
        /// removed when the payer is inactive.
        /// </summary>
        private void CalculationLogicResultChanged( object sender, global::SelneRel.Modules.Utilities.Calculation.ResultChangedEventArgs<ProvidenceCapitalVariantResult> e )
        {
            var result = e.Results;

            if ( Variant.TaxPayerSecond != null )
            {
                // The handler is detached while TaxPayers is changed and reattached afterwards, so
                // a ResultChanged raised during that work does not re-enter this method.
                _calculationLogic.ResultChanged -= CalculationLogicResultChanged;

                var taxpayerModel = TaxPayers.SingleOrDefault(tp => tp.TaxPayer.Id == Variant.TaxPayerSecond.Id);

                if ( CommonHelper.IsSecondTaxPayerActive( result.Partnership ) )
                {
                    if ( taxpayerModel == null )
                    {
                        // SingleOrDefault gives null when the result has no entry for the second
                        // payer's id, and throws if the id appears more than once.
                        var partnerResult = result.TaxPayerResults.SingleOrDefault( p => p.TaxPayerId == Variant.TaxPayerSecond.Id );

                        var viewModel = new TaxPayerViewModel( Variant.TaxPayerSecond, this )
                                        {
                                            Result = partnerResult
                                        };

                        TaxPayers.Add( viewModel );
                    }
                }
                else if ( taxpayerModel != null )
                {
                    TaxPayers.Remove( taxpayerModel );
                }

                _calculationLogic.ResultChanged += CalculationLogicResultChanged;
            }

            Result = result;
            RefreshProperties();
        }

        private static void FamilyChanged( DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs )
        {
            var model = dependencyObject as VariantViewModel;
            if ( model == null )
                return;

            model.RefreshProperties();
        }

        /// <summary>
        /// An existing description is kept. Otherwise the resource text is formatted with 1, 2, 3
        /// and so on until no variant in MainViewModel.Variants has that text, compared
        /// case-insensitively. For example, if texts formatted with 1 and 2 are taken, the one
        /// formatted with 3 is used.
        /// </summary>
        private void InitializeDescription()
        {
            if ( !string.IsNullOrEmpty( Variant.Description ) )
                return;

            //find a proper description
            int i = 1;

            string description;
            do
            {
                description = string.Format( System.Globalization.CultureInfo.CurrentCulture,
                                             Resources.ViewVariantDescriptionText,
                                             i++ );
            }
            while ( MainViewModel.Variants.Any( a =>
                                                    string.Equals( a.Description, description,
                                                                   StringComparison.CurrentCultureIgnoreCase ) ) );

            Variant.Description = description;
        }

        /// <summary>
        /// Replaces this variant with a newly created default variant at the same position and
        /// sequence. Each leading domicile gets its default payments, the repository entries are
        /// swapped, and a new view model takes this one's place in the list.
        /// </summary>
        private void ClearVariant()
        {
            using ( ProgressIndicator.ShowProgressIndicator( null ) )
            using ( RecalcDelayed() )
            {
                // The index is read before this view model is removed, so the new one is inserted
                // where the old one stood.
                var index = MainViewModel.Variants.IndexOf( this );
                ExchangeAndDefaultValues.Instance.ResetExchangeObject( Family, false );
                var newvariant = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalVariant( null );
                newvariant.Sequence = Variant.Sequence;
                ExchangeAndDefaultValues.Instance.LoadDefaultValues( newvariant );

                if ( newvariant.TaxPayerLeading != null )
                {
                    foreach ( var domicile in newvariant.TaxPayerLeading.Domiciles )
                    {
                        DomicileHelper.AddDefaultPayments( domicile );
                    }
                }

                // The old variant is removed from the repository before the new one is added.
                Repository.Instance.ProvidenceCapitalVariants.RemoveProvidencecapitalVariant( Variant );
                Repository.Instance.ProvidenceCapitalVariants.AddProvidencecapitalVariant( newvariant );

                MainViewModel.Variants.Remove( this );
                MainViewModel.Variants.Insert( index, new VariantViewModel( MainViewModel, newvariant ) );
            }

            // The notification is shown only after both using scopes, including the delayed
            // calculation, have been disposed.
            var variantsMessage = MultiLanguageHelper.GetMultiLanguageMessage( () =>
                Resources.NotificationTextVariantCleared );
            NotificationService.Instance.ShowMessage( variantsMessage, TaxModuleManager.Instance.ActiveModule.Id );
        }

        /// <summary>
        /// Clones the variant and places the copy directly after this one, both in sequence and in
        /// the list.
        /// </summary>
        private void CloneVariant()
        {
            using ( ProgressIndicator.ShowProgressIndicator( null ) )
            using ( RecalcDelayed() )
            {
                var newvariant = Repository.Instance.ProvidenceCapitalVariants.CloneProvidencecapitalVariant( Variant );

                // With no description, the new view model's InitializeDescription picks the next
                // unused name.
                newvariant.Description = null;
                newvariant.Sequence = Variant.Sequence + 1;
                // Runs before the clone is added to MainViewModel.Variants, so only the existing
                // variants are renumbered and the clone keeps its sequence.
                ResetVariantsSequence( newvariant.Sequence );

                Repository.Instance.ProvidenceCapitalVariants.AddProvidencecapitalVariant( newvariant );
                var index = MainViewModel.Variants.IndexOf( this ) + 1;

                MainViewModel.Variants.Insert( index, new VariantViewModel( MainViewModel, newvariant ) );
            }

            var variantsMessage = MultiLanguageHelper.GetMultiLanguageMessage( () =>
                Resources.NotificationTextVariantAdded );
            NotificationService.Instance.ShowMessage( variantsMessage, TaxModuleManager.Instance.ActiveModule.Id );
        }

        /// <summary>
        /// Walks the variants in ascending sequence and gives each one at or above the given value
        /// the next free number. For example, with sequences 1, 2, 3 and a clone of the first,
        /// sequence is 2; the variant with 2 becomes 3 and the one with 3 becomes 4. With 1 and 5
        /// instead, the variant with 5 becomes 3. OrderBy sorts the whole list before the loop
        /// changes any sequence, so renumbering does not disturb the order.
        /// </summary>
        private void ResetVariantsSequence( int sequence )
        {
            foreach ( var variant in MainViewModel.Variants.OrderBy( v => v.Variant.Sequence ) )
            {
                if ( variant.Variant.Sequence >= sequence )
                    variant.Variant.Sequence = sequence += 1;
            }
        }

        /// <summary>
        /// Unlike clone and clear, this runs no delayed recalculation and shows no notification.
        /// </summary>
        private void DeleteVariant()
        {
            Repository.Instance.ProvidenceCapitalVariants.RemoveProvidencecapitalVariant( Variant );
            MainViewModel.Variants.Remove( this );
        }

        private bool CanDelete( object o )
        {
            return MainViewModel.Variants.Count > 1;
        }

        private void SetSecondTaxPayer( PartnershipType newValue )
        {
            var secondTaxPayerActive = CommonHelper.IsSecondTaxPayerActive( newValue );
            CreateSecondTaxPayer( secondTaxPayerActive );
        }

        /// <summary>
        /// A new second payer is a clone of the leading payer with its description cleared and its
        /// persons set to Second, after which values are split off to it. An existing second payer
        /// is merged back only when it is no longer active.
        /// </summary>
        private void CreateSecondTaxPayer( bool secondTaxPayerActive )
        {
            if ( secondTaxPayerActive && Variant.TaxPayerSecond == null )
            {
                Variant.TaxPayerSecond =
                    Repository.Instance.ProvidenceCapitalVariants.CloneProvidencecapitalTaxPayer(
                        Variant.TaxPayerLeading );

                Variant.TaxPayerSecond.Description     = null;
                Variant.TaxPayerSecond.AssignedPersons = AssignedPersonsType.Second;
                SplitValueToSecondTaxPayer();
            }
            else if ( !secondTaxPayerActive && Variant.TaxPayerSecond != null )
            {
                MergeSecondTaxPayerToLeading();
            }
        }

        private void StartFamilyEditMode()
        {
            MainViewModel.StartEditMode( this );
        }

        /// <summary>
        /// Raising Partnership here also fires PartnershipChanged through OnPropertyChanged.
        /// </summary>
        private void RefreshProperties()
        {
            RaisePropertyChanged( () => Partnership );
            RaisePropertyChanged( () => PartnershipOverridden );
            RaisePropertyChanged( () => IsPartnershipOverridden );
            RaisePropertyChanged( () => TaxVariantSummary );
            RaisePropertyChanged( () => IsEditModeFamilyDataModified );
        }

        /// <summary>
        /// Every property notification goes through this override, but only the Partnership name is
        /// passed on as PartnershipChanged.
        /// </summary>
        protected override void OnPropertyChanged( string propertyName )
        {
            base.OnPropertyChanged( propertyName );

            if ( propertyName != PropertyHelper<VariantViewModel>.GetPropertyName( p => p.Partnership ) )
                return;

            PartnershipChanged?.Invoke( this, new EventArgs() );
        }

        private void SplitValueToSecondTaxPayer()
        {
            ProvidenceHelper.SplittSecondPersonToSecondTaxPayer( Variant );
        }

        /// <summary>
        /// After the merge, the payer list is rebuilt with only the leading payer's view model.
        /// </summary>
        private void MergeSecondTaxPayerToLeading()
        {
           ProvidenceHelper.MergeSecondValuesToLeading( Variant );
            TaxPayers.Clear();

            // Only domiciles with no leading payment get one, so the leading payer has at least
            // one payment per domicile. No second payment is added here, unlike
            // AddDefaultPayments.
            foreach ( var domicile in Variant.TaxPayerLeading.Domiciles.Where( d => d.PaymentsLeading.Count == 0 ) )
            {
                var payment = Repository.Instance.ProvidenceCapitalVariants.CreateProvidencecapitalPayment();
                payment.ForLeading = true;
                domicile.PaymentsLeading.Add( payment );
            }

            var viewModel = new TaxPayerViewModel( Variant.TaxPayerLeading, this );
            TaxPayers.Add( viewModel );
        }

        #endregion
    }
}
