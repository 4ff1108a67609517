/*
 * Wraps one ProvidenceCapitalTaxPayer for a WPF view. It combines values the user can override on
 * the tax payer with computed values from the latest ProvidenceCapitalTaxPayerResult and person
 * data from the owning VariantViewModel. The constructor builds localized choice lists and one
 * DomicileViewModel per domicile, then attaches value-changed handlers to the variant's Result and
 * Family dependency properties. When the variant's result changes, the matching tax payer result
 * is picked by id and stored in Result, and the derived properties are announced again. Override
 * setters write to the tax payer inside a RecalcDelayed scope, and Dispose detaches the handlers
 * and disposes the domicile view models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel
{
    internal class TaxPayerViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Registered with no change callback, so assigning Result raises no property notifications
        /// by itself; VariantResultsChanged calls RefreshViewProperties right after setting it. The
        /// default is null, which makes the Result-backed getters fall back to their defaults.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<TaxPayerViewModel>.GetPropertyName(p => p.Result), typeof(ProvidenceCapitalTaxPayerResult), typeof(TaxPayerViewModel), new PropertyMetadata(null));

        public TaxPayerViewModel(ProvidenceCapitalTaxPayer taxPayer, VariantViewModel variantVm)
        {
            VariantViewModel = variantVm;
            TaxPayer = taxPayer;

            var localizer = new DenominationTypeLocalizer();
            AvailableDenominations = new List<EnumLocalized<DenominationType>>(localizer.GetLocalizedEnumList());

            var genderLocalizer = new GenderTypeLocalizer();
            AvailableGenders = new List<EnumLocalized<GenderType>>(genderLocalizer.GetLocalizedEnumList());
            Domiciles = new ObservableCollection<DomicileViewModel>();
            // Domiciles are added in ascending Sequence order, and each child view model receives
            // this instance as its parent.
            foreach (ProvidenceCapitalDomicile domicile in TaxPayer.Domiciles.OrderBy(d => d.Sequence))
            {
                Domiciles.Add(new DomicileViewModel(domicile, variantVm, this));
            }

            // Subscribing comes last so the handlers find Domiciles already filled.
            // AddValueChanged reports only later changes, so Result stays null until the variant's
            // Result property next changes.
            SubscribeEvents();
        }

        public ProvidenceCapitalTaxPayerResult Result
        {
            get { return (ProvidenceCapitalTaxPayerResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// True whenever the variant's Variant has a family, read through the private Family
        /// property; the IsDenomination and IsGender Overridden flags below use the same test.
        /// </summary>
        public bool IsEditModeFamilyDataModified => Family != null;

        public ProvidenceCapitalTaxPayer TaxPayer { get; private set; }

        public VariantViewModel VariantViewModel { get; private set; }

        public string Description
        {
            get
            {
                return GetTaxPayerDescription();
            }
            set
            {
                TaxPayer.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Computed value from the last result, showing RomanCatholic before any result arrives.
        /// The value the user sets is the nullable DenominationLeadingOverridden stored on the tax
        /// payer.
        /// </summary>
        public DenominationType DenominationLeading
        {
            get
            {
                if (Result != null)
                {
                    return Result.DenominationLeading;
                }
                return DenominationType.RomanCatholic;
            }
        }

        public DenominationType? DenominationLeadingOverridden
        {
            get => TaxPayer.DenominationLeading;
            set
            {
                // The tax payer's value is written before ReloadParishs is called on each
                // domicile, so every reload sees the new denomination. All of it runs inside the
                // scope returned by the variant's RecalcDelayed, which is disposed when the using
                // block ends, after the change notification.
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.DenominationLeading = value;

                    foreach (var domicile in Domiciles)
                    {
                        domicile.ReloadParishs();
                    }
                    RaisePropertyChanged(() => DenominationLeadingOverridden);
                }
            }
        }
        public bool IsDenominationLeadingOverridden => Family != null;

        public DenominationType DenominationSecond
        {
            get
            {
                if (Result != null)
                {
                    return Result.DenominationSecond;
                }
                return DenominationType.RomanCatholic;
            }
        }

        public DenominationType? DenominationSecondOverridden
        {
            get => TaxPayer.DenominationSecond;
            set
            {
                // Same sequence as the leading override: write the value, reload parishes in every
                // domicile, notify, then leave the RecalcDelayed scope.
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.DenominationSecond = value;

                    foreach (var domicile in Domiciles)
                    {
                        domicile.ReloadParishs();
                    }
                    RaisePropertyChanged(() => DenominationSecondOverridden);
                }
            }
        }
        public bool IsDenominationSecondOverridden => Family != null;

        /// <summary>
        /// Uses the family's leading person, except when the tax payer's AssignedPersons is Second,
        /// in which case PersonSecond is used instead. Returns null when there is no family or the
        /// chosen person is null.
        /// </summary>
        public DateTime? DateOfBirthLeading
        {
            get
            {
                if (VariantViewModel.Family != null)
                {
                    Person personLeading = VariantViewModel.Family.PersonLeading;
                    if (TaxPayer.AssignedPersons == AssignedPersonsType.Second)
                    {
                        personLeading = VariantViewModel.Family.PersonSecond;
                    }
                    if (personLeading != null)
                    {
                        return personLeading.DateOfBirth;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Always the family's second person, whatever AssignedPersons says; null without a family
        /// or a second person.
        /// </summary>
        public DateTime? DateOfBirthSecond
        {
            get
            {
                if (VariantViewModel.Family != null && VariantViewModel.Family.PersonSecond != null)
                {
                    return VariantViewModel.Family.PersonSecond.DateOfBirth;
                }
                return null;
            }
        }

        /// <summary>
        /// Male is shown until a result has been received.
        /// </summary>
        public GenderType GenderLeading
        {
            get
            {
                if (Result != null)
                {
                    return Result.GenderLeading;
                }
                return GenderType.Male;
            }
        }

        /// <summary>
        /// Both enable flags start false; SetIsGenderLeadingSeccondEnabled sets them to the same
        /// value.
        /// </summary>
        bool _isGenderLeadingEnabled;
        public bool IsGenderLeadingEnabled
        {
            get { return _isGenderLeadingEnabled; }
            set
            {
                _isGenderLeadingEnabled = value;
                RaisePropertyChanged(() => IsGenderLeadingEnabled);
            }
        }

        public GenderType? GenderLeadingOverridden
        {
            get => TaxPayer.GenderLeading;
            set
            {
                // Goes through this class's RecalcDelayed helper, which returns the variant's
                // scope, so this matches the denomination setters except that no parishes are
                // reloaded.
                using (RecalcDelayed())
                {
                    TaxPayer.GenderLeading = value;
                    RaisePropertyChanged(() => GenderLeadingOverridden);
                }
            }
        }
        public bool IsGenderLeadingOverridden => Family != null;

        public GenderType GenderSecond
        {
            get
            {
                if (Result != null)
                {
                    return Result.GenderSecond;
                }
                return GenderType.Male;
            }
        }

        bool _isGenderSecondEnabled;
        public bool IsGenderSecondEnabled
        {
            get { return _isGenderSecondEnabled; }
            set
            {
                _isGenderSecondEnabled = value;
                RaisePropertyChanged(() => IsGenderSecondEnabled);
            }
        }

        public GenderType? GenderSecondOverridden
        {
            get => TaxPayer.GenderSecond;
            set
            {
                using (RecalcDelayed())
                {
                    TaxPayer.GenderSecond = value;
                    RaisePropertyChanged(() => GenderSecondOverridden);
                }
            }
        }
        public bool IsGenderSecondOverridden => Family != null;

        public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; private set; }

        public IList<EnumLocalized<GenderType>> AvailableGenders { get; private set; }

        public ObservableCollection<DomicileViewModel> Domiciles { get; private set; }

        /// <summary>
        /// Read from the variant's own result, not from this tax payer's Result, and announced
        /// again on every refresh.
        /// </summary>
        public bool IsSecondPersonActive => CommonHelper.IsSecondPersonActive(VariantViewModel.Result.Partnership);

        public decimal TaxPayerSummary => Result.TaxPayerTotal;

        ICommand _startFamilyEditModeCommand;
        public void StartFamilyEditMode()
        {
            VariantViewModel.MainViewModel.StartEditMode(VariantViewModel);
        }

        /// <summary>
        /// Created on first read and cached; the command parameter is ignored, and execution passes
        /// the variant to the main view model's StartEditMode.
        /// </summary>
        public ICommand StartFamilyEditModeCommand => _startFamilyEditModeCommand ?? (_startFamilyEditModeCommand = new RelayCommand(param => StartFamilyEditMode()));

        /// <summary>
        /// Fired when the variant's Family dependency property changes. Family and
        /// IsEditModeFamilyDataModified are announced here because RefreshViewProperties does not
        /// include them.
        /// </summary>
        private void VariantFamilyChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Family);
            RaisePropertyChanged(() => IsEditModeFamilyDataModified);
            RefreshViewProperties();
        }

        void VariantResultsChanged(object sender, EventArgs eventArgs)
        {
            // SingleOrDefault matches on tax payer id. No match keeps the previous Result and
            // skips the refresh, while two results with the same id make it throw
            // InvalidOperationException.
            ProvidenceCapitalTaxPayerResult result = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == TaxPayer.Id);
            if (result == null)
            {
                return;
            }

            Result = result;
            RefreshViewProperties();
        }

        private void SubscribeEvents()
        {
            // Handlers registered through DependencyPropertyDescriptor stay attached to the
            // variant until they are removed with the same delegates in UnsubscribeEvents, so
            // Dispose has to run when this view model is discarded.
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(VariantViewModel, VariantResultsChanged);
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel)).AddValueChanged(VariantViewModel, VariantFamilyChanged);
        }

        /// <summary>
        /// Announces again each property derived from Result, the tax payer's overrides or the
        /// family, so that bindings re-read them. Description is not among them.
        /// </summary>
        private void RefreshViewProperties()
        {
            RaisePropertyChanged(() => IsDenominationLeadingOverridden);
            RaisePropertyChanged(() => DenominationLeading);
            RaisePropertyChanged(() => DenominationLeadingOverridden);

            RaisePropertyChanged(() => IsDenominationSecondOverridden);
            RaisePropertyChanged(() => DenominationSecond);
            RaisePropertyChanged(() => DenominationSecondOverridden);

            RaisePropertyChanged(() => DateOfBirthLeading);
            RaisePropertyChanged(() => DateOfBirthSecond);

            RaisePropertyChanged(() => GenderLeading);
            RaisePropertyChanged(() => GenderLeadingOverridden);
            RaisePropertyChanged(() => IsGenderLeadingOverridden);

            RaisePropertyChanged(() => GenderSecond);
            RaisePropertyChanged(() => GenderSecondOverridden);
            RaisePropertyChanged(() => IsGenderSecondOverridden);

            RaisePropertyChanged(() => IsSecondPersonActive);
            RaisePropertyChanged(() => TaxPayerSummary);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(VariantViewModel, VariantResultsChanged);
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel)).RemoveValueChanged(VariantViewModel, VariantFamilyChanged);
        }

        private global::SelneRel.Modules.Utilities.Calculation.DelayedCalculation<ProvidenceCapitalVariantResult> RecalcDelayed()
        {
            return VariantViewModel.RecalcDelayed();
        }

        /// <summary>
        /// Read through Variant.Family, not through the VariantViewModel.Family dependency property
        /// that the change handler listens to.
        /// </summary>
        private Family Family => VariantViewModel.Variant.Family;

        /// <summary>
        /// The text is built from the family, the variant's partnership, the stored description and
        /// the assigned persons, so the getter need not return exactly what the Description setter
        /// stored.
        /// </summary>
        private string GetTaxPayerDescription()
        {
            return ProvidenceCapitalLogic.GetTaxpayerDescriptionFromFamily(Family, VariantViewModel.Variant.Partnership, TaxPayer.Description, TaxPayer.AssignedPersons);
        }

        /// <summary>
        /// Detaches the variant handlers, then disposes each domicile view model created in the
        /// constructor.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
            foreach (DomicileViewModel domicile in Domiciles)
            {
                domicile.Dispose();
            }
        }

        /// <summary>
        /// Sets both gender enable flags to the same value, raising a change notification for each.
        /// </summary>
        public void SetIsGenderLeadingSeccondEnabled(bool isEnabled)
        {
            IsGenderLeadingEnabled = isEnabled;
            IsGenderSecondEnabled = isEnabled;
        }
    }
}
