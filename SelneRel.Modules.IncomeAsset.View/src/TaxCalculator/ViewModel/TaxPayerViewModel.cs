/*
 * Edits one IncomeTaxPayer inside a tax calculation variant and exposes it to WPF bindings. Each
 * nullable "Overridden" property writes a user override into the tax payer, while the matching
 * plain property reads the calculated value from the latest IncomeTaxPayerResult. The constructor
 * stores the tax payer, fills the localized option lists, creates one DomicileViewModel per
 * domicile and subscribes to the variant's Result and Family dependency properties, all inside one
 * delayed-recalculation scope. When Result changes, the result with this tax payer's id is picked,
 * the Mixed children-responsibility option is shown or hidden, and change notifications are raised
 * for the derived properties. Dispose detaches those handlers and disposes the domicile view
 * models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    public class TaxPayerViewModel : VariantDependantViewModel, IDisposable
    {
        #region fields

        /// <summary>
        /// Cached Mixed entry from the localized list. It is removed at construction and added back
        /// only while the calculated responsibility is Mixed, so the same instance can be added and
        /// removed by reference.
        /// </summary>
        private EnumLocalized<ChildrenResponsibilityType> mixedChildrenResponsibility;
        /// <summary>
        /// Set while AvailableChildrenResponsibilities is being changed, so that any value written
        /// to ChildrenResponsibilityOverridden during that window is ignored rather than stored in
        /// the tax payer.
        /// </summary>
        private bool updatingChildrenResponsibility;

        #endregion

        #region properties

        public IList<EnumLocalized<TariffType>> AvailableTariffs { get; } = new List<EnumLocalized<TariffType>>();
        public IList<EnumLocalized<DenominationType>> AvailableDenominations { get; } = new List<EnumLocalized<DenominationType>>();

        public ObservableCollection<EnumLocalized<ChildrenResponsibilityType>> AvailableChildrenResponsibilities { get; } =
            new ObservableCollection<EnumLocalized<ChildrenResponsibilityType>>();

        public ObservableCollection<DomicileViewModel> Domiciles { get; } = new ObservableCollection<DomicileViewModel>();

        #endregion

        public TaxPayerViewModel(IncomeTaxPayer taxPayer, VariantViewModel variantVm)
            : base(variantVm)
        {
            //NOTE:
            //the tax payer has to be set first 
            //because on recalculation the lower classes (view models) are already using the updated tax payer
            using (variantVm.RecalcDelayed())
            {
                TaxPayer = taxPayer;
                InitializeCollections();
                // Domicile view models follow Sequence order, not the tax payer's list order, and
                // each receives this instance as its parent.
                foreach (var domicile in TaxPayer.Domiciles.OrderBy(d => d.Sequence))
                {
                    Domiciles.Add(new DomicileViewModel(domicile, variantVm, this));
                }

                // Subscribing last means no Result or Family handler can run before Domiciles is
                // filled.
                SubscribeEvents();
            }
        }

        private void InitializeCollections()
        {
            AvailableTariffs.AddRange(new TariffTypeLocalizer().GetLocalizedEnumList());
            AvailableDenominations.AddRange(new DenominationTypeLocalizer().GetLocalizedEnumList());
            AvailableChildrenResponsibilities.AddRange(new ChildrenResponsibilityTypeLocalizer().GetLocalizedEnumList());
            // Single throws if the localizer yields no Mixed entry or more than one. Removing it
            // means Mixed is not offered as a user choice until a calculation produces it.
            mixedChildrenResponsibility = AvailableChildrenResponsibilities.Single(p => p.Value == ChildrenResponsibilityType.Mixed);
            AvailableChildrenResponsibilities.Remove(mixedChildrenResponsibility);
        }

        #region properties

        /// <summary>
        /// Assigned only in VariantResultsChanged, so it stays null until a result carrying this
        /// tax payer's id arrives.
        /// </summary>
        public IncomeTaxPayerResult TaxPayerResult { get; set; }

        public IncomeTaxPayer TaxPayer { get; private set; }
        public decimal TaxPayerSummary => TaxPayerResult.TaxPayerTotal;

        /// <summary>
        /// The getter derives the text from the family data, while the setter stores the raw text.
        /// The value read back can therefore differ from the value written.
        /// </summary>
        public string Description
        {
            get => GetTaxPayerDescription();
            set
            {
                TaxPayer.Description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public TariffType TariffFederation => TaxPayerResult.TariffFederation;

        /// <summary>
        /// Null means no override. The write happens inside the variant's delayed-recalculation
        /// scope, like every override setter here.
        /// </summary>
        public TariffType? TariffFederationOverridden
        {
            get => TaxPayer.TariffFederation;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.TariffFederation = value;
                    RaisePropertyChanged(nameof(TariffFederationOverridden));
                }
            }
        }

        public bool IsTariffFederationOverridden => true;

        /// <summary>
        /// Falls back in order: the calculated result, then the tax payer's own override, then
        /// Other. For example, with no result yet and an override of null, it returns Other.
        /// </summary>
        public DenominationType DenominationLeading
        {
            get
            {
                if (TaxPayerResult != null)
                    return TaxPayerResult.DenominationLeading;

                if (TaxPayer != null)
                {
                    if (TaxPayer.DenominationLeading.HasValue)
                        return TaxPayer.DenominationLeading.Value;
                }

                return DenominationType.Other;
            }
        }

        public DenominationType? DenominationLeadingOverridden
        {
            get => TaxPayer.DenominationLeading;
            set
            {
                // The domicile reloads run inside the same scope as the write, so every domicile
                // has reloaded its parishes and coefficients before the scope ends.
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.DenominationLeading = value;
                    RaisePropertyChanged(() => DenominationLeadingOverridden);
                    foreach (var d in Domiciles)
                    {
                        d.ReloadParishs();
                        d.ReloadCoefficients();
                    }
                }
            }
        }

        /// <summary>
        /// Each override field is editable only while the variant has a Family.
        /// </summary>
        public bool IsDenominationLeadingOverridden => Family != null;

        public DenominationType DenominationSecond
        {
            get
            {
                if (TaxPayerResult != null)
                    return TaxPayerResult.DenominationSecond;

                if (TaxPayer != null)
                {
                    if (TaxPayer.DenominationSecond.HasValue)
                        return TaxPayer.DenominationSecond.Value;
                }

                return DenominationType.Other;
            }
        }

        public DenominationType? DenominationSecondOverridden
        {
            get => TaxPayer.DenominationSecond;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    TaxPayer.DenominationSecond = value;
                    RaisePropertyChanged(() => DenominationSecondOverridden);
                    foreach (var d in Domiciles)
                    {
                        d.ReloadParishs();
                        d.ReloadCoefficients();
                    }
                }
            }
        }

        public bool IsDenominationSecondOverridden => Family != null;

        /// <summary>
        /// Reads the variant's current result directly rather than this tax payer's result.
        /// </summary>
        public bool IsSecondPersonActive => CommonHelper.IsSecondPersonActive(VariantViewModel.Result.Partnership);

        public int ChildrenCount
        {
            get
            {
                if (TaxPayerResult != null)
                    return TaxPayerResult.ChildrenCount;

                return 0;
            }
        }

        public int? ChildrenCountOverridden
        {
            get => TaxPayer.ChildrenCount;
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    // Clamps to 0..20, for example 25 becomes 20 and -3 becomes 0. A null value
                    // fails both comparisons, reaches the else branch and clears the override.
                    if (value > 20)
                        TaxPayer.ChildrenCount = 20;
                    else if (value < 0)
                        TaxPayer.ChildrenCount = 0;
                    else
                        TaxPayer.ChildrenCount = value;
                    RaisePropertyChanged(() => ChildrenCountOverridden);
                }
            }
        }

        public bool IsChildrenCountOverridden => Family != null;

        public bool IsEditModeFamilyDataModified => Family != null;

        public ChildrenResponsibilityType ChildrenResponsibility
        {
            get
            {
                if (TaxPayerResult != null) return TaxPayerResult.ChildrenResponsibility;

                return ChildrenResponsibilityType.None;
            }
        }

        public ChildrenResponsibilityType? ChildrenResponsibilityOverridden
        {
            get => TaxPayer.ChildrenResponsibility;
            set
            {
                // Writes are dropped while the option list is being rebuilt (see
                // updatingChildrenResponsibility).
                if (!updatingChildrenResponsibility)
                {
                    using (VariantViewModel.RecalcDelayed())
                    {
                        TaxPayer.ChildrenResponsibility = value;
                        RaisePropertyChanged(() => ChildrenResponsibilityOverridden);
                    }
                }
            }
        }

        public bool IsChildrenResponsibilityOverridden => Family != null;

        #endregion

        private void SubscribeEvents()
        {
            // Handlers are attached through the property descriptor for this VariantViewModel
            // instance. UnsubscribeEvents removes the same method delegates, and Dispose calls it.
            var variantResultDpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            variantResultDpd.AddValueChanged(VariantViewModel, VariantResultsChanged);

            var familyDpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel));
            familyDpd.AddValueChanged(VariantViewModel, VariantFamilyChanged);
        }

        /// <summary>
        /// A Family change alters the editability flags, so all override groups and the summary
        /// properties are re-raised.
        /// </summary>
        private void VariantFamilyChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => Family);
            OverriddenPropertiesChanged();
            RefreshProperties();
        }

        /// <summary>
        /// For each field, this raises its editability flag, its calculated value and its override
        /// value, so bindings re-read all three together.
        /// </summary>
        private void OverriddenPropertiesChanged()
        {
            RaisePropertyChanged(() => IsDenominationLeadingOverridden);
            RaisePropertyChanged(() => DenominationLeading);
            RaisePropertyChanged(() => DenominationLeadingOverridden);

            RaisePropertyChanged(() => IsDenominationSecondOverridden);
            RaisePropertyChanged(() => DenominationSecond);
            RaisePropertyChanged(() => DenominationSecondOverridden);

            RaisePropertyChanged(() => IsChildrenResponsibilityOverridden);
            RaisePropertyChanged(() => ChildrenResponsibility);
            RaisePropertyChanged(() => ChildrenResponsibilityOverridden);

            RaisePropertyChanged(() => IsChildrenCountOverridden);
            RaisePropertyChanged(() => ChildrenCount);
            RaisePropertyChanged(() => ChildrenCountOverridden);

            RaisePropertyChanged(() => TariffFederation);
            RaisePropertyChanged(() => TariffFederationOverridden);
            RaisePropertyChanged(() => IsTariffFederationOverridden);
        }

        private void RefreshProperties()
        {
            RaisePropertyChanged(() => IsSecondPersonActive);
            RaisePropertyChanged(() => TaxPayerSummary);
            RaisePropertyChanged(() => IsEditModeFamilyDataModified);
        }

        private void UnsubscribeEvents()
        {
            var variantResultDpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel));
            variantResultDpd.RemoveValueChanged(VariantViewModel, VariantResultsChanged);

            var familyDpd = DependencyPropertyDescriptor.FromProperty(VariantViewModel.FamilyProperty, typeof(VariantViewModel));
            familyDpd.RemoveValueChanged(VariantViewModel, VariantFamilyChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs eventArgs)
        {
            // SingleOrDefault throws if two results share this tax payer's id. When none matches,
            // the previous TaxPayerResult is kept and no notifications are raised.
            var taxPayerResult = VariantViewModel.Result.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == TaxPayer.Id);
            if (taxPayerResult == null)
                return;

            TaxPayerResult = taxPayerResult;

            // The options are updated before the notifications, so when bindings re-read
            // ChildrenResponsibility the list already contains Mixed if it is needed.
            UpdateAvailableChildrenResponsibilities();

            OverriddenPropertiesChanged();
            RefreshProperties();
        }

        /// <summary>
        /// Example: if the calculated value is Mixed and the list lacks it, the entry is appended;
        /// if the calculated value is Mixed and it is already present, nothing happens; any other
        /// value removes it, and removing an absent item leaves the collection unchanged.
        /// </summary>
        private void UpdateAvailableChildrenResponsibilities()
        {
            try
            {
                updatingChildrenResponsibility = true;

                if (ChildrenResponsibility == ChildrenResponsibilityType.Mixed && !AvailableChildrenResponsibilities.Contains(mixedChildrenResponsibility))
                {
                    AvailableChildrenResponsibilities.Add(mixedChildrenResponsibility);
                }
                else if (ChildrenResponsibility != ChildrenResponsibilityType.Mixed)
                {
                    AvailableChildrenResponsibilities.Remove(mixedChildrenResponsibility);
                }
            }
            finally
            {
                // Reset in finally so an exception during the list change cannot leave override
                // writes blocked.
                updatingChildrenResponsibility = false;
            }
        }

        private string GetTaxPayerDescription()
        {
            // Combines the family, the variant's partnership, the stored description and the
            // assigned persons. Family may be null here.
            return IALogic.GetTaxpayerDescriptionFromFamily(Family, VariantViewModel.Variant.Partnership, TaxPayer.Description, TaxPayer.AssignedPersons);
        }

        #region commands

        private RelayCommand startFamilyEditModeCommand;

        public ICommand StartFamilyEditModeCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same command
                // instance.
                return startFamilyEditModeCommand ?? (startFamilyEditModeCommand = new RelayCommand(param =>
                {
                    {
                        StartFamilyEditMode();
                    }
                }, null));
            }
        }

        #endregion

        public void SetValidRepartitionCanton()
        {
            // Only tax payers for which IACalculator reports a repartition get a perspective
            // canton.
            if (IACalculator.HasRepartition(TaxPayer))
            {
                // Uses the first domicile flagged as main tax domicile, otherwise the first
                // domicile. First throws if the tax payer has no domiciles.
                var mainDomicile = TaxPayer.Domiciles.FirstOrDefault(d => d.IsMainTaxDomicile) ?? TaxPayer.Domiciles.First();
                TaxPayer.IncomeTaxPayerRepartitionAssets.PerspectiveOfCanton = mainDomicile.DomicileData.Canton;
            }
        }

        public void Dispose()
        {
            // Detaching first stops result and family changes from reaching this instance while
            // its domicile view models are being disposed.
            UnsubscribeEvents();

            foreach (var d in Domiciles)
            {
                d.Dispose();
            }
        }

        private void StartFamilyEditMode()
        {
            VariantViewModel.StartFamilyEditMode();
        }

        /// <summary>
        /// Read from the variant on each access rather than cached, so after VariantFamilyChanged
        /// it reflects the new family.
        /// </summary>
        private Family Family => VariantViewModel.Variant.Family;
    }
}
