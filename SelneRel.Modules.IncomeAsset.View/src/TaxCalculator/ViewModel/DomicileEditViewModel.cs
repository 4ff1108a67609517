/*
 * Edits one income domicile of a tax calculation variant. It exposes the domicile's income details
 * as bindable properties and keeps six observable collections of item edit view models (business,
 * third-party child care, real estate, assets, debts, corrections) matched to the domicile's
 * detail lists by Id. The constructor and SetDomicile rebuild or reconcile those collections
 * first. Calculation results are then attached to the items, also by Id, both here and after every
 * RefreshAfterDomicileResultChanged. The Add commands append a new detail to the domicile and to
 * the matching collection, and the child-care helpers move a chosen child out of the choices
 * offered by the other child-care entries. Almost every property setter writes one field of the
 * Purchase, Pensions or Various details inside a RecalcDelayed scope and raises its own change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    /// <summary>
    /// Edit-mode view model for a single domicile, built on DomicileViewModel; it owns the item
    /// collections and the add commands, while the base supplies Domicile, VariantViewModel,
    /// TaxPayerViewModel and DetailResults.
    /// </summary>
    internal class DomicileEditViewModel : DomicileViewModel
    {
        /// <summary>
        /// Backing fields for the six Add command properties; each stays null until its property is
        /// first read, and from then on that same RelayCommand instance is returned on every read.
        /// </summary>
        private ICommand addBusinessCommand;
        private ICommand addThirdPartyChildCareCommand;
        private ICommand addRealEstateCommand;
        private ICommand addAssetsCommand;
        private ICommand addDebtsCommand;
        private ICommand addCorrectionCommand;

        #region Constructors
        /// <summary>
        /// When etcvm is null, EditTaxCalculatorViewModel stays null, and every Add method except
        /// AddCorrection calls a notification method on it.
        /// </summary>
        public DomicileEditViewModel(IncomeDomicile domicile, VariantViewModel variantViewModel,
            TaxPayerViewModel taxPayerViewModel,
            EditTaxCalculatorViewModel etcvm)
            : base(domicile, variantViewModel, taxPayerViewModel)
        {
            Domicile = domicile;
            if (etcvm != null)
            {
                EditTaxCalculatorViewModel = etcvm;
            }

            // All setup runs inside one RecalcDelayed scope of the variant, which is disposed when
            // the block ends, so the name and collection changes below happen within a single
            // scope.
            using (VariantViewModel.RecalcDelayed())
            {
                SetPersoneNameColumn(taxPayerViewModel);
                // Collections must exist before results are attached, because
                // InitializeCollectionResults only walks the item view models present at that
                // moment; swapping these two calls would leave every item without a Result.
                InitializeCollections();
                InitializeCollectionResults();
            }
        }
        #endregion

        #region ParentTaxCalculator properties
        /// <summary>
        /// Parent calculator view model whose count-change methods the Add methods call; it is
        /// assigned only in the constructor and only when a non-null value is passed.
        /// </summary>
        public EditTaxCalculatorViewModel EditTaxCalculatorViewModel { get; private set; }
        #endregion

        #region Domicile...
        /// <summary>
        /// Points this view model at a possibly different domicile, variant and taxpayer, or
        /// refreshes it for the same ones. The three are compared by reference. If any differs, the
        /// event subscriptions are redone and every item collection is cleared and rebuilt.
        /// Otherwise the existing item view models are kept and only reconciled.
        /// </summary>
        public void SetDomicile(IncomeDomicile domicile, VariantViewModel variantViewModel, TaxPayerViewModel taxPayerViewModel)
        {
            // The scope is taken from the incoming variantViewModel parameter, not from the
            // VariantViewModel property, so it is opened on the variant that is current once this
            // method returns.
            using (variantViewModel.RecalcDelayed())
            {
                var changeHappened = false;
                if (Domicile != domicile || VariantViewModel != variantViewModel || TaxPayerViewModel != taxPayerViewModel)
                {
                    // UnSubscribeEvents runs while the old domicile, variant and taxpayer are
                    // still assigned, and SubscribeEvents runs after the new ones are stored; the
                    // order of these five lines matters for which instances the handlers see.
                    UnSubscribeEvents();
                    Domicile = domicile;
                    VariantViewModel = variantViewModel;
                    TaxPayerViewModel = taxPayerViewModel;
                    SubscribeEvents();
                    changeHappened = true;
                }

                // changeHappened becomes forceReload. A new target gets freshly built item view
                // models, while an unchanged one only gains and loses items whose Ids appeared or
                // vanished. SetDomicile itself does not call InitializeCollectionResults; in this
                // class, results are attached only in the constructor and in
                // RefreshAfterDomicileResultChanged.
                InitializeCollections(changeHappened);
                UpdateYearRelevantStuff();
                SetPersoneNameColumn(taxPayerViewModel);
                // The group notification comes last, after collections and captions are updated,
                // so bound fields re-read values from the now current domicile.
                RaisePropertyChangedForGroup(DOMICILE_GROUP);
            }
        }
        #endregion

        #region SuspendRefreshAfterCalculation...
        /// <summary>
        /// While true, RefreshAfterDomicileResultChanged skips both the base refresh and the
        /// re-attachment of item results. Calls made during that time are dropped, not queued, and
        /// nothing in this class sets the flag back.
        /// </summary>
        public bool SuspendRefreshAfterCalculation { get; set; }

        /// <summary>
        /// Runs the base refresh first and then re-reads item results from DetailResults, so the
        /// items are paired with whatever DetailResults holds after the base step.
        /// </summary>
        protected override void RefreshAfterDomicileResultChanged()
        {
            if (!SuspendRefreshAfterCalculation)
            {
                base.RefreshAfterDomicileResultChanged();
                InitializeCollectionResults();
            }
        }

        /// <summary>
        /// Gives each item view model the result object whose Id equals its detail's Id. It returns
        /// without touching any item when DetailResults is null, and items then keep their previous
        /// Result. Every lookup uses Single, which throws InvalidOperationException when an item
        /// has no result with its Id or has two, so the result lists must cover every item in the
        /// collections.
        /// </summary>
        private void InitializeCollectionResults()
        {
            if (DetailResults == null)
            {
                return;
            }

            InitializeBusinessResultCollection();
            InitializeThirdPartyChildCareResultCollection();
            InitializeRealestateResultCollection();
            InitializeAssetResultCollection();
            InitializeDebtResultCollection();
            InitializeCorrectionResultCollection();
        }
        #endregion

        #region PersonLeadingName ...
        /// <summary>
        /// Column caption for the leading person: a first name or a numbered default while a second
        /// person is active, otherwise the taxpayer's description.
        /// </summary>
        public string PersonLeadingName { get; private set; }

        /// <summary>
        /// Column caption for the second person; it is written only while a second person is active
        /// and otherwise keeps its earlier value, which is null if it was never set.
        /// </summary>
        public string PersonSecondName { get; private set; }

        /// <summary>
        /// Fills both column captions. With a second person active, each caption starts as the
        /// ViewTaxPayerDescriptionText resource formatted with 1 or 2 in the current culture. A
        /// caption is then replaced by the person's first name when the family exists and that name
        /// is not null. An empty first name also replaces it, because only null is tested.
        /// </summary>
        private void SetPersoneNameColumn(TaxPayerViewModel taxPayerViewModel)
        {
            if (IsSecondPersonActive)
            {
                var family = VariantViewModel.Family;
                PersonLeadingName = string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ViewTaxPayerDescriptionText,
                    1);
                PersonSecondName = string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ViewTaxPayerDescriptionText,
                    2);

                if (family != null)
                {
                    if (family.PersonLeading.FirstName != null)
                    {
                        PersonLeadingName = family.PersonLeading.FirstName;
                    }

                    if (family.PersonSecond.FirstName != null)
                    {
                        PersonSecondName = family.PersonSecond.FirstName;
                    }
                }
            }
            else
            {
                // Single-person case: only the leading caption changes, and it takes the
                // description of the passed taxpayer view model.
                PersonLeadingName = taxPayerViewModel.Description;
            }

            // Both notifications are raised on every path, even when PersonSecondName was not
            // touched.
            RaisePropertyChanged(() => PersonLeadingName);
            RaisePropertyChanged(() => PersonSecondName);
        }
        #endregion

        #region Business...
        /// <summary>
        /// Item view models for Domicile.IncomeDetails.Business. RearrangeBusiness creates the
        /// collection when it is null and otherwise keeps reusing the same instance.
        /// </summary>
        public ObservableCollection<BusinessEditViewModel> BusinessObjects { get; set; }

        public ICommand AddBusinessCommand
        {
            // Created on the first read and cached; the command parameter supplied by the binding
            // is ignored.
            get { return addBusinessCommand ?? (addBusinessCommand = new RelayCommand(param => AddBusiness())); }
        }

        /// <summary>
        /// Pairs each business view model with the BusinessResults entry of the same Id. It is
        /// called only through InitializeCollectionResults, which has already ruled out a null
        /// DetailResults.
        /// </summary>
        private void InitializeBusinessResultCollection()
        {
            foreach (var model in BusinessObjects)
            {
                var result = DetailResults.BusinessResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region Third Party ChildCare...
        /// <summary>
        /// Item view models for the third-party child-care entries. Unlike the other collections,
        /// they are reconciled by RearrangeThirdPartyChildCare, which also refreshes the child
        /// choices of the entries it keeps.
        /// </summary>
        public ObservableCollection<ThirdPartyChildCareEditViewModel> ThirdPartyChildCareObjects { get; set; }

        private void InitializeThirdPartyChildCareResultCollection()
        {
            foreach (var model in ThirdPartyChildCareObjects)
            {
                // Single throws when ThirdPartyChildCareResults has no entry, or more than one,
                // with this view model's detail Id.
                var result = DetailResults.ThirdPartyChildCareResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region Real Estate...
        /// <summary>
        /// Item view models for Domicile.IncomeDetails.RealEstates, kept in step by
        /// RearrangeRealEstate.
        /// </summary>
        public ObservableCollection<RealEstateEditViewModel> RealEstateObjects { get; set; }

        private void InitializeRealestateResultCollection()
        {
            foreach (var model in RealEstateObjects)
            {
                // Real-estate results are matched by detail Id in the same way as business
                // results; a missing or duplicated Id throws.
                var result = DetailResults.RealEstateResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region Assets...
        /// <summary>
        /// Item view models for Domicile.IncomeDetails.Assets, kept in step by RearrangeAssets.
        /// </summary>
        public ObservableCollection<AssetsEditViewModel> AssetObjects { get; set; }

        private void InitializeAssetResultCollection()
        {
            foreach (var model in AssetObjects)
            {
                // Looks up the AssetsResults entry for this asset by detail Id; exactly one must
                // exist.
                var result = DetailResults.AssetsResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region Debts...
        /// <summary>
        /// Item view models for Domicile.IncomeDetails.Debts, kept in step by RearrangeDebts.
        /// </summary>
        public ObservableCollection<DebtEditViewModel> DebtObjects { get; set; }

        private void InitializeDebtResultCollection()
        {
            foreach (var model in DebtObjects)
            {
                // Looks up the DebtResults entry for this debt by detail Id; exactly one must
                // exist.
                var result = DetailResults.DebtResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region Corrections...
        /// <summary>
        /// Item view models for Domicile.IncomeDetails.Corrections, kept in step by
        /// RearrangeCorrections.
        /// </summary>
        public ObservableCollection<CorrectionEditViewModel> CorrectionObjects { get; set; }

        private void InitializeCorrectionResultCollection()
        {
            foreach (var model in CorrectionObjects)
            {
                // Looks up the CorrectionResults entry for this correction by detail Id; exactly
                // one must exist.
                var result = DetailResults.CorrectionResults.Single(x => x.Id == model.DetailObject.Id);
                model.Result = result;
            }
        }
        #endregion

        #region  InitializeCollections ...
        /// <summary>
        /// Reconciles all six collections with the domicile's detail lists in a fixed order. With
        /// forceReload, each collection is emptied first, so every item view model is created anew
        /// and the old instances are dropped. Without it, existing instances survive as long as
        /// their Id still occurs.
        /// </summary>
        private void InitializeCollections(bool forceReload = false)
        {
            RearrangeBusiness(forceReload);
            RearrangeThirdPartyChildCare(forceReload);
            RearrangeRealEstate(forceReload);
            RearrangeAssets(forceReload);
            RearrangeDebts(forceReload);
            RearrangeCorrections(forceReload);
        }

        /// <summary>
        /// Makes BusinessObjects mirror the business details by Id: matching view models are kept
        /// in place, missing ones are appended, and stale ones are removed. Example: view models
        /// for Ids 1, 2 and 3 with details 2, 3 and 4 give a new view model for 4 at the end,
        /// removal of 1, and a final count of 3.
        /// </summary>
        private void RearrangeBusiness(bool forceReload)
        {
            if (BusinessObjects == null)
            {
                BusinessObjects = new ObservableCollection<BusinessEditViewModel>();
            }

            // The Count test avoids calling Clear, and raising its reset notification, on a
            // collection that is already empty.
            if (forceReload && BusinessObjects.Count > 0)
            {
                BusinessObjects.Clear();
            }

            // Records the view models that match a current detail. Because it is a HashSet, two
            // details sharing an Id map to one view model and are counted once.
            var exist = new HashSet<BusinessEditViewModel>();

            foreach (var incomeDetailBusiness in Domicile.IncomeDetails.Business)
            {
                // SingleOrDefault throws InvalidOperationException if two view models in the
                // collection already carry this Id.
                var item = BusinessObjects.SingleOrDefault(p => p.Id == incomeDetailBusiness.Id);
                if (item == null)
                {
                    item = new BusinessEditViewModel(incomeDetailBusiness, this);
                    BusinessObjects.Add(item);
                }

                exist.Add(item);
            }

            // Removal walks a copy, because removing from an ObservableCollection while
            // enumerating it throws InvalidOperationException.
            var array = new BusinessEditViewModel[BusinessObjects.Count];
            BusinessObjects.CopyTo(array, 0);

            foreach (var item in array)
            {
                if (!exist.Contains(item))
                {
                    BusinessObjects.Remove(item);
                }
            }

            // Final consistency check: every view model left should be one recorded in exist. A
            // mismatch throws DomicileEditViewModelException, with a message formatted from
            // ExceptionTextCollectionCountNotEqual and the types of both collections.
            if (exist.Count != BusinessObjects.Count)
            {
                throw new DomicileEditViewModelException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextCollectionCountNotEqual,
                    exist.GetType(),
                    BusinessObjects.GetType()));
            }
        }

        /// <summary>
        /// Reconciles the child-care view models in the reverse order of the other Rearrange
        /// methods: stale entries are removed first, then missing ones are created. Kept entries
        /// get RefreshChildren so their child choices are rebuilt, while new entries are left as
        /// their constructor set them. No count check follows.
        /// </summary>
        private void RearrangeThirdPartyChildCare(bool forceReload)
        {
            if (ThirdPartyChildCareObjects == null)
            {
                ThirdPartyChildCareObjects = new ObservableCollection<ThirdPartyChildCareEditViewModel>();
            }

            if (forceReload && ThirdPartyChildCareObjects.Count > 0)
            {
                ThirdPartyChildCareObjects.Clear();
            }

            // ids is a deferred LINQ query, so the detail list is enumerated again for each view
            // model that the removal predicate tests.
            var ids = Domicile.IncomeDetails.ThirdPartyChildCares.Select(tc => tc.Id);

            // The predicate selects view models whose Id no longer appears among the current
            // child-care details.
            ThirdPartyChildCareObjects.RemoveAll(tp => !ids.Contains(tp.Id));

            foreach (var incomeDetailThirdPartyChildCare in Domicile.IncomeDetails.ThirdPartyChildCares)
            {
                var item = ThirdPartyChildCareObjects.SingleOrDefault(p => p.Id == incomeDetailThirdPartyChildCare.Id);
                if (item == null)
                {
                    item = new ThirdPartyChildCareEditViewModel(incomeDetailThirdPartyChildCare, this);
                    ThirdPartyChildCareObjects.Add(item);
                }
                else
                {
                    // After a forced reload the collection is empty, so entries normally take the
                    // creation branch and this refresh runs only for kept entries.
                    item.RefreshChildren();
                }
            }
        }

        /// <summary>
        /// Lists the family's children not yet chosen by any child-care entry other than vmId, so
        /// that entry's own current choice stays available to it. Example: children 10, 11 and 12,
        /// with another entry holding 11, give 10 and 12. With no family or a null Children list
        /// the result is empty. The list is a new copy, so callers may change it without touching
        /// the family.
        /// </summary>
        internal List<Child> GetAvailableFamilyChildrenForThirdPartyChildCare(int vmId)
        {
            var childForThirdPartyChildCare = new List<Child>(VariantViewModel.Family?.Children ?? new Collection<Child>());
            foreach (var p in ThirdPartyChildCareObjects.Where(p => p.Id != vmId && p.SelectedChildVm != null))
            {
                // SelectedChildVm.Value is matched against Child.Id; SingleOrDefault throws if two
                // children share that Id.
                var child = childForThirdPartyChildCare.SingleOrDefault(c => c.Id == p.SelectedChildVm.Value);
                childForThirdPartyChildCare.Remove(child);
            }

            return childForThirdPartyChildCare;
        }

        /// <summary>
        /// For every entry other than vmId, removes the choice whose Value equals child.Value and,
        /// when oldValue is not null, adds oldValue back. child must not be null, since its Value
        /// is read. Example: entry 1 moves from child A to child B, so entries 2 and 3 lose B and
        /// get A back.
        /// </summary>
        internal void RemoveChildOnOtherDetails(int vmId, ValueDescriptionVm oldValue, ValueDescriptionVm child)
        {
            var otherThirdPartyChildCareObjects = ThirdPartyChildCareObjects.Where(p => p.Id != vmId);
            foreach (var vm in otherThirdPartyChildCareObjects)
            {
                // SingleOrDefault throws if an entry already lists two choices with the same
                // Value.
                var childVm = vm.AvailableChildVms.SingleOrDefault(cvm => cvm.Value == child.Value);
                if (childVm != null)
                {
                    vm.AvailableChildVms.Remove(childVm);
                }

                if (oldValue != null)
                {
                    vm.AvailableChildVms.Add(oldValue);
                }
            }
        }

        /// <summary>
        /// Offers childVm to every entry except VmId, skipping entries that already list a choice
        /// with the same Value, so repeated calls add it at most once per entry.
        /// </summary>
        internal void AddChildToOtherDetails(int VmId, ValueDescriptionVm childVm)
        {
            var otherThirdPartyChildCaresVm = ThirdPartyChildCareObjects.Where(p => p.Id != VmId);
            foreach (var vm in otherThirdPartyChildCaresVm)
            {
                if (!vm.AvailableChildVms.Select(v => v.Value).Contains(childVm.Value))
                {
                    vm.AvailableChildVms.Add(childVm);
                }
            }
        }

        /// <summary>
        /// Removes the entry's detail from the domain list and its view model from the collection,
        /// then hands its selected child, if any, back to the remaining entries.
        /// </summary>
        internal void RemoveThirdPartyChildCare(ThirdPartyChildCareEditViewModel vm)
        {
            Domicile.IncomeDetails.ThirdPartyChildCares.Remove(vm.DetailObject);
            ThirdPartyChildCareObjects.Remove(vm);
            if (vm.SelectedChildVm != null)
            {
                // Runs after the removal, so the removed entry is no longer among the view models
                // that receive the child.
                this.AddChildToOtherDetails(vm.Id, vm.SelectedChildVm);
            }
        }

        /// <summary>
        /// True only for the main tax domicile, and only while there are fewer child-care entries
        /// than family children. count is a nullable int, so with no family or no Children list the
        /// lifted comparison count &gt; 0 is false. Example: 2 children and 1 entry give true; 2
        /// children and 2 entries give false.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool IsAddThirdPartyChildCareEnabled
        {
            get
            {
                if (!Domicile.IsMainTaxDomicile)
                {
                    return false;
                }

                var count = VariantViewModel.Family?.Children?.Count;
                return count > 0 && Domicile.IncomeDetails.ThirdPartyChildCares.Count < count;
            }
        }

        /// <summary>
        /// Same reconciliation as RearrangeBusiness, applied to RealEstateObjects and the
        /// domicile's RealEstates list, including the copy-based removal and the final count check.
        /// </summary>
        private void RearrangeRealEstate(bool forceReload)
        {
            if (RealEstateObjects == null)
            {
                RealEstateObjects = new ObservableCollection<RealEstateEditViewModel>();
            }

            if (forceReload && RealEstateObjects.Count > 0)
            {
                RealEstateObjects.Clear();
            }

            var exist = new HashSet<RealEstateEditViewModel>();

            foreach (var incomeDetailRealEstate in Domicile.IncomeDetails.RealEstates)
            {
                // Throws if two real-estate view models already share this Id.
                var item = RealEstateObjects.SingleOrDefault(p => p.Id == incomeDetailRealEstate.Id);
                if (item == null)
                {
                    item = new RealEstateEditViewModel(incomeDetailRealEstate, this);
                    RealEstateObjects.Add(item);
                }

                exist.Add(item);
            }

            var array = new RealEstateEditViewModel[RealEstateObjects.Count];
            RealEstateObjects.CopyTo(array, 0);

            foreach (var item in array)
            {
                if (!exist.Contains(item))
                {
                    RealEstateObjects.Remove(item);
                }
            }

            if (exist.Count != RealEstateObjects.Count)
            {
                throw new DomicileEditViewModelException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextCollectionCountNotEqual,
                    exist.GetType(),
                    RealEstateObjects.GetType()));
            }
        }

        /// <summary>
        /// Same reconciliation as RearrangeBusiness, applied to AssetObjects and the domicile's
        /// Assets list; kept items hold their position and new ones go to the end.
        /// </summary>
        private void RearrangeAssets(bool forceReload)
        {
            if (AssetObjects == null)
            {
                AssetObjects = new ObservableCollection<AssetsEditViewModel>();
            }

            if (forceReload && AssetObjects.Count > 0)
            {
                AssetObjects.Clear();
            }

            var exist = new HashSet<AssetsEditViewModel>();

            foreach (var incomeDetailAssets in Domicile.IncomeDetails.Assets)
            {
                var item = AssetObjects.SingleOrDefault(p => p.Id == incomeDetailAssets.Id);
                if (item == null)
                {
                    item = new AssetsEditViewModel(incomeDetailAssets, this);
                    AssetObjects.Add(item);
                }

                exist.Add(item);
            }

            var array = new AssetsEditViewModel[AssetObjects.Count];
            AssetObjects.CopyTo(array, 0);

            foreach (var item in array)
            {
                if (!exist.Contains(item))
                {
                    AssetObjects.Remove(item);
                }
            }

            if (exist.Count != AssetObjects.Count)
            {
                throw new DomicileEditViewModelException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextCollectionCountNotEqual,
                    exist.GetType(),
                    AssetObjects.GetType()));
            }
        }

        /// <summary>
        /// Same reconciliation as RearrangeBusiness, applied to DebtObjects and the domicile's
        /// Debts list.
        /// </summary>
        private void RearrangeDebts(bool forceReload)
        {
            if (DebtObjects == null)
            {
                DebtObjects = new ObservableCollection<DebtEditViewModel>();
            }

            if (forceReload && DebtObjects.Count > 0)
            {
                DebtObjects.Clear();
            }

            var exist = new HashSet<DebtEditViewModel>();

            foreach (var incomeDetailDebt in Domicile.IncomeDetails.Debts)
            {
                var item = DebtObjects.SingleOrDefault(p => p.Id == incomeDetailDebt.Id);
                if (item == null)
                {
                    item = new DebtEditViewModel(incomeDetailDebt, this);
                    DebtObjects.Add(item);
                }

                exist.Add(item);
            }

            // Copied for the same reason as in RearrangeBusiness: the collection is modified
            // during the removal loop.
            var array = new DebtEditViewModel[DebtObjects.Count];
            DebtObjects.CopyTo(array, 0);

            foreach (var item in array)
            {
                if (!exist.Contains(item))
                {
                    DebtObjects.Remove(item);
                }
            }

            if (exist.Count != DebtObjects.Count)
            {
                throw new DomicileEditViewModelException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextCollectionCountNotEqual,
                    exist.GetType(),
                    DebtObjects.GetType()));
            }
        }

        /// <summary>
        /// Same reconciliation as RearrangeBusiness, applied to CorrectionObjects and the
        /// domicile's Corrections list.
        /// </summary>
        private void RearrangeCorrections(bool forceReload)
        {
            if (CorrectionObjects == null)
            {
                CorrectionObjects = new ObservableCollection<CorrectionEditViewModel>();
            }

            if (forceReload && CorrectionObjects.Count > 0)
            {
                CorrectionObjects.Clear();
            }

            var exist = new HashSet<CorrectionEditViewModel>();

            foreach (var incomeDetailCorrection in Domicile.IncomeDetails.Corrections)
            {
                var item = CorrectionObjects.SingleOrDefault(p => p.Id == incomeDetailCorrection.Id);
                if (item == null)
                {
                    item = new CorrectionEditViewModel(incomeDetailCorrection, this);
                    CorrectionObjects.Add(item);
                }

                exist.Add(item);
            }

            var array = new CorrectionEditViewModel[CorrectionObjects.Count];
            CorrectionObjects.CopyTo(array, 0);

            foreach (var item in array)
            {
                if (!exist.Contains(item))
                {
                    CorrectionObjects.Remove(item);
                }
            }

            if (exist.Count != CorrectionObjects.Count)
            {
                throw new DomicileEditViewModelException(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.ExceptionTextCollectionCountNotEqual,
                    exist.GetType(),
                    CorrectionObjects.GetType()));
            }
        }
        #endregion

        #region AddBusiness...

        /// <summary>
        /// Adds a new business detail and leaves only it expanded. The detail is added to the
        /// domicile's Business list as well as to BusinessObjects, so a later RearrangeBusiness
        /// finds a matching detail for the new view model and keeps it instead of removing it as
        /// stale.
        /// </summary>
        private void AddBusiness()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                // Existing items are collapsed before the new one is added, so the expand request
                // below leaves the new item as the only expanded one.
                BusinessObjects.ForEach(b => b.OnCollapseRequested());

                // New details come from the shared repository instance and only become part of
                // this domicile through the Add call below.
                var businessItem = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateBusiness();

                var personType = TaxPayerViewModel.TaxPayer.AssignedPersons;
                // IsLeading is true when the taxpayer is assigned to the leading person or to both
                // persons; any other AssignedPersons value gives false.
                businessItem.IsLeading = personType == AssignedPersonsType.Leading || personType == AssignedPersonsType.Both;

                Domicile.IncomeDetails.Business.Add(businessItem);

                var vm = new BusinessEditViewModel(businessItem, this);
                BusinessObjects.Add(vm);
                vm.OnExpandRequested();
                // To refresh AddBusinessCommand CanExecute
                EditTaxCalculatorViewModel.NotifyBusinessCountChanges();
            }
        }
        #endregion

        #region AddThirdPartyChildCare ...

        public ICommand AddThirdPartyChildCareCommand
        {
            get { return addThirdPartyChildCareCommand ?? (addThirdPartyChildCareCommand = new RelayCommand(param => AddThirdPartyChildCare())); }
        }

        /// <summary>
        /// Adds a child-care entry with the same collapse, create, add and expand steps as
        /// AddBusiness, without setting a person. It also raises IsAddThirdPartyChildCareEnabled,
        /// because the entry count that property compares with the number of children has just
        /// grown.
        /// </summary>
        private void AddThirdPartyChildCare()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                ThirdPartyChildCareObjects.ForEach(r => r.OnCollapseRequested());

                // The entry is created without a child; its view model works out its choices in
                // its own constructor.
                var childCareItem = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateIncomeDetailThirdPartyChildCare();

                Domicile.IncomeDetails.ThirdPartyChildCares.Add(childCareItem);

                var vm = new ThirdPartyChildCareEditViewModel(childCareItem, this);

                ThirdPartyChildCareObjects.Add(vm);
                vm.OnExpandRequested();
                // To refresh AddThirdPatyChildCareCommand CanExecute
                EditTaxCalculatorViewModel.NotifyThirdPartyChildCareCountChanges();

                RaisePropertyChanged(() => IsAddThirdPartyChildCareEnabled);
            }
        }
        #endregion

        #region AddRealEstate...

        public ICommand AddRealEstateCommand
        {
            get { return addRealEstateCommand ?? (addRealEstateCommand = new RelayCommand(param => AddRealEstate())); }
        }

        /// <summary>
        /// Collapses existing real-estate items, appends a repository-created real estate to the
        /// domain list and to RealEstateObjects, expands it, and reports the new count to the
        /// parent.
        /// </summary>
        private void AddRealEstate()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                RealEstateObjects.ForEach(r => r.OnCollapseRequested());

                var realEstate = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateRealEstate();

                Domicile.IncomeDetails.RealEstates.Add(realEstate);

                var vm = new RealEstateEditViewModel(realEstate, this);
                RealEstateObjects.Add(vm);
                vm.OnExpandRequested();
                // To refresh AddRealEstateCommand CanExecute
                EditTaxCalculatorViewModel.NotifyRealEstateCountChanges();
            }
        }
        #endregion

        #region AddAssets...

        public ICommand AddAssetsCommand
        {
            get { return addAssetsCommand ?? (addAssetsCommand = new RelayCommand(param => AddAssets())); }
        }

        /// <summary>
        /// Asset counterpart of AddRealEstate; the parent is told about the changed asset count
        /// once the new item is expanded.
        /// </summary>
        private void AddAssets()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                AssetObjects.ForEach(a => a.OnCollapseRequested());

                var asset = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateAsset();

                Domicile.IncomeDetails.Assets.Add(asset);

                var vm = new AssetsEditViewModel(asset, this);
                AssetObjects.Add(vm);
                vm.OnExpandRequested();

                EditTaxCalculatorViewModel.NotifyAssetsCountChanges();
            }
        }
        #endregion

        #region AddDebts...

        public ICommand AddDebtsCommand
        {
            get { return addDebtsCommand ?? (addDebtsCommand = new RelayCommand(param => AddDebts())); }
        }

        /// <summary>
        /// Debt counterpart of AddRealEstate, adding to the domicile's Debts list and DebtObjects.
        /// </summary>
        private void AddDebts()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                DebtObjects.ForEach(d => d.OnCollapseRequested());

                var debt = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateDebt();

                Domicile.IncomeDetails.Debts.Add(debt);

                var vm = new DebtEditViewModel(debt, this);
                DebtObjects.Add(vm);
                vm.OnExpandRequested();

                // To refresh AddDebtsCommand CanExecute
                EditTaxCalculatorViewModel.NotifyDebtsCountChanges();
            }
        }
        #endregion

        #region AddCorrection...

        public ICommand AddCorrectionCommand
        {
            get { return addCorrectionCommand ?? (addCorrectionCommand = new RelayCommand(param => AddCorrection())); }
        }

        /// <summary>
        /// Same steps as the other Add methods, but no count notification is sent to
        /// EditTaxCalculatorViewModel, so this path does not use that property.
        /// </summary>
        private void AddCorrection()
        {
            using (VariantViewModel.RecalcDelayed())
            {
                CorrectionObjects.ForEach(c => c.OnCollapseRequested());

                var correction = SelneRel.DataManager.Repository.Instance.IncomeVariants.CreateCorrection();

                Domicile.IncomeDetails.Corrections.Add(correction);

                var vm = new CorrectionEditViewModel(correction, this);
                CorrectionObjects.Add(vm);
                vm.OnExpandRequested();
            }
        }
        #endregion

        #region Purchase...

        /// <summary>
        /// Gross employment income of the leading person. The old gross is tested before the new
        /// value is written, and if it was 0 the manual net override is cleared. Example: with
        /// gross 0 the user enters 90000, so EmploymentNetLeadingOverridden becomes null and then
        /// 90000 is stored; changing 90000 to 95000 keeps an entered net override.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal EmploymentGrossLeading
        {
            get { return Domicile.IncomeDetails.Purchase.EmploymentGrossLeading; }
            set
            {
                if (Domicile.IncomeDetails.Purchase.EmploymentGrossLeading == 0)
                {
                    // The clearing runs in the override setter's own RecalcDelayed scope, before
                    // this setter opens its scope. Null is not greater than 0, so
                    // HasLobLeadingOverridden is left alone.
                    EmploymentNetLeadingOverridden = null;
                }

                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.EmploymentGrossLeading = value;
                    RaisePropertyChanged(() => EmploymentGrossLeading);
                    // IsEmploymentNetLeadingOverridden depends on the gross being non-zero, so it
                    // is announced with every gross change.
                    RaisePropertyChanged(() => IsEmploymentNetLeadingOverridden);
                }
            }
        }

        /// <summary>
        /// Second person's counterpart of EmploymentGrossLeading, with the same rule that a
        /// previous gross of 0 clears EmploymentNetSecondOverridden.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal EmploymentGrossSecond
        {
            get { return Domicile.IncomeDetails.Purchase.EmploymentGrossSecond; }
            set
            {
                if (Domicile.IncomeDetails.Purchase.EmploymentGrossSecond == 0)
                {
                    EmploymentNetSecondOverridden = null;
                }

                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.EmploymentGrossSecond = value;
                    RaisePropertyChanged(() => EmploymentGrossSecond);
                    RaisePropertyChanged(() => IsEmploymentNetSecondOverridden);
                }
            }
        }

        /// <summary>
        /// Family allowances are plain pass-through values: the setter writes the Purchase field
        /// and announces only this property.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal FamilyAllowancesLeading
        {
            get { return Domicile.IncomeDetails.Purchase.FamilyAllowancesLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.FamilyAllowancesLeading = value;
                    RaisePropertyChanged(() => FamilyAllowancesLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal FamilyAllowancesSecond
        {
            get { return Domicile.IncomeDetails.Purchase.FamilyAllowancesSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.FamilyAllowancesSecond = value;
                    RaisePropertyChanged(() => FamilyAllowancesSecond);
                }
            }
        }

        /// <summary>
        /// Social deductions from the last calculation result, in the Result group; without
        /// DetailResults it reads 0.
        /// </summary>
        [PropertyChangedGroup("Result")]
        public decimal SocialDeductionsLeading => DetailResults?.PurchaseResult.SocialDeductionsLeading ?? 0;

        /// <summary>
        /// Manual social deductions for the leading person, stored as a nullable value in
        /// Purchase.SocialDeductionsLeading next to the computed figure above.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal? SocialDeductionsLeadingOverridden
        {
            get { return Domicile.IncomeDetails.Purchase.SocialDeductionsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.SocialDeductionsLeading = value;
                    RaisePropertyChanged(() => SocialDeductionsLeadingOverridden);
                }
            }
        }

        /// <summary>
        /// Constant true; unlike the employment and Lob flags, it does not depend on any entered
        /// amount.
        /// </summary>
        public bool IsSocialDeductionsLeadingOverridden => true;

        [PropertyChangedGroup("Result")]
        public decimal SocialDeductionsSecond => DetailResults?.PurchaseResult.SocialDeductionsSecond ?? 0;

        /// <summary>
        /// Second person's nullable social deductions, stored in Purchase.SocialDeductionsSecond
        /// without further rules.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal? SocialDeductionsSecondOverridden
        {
            get { return Domicile.IncomeDetails.Purchase.SocialDeductionsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.SocialDeductionsSecond = value;
                    RaisePropertyChanged(() => SocialDeductionsSecondOverridden);
                }
            }
        }

        public bool IsSocialDeductionsSecondOverridden => true;

        /// <summary>
        /// After storing the amount, a positive value clears HasLobLeadingOverridden to null, while
        /// zero or a negative value keeps it. The test reads the property just written, so it sees
        /// the new amount. Example: 1200 clears the override; 0 keeps it and makes
        /// IsHasLobLeadingOverridden false.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobContributionsLeading
        {
            get { return Domicile.IncomeDetails.Purchase.LobContributionsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.LobContributionsLeading = value;

                    if (HasLobContributionsLeading)
                    {
                        HasLobLeadingOverridden = null;
                    }

                    // Three notifications: the amount plus the two flags derived from it.
                    RaisePropertyChanged(() => LobContributionsLeading);
                    RaisePropertyChanged(() => HasLobContributionsLeading);
                    RaisePropertyChanged(() => IsHasLobLeadingOverridden);
                }
            }
        }

        /// <summary>
        /// True only for a strictly positive amount. IsHasLobLeadingOverridden tests for non-zero
        /// instead, so a negative amount gives false here and true there.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool HasLobContributionsLeading => LobContributionsLeading > 0;

        /// <summary>
        /// Second person's counterpart of LobContributionsLeading, with the same clearing of
        /// HasLobSecondOverridden for positive amounts.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobContributionsSecond
        {
            get { return Domicile.IncomeDetails.Purchase.LobContributionsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.LobContributionsSecond = value;

                    if (HasLobContributionsSecond)
                    {
                        HasLobSecondOverridden = null;
                    }

                    RaisePropertyChanged(() => LobContributionsSecond);
                    RaisePropertyChanged(() => HasLobContributionsSecond);
                    RaisePropertyChanged(() => IsHasLobSecondOverridden);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public bool HasLobContributionsSecond => LobContributionsSecond > 0;

        /// <summary>
        /// Net employment income from the last calculation result; 0 without DetailResults.
        /// </summary>
        [PropertyChangedGroup("Result")]
        public decimal EmploymentNetLeading => DetailResults?.PurchaseResult.NetIncomeLeading ?? 0;

        /// <summary>
        /// Manual net income of the leading person. A positive value also sets
        /// HasLobLeadingOverridden to true. Null, zero or a negative value leaves that flag as it
        /// is, because the lifted comparison with null is false. Example: entering 70000 stores it
        /// and sets the flag; clearing to null stores null only.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal? EmploymentNetLeadingOverridden
        {
            get { return Domicile.IncomeDetails.Purchase.EmploymentNetLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.EmploymentNetLeading = value;
                    RaisePropertyChanged(() => EmploymentNetLeadingOverridden);

                    if (value > 0)
                    {
                        HasLobLeadingOverridden = true;
                    }
                }
            }
        }

        /// <summary>
        /// Net income can be overridden only while a gross income is entered; any non-zero gross
        /// counts, including a negative one.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool IsEmploymentNetLeadingOverridden => Domicile.IncomeDetails.Purchase.EmploymentGrossLeading != 0;

        [PropertyChangedGroup("Result")]
        public decimal EmploymentNetSecond => DetailResults?.PurchaseResult.NetIncomeSecond ?? 0;

        /// <summary>
        /// Second person's net override, mirroring EmploymentNetLeadingOverridden, including
        /// setting HasLobSecondOverridden for positive values.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal? EmploymentNetSecondOverridden
        {
            get
            {
                return Domicile.IncomeDetails.Purchase.EmploymentNetSecond;
            }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.EmploymentNetSecond = value;
                    RaisePropertyChanged(() => EmploymentNetSecondOverridden);

                    if (value > 0)
                    {
                        HasLobSecondOverridden = true;
                    }
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public bool IsEmploymentNetSecondOverridden => Domicile.IncomeDetails.Purchase.EmploymentGrossSecond != 0;

        /// <summary>
        /// Calculated Lob flag of the leading person; null, not false, when no DetailResults exist.
        /// </summary>
        [PropertyChangedGroup("Result")]
        public bool? HasLobLeading => DetailResults?.PurchaseResult.HasLobLeading;

        /// <summary>
        /// Manual Lob flag stored in Purchase.HasLobLeading. A positive net override sets it to
        /// true, and a positive contribution amount clears it to null.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool? HasLobLeadingOverridden
        {
            get { return Domicile.IncomeDetails.Purchase.HasLobLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.HasLobLeading = value;
                    RaisePropertyChanged(() => HasLobLeadingOverridden);
                }
            }
        }

        /// <summary>
        /// True whenever the leading person's Lob contribution is non-zero; announced by the
        /// LobContributionsLeading setter.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool IsHasLobLeadingOverridden => Domicile.IncomeDetails.Purchase.LobContributionsLeading != 0;

        /// <summary>
        /// Calculated Lob flag of the second person; null without DetailResults.
        /// </summary>
        [PropertyChangedGroup("Result")]
        public bool? HasLobSecond => DetailResults?.PurchaseResult.HasLobSecond;

        [PropertyChangedGroup("DomicileDetails")]
        public bool? HasLobSecondOverridden
        {
            get { return Domicile.IncomeDetails.Purchase.HasLobSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.HasLobSecond = value;
                    RaisePropertyChanged(() => HasLobSecondOverridden);
                }
            }
        }

        /// <summary>
        /// True whenever the second person's Lob contribution is non-zero.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool IsHasLobSecondOverridden => Domicile.IncomeDetails.Purchase.LobContributionsSecond != 0;

        /// <summary>
        /// Occupational expense amounts from here to OccupationalExpensesSecond follow one pattern:
        /// write the Purchase field inside a RecalcDelayed scope and announce only the property
        /// itself, with no dependent flags.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesTravelCostsLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesTravelCostsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesTravelCostsLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesTravelCostsLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesTravelCostsSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesTravelCostsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesTravelCostsSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesTravelCostsSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesLunchOutCostsLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesLunchOutCostsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesLunchOutCostsLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesLunchOutCostsLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesLunchOutCostsSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesLunchOutCostsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesLunchOutCostsSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesLunchOutCostsSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesWeeklyStayCostsLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesWeeklyStayCostsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesWeeklyStayCostsLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesWeeklyStayCostsLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesWeeklyStayCostsSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesWeeklyStayCostsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesWeeklyStayCostsSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesWeeklyStayCostsSecond);
                }
            }
        }

        /// <summary>
        /// Boolean Purchase flags use the same write-then-notify pattern as the amounts, with no
        /// effect on other properties.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool OccupationalExpensesSecondIncomeLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesSecondIncomeLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesSecondIncomeLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesSecondIncomeLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public bool OccupationalExpensesSecondIncomeSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesSecondIncomeSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesSecondIncomeSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesSecondIncomeSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public bool OccupationalExpensesLumpsumLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesLumpsumLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesLumpsumLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesLumpsumLeading);
                }
            }
        }

        /// <summary>
        /// This property carries the DomicileDetails group attribute, so group notifications such as
        /// the one raised in SetDomicile include it.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool OccupationalExpensesLumpsumSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesLumpsumSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesLumpsumSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesLumpsumSecond);
                }
            }
        }

        /// <summary>
        /// Direct occupational expense amount per person, stored apart from the travel, lunch and
        /// weekly stay amounts above.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesSecond);
                }
            }
        }

        /// <summary>
        /// Oasi contributions per person, stored on Purchase like the fields above.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OasiContributionsNonGainfulLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OasiContributionsNonGainfulLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OasiContributionsNonGainfulLeading = value;
                    RaisePropertyChanged(() => OasiContributionsNonGainfulLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OasiContributionsNonGainfulSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OasiContributionsNonGainfulSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OasiContributionsNonGainfulSecond = value;
                    RaisePropertyChanged(() => OasiContributionsNonGainfulSecond);
                }
            }
        }

        /// <summary>
        /// Canton and federal corrections of occupational expenses are separate Purchase fields per
        /// person, and none of them is sign-adjusted.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesCorrectionCantonLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesCorrectionCantonLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesCorrectionCantonSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesCorrectionCantonSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesCorrectionFederalLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalLeading = value;
                    RaisePropertyChanged(() => OccupationalExpensesCorrectionFederalLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OccupationalExpensesCorrectionFederalSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionFederalSecond = value;
                    RaisePropertyChanged(() => OccupationalExpensesCorrectionFederalSecond);
                }
            }
        }

        /// <summary>
        /// Unlike the fields around them, the social deduction corrections and
        /// OtherSocialDeductionsAssets are read from and written to the Various details, not
        /// Purchase.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal SocialDeductionsCorrectionsFederal
        {
            get { return Domicile.IncomeDetails.Various.SocialDeductionsCorrectionsFederal; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.SocialDeductionsCorrectionsFederal = value;
                    RaisePropertyChanged(() => SocialDeductionsCorrectionsFederal);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal SocialDeductionsCorrectionsCantonal
        {
            get { return Domicile.IncomeDetails.Various.SocialDeductionsCorrectionsCantonal; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.SocialDeductionsCorrectionsCantonal = value;
                    RaisePropertyChanged(() => SocialDeductionsCorrectionsCantonal);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherSocialDeductionsAssets
        {
            get { return Domicile.IncomeDetails.Various.OtherSocialDeductionsAssets; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.OtherSocialDeductionsAssets = value;
                    RaisePropertyChanged(() => OtherSocialDeductionsAssets);
                }
            }
        }

        /// <summary>
        /// Other income per person goes back to the Purchase details.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherIncomeLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OtherIncomeLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OtherIncomeLeading = value;
                    RaisePropertyChanged(() => OtherIncomeLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherIncomeSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OtherIncomeSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Purchase.OtherIncomeSecond = value;
                    RaisePropertyChanged(() => OtherIncomeSecond);
                }
            }
        }
        #endregion

        #region Pension...

        /// <summary>
        /// Pension amounts live in Domicile.IncomeDetails.Pensions, one property per person, and
        /// carry no rules between fields.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal LifeAnnuitiesLeading
        {
            get { return Domicile.IncomeDetails.Pensions.LifeAnnuitiesLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LifeAnnuitiesLeading = value;
                    RaisePropertyChanged(() => LifeAnnuitiesLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal LifeAnnuitiesSecond
        {
            get { return Domicile.IncomeDetails.Pensions.LifeAnnuitiesSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LifeAnnuitiesSecond = value;
                    RaisePropertyChanged(() => LifeAnnuitiesSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobPensionLeading
        {
            get { return Domicile.IncomeDetails.Pensions.LobPensionLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LobPensionLeading = value;
                    RaisePropertyChanged(() => LobPensionLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobPensionSecond
        {
            get { return Domicile.IncomeDetails.Pensions.LobPensionSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LobPensionSecond = value;
                    RaisePropertyChanged(() => LobPensionSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobPension80Leading
        {
            get { return Domicile.IncomeDetails.Pensions.LobPension80Leading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LobPension80Leading = value;
                    RaisePropertyChanged(() => LobPension80Leading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal LobPension80Second
        {
            get { return Domicile.IncomeDetails.Pensions.LobPension80Second; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.LobPension80Second = value;
                    RaisePropertyChanged(() => LobPension80Second);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OasiPensionLeading
        {
            get { return Domicile.IncomeDetails.Pensions.OasiPensionLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.OasiPensionLeading = value;
                    RaisePropertyChanged(() => OasiPensionLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OasiPensionSecond
        {
            get { return Domicile.IncomeDetails.Pensions.OasiPensionSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.OasiPensionSecond = value;
                    RaisePropertyChanged(() => OasiPensionSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherPensionLeading
        {
            get { return Domicile.IncomeDetails.Pensions.OtherPensionLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.OtherPensionLeading = value;
                    RaisePropertyChanged(() => OtherPensionLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherPensionSecond
        {
            get { return Domicile.IncomeDetails.Pensions.OtherPensionSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Pensions.OtherPensionSecond = value;
                    RaisePropertyChanged(() => OtherPensionSecond);
                }
            }
        }
        #endregion

        #region Various...

        /// <summary>
        /// Properties in this region read and write Domicile.IncomeDetails.Various. Amounts are
        /// stored as entered, except the two infant-care and two other-payment values at the end,
        /// which are never stored as positive numbers.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal Payment3ALeading
        {
            get { return Domicile.IncomeDetails.Various.Payment3ALeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.Payment3ALeading = value;
                    RaisePropertyChanged(() => Payment3ALeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal Payment3ASecond
        {
            get { return Domicile.IncomeDetails.Various.Payment3ASecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.Payment3ASecond = value;
                    RaisePropertyChanged(() => Payment3ASecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal Payment3BLeading
        {
            get { return Domicile.IncomeDetails.Various.Payment3BLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.Payment3BLeading = value;
                    RaisePropertyChanged(() => Payment3BLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal Payment3BSecond
        {
            get { return Domicile.IncomeDetails.Various.Payment3BSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.Payment3BSecond = value;
                    RaisePropertyChanged(() => Payment3BSecond);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal PaymentLobLeading
        {
            get { return Domicile.IncomeDetails.Various.PaymentLobLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.PaymentLobLeading = value;
                    RaisePropertyChanged(() => PaymentLobLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal PaymentLobSecond
        {
            get { return Domicile.IncomeDetails.Various.PaymentLobSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.PaymentLobSecond = value;
                    RaisePropertyChanged(() => PaymentLobSecond);
                }
            }
        }

        /// <summary>
        /// Alimonies and assistance exist as received amounts here and as paid amounts further
        /// down, all stored unchanged.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal AlimoniesReceived
        {
            get { return Domicile.IncomeDetails.Various.AlimoniesReceived; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.AlimoniesReceived = value;
                    RaisePropertyChanged(() => AlimoniesReceived);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal AssistanceReceived
        {
            get { return Domicile.IncomeDetails.Various.AssistanceReceived; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.AssistanceReceived = value;
                    RaisePropertyChanged(() => AssistanceReceived);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal HealthInsurancePrimesReduction
        {
            get { return Domicile.IncomeDetails.Various.HealthInsurancePrimesReduction; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.HealthInsurancePrimesReduction = value;
                    RaisePropertyChanged(() => HealthInsurancePrimesReduction);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal HealthInsurancePrimes
        {
            get { return Domicile.IncomeDetails.Various.HealthInsurancePrimes; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.HealthInsurancePrimes = value;
                    RaisePropertyChanged(() => HealthInsurancePrimes);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherInsurancePrimes
        {
            get { return Domicile.IncomeDetails.Various.OtherInsurancePrimes; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.OtherInsurancePrimes = value;
                    RaisePropertyChanged(() => OtherInsurancePrimes);
                }
            }
        }

        /// <summary>
        /// Boolean lump-sum switch for insurance deductions, stored next to the insurance prime
        /// amounts above.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public bool InsuranceDeductionsLumpsum
        {
            get { return Domicile.IncomeDetails.Various.InsuranceDeductionsLumpsum; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.InsuranceDeductionsLumpsum = value;
                    RaisePropertyChanged(() => InsuranceDeductionsLumpsum);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal DonationsCharity
        {
            get { return Domicile.IncomeDetails.Various.DonationsCharity; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.DonationsCharity = value;
                    RaisePropertyChanged(() => DonationsCharity);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal DonationsPoliticalParties
        {
            get { return Domicile.IncomeDetails.Various.DonationsPoliticalParties; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.DonationsPoliticalParties = value;
                    RaisePropertyChanged(() => DonationsPoliticalParties);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal HealthExpenses
        {
            get { return Domicile.IncomeDetails.Various.HealthExpenses; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.HealthExpenses = value;
                    RaisePropertyChanged(() => HealthExpenses);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal HandicapExpenses
        {
            get { return Domicile.IncomeDetails.Various.HandicapExpenses; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.HandicapExpenses = value;
                    RaisePropertyChanged(() => HandicapExpenses);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal AlimoniesPayed
        {
            get { return Domicile.IncomeDetails.Various.AlimoniesPayed; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.AlimoniesPayed = value;
                    RaisePropertyChanged(() => AlimoniesPayed);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal AssistancePayed
        {
            get { return Domicile.IncomeDetails.Various.AssistancePayed; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.AssistancePayed = value;
                    RaisePropertyChanged(() => AssistancePayed);
                }
            }
        }

        /// <summary>
        /// Training costs are kept per person, unlike the household-wide health, handicap and
        /// donation amounts above.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal TrainingCostsLeading
        {
            get { return Domicile.IncomeDetails.Various.TrainingCostsLeading; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.TrainingCostsLeading = value;
                    RaisePropertyChanged(() => TrainingCostsLeading);
                }
            }
        }

        [PropertyChangedGroup("DomicileDetails")]
        public decimal TrainingCostsSecond
        {
            get { return Domicile.IncomeDetails.Various.TrainingCostsSecond; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.Various.TrainingCostsSecond = value;
                    RaisePropertyChanged(() => TrainingCostsSecond);
                }
            }
        }

        /// <summary>
        /// Positive input is negated before it is stored, so the stored value is never positive.
        /// Example: 500 is stored as -500, -300 stays -300, and 0 stays 0. The getter returns the
        /// stored value, so a bound field shows -500 after 500 was entered.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal CareOfInfantsCanton
        {
            get { return Domicile.IncomeDetails.Various.CareOfInfantsCanton; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    if (value > 0)
                    {
                        value *= -1;
                    }

                    Domicile.IncomeDetails.Various.CareOfInfantsCanton = value;
                    RaisePropertyChanged(() => CareOfInfantsCanton);
                }
            }
        }

        /// <summary>
        /// Federal counterpart of CareOfInfantsCanton with the same negation of positive input.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal CareOfInfantsFederal
        {
            get { return Domicile.IncomeDetails.Various.CareOfInfantsFederal; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    if (value > 0)
                    {
                        value *= -1;
                    }

                    Domicile.IncomeDetails.Various.CareOfInfantsFederal = value;
                    RaisePropertyChanged(() => CareOfInfantsFederal);
                }
            }
        }

        /// <summary>
        /// Positive input is negated here as well, so 250 is stored as -250.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherPaymentsCanton
        {
            get { return Domicile.IncomeDetails.Various.OtherPaymentsCanton; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    if (value > 0)
                    {
                        value *= -1;
                    }

                    Domicile.IncomeDetails.Various.OtherPaymentsCanton = value;
                    RaisePropertyChanged(() => OtherPaymentsCanton);
                }
            }
        }

        /// <summary>
        /// Federal counterpart of OtherPaymentsCanton; negative and zero input is stored unchanged.
        /// </summary>
        [PropertyChangedGroup("DomicileDetails")]
        public decimal OtherPaymentsFederal
        {
            get { return Domicile.IncomeDetails.Various.OtherPaymentsFederal; }
            set
            {
                using (VariantViewModel.RecalcDelayed())
                {
                    if (value > 0)
                    {
                        value *= -1;
                    }

                    Domicile.IncomeDetails.Various.OtherPaymentsFederal = value;
                    RaisePropertyChanged(() => OtherPaymentsFederal);
                }
            }
        }
        #endregion
    }
}
