/*
 * Presents one tax domicile of a taxpayer for the repartition screens. It exposes the calculated
 * domicile result as many read-only nullable values, writes the user's manual allocations and the
 * overridden repartition factor back into the domicile's income details, and keeps child view
 * models for the domicile's real estate and businesses. The constructor builds those children from
 * Domicile.IncomeDetails. After ExecuteEditDomicileCommand opens edit mode on the parent,
 * additions, removals and resets in the edit session's real-estate and business collections are
 * mirrored into the children. Each OnResultChanged looks up this domicile's result by id,
 * reconciles the debt-interest surplus repartition view models and refreshes the
 * sole-proprietorship business list, and Dispose detaches the edit-collection handlers. Of the
 * getters that read DomicileResult, only those in the TaxFactors and Taxes regions check it for
 * null; the rest assume OnResultChanged has already run.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Enums;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using System.Linq.Expressions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using IncomeDetailRepartitionAssets = LorroTia.SelneRel.BusinessObjects.IncomeDetailRepartitionAssets;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    /// <summary>
    /// Builds on RepartitionBaseViewModel and uses its TaxPayerVm, CalculationLogic,
    /// TaxPayerResult, Realestates, Businesses and DebtInterestsSurplusRepartitions members. The
    /// base constructor runs before this constructor assigns Parent and Domicile, so nothing the
    /// base does during construction can rely on those two properties being set.
    /// </summary>
    public class RepartitionDomicileViewModel : RepartitionBaseViewModel
    {
        /// <summary>
        /// Raised by SetIsPerspectiveCanton before the backing field is written, so a handler that
        /// reads IsPerspectiveCanton still sees the previous value. It is raised on every accepted
        /// call, including setting true when the flag is already true.
        /// </summary>
        public event EventHandler<EventArgs> PerspectiveCantonChanged;
        /// <summary>
        /// Raised from the RepartitionFactorOverridden setter after the new factor has been stored
        /// and the property notification sent, while the variant view model's RecalcDelayed scope
        /// is still open.
        /// </summary>
        public event EventHandler<EventArgs> RepartitionFactorOverridenChanged;

        /// <summary>
        /// Backing field for IsPerspectiveCanton. Only SetIsPerspectiveCanton writes it, so every
        /// change goes through that method's guard and event.
        /// </summary>
        private bool isPerspectiveCanton;
        /// <summary>
        /// Turns the assets repartition's DomicileType value into display text. It is created once
        /// in the constructor and reused on every read of the DomicileType getter.
        /// </summary>
        private readonly RepartitionDomicileTypeLocalizer repartitionDomicileTypeLocalizer;

        /// <summary>
        /// Real-estate collection of the current edit session that this instance listens to. It
        /// stays null until EditDomicileCommand has run, is replaced on each run, and is
        /// unsubscribed at the start of the next run and in Dispose.
        /// </summary>
        private ObservableCollection<RealEstateEditViewModel> realEstateEditViewModels;

        /// <summary>
        /// Business collection of the current edit session that this instance listens to. It
        /// follows the same lifecycle as realEstateEditViewModels: null until the first edit,
        /// re-read on each edit, and unsubscribed on the next edit or in Dispose.
        /// </summary>
        private ObservableCollection<BusinessEditViewModel> businessEditViewModels;

        /// <summary>
        /// Created on the first read of EditDomicileCommand and reused afterwards, so every reader
        /// gets the same command instance.
        /// </summary>
        private ICommand editDomicileCommand;

        #region Constructors

        /// <summary>
        /// Parent and Domicile are assigned before the loops because every child view model built
        /// here receives both. When Domicile.IncomeDetails is null, no real-estate or business
        /// children are created. The sole-proprietorship list is still allocated in that case, so
        /// it starts out empty rather than null.
        /// </summary>
        public RepartitionDomicileViewModel(TaxPayerViewModel taxPayerVm, IncomeAssetCalculationLogic calculationLogic,
                                            IncomeDomicile domicile, TaxCalculatorViewModel parent)
            : base(taxPayerVm, calculationLogic)
        {
            Parent = parent;
            Domicile = domicile;
            repartitionDomicileTypeLocalizer = new RepartitionDomicileTypeLocalizer();
            // Both child loops depend on IncomeDetails. Its RealEstates and Business collections
            // are enumerated without their own null checks, so when IncomeDetails is present they
            // must be non-null.
            if (Domicile.IncomeDetails != null)
            {
                // Creates one RealestateForDomicileViewModel per real-estate detail, in the order
                // IncomeDetails lists them. OnRealEstateEditViewModelsCollectionChanged later
                // creates the same type, with the same arguments, for items added during editing.
                foreach (IncomeDetailRealEstate realestate in Domicile.IncomeDetails.RealEstates)
                {
                    Realestates.Add(new RealestateForDomicileViewModel(Parent, calculationLogic, taxPayerVm.TaxPayer, Domicile, realestate));
                }

                // Creates one BusinessForDomicileViewModel per business detail. Only this concrete
                // type is picked up later by SyncronizeFilteredBusinessList and by the business
                // Remove handler, both of which filter Businesses with OfType.
                foreach (IncomeDetailBusiness business in Domicile.IncomeDetails.Business)
                {
                    Businesses.Add(new BusinessForDomicileViewModel(Parent, calculationLogic, taxPayerVm.TaxPayer, Domicile,
                                                                    business));
                }
            }
            // Allocated after the Businesses loop so that SyncronizeFilteredBusinessList, which
            // starts from this collection's current contents, fills it from the children just
            // built. For example, with businesses A (sole proprietorship) and B (another type),
            // the list ends up holding only A.
            BusinessFilteredBySoleProprietorshipViewModels = new ObservableCollection<BusinessForDomicileViewModel>();
            SyncronizeFilteredBusinessList();
        }

        #endregion
        /// <summary>
        /// Subset of the BusinessForDomicileViewModel children whose business type is
        /// SoleProprietorship. It is rebuilt by SyncronizeFilteredBusinessList in the constructor
        /// and on every OnResultChanged, but not by the edit-collection handlers. The setter is
        /// public, so any collection assigned here is the one that later synchronisations edit.
        /// </summary>
        public ObservableCollection<BusinessForDomicileViewModel> BusinessFilteredBySoleProprietorshipViewModels { get; set; }

        /// <summary>
        /// Calculator view model handed to every child. ExecuteEditDomicileCommand and both
        /// collection handlers use it to reach EditTaxCalculatorViewModel.
        /// </summary>
        public TaxCalculatorViewModel Parent { get; private set; }

        /// <summary>
        /// Bound to ExecuteEditDomicileCommand. The RelayCommand is built with only an execute
        /// delegate, and the command parameter is not used by the handler.
        /// </summary>
        public ICommand EditDomicileCommand
        {
            get { return editDomicileCommand ?? (editDomicileCommand = new RelayCommand(ExecuteEditDomicileCommand)); }
        }

        /// <summary>
        /// Input object given to the constructor. The manual-allocation properties read and write
        /// its IncomeDetails directly, and its Id links this instance to its result and to
        /// edit-mode changes.
        /// </summary>
        public IncomeDomicile Domicile { get; private set; }
        /// <summary>
        /// Set only in OnResultChanged and null until that first runs. Most result getters below
        /// dereference it without a null check.
        /// </summary>
        public IncomeDomicileResult DomicileResult { get; private set; }
        /// <summary>
        /// Same object as DomicileResult.DetailResult, cached by OnResultChanged. It is read there
        /// to reconcile the debt-interest surplus repartitions.
        /// </summary>
        public IncomeDetailResult DomicileDetailResult { get; private set; }

        /// <summary>
        /// Read straight from the domicile input, so it is available before any result has been
        /// computed.
        /// </summary>
        public bool IsMainTaxDomicile
        {
            get { return Domicile.IsMainTaxDomicile; }
        }

        /// <summary>
        /// Through this setter the flag can only be switched on. Assigning false reaches
        /// SetIsPerspectiveCanton without the override and is ignored. Trace: false→true raises
        /// PerspectiveCantonChanged, stores true and notifies, all inside this instance's
        /// RecalcDelayed scope; true→false returns early and the flag stays true.
        /// </summary>
        public bool IsPerspectiveCanton
        {
            get { return isPerspectiveCanton; }
            set
            {
                using (RecalcDelayed())
                {
                    SetIsPerspectiveCanton(value);
                }
            }
        }

        /// <summary>
        /// Internal entry point that can also clear the flag: with overrideValue true, false is
        /// accepted as well. The steps run in a fixed order: event, then field, then notification.
        /// SetIsPerspectiveCanton(false, true) raises the event, stores false and notifies.
        /// SetIsPerspectiveCanton(false) does nothing at all.
        /// </summary>
        internal void SetIsPerspectiveCanton(bool newValue, bool overrideValue = false)
        {
            // Rejects only one combination, newValue false without override. Any true value
            // passes, even when the flag is already true, and then raises both the event and the
            // property notification again.
            if (!newValue && !overrideValue)
            {
                return;
            }

            // Null check so that raising the event with no subscribers does not throw. Handlers
            // run synchronously here, before the field changes.
            if (PerspectiveCantonChanged != null)
            {
                PerspectiveCantonChanged(this, new EventArgs());
            }

            isPerspectiveCanton = newValue;
            RaisePropertyChanged(() => IsPerspectiveCanton);
        }

        /// <summary>
        /// Brings the sole-proprietorship list in line with Businesses in place, keeping existing
        /// entries rather than rebuilding the list. Trace: list [A], Businesses [A sole, B sole, C
        /// other]. removeList starts as [A]. A is matched and still sole, so it leaves removeList.
        /// B is unmatched and sole, so it is appended. C is unmatched and not sole, so it is
        /// skipped. Nothing is left to remove, and the result is [A, B].
        /// </summary>
        private void SyncronizeFilteredBusinessList()
        {
            // Copy of the current filtered entries. Whatever is still in it after the loop is
            // removed: entries whose business has left Businesses, and entries that are no longer
            // a sole proprietorship.
            var removeList = BusinessFilteredBySoleProprietorshipViewModels.ToList();

            // Only BusinessForDomicileViewModel children are considered. Entries of any other type
            // in Businesses are never added to the filtered list.
            foreach (var viewModel in Businesses.OfType<BusinessForDomicileViewModel>())
            {
                // Matches by Business.Id rather than by reference, so an already listed entry is
                // kept even if Businesses now holds a different instance with that id.
                // SingleOrDefault throws InvalidOperationException if removeList holds two entries
                // with the same id.
                var business = removeList.SingleOrDefault(b => b.Business.Id == viewModel.Business.Id);
                if (business == null)
                {
                    // Not yet listed: the child is appended only when its own business is a sole
                    // proprietorship. Other unmatched businesses are left out.
                    if (viewModel.Business.BusinessType == BusinessType.SoleProprietorship)
                    {
                        BusinessFilteredBySoleProprietorshipViewModels.Add(viewModel);
                    }
                }
                else if (business.Business.BusinessType == BusinessType.SoleProprietorship)
                {
                    // Already listed and still a sole proprietorship, judged by the listed entry's
                    // own Business, so the entry is spared from removal. A listed entry whose type
                    // is no longer SoleProprietorship stays on removeList and is removed below.
                    removeList.Remove(business);
                }
            }

            // Removal waits until the scan is finished. Entries are therefore only dropped once
            // every child in Businesses has had a chance to claim them.
            foreach (var remove in removeList)
            {
                BusinessFilteredBySoleProprietorshipViewModels.Remove(remove);
            }
        }

        /// <summary>
        /// Opens edit mode for this domicile and attaches this instance to the edit session's
        /// real-estate and business collections. From then on, items added, removed or reset there
        /// are mirrored into Realestates and Businesses by the two handlers below.
        /// </summary>
        private void ExecuteEditDomicileCommand(object obj)
        {
            // Handlers are detached first because every run subscribes again. If EditDomicile
            // hands back the same collection instance as last time, skipping this would attach a
            // second handler and mirror each change twice.
            if (realEstateEditViewModels != null)
            {
                realEstateEditViewModels.CollectionChanged -= OnRealEstateEditViewModelsCollectionChanged;
            }
            if (businessEditViewModels != null)
            {
                businessEditViewModels.CollectionChanged -= OnBusinessEditViewModelsCollectionChanged;
            }
            // Clearing the fields makes the checks below pass on every run, so the collections are
            // always re-read from the current edit domicile rather than kept from an earlier
            // session.
            realEstateEditViewModels = null;
            businessEditViewModels = null;

            // Finds this domicile's own entry in TaxPayerVm.Domiciles by id and starts edit mode
            // with EditMode.Purchase. Single throws InvalidOperationException if no entry, or more
            // than one entry, has that id.
            Parent.StartDomicileEditMode(TaxPayerVm.Domiciles.Single(dom => dom.Domicile.Id == Domicile.Id),
                                         EditMode.Purchase);


            // The collections are read only after StartDomicileEditMode returns, so this instance
            // observes whatever EditDomicile exposes once edit mode has begun.
            if (realEstateEditViewModels == null)
            {
                realEstateEditViewModels = Parent.EditTaxCalculatorViewModel.EditDomicile.RealEstateObjects;
                realEstateEditViewModels.CollectionChanged += OnRealEstateEditViewModelsCollectionChanged;
            }

            if (businessEditViewModels == null)
            {
                businessEditViewModels = Parent.EditTaxCalculatorViewModel.EditDomicile.BusinessObjects;
                businessEditViewModels.CollectionChanged += OnBusinessEditViewModelsCollectionChanged;
            }
        }

        /// <summary>
        /// Mirrors the edit session's business collection into Businesses. Add wraps new items,
        /// Remove disposes and drops matching children, and Reset disposes and drops every child.
        /// The sole-proprietorship list is not touched here; it catches up at the next
        /// OnResultChanged.
        /// </summary>
        private void OnBusinessEditViewModelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The edit view model is reached through Parent and may be editing a different
            // domicile. For example, while domicile 7 is being edited, this instance for domicile
            // 3 ignores every change.
            if (Parent.EditTaxCalculatorViewModel.EditDomicile.Domicile.Id != Domicile.Id)
            {
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NewItems can be null for an Add notification. Breaking out leaves Businesses
                    // unchanged.
                    if (e.NewItems == null)
                    {
                        break;
                    }
                    // Wraps each added edit item's DetailObject in a new
                    // BusinessForDomicileViewModel and appends it, using the same constructor
                    // arguments as the constructor loop. Items that are not BusinessEditViewModel
                    // are skipped by OfType.
                    foreach (var viewModel in e.NewItems.OfType<BusinessEditViewModel>())
                    {
                        Businesses.Add(new BusinessForDomicileViewModel(Parent, CalculationLogic, TaxPayerVm.TaxPayer, Domicile, viewModel.DetailObject));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems == null)
                    {
                        break;
                    }
                    // Matches each removed edit item by its Id against Business.Id of the
                    // children. For example, removing edit item 42 drops the child whose business
                    // id is 42; if no child has that id, nothing happens.
                    foreach (var viewModel in e.OldItems.OfType<BusinessEditViewModel>())
                    {
                        // Only BusinessForDomicileViewModel children can match. SingleOrDefault
                        // throws InvalidOperationException if two of them carry the same business
                        // id.
                        var business = Businesses.OfType<BusinessForDomicileViewModel>().SingleOrDefault(a => a.Business.Id == viewModel.Id);
                        if (business != null)
                        {
                            // The matched child is disposed as well as removed from Businesses,
                            // just as in the Reset branch.
                            business.Dispose();
                            Businesses.Remove(business);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset disposes and removes every entry in Businesses, whatever its type.
                    // ToList takes a snapshot first, because removing from a collection while
                    // enumerating that same collection throws InvalidOperationException.
                    foreach (var businessViewModel in Businesses.ToList())
                    {
                        businessViewModel.Dispose();
                        Businesses.Remove(businessViewModel);
                    }
                    break;
                // Replace and Move leave Businesses unchanged. Only Add, Remove and Reset are
                // mirrored.
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Real-estate counterpart of OnBusinessEditViewModelsCollectionChanged, with the same
        /// domicile guard and the same Add, Remove and Reset behaviour. Removed items are matched
        /// against RealEstate.Id of RealestateForDomicileViewModel children.
        /// </summary>
        private void OnRealEstateEditViewModelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes made while another domicile is being edited are ignored, as in the business
            // handler.
            if (Parent.EditTaxCalculatorViewModel.EditDomicile.Domicile.Id != Domicile.Id)
            {
                return;
            }
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // A null NewItems leaves Realestates unchanged.
                    if (e.NewItems == null)
                    {
                        break;
                    }
                    foreach (var viewModel in e.NewItems.OfType<RealEstateEditViewModel>())
                    {
                        // Each added edit item's DetailObject becomes a new
                        // RealestateForDomicileViewModel appended to Realestates. Items of other
                        // types are skipped by OfType.
                        Realestates.Add(new RealestateForDomicileViewModel(Parent, CalculationLogic, TaxPayerVm.TaxPayer, Domicile, viewModel.DetailObject));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems == null)
                    {
                        break;
                    }
                    foreach (var viewModel in e.OldItems.OfType<RealEstateEditViewModel>())
                    {
                        // SingleOrDefault throws InvalidOperationException if two real-estate
                        // children share the removed item's id. If no child has the id, the
                        // removal is ignored.
                        var realestate = Realestates.OfType<RealestateForDomicileViewModel>().SingleOrDefault(a => a.RealEstate.Id == viewModel.Id);
                        if (realestate != null)
                        {
                            realestate.Dispose();
                            Realestates.Remove(realestate);
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The snapshot here is a fresh ObservableCollection copy rather than a list.
                    // It serves the same purpose: Realestates can be modified while the copy is
                    // being enumerated.
                    foreach (var realestateViewModel in new ObservableCollection<RealestateBaseViewModel>(Realestates))
                    {
                        realestateViewModel.Dispose();
                        Realestates.Remove(realestateViewModel);
                    }
                    break;
                // Replace and Move are not mirrored into Realestates.
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any non-null Country counts as foreign. A domicile that has only canton data yields
        /// false.
        /// </summary>
        public bool IsForeignCountry
        {
            get { return Domicile.DomicileData.Country != null; }
        }

        /// <summary>
        /// Formatting is left to IACalculator.GetDomicileDisplayText. It receives the description,
        /// the foreign flag, the country, the municipality and the canton, and makes the choice
        /// among them there. The getter reads only domicile input, never the result.
        /// </summary>
        public string Description
        {
            get
            {
                return IACalculator.GetDomicileDisplayText(Domicile.Description, IsForeignCountry, Domicile.DomicileData.Country, Municipality, Domicile.DomicileData.Canton);
            }
        }

        /// <summary>
        /// Returns null when the result has no assets repartition; otherwise the repartition's
        /// DomicileType is localized through the shared localizer.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public string DomicileType
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : repartitionDomicileTypeLocalizer.GetLocalizedString(DomicileResult.DetailResult.RepartitionAssets.DomicileType); }
        }

        /// <summary>
        /// Converts the domicile's canton with ToString. The value comes from input data, not from
        /// the result, so it can be read before any calculation has run.
        /// </summary>
        public string Canton
        {
            get { return Domicile.DomicileData.Canton.ToString(); }
        }

        /// <summary>
        /// Taken directly from the domicile data. It is also one of the values passed into
        /// Description.
        /// </summary>
        public string Municipality
        {
            get { return Domicile.DomicileData.Municipality; }
        }

        /// <summary>
        /// Returns the Yes text only when an assets repartition exists and its flag is set. A
        /// missing repartition yields the No text rather than null, which differs from the nullable
        /// getters that follow.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public string AreRecoveryLossesIncurredAbroad
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    if (DomicileResult.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad)
                    {
                        return Resources.AreRecoveryLossesIncurredAbroadYes;
                    }
                }
                return Resources.AreRecoveryLossesIncurredAbroadNo;
            }
        }

        #region Repartition Assets

        /// <summary>
        /// From here through TaxableAssets, each getter reads
        /// DomicileResult.DetailResult.RepartitionAssets and returns null when that object is
        /// absent, so a missing assets repartition appears as empty rather than zero.
        /// DomicileResult itself must already be set.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionValueTwo
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.RepartitionValueTwo;
                }
                return null;
            }
        }

        /// <summary>
        /// Factor taken from the calculated result. RepartitionFactorOverridden, below, is the
        /// user's value stored on the domicile input.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionFactor
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.RepartitionFactor;
                }
                return null;


            }
        }

        /// <summary>
        /// Reads and writes Domicile.IncomeDetails.RepartitionAssets directly, so IncomeDetails and
        /// its RepartitionAssets must be non-null. A stored non-null value makes
        /// IsRepartitionFactorOverridden true.
        /// </summary>
        public decimal? RepartitionFactorOverridden
        {
            get { return Domicile.IncomeDetails.RepartitionAssets.RepartitionFactor; }
            set
            {
                // Fallback stored whenever the entered factor is zero or negative.
                const int val = 1;
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    // A lifted comparison with null is false, so null is stored unchanged and
                    // clears the override. Traces: 0 → 1, -0.5 → 1, 0.7 → 0.7, null → null.
                    // Positive values are stored as given, with no upper bound.
                    Domicile.IncomeDetails.RepartitionAssets.RepartitionFactor = value <= decimal.Zero ? val : value;
                                        
                    // Notification and event are raised inside the variant's RecalcDelayed scope,
                    // so the scope is disposed only after both have run.
                    RaisePropertyChanged("RepartitionFactorOverridden");
                    if (RepartitionFactorOverridenChanged != null)
                    {
                        RepartitionFactorOverridenChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// True whenever an override is stored on the domicile input. Because the setter replaces
        /// values at or below zero with 1, the only way back to false is assigning null.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public bool IsRepartitionFactorOverridden
        {
            get
            {
                return Domicile.IncomeDetails.RepartitionAssets.RepartitionFactor != null;
            }

        }

        /// <summary>
        /// Like RepartitionValueTwo above, this returns the result's value, or null when no assets
        /// repartition exists.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionValueOne
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.RepartitionValueOne;
                }
                return null;
            }
        }

        /// <summary>
        /// The Allocation getters come in pairs: each value with repartition applied, followed by
        /// its WithoutRepartition counterpart, both taken from the same assets repartition result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AllocationPurchase
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AllocationPurchase;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AllocationPurchaseWithoutRepartition
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AllocationSale
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AllocationSale;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AllocationSaleWithoutRepartition
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition;
                }
                return null;
            }
        }

        /// <summary>
        /// Sale allocation as computed from the main tax domicile's perspective. It follows the
        /// same null rule as the other allocation getters.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AllocationSaleFromThePerspectiveOfTheMainTaxDomicile
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetAdjustment
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AssetAdjustment;
                }
                return null;
            }
        }

        /// <summary>
        /// Taxable value from the perspective of the canton, read from the assets repartition
        /// result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableValuePerspectiveOfCanton
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton;
                }
                return null;
            }
        }

        #region Movable Property
        /// <summary>
        /// The movable-property getters start with the total. The single-line getters after it use
        /// the conditional operator, but the null rule is the same.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.MovablePropertyTotal;
                }
                return null;
            }
        }

        /// <summary>
        /// When RepartitionAssets is missing, this and each following movable-property getter
        /// returns null, not zero.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyLifeInsurance
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyLifeInsurance; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyAccounts
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyAccounts; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipations
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyQualifiedParticipations
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyVehicles
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyVehicles; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyUndistributedInheritances
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyUndistributedInheritances; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyOtherAssets
        {
            get { return DomicileResult.DetailResult.RepartitionAssets == null ? null : DomicileResult.DetailResult.RepartitionAssets.MovablePropertyOtherAssets; }
        }

        #endregion Movable Property

        #region Business
        /// <summary>
        /// Business totals and allocation values at commencement and closure, each null when the
        /// result has no assets repartition.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.BusinessTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessAllocationCommencement
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.BusinessAllocationCommencement;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessAllocationClosure
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.BusinessAllocationClosure;
                }
                return null;
            }
        }

        /// <summary>
        /// Business-asset variants of the movable-property securities values; the private-asset
        /// counterparts are in the Movable Property region above.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyQualifiedParticipationsBusinessAssets
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipationsBusinessAssets;
                }
                return null;
            }
        }
        #endregion Business

        #region Assets

        /// <summary>
        /// This is the first of eleven manual-allocation properties, and ResetRepartitionValues
        /// zeroes them all. Each reads and writes the domicile input directly, so IncomeDetails and
        /// the matching RepartitionAssets or RepartitionIncome must be non-null. Any decimal is
        /// stored as entered, including negatives.
        /// </summary>
        public decimal ManualAllocationAssetsTotal
        {
            get { return Domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal; }
            set
            {
                // The write and the notification both run inside the variant view model's
                // RecalcDelayed scope. IsPerspectiveCanton, by contrast, uses this instance's own
                // RecalcDelayed.
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal = value;
                    RaisePropertyChanged("ManualAllocationAssetsTotal");
                }
            }
        }

        /// <summary>
        /// Read from the calculated result, whereas the manual allocation just above is read from
        /// input; the two are exposed side by side.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AssetsTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsWithoutRepartitionTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal;
                }
                return null;
            }
        }

        /// <summary>
        /// The intra-cantonal and inter-cantonal asset quotas come from the same assets repartition
        /// result and are null together when it is missing.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsQuotaIntraCantonal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsQuotaInterCantonal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal;
                }
                return null;
            }
        }

        /// <summary>
        /// Debts assigned to this domicile, with DebtsTotal next to it for comparison; both are
        /// null when there is no assets repartition.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? DebtsForDomicile
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.DebtsForDomicile;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DebtsTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.DebtsTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OutsideCapitalTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.OutsideCapitalTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsOne
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.NetAssetsOne;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionDifference
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.RepartitionDifference;
                }
                return null;
            }
        }


        [PropertyChangedGroup("DomicileResult")]
        public decimal? SeparateAssetsCollective
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.SeparateAssetsCollective;
                }
                return null;
            }
        }

        /// <summary>
        /// Manual allocation of net assets, written into the domicile's RepartitionAssets under the
        /// variant's RecalcDelayed scope like the other manual allocations.
        /// </summary>
        public decimal ManualAllocationNetAssets
        {
            get { return Domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets = value;
                    RaisePropertyChanged("ManualAllocationNetAssets");
                }
            }
        }

        /// <summary>
        /// NetAssetsTwo, its positive form and its quota are three separate result values. None of
        /// them is derived in this class.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwo
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.NetAssetsTwo;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwoPositive
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.NetAssetsTwoPositive;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwoQuota
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.NetAssetsTwoQuota;
                }
                return null;

            }
        }

        #endregion Assets


        #region Social deductions

        /// <summary>
        /// Social deduction values from the assets repartition, not from the income repartition.
        /// The income-side social deductions appear further down and are read from
        /// RepartitionIncome.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsByQuota
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.SocialDeductionsByQuota;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsForCanton
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.SocialDeductionsForCanton;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsCorrection
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.SocialDeductionsCorrection;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsDeductionAfterQuota
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.SocialDeductionsDeductionAfterQuota;
                }
                return null;
            }
        }
        #endregion Social deductions

        /// <summary>
        /// Manual allocation of taxable assets. It is stored on RepartitionAssets and zeroed by
        /// ResetRepartitionValues.
        /// </summary>
        public decimal ManualAllocationTaxableAssets
        {
            get { return Domicile.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionAssets.ManualAllocationTaxableAssets = value;
                    RaisePropertyChanged("ManualAllocationTaxableAssets");
                }
            }
        }

        /// <summary>
        /// Reduction for qualified participations. The taxable assets before that reduction and the
        /// final taxable assets follow, all taken from the assets repartition result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ReductionsForQualifiedParticipations
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.ReductionsForQualifiedParticipations;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableAssetsBeforeReductionsForQualifiedParticipations
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.TaxableAssetsBeforeReductionsForQualifiedParticipations;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableAssets
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionAssets != null)
                {
                    return DomicileResult.DetailResult.RepartitionAssets.TaxableAssets;
                }
                return null;
            }
        }

        #endregion Repartition Assets

        #region Repartition Income

        /// <summary>
        /// From here through ReductionPrivilegedTaxation, getters read
        /// DomicileResult.DetailResult.RepartitionIncome instead. Each repartition is null-checked
        /// on its own, so asset values and income values can be empty independently.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateIncomeNet
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.RealEstateIncomeNet;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateNotionalRentalValue
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.RealEstateNotionalRentalValue;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateRentalIncome
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.RealEstateRentalIncome;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateMaintenance
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.RealEstateMaintenance;
                }
                return null;
            }
        }

        #region Net yield - movable assets

        /// <summary>
        /// Net yield of movable assets, read from the income repartition result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldMovableAssets
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.NetYieldMovableAssets;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldOnSecuritiesWithoutPrivateQualifiedDividends
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.YieldOnSecuritiesWithoutPrivateQualifiedDividends; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PrivilegedDividends
        {
            // Exposed as PrivilegedDividends but read from the result member spelled
            // PriviledgedDividends.
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PriviledgedDividends; }
        }

        /// <summary>
        /// Returns false, not null, when the result has no income repartition, because the
        /// &amp;&amp; stops before the flag is read.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public bool IsPartRateProcedure
        {
            get { return DomicileResult.DetailResult.RepartitionIncome != null && DomicileResult.DetailResult.RepartitionIncome.IsPartRateProcedure; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetManagementCosts
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.AssetManagementCosts; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? UndistributedInheritances
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.UndistributedInheritances; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherYieldAssets
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OtherYieldAssets; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FurtherObjectRelatedDeductions
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.FurtherObjectRelatedDeductions;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldEquityCapital
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.YieldEquityCapital;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsOne
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.NetYieldAssetsOne;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? EliminationOfProductionsCostsSurplus
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.EliminationOfProductionsCostsSurplus;
                }
                return null;
            }
        }

        /// <summary>
        /// Manual allocation stored on RepartitionIncome, so
        /// Domicile.IncomeDetails.RepartitionIncome must be non-null whenever this property is read
        /// or written.
        /// </summary>
        public decimal ManualAllocationNetYieldAssetsOne
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsOne = value;
                    RaisePropertyChanged("ManualAllocationNetYieldAssetsOne");
                }
            }
        }

        #endregion Net yield - movable assets


        #region Net yield - Debts

        /// <summary>
        /// Debt-interest part of the income repartition: yield totals, debt interest amounts and
        /// quotas, all read from the result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.YieldAssetsTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsAfterRepartition
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.YieldAssetsAfterRepartition;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsTwo
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.NetYieldAssetsTwo;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FirstRepartitionInterestsOnDebtQuota
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebtQuota;
                }
                return null;
            }
        }

        /// <summary>
        /// Exposed as InterestsOnDebtForDomicile but read from the result member InterestsOnDebt.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? InterestsOnDebtForDomicile
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.InterestsOnDebt;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SurchargeOnDebts
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.SurchargeOnDebts;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? InterestsBusinesses
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.InterestsBusinesses;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FirstRepartitionInterestsOnDebt
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.FirstRepartitionInterestsOnDebt;
                }
                return null;
            }
        }

        /// <summary>
        /// Manual allocation of the first repartition of debt interests. It is stored on
        /// RepartitionIncome and zeroed by ResetRepartitionValues.
        /// </summary>
        public decimal ManualAllocationFirstRepartitionInterestsOnDebt
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebt; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationFirstRepartitionInterestsOnDebt = value;
                    RaisePropertyChanged("ManualAllocationFirstRepartitionInterestsOnDebt");
                }
            }
        }

        /// <summary>
        /// Result value after the manual allocation of net yield has been applied. It is recomputed
        /// by the calculation, not by this class.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsTwoAfterManualAllocation
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.NetYieldAssetsTwoAfterManualAllocation;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AdjustmentEquityCapitalInterest
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.AdjustmentEquityCapitalInterest;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProductionCostsSurplusOffset
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ProductionCostsSurplusOffset;
                }
                return null;
            }
        }

        /// <summary>
        /// Second net-yield manual allocation. It is written into RepartitionIncome alongside
        /// ManualAllocationNetYieldAssetsOne.
        /// </summary>
        public decimal ManualAllocationNetYieldAssetsTwo
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationNetYieldAssetsTwo = value;
                    RaisePropertyChanged("ManualAllocationNetYieldAssetsTwo");
                }
            }
        }

        #endregion Net yield - Debts


        /// <summary>
        /// Earned-income side of the income repartition: totals, then leading and second net
        /// income.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? EarnedIncomeTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.EarnedIncomeTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.NetIncomeLeading; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.NetIncomeSecond; }
        }

        #region Occupational expenses

        #region Leading
        /// <summary>
        /// Reads OccupationalExpensesTotalCanton. The Leading and Second getters below read the
        /// members suffixed CantonLeading and CantonSecond.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotal
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCanton; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCantonLeading; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonLeading; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonLeading; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonLeading; }
        }

        /// <summary>
        /// Exposed without a suffix but reads OtherOccupationalExpensesLeading. It pairs with
        /// OtherOccupationalExpensesSecond below.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpenses
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OtherOccupationalExpensesLeading; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeLeading
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonLeading; }
        }

        /// <summary>
        /// Reads the domicile's Purchase input rather than the result, so it works before any
        /// calculation. It requires IncomeDetails and Purchase to be non-null.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionCantonLeading
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonLeading; }
        }


        #endregion Leading

        #region Second
        /// <summary>
        /// Second-income occupational expenses, mirroring the Leading group field for field.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTotalCantonSecond; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesTravelCostsCantonSecond; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesLunchOutCostsCantonSecond; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesWeeklyStayCostsCantonSecond; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpensesSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OtherOccupationalExpensesSecond; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeSecond
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OccupationalExpensesSecondIncomeCantonSecond; }
        }

        /// <summary>
        /// Input value from Purchase, like the leading correction above, with the same non-null
        /// requirement on IncomeDetails.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionCantonSecond
        {
            get { return Domicile.IncomeDetails.Purchase.OccupationalExpensesCorrectionCantonSecond; }
        }
        #endregion Second
        #endregion Occupational expenses

        /// <summary>
        /// Pensions, alimony and other income, read from the income repartition result with the
        /// same null rule.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? PensionsTotal
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PensionsTotal; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? Alimony
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.Alimony; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherIncome
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.OtherIncome; }
        }

        /// <summary>
        /// Business profit with debt interests excluded, shown in three forms: with participations,
        /// leading and second.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedWithParticipations
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedWithParticipations;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedLeading
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedLeading;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedSecond
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ProfitBusinessDebtInterestsExcludedSecond;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PropertyValueGainIncrease
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PropertyValueGainIncrease;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetPriviledged
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetPriviledged;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetNonPriviledged
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DividendsOnBusinessAssetNonPriviledged;
                }
                return null;
            }
        }

        /// <summary>
        /// Pillar buy-in and contribution values as they appear in this domicile's income
        /// repartition result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? SecondPillarBuyIn
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.SecondPillarBuyIn;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ThirdPillarContribution
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ThirdPillarContribution;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AdditionalIncome
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.AdditionalIncome;
                }
                return null;
            }
        }

        /// <summary>
        /// Manual allocation of earned income, stored on RepartitionIncome and zeroed by
        /// ResetRepartitionValues.
        /// </summary>
        public decimal ManualAllocationEarnedIncome
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationEarnedIncome = value;
                    RaisePropertyChanged("ManualAllocationEarnedIncome");
                }
            }
        }


        /// <summary>
        /// Pure income before and after equalization. The loss adjustments in the canton and at the
        /// main domicile follow, each null when the result has no income repartition.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncome
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncome;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualization
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeAfterEqualization;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? LossAdjustmentInCanton
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.LossAdjustmentInCanton;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? LossAdjustmentMainDomicile
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.LossAdjustmentMainDomicile;
                }
                return null;
            }
        }


        #region Pure income


        #region Business
        /// <summary>
        /// Manual allocation of pure income. The business and real-estate manual allocations below
        /// are stored separately on the same RepartitionIncome object.
        /// </summary>
        public decimal ManualAllocationPureIncome
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncome = value;
                    RaisePropertyChanged("ManualAllocationPureIncome");
                }
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterManualAllocation
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeAfterManualAllocation;
                }
                return null;
            }
        }

        /// <summary>
        /// Business equalization values: per domicile, for Switzerland, for positive domiciles, and
        /// the business quota, all taken from the result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationBusiness
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusiness;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationBusinessSwitzerland
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessSwitzerland;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationBusinessPositiveDomiciles
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationBusinessPositiveDomiciles; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeQuotaBusiness
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PureIncomeQuotaBusiness; }
        }

        /// <summary>
        /// Business-specific manual allocation of pure income, stored on RepartitionIncome under
        /// the variant's RecalcDelayed scope.
        /// </summary>
        public decimal ManualAllocationPureIncomeBusiness
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeBusiness = value;
                    RaisePropertyChanged("ManualAllocationPureIncomeBusiness");
                }
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualizationBusiness
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeAfterEqualizationBusiness;
                }
                return null;
            }
        }
        #endregion Business


        #region Real estate
        /// <summary>
        /// Real-estate equalization values, mirroring the business ones above.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationRealEstate
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstate;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationRealEstateSwitzerland
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstateSwitzerland;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationRealEstatePositiveDomiciles
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PureIncomeEqualizationRealEstatePositiveDomiciles; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeQuotaRealEstate
        {
            get { return DomicileResult.DetailResult.RepartitionIncome == null ? null : DomicileResult.DetailResult.RepartitionIncome.PureIncomeQuotaRealEstate; }
        }

        /// <summary>
        /// Real-estate-specific manual allocation of pure income. It is the last of the three
        /// pure-income allocations that ResetRepartitionValues zeroes.
        /// </summary>
        public decimal ManualAllocationPureIncomeRealestate
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationPureIncomeRealestate = value;
                    RaisePropertyChanged("ManualAllocationPureIncomeRealestate");
                }
            }
        }
        #endregion Real estate
        #endregion Pure income


        #region General deductions

        /// <summary>
        /// General deductions: the total according to quota, followed by the other deductions total
        /// and its individual parts.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsAccordingToQuotaTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DeductionsAccordingToQuotaTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.OtherDeductionsTotal;
                }
                return null;
            }
        }

        #region Social deductions
        /// <summary>
        /// Income-side social deductions, read from RepartitionIncome. These are distinct from the
        /// assets-side social deductions above.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsTotal
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.SocialDeductionsTotal;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? QuotaForSocialDeductions
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.QuotaForSocialDeductions;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OasiContributionsNonGainful
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.OasiContributionsNonGainful;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AlimoniesPayments
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.AlimoniesPayments;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsHandicap
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.OtherDeductionsHandicap;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsCareOfInfants
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.OtherDeductionsCareOfInfants;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssistancePayments
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.AssistancePayments;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TrainingCosts
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.TrainingCosts;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MedicalCareCosts
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.MedicalCareCosts;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationsCharity
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DonationsCharity;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationsPoliticalParties
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DonationsPoliticalParties;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductions
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.OtherDeductions;
                }
                return null;
            }
        }
        #endregion Social deductions
        #endregion General deductions

        /// <summary>
        /// Further deductions (dual income, children, insurance premiums, individual, low incomes)
        /// and their corrections, each null when the income repartition is missing.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsDualIncome
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DeductionsDualIncome;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ChildrenDeduction
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ChildrenDeduction;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionInsurancePrimes
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DeductionInsurancePrimes;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionIndividual
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DeductionIndividual;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionLowIncomes
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.DeductionLowIncomes;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsCorrections
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.SocialDeductionsCorrections;
                }
                return null;
            }
        }

        /// <summary>
        /// Manual allocation of social deductions. It is the last of the eleven manual allocations
        /// and is stored on RepartitionIncome.
        /// </summary>
        public decimal ManualAllocationSocialDeductions
        {
            get { return Domicile.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions; }
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    Domicile.IncomeDetails.RepartitionIncome.ManualAllocationSocialDeductions = value;
                    RaisePropertyChanged("ManualAllocationSocialDeductions");
                }
            }
        }

        /// <summary>
        /// Taxable income of this domicile, with the foreign-country correction and the
        /// privileged-taxation reduction after it.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableIncome
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.TaxableIncome;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? CorrectionForeignCountry
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.CorrectionForeignCountry;
                }
                return null;
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ReductionPrivilegedTaxation
        {
            get
            {
                if (DomicileResult.DetailResult.RepartitionIncome != null)
                {
                    return DomicileResult.DetailResult.RepartitionIncome.ReductionPrivilegedTaxation;
                }
                return null;
            }
        }

        #endregion Repartition Income

        #region TaxFactors

        /// <summary>
        /// From here on, getters read DomicileResult.TaxableValueResult and check DomicileResult
        /// itself for null too, so they are safe before OnResultChanged has run. The (decimal?)
        /// cast gives both branches of the conditional operator the same nullable type.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxFactorsTaxableIncomeCanton
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.TaxableIncomeCanton; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxFactorsPrivilegedIncomeTotalCanton
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.PrivilegedIncomeTotalCanton; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxFactorsRatedefIncomeCanton
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.RatedefIncomeCanton; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxFactorsTaxableAssets
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.TaxableAssets; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxFactorsRatedefAssets
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.RatedefAssets; }
        }

        /// <summary>
        /// Same double null check as the TaxFactors getters above. Unlike those, these TaxableValue
        /// getters carry no PropertyChangedGroup attribute.
        /// </summary>
        public decimal? TaxableValueInvestmentIncome
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.InvestmentIncome; }
        }

        public decimal? TaxableValueNetIncome
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.NetIncome; }
        }

        public decimal? TaxableValueRebateGe
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.RebateGe; }
        }

        public decimal? TaxableValueMovablePropertyIncome
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.MovablePropertyIncome; }
        }

        public decimal? TaxableValueSecondIncome
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.SecondIncome; }
        }

        /// <summary>
        /// Exposed as TaxableValueSocialDeductions but reads TotalSocialDeductions from the taxable
        /// value result.
        /// </summary>
        public decimal? TaxableValueSocialDeductions
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.TotalSocialDeductions; }
        }

        public decimal? TaxableValuePrivilegedDividend
        {
            get { return DomicileResult == null || DomicileResult.TaxableValueResult == null ? null : (decimal?)DomicileResult.TaxableValueResult.PrivilegedDividend; }
        }
        #endregion TaxFactors

        #region Taxes

        /// <summary>
        /// Only DomicileResult is checked, because this total sits directly on it rather than on a
        /// nested result.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxesTotalWithoutFederal
        {
            get { return DomicileResult == null ? null : (decimal?)DomicileResult.TaxesTotalWithoutFederal; }
        }

        #region Income

        /// <summary>
        /// Income tax parts come from IncomeTaxesResult. That object is null-checked separately, so
        /// these can be null even when DomicileResult is set.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? IncomeCantonTax
        {
            get { return DomicileResult == null || DomicileResult.IncomeTaxesResult == null ? null : (decimal?)DomicileResult.IncomeTaxesResult.CantonTax; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? IncomeMunicipalityTax
        {
            get { return DomicileResult == null || DomicileResult.IncomeTaxesResult == null ? null : (decimal?)DomicileResult.IncomeTaxesResult.MunicipalityTax; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? IncomeParishTaxTotal
        {
            get { return DomicileResult == null || DomicileResult.IncomeTaxesResult == null ? null : (decimal?)DomicileResult.IncomeTaxesResult.ParishTaxTotal; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? CantonMunicipalityParishTaxTotal
        {
            get { return DomicileResult == null || DomicileResult.IncomeTaxesResult == null ? null : (decimal?)DomicileResult.IncomeTaxesResult.CantonMunicipalityParishTaxTotal; }
        }

        #endregion Income


        #region Assets

        /// <summary>
        /// Asset tax parts come from AssetTaxesResult, with the same separate null check as the
        /// income taxes.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetCantonTax
        {
            get { return DomicileResult == null || DomicileResult.AssetTaxesResult == null ? null : (decimal?)DomicileResult.AssetTaxesResult.CantonTax; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetMunicipalityTax
        {
            get { return DomicileResult == null || DomicileResult.AssetTaxesResult == null ? null : (decimal?)DomicileResult.AssetTaxesResult.MunicipalityTax; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetParishTaxTotal
        {
            get { return DomicileResult == null || DomicileResult.AssetTaxesResult == null ? null : (decimal?)DomicileResult.AssetTaxesResult.ParishTaxTotal; }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetTaxTotal
        {
            get { return DomicileResult == null || DomicileResult.AssetTaxesResult == null ? null : (decimal?)DomicileResult.AssetTaxesResult.TaxTotal; }
        }

        #endregion Assets

        #endregion Taxes

        /// <summary>
        /// Zeroes all eleven manual allocations by assigning through their setters. Each assignment
        /// therefore opens its own RecalcDelayed scope and raises its own notification.
        /// RepartitionFactorOverridden is not touched, and nothing happens when IncomeDetails is
        /// null.
        /// </summary>
        public override void ResetRepartitionValues()
        {
            if (Domicile.IncomeDetails != null)
            {
                ManualAllocationAssetsTotal = decimal.Zero;
                ManualAllocationNetAssets = decimal.Zero;
                ManualAllocationTaxableAssets = decimal.Zero;

                ManualAllocationEarnedIncome = decimal.Zero;
                ManualAllocationFirstRepartitionInterestsOnDebt = decimal.Zero;
                ManualAllocationNetYieldAssetsOne = decimal.Zero;
                ManualAllocationNetYieldAssetsTwo = decimal.Zero;
                ManualAllocationPureIncome = decimal.Zero;
                ManualAllocationPureIncomeBusiness = decimal.Zero;
                ManualAllocationPureIncomeRealestate = decimal.Zero;
                ManualAllocationSocialDeductions = decimal.Zero;
            }
        }

        /// <summary>
        /// Runs whenever a new variant result arrives. It picks this domicile's result, rebuilds
        /// the debt-interest surplus repartition view models to match it, and refreshes the
        /// sole-proprietorship list.
        /// </summary>
        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            // The base handler runs first, and TaxPayerResult is read only after it has returned.
            base.OnResultChanged(incomeVariantResult);
            // Single throws InvalidOperationException if TaxPayerResult has no result, or more
            // than one result, for this domicile's id.
            DomicileResult = TaxPayerResult.DomicileResults.Single(dr => dr.DomicileId == Domicile.Id);
            DomicileDetailResult = DomicileResult.DetailResult;

            // Existing view models are reused in collection order rather than rebuilt. Whatever
            // remains in removeList after the loop is removed from the collection.
            var removeList = DebtInterestsSurplusRepartitions.ToList();

            // The if has no braces, so it governs the whole foreach. Without an income repartition
            // the loop is skipped, removeList keeps every existing entry, and all of them are
            // removed below.
            if (DomicileDetailResult.RepartitionIncome != null)
            foreach (var repartition in DomicileDetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.OrderBy(r => r.Sequence))
            {
                // Takes the next unused existing entry. Trace: existing [X, Y, Z] and repartitions
                // with Sequence 3 and 1. Sequence 1 goes to X and Sequence 3 to Y, and Z is
                // removed. Trace: existing [X] and three repartitions. X is reused and two new
                // view models are appended.
                var viewModel = removeList.FirstOrDefault() as DebtInterestsSurplusRepartitionForDomicileViewModel;
                // Null when removeList is empty, or when its first entry is not a
                // DebtInterestsSurplusRepartitionForDomicileViewModel. In the second case that
                // entry stays at the head, each later repartition also gets a new view model, and
                // the entry is removed after the loop.
                if (viewModel == null)
                {
                    viewModel = new DebtInterestsSurplusRepartitionForDomicileViewModel();
                    DebtInterestsSurplusRepartitions.Add(viewModel);
                }
                else
                {
                    removeList.Remove(viewModel);
                }

                // Reused and newly created view models are both updated here with the current
                // repartition.
                viewModel.SetRepartition(repartition);
            }

            // Drops entries left over when the new result holds fewer repartitions than before.
            foreach (var debtInterestsSurplusRepartitionBaseViewModel in removeList)
            {
                DebtInterestsSurplusRepartitions.Remove(debtInterestsSurplusRepartitionBaseViewModel);
            }

            // Runs after every result change. This is when the sole-proprietorship list picks up
            // businesses added or removed through the edit-collection handlers.
            SyncronizeFilteredBusinessList();

        }

        /// <summary>
        /// The base Dispose runs first. This override then detaches both edit-collection handlers,
        /// so those collections no longer call back into this instance. The fields are left set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (realEstateEditViewModels != null)
            {
                realEstateEditViewModels.CollectionChanged -= OnRealEstateEditViewModelsCollectionChanged;
            }

            if (businessEditViewModels != null)
            {
                businessEditViewModels.CollectionChanged -= OnBusinessEditViewModelsCollectionChanged;
            }
        }


    }
}
