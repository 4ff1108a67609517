/*
 * Coordinates editing of a tax domicile. It holds the domicile view models, points to the current
 * one, and exposes one bool flag per editing section as dependency properties. SetEditDomicile
 * creates the current domicile view model or reuses it, then raises every property tagged with the
 * Domicile group at once. A null domicile disposes and clears everything instead. Most
 * pass-through properties read EditDomicile directly, so they rely on SetEditDomicile having been
 * called with a domicile. SetEditMode chooses which section flag is true, and the Notify methods
 * refresh the emptiness checks after items are added or removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Enums;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// Viewmodel to edit taxdomicle informations
    /// </summary>
    internal class EditTaxCalculatorViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        /// <summary>
        /// Group name shared by the PropertyChangedGroup attributes below;
        /// RaisePropertyChangedForGroup uses it to raise all of them in one call.
        /// </summary>
        private const string DOMICILE_GROUP = "Domicile";
        /// <summary>
        /// The edit purchase property.
        /// </summary>
        public static readonly DependencyProperty EditPurchaseProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditPurchase), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit pillar property.
        /// </summary>
        public static readonly DependencyProperty EditPillarProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditPillar), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit various property.
        /// </summary>
        public static readonly DependencyProperty EditVariousProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditVarious), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit pensions property.
        /// </summary>
        public static readonly DependencyProperty EditPensionsProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditPension), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit businesses property.
        /// </summary>
        public static readonly DependencyProperty EditBusinessesProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditBusiness), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit third party child care property.
        /// </summary>
        public static readonly DependencyProperty EditThirdPartyChildCareProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditThirdPartyChildCare), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit real estates property.
        /// </summary>
        public static readonly DependencyProperty EditRealEstatesProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditRealEstate), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit assets property.
        /// </summary>
        public static readonly DependencyProperty EditAssetsProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditAsset), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit debts property.
        /// </summary>
        public static readonly DependencyProperty EditDebtsProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditDebt), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit corrections property.
        /// </summary>
        public static readonly DependencyProperty EditCorrectionsProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditCorrection), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The edit social deductions property.
        /// </summary>
        public static readonly DependencyProperty EditSocialDeductionsProperty = DependencyProperty.Register(
            PropertyHelper<EditTaxCalculatorViewModel>.GetPropertyName(p => p.EditSocialDeductions), typeof(bool), typeof(EditTaxCalculatorViewModel), new PropertyMetadata(false));

        /// <summary>
        /// The list starts empty and EditDomicile starts null until SetEditDomicile receives a
        /// domicile.
        /// </summary>
        public EditTaxCalculatorViewModel()
        {
            EditDomiciles = new ObservableCollection<DomicileEditViewModel>();
        }

        public void SetEditDomicile(IncomeDomicile domicile, TaxPayerViewModel taxPayer,
            VariantViewModel variant)
        {
            // A null domicile is treated as clearing the editor rather than as an error.
            if (domicile != null)
            {
                // The check runs before any state changes, so a rejected domicile leaves the
                // current view model untouched.
                if (domicile.IncomeDetails == null)
                {
                    throw new InvalidOperationException("Domicile details are necessary in order to edit the details.");
                }

                // Only the first domicile creates a view model and adds it to EditDomiciles. Later
                // calls load the new domicile into the same instance, so this method never adds a
                // second entry.
                if (EditDomicile == null)
                {
                    EditDomicile = new DomicileEditViewModel(domicile, variant, taxPayer, this);
                    EditDomiciles.Add(EditDomicile);
                }
                else
                {
                    EditDomicile.SetDomicile(domicile, variant, taxPayer);
                }
                // Raising the whole group after the swap makes every domicile-dependent binding
                // read the new values at once.
                RaisePropertyChangedForGroup(DOMICILE_GROUP);
            }
            else
            {
                // The existing view models are disposed, and the next non-null domicile creates a
                // fresh one.
                CleanViewModels();
            }
        }

        public void SetEditMode(EditMode? editMode)
        {
            SetEditModeState(editMode);
        }

        public DomicileEditViewModel EditDomicile { get; private set; }

        public bool SuspendRefreshAfterCalculation
        {
            // Reads false when no domicile is loaded. The setter ignores the value in that case,
            // so it is not remembered for a later domicile.
            get { return EditDomicile != null && EditDomicile.SuspendRefreshAfterCalculation; }
            set
            {
                if (EditDomicile == null)
                {
                    return;
                }
                EditDomicile.SuspendRefreshAfterCalculation = value;
            }
        }

        /// <summary>
        /// Reads through to EditDomicile without a null check, like the other pass-through
        /// properties in the group.
        /// </summary>
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsMainTaxDomicile => EditDomicile.IsMainTaxDomicile;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsForeignCountry => EditDomicile.IsForeignCountry;

        /// <summary>
        /// Checks all domicile view models, not just the current one. All returns true for an empty
        /// list, so with no domicile this reads as empty.
        /// </summary>
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsBusinessEmpty => EditDomiciles.All(domicileEditViewModel => domicileEditViewModel.BusinessObjects.Count <= 0);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsRealEstateEmpty => EditDomiciles.All(domicileEditViewModel => domicileEditViewModel.RealEstateObjects.Count <= 0);

        /// <summary>
        /// A domicile that is not the main tax domicile always counts as empty, whatever its child
        /// care count is.
        /// </summary>
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsThirdPartyChildCareEmpty => !EditDomicile.IsMainTaxDomicile 
            || EditDomicile.ThirdPartyChildCareObjects.Count == 0;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsAssetEmpty => EditDomiciles.All(domicileEditViewModel => domicileEditViewModel.AssetObjects.Count <= 0);

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsDebtEmpty => EditDomiciles.All(domicileEditViewModel => domicileEditViewModel.DebtObjects.Count <= 0);

        /// <summary>
        /// Each section flag is a dependency property wrapper whose value SetEditModeState sets.
        /// All flags default to false.
        /// </summary>
        public bool EditCorrection
        {
            get { return (bool)GetValue(EditCorrectionsProperty); }
            set { SetValue(EditCorrectionsProperty, value); }
        }

        public bool EditDebt
        {
            get { return (bool)GetValue(EditDebtsProperty); }
            set { SetValue(EditDebtsProperty, value); }
        }

        public bool EditAsset
        {
            get { return (bool)GetValue(EditAssetsProperty); }
            set { SetValue(EditAssetsProperty, value); }
        }

        public bool EditThirdPartyChildCare
        {
            get { return (bool)GetValue(EditThirdPartyChildCareProperty); }
            set { SetValue(EditThirdPartyChildCareProperty, value); }
        }

        public bool EditRealEstate
        {
            get { return (bool)GetValue(EditRealEstatesProperty); }
            set { SetValue(EditRealEstatesProperty, value); }
        }

        public bool EditBusiness
        {
            get { return (bool)GetValue(EditBusinessesProperty); }
            set { SetValue(EditBusinessesProperty, value); }
        }

        public bool EditPension
        {
            get { return (bool)GetValue(EditPensionsProperty); }
            set { SetValue(EditPensionsProperty, value); }
        }

        public bool EditVarious
        {
            get { return (bool)GetValue(EditVariousProperty); }
            set { SetValue(EditVariousProperty, value); }
        }

        public bool EditPillar
        {
            get { return (bool)GetValue(EditPillarProperty); }
            set { SetValue(EditPillarProperty, value); }
        }

        public bool EditPurchase
        {
            get { return (bool)GetValue(EditPurchaseProperty); }
            set { SetValue(EditPurchaseProperty, value); }
        }

        public bool EditSocialDeductions
        {
            get { return (bool)GetValue(EditSocialDeductionsProperty); }
            set { SetValue(EditSocialDeductionsProperty, value); }
        }

        /// <summary>
        /// The setter is public, so replacing the collection also bypasses the disposal that
        /// CleanViewModels does on the old items.
        /// </summary>
        public ObservableCollection<DomicileEditViewModel> EditDomiciles { get; set; }

        #region Show On Tax Sheet checkbox
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsInvestmentIncomeActive => EditDomicile.IsInvestmentIncomeActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsNetIncomeActive => EditDomicile.IsNetIncomeActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsRebateGeActive => EditDomicile.IsRebateGeActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsMovablePropertyIncomeActive => EditDomicile.IsMovablePropertyIncomeActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsSecondIncomeActive => EditDomicile.IsSecondIncomeActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsTotalSocialDeductionsActive => EditDomicile.IsTotalSocialDeductionsActive;

        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsPrivilegedDividendActive => EditDomicile.IsPrivilegedDividendActive;

        /// <summary>
        /// True when at least one of the seven show-on-tax-sheet flags above is set.
        /// IsSecondPersonActive is not part of this check.
        /// </summary>
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsSpecialFieldsRowHidden => IsInvestmentIncomeActive || IsNetIncomeActive ||
                                                IsRebateGeActive ||
                                                IsSecondIncomeActive ||
                                                IsTotalSocialDeductionsActive ||
                                                IsMovablePropertyIncomeActive ||
                                                IsPrivilegedDividendActive;

        #endregion

        /// <summary>
        /// Is the second checkbox of split calculation enabled
        /// </summary>
        [PropertyChangedGroup(DOMICILE_GROUP)]
        public bool IsSecondPersonActive => EditDomicile.IsSecondPersonActive;

        public void Dispose()
        {
            // Disposing clears the view models exactly as a null domicile does, so EditDomicile is
            // null afterwards.
            CleanViewModels();
        }

        // Small methods to notify if items enter or leave

        public void NotifyBusinessCountChanges()
        {
            // The count checks are not observed automatically, so callers raise them after adding
            // or removing items. This does not raise the whole group.
            RaisePropertyChanged(() => IsBusinessEmpty);
        }

        public void NotifyThirdPartyChildCareCountChanges()
        {
            RaisePropertyChanged(() => IsThirdPartyChildCareEmpty);
        }

        public void NotifyRealEstateCountChanges()
        {
            RaisePropertyChanged(() => IsRealEstateEmpty);
        }

        public void NotifyAssetsCountChanges()
        {
            RaisePropertyChanged(() => IsAssetEmpty);
        }

        public void NotifyDebtsCountChanges()
        {
            RaisePropertyChanged(() => IsDebtEmpty);
        }

        private void CleanViewModels()
        {
            // Each domicile view model is disposed before the list is cleared, so no view model is
            // left undisposed when it loses its reference.
            foreach (var editDomicile in EditDomiciles)
            {
                // Call this before clearing otherwise you couldnt get to the viewmodels
                editDomicile.Dispose();
            }
            EditDomiciles.Clear();
            // Resetting to null makes the next SetEditDomicile create a new view model instead of
            // reusing a disposed one.
            EditDomicile = null;
        }

        private void SetEditModeState(EditMode? editMode)
        {
            // A given mode sets its matching flag to true and every other flag to false. For
            // example, EditMode.Debts sets only EditDebt to true.
            if (editMode != null)
            {
                EditPurchase = editMode == EditMode.Purchase;
                EditPension = editMode == EditMode.Pensions;
                EditPillar = editMode == EditMode.Pillar;
                EditVarious = editMode == EditMode.Various;
                EditThirdPartyChildCare = editMode == EditMode.ThirdPartyChildCares;
                EditRealEstate = editMode == EditMode.RealEstates;
                EditBusiness = editMode == EditMode.Businesses;
                EditAsset = editMode == EditMode.Assets;
                EditDebt = editMode == EditMode.Debts;
                EditCorrection = editMode == EditMode.Corrections;
                EditSocialDeductions = editMode == EditMode.SocialDeductions;
            }
            else
            {
                // With no mode given, the current selection is kept, and Purchase is chosen only
                // when no section flag is set, so at least one section is shown.
                if (!EditPurchase && !EditPension && !EditPillar && !EditVarious && !EditThirdPartyChildCare && !EditRealEstate
                    && !EditBusiness && !EditAsset && !EditDebt && !EditCorrection && !EditSocialDeductions)
                {
                    EditPurchase = true;
                }
            }
        }
    }
}
