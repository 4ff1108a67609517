/*
 * Edits the assets of a provision. A flat list of asset view models is kept in step with the three
 * model lists of an AssetsDetail: miscellaneous assets, real estates and securities. The selected
 * asset is also exposed through three per-kind collections, so each kind can have its own editor
 * binding. New assets come from a popup: PopupOpenCommand opens it, and AcceptCommand creates a
 * model object through the repository, adds it to both the model and the flat list, and selects
 * it. The remove methods undo all three steps and move the selection to a neighbour. Refresh
 * matches view models to models by Id; CreateAndInitializeDetails and ResetDetail create or detach
 * the whole detail and then rebuild the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset
{
    public class DetailVmAsset : DetailVm
    {
        #region Constructors

        /// <summary>
        /// Available types are loaded once, in the localizer's sequence order. The constructor does
        /// not call Refresh, so Assets stays empty until Refresh or CreateAndInitializeDetails
        /// runs. Both assignments happen inside the scope returned by the base class's
        /// RecalcDelayed, which ends when the using block closes.
        /// </summary>
        public DetailVmAsset(PersonEditVm parent, ProvisionViewModel provisionViewModel, AssetsDetail provisionAssetsDetail)
            : base(provisionViewModel, DetailContentType.Assets)
        {
            this.parent = parent;

            AvailableAssetTypes.AddRange(provisionAssetTypeLocalizer.GetLocalizedEnumListOrderBySequence());

            using (RecalcDelayed())
            {
                ProvisionViewModel = provisionViewModel;
                // provisionAssetsDetail may be null; HasDetails is then false and Refresh clears
                // the lists.
                assetsDetail = provisionAssetsDetail;
            }
        }

        #endregion

        #region Properties

        public override PillarType Pillar { get; } = PillarType.Finance;

        /// <summary>
        /// Holds all three kinds in insertion order; after a removal, the selection fallback works
        /// from the removed item's index in this list.
        /// </summary>
        public ObservableCollection<AssetViewModelBase> Assets { get; } = new ObservableCollection<AssetViewModelBase>();

        /// <summary>
        /// This and the two collections below each hold at most one item: the selected asset, when
        /// it is of that kind. Only the SelectedAsset setter adds to them; Refresh and ClearAssets
        /// only remove.
        /// </summary>
        public ObservableCollection<AssetMiscellaneousViewModel> MiscellaneousAssets { get; } =
            new ObservableCollection<AssetMiscellaneousViewModel>();

        public ObservableCollection<AssetRealEstateViewModel> RealEstateAssets { get; } =
            new ObservableCollection<AssetRealEstateViewModel>();

        public ObservableCollection<AssetSecurityViewModel> SecurityAssets { get; } =
            new ObservableCollection<AssetSecurityViewModel>();

        public Collection<EnumLocalized<ProvisionAssetType>> AvailableAssetTypes { get; } =
            new Collection<EnumLocalized<ProvisionAssetType>>();

        public ICommand AcceptCommand
        {
            // The RelayCommand is created on first access and cached in the field, so bindings
            // always get the same instance.
            get { return acceptCommand ?? (acceptCommand = new RelayCommand(param => AddAsset())); }
        }

        public ICommand CancelCommand
        {
            get { return cancelCommand ?? (cancelCommand = new RelayCommand(param => Cancel())); }
        }

        /// <summary>
        /// Closing the popup through IsPopupOpen already clears the typed description; the explicit
        /// call clears it again.
        /// </summary>
        private void Cancel()
        {
            IsPopupOpen = false;
            RefreshAssetDescription();
        }

        public ICommand PopupOpenCommand
        {
            get { return popupOpenCommand ?? (popupOpenCommand = new RelayCommand(param => OpenPopup())); }
        }

        private void OpenPopup()
        {
            IsPopupOpen = true;
        }

        private void AddAsset()
        {
            // The type is read at accept time. Any value other than the three handled kinds throws
            // NotSupportedException carrying the type name, and the popup then stays open because
            // the lines after the switch are skipped.
            var assetType = SelectedAssetType;

            switch (assetType)
            {
                case ProvisionAssetType.Miscellaneous:
                    AddAssetMisc();
                    break;
                case ProvisionAssetType.RealEstate:
                    AddAssetRealestate();
                    break;
                case ProvisionAssetType.Security:
                    AddAssetSecurity();
                    break;
                default:
                    throw new NotSupportedException(SelectedAssetType.ToString());
            }

            // The description is cleared only here, after GetAssetDescription has already read it
            // for the new asset.
            IsPopupOpen = false;
            RefreshAssetDescription();
        }

        /// <summary>
        /// Order matters: the model object is created and added to assetsDetail first, then wrapped
        /// in a view model, and finally selected, which fills MiscellaneousAssets. assetsDetail
        /// must not be null here. This method adds through the field, while the remove methods go
        /// through ProvisionViewModel.Provision.AssetsDetail; after CreateAndInitializeDetails both
        /// refer to the same object.
        /// </summary>
        private void AddAssetMisc()
        {
            var assetMisc = CreateAssetMisc(GetAssetDescription());
            assetsDetail.AssetsMiscellaneous.Add(assetMisc);
            var viewModel = new AssetMiscellaneousViewModel(this, assetMisc);
            Assets.Add(viewModel);
            SelectedAsset = viewModel;
        }

        private void AddAssetRealestate()
        {
            var assetRealestate = CreateAssetRealEstate(GetAssetDescription());
            assetsDetail.RealEstates.Add(assetRealestate);
            var viewModel = new AssetRealEstateViewModel(this, assetRealestate);
            Assets.Add(viewModel);
            SelectedAsset = viewModel;
        }

        private void AddAssetSecurity()
        {
            var assetSecurity = CreateAssetSecurity(GetAssetDescription());
            assetsDetail.Securities.Add(assetSecurity);
            var viewModel = new AssetSecurityViewModel(this, assetSecurity);
            Assets.Add(viewModel);
            SelectedAsset = viewModel;
        }

        /// <summary>
        /// Each Create method gets a fresh object from the shared
        /// Repository.Instance.ProvisionVariants and sets only its Description.
        /// </summary>
        private AssetMiscellaneous CreateAssetMisc(string description)
        {
            var asset = Repository.Instance.ProvisionVariants.CreateAssetMiscellaneous();
            asset.Description = description;
            return asset;
        }

        private AssetRealEstate CreateAssetRealEstate(string description)
        {
            var asset = Repository.Instance.ProvisionVariants.CreateAssetRealEstate();
            asset.Description = description;
            return asset;
        }

        private AssetSecurity CreateAssetSecurity(string description)
        {
            var asset = Repository.Instance.ProvisionVariants.CreateAssetSecurity();
            asset.Description = description;
            return asset;
        }

        /// <summary>
        /// A description containing only whitespace counts as absent. For example, "  " yields the
        /// localized name of SelectedAssetType, while "Holiday flat" is used as typed.
        /// </summary>
        private string GetAssetDescription()
        {
            if (!string.IsNullOrWhiteSpace(SelectedAssetDescription)) return SelectedAssetDescription;
            return provisionAssetTypeLocalizer.GetLocalizedString(SelectedAssetType);
        }

        #region Overrides of DetailVm

        public override ImageSource NavigationImage
        {
            get { return Icons.IconProvisionAnalysisAssets; }
        }

        /// <summary>
        /// Becomes false after ResetDetail, or when the constructor received a null detail and
        /// CreateAndInitializeDetails has not run yet.
        /// </summary>
        public override bool HasDetails
        {
            get { return assetsDetail != null; }
        }

        public override string Title
        {
            get { return Properties.Resources.DetailAssetTitle; }
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Used only by ResetDetail, which refreshes every detail view model the parent holds.
        /// </summary>
        private readonly PersonEditVm parent;

        /// <summary>
        /// The model being edited; null means the provision has no assets detail, and Refresh then
        /// empties every list.
        /// </summary>
        private AssetsDetail assetsDetail;

        private ICommand acceptCommand;

        private ICommand cancelCommand;

        private ICommand popupOpenCommand;

        /// <summary>
        /// Supplies both the list of selectable types and the default description used when none is
        /// typed.
        /// </summary>
        private readonly ProvisionAssetTypeLocalizer provisionAssetTypeLocalizer = new ProvisionAssetTypeLocalizer();

        private bool isPopupOpen;

        /// <summary>
        /// There is no equality check, so every set raises the notification. Every set to false
        /// clears the typed description, even when the popup was already closed.
        /// </summary>
        public bool IsPopupOpen
        {
            get { return isPopupOpen; }
            set
            {
                isPopupOpen = value;
                if (!isPopupOpen) RefreshAssetDescription();
                RaisePropertyChanged("IsPopupOpen");
            }
        }

        public ProvisionViewModel ProvisionViewModel { get; }

        /// <summary>
        /// A plain auto property without change notification; only AddAsset and GetAssetDescription
        /// read it.
        /// </summary>
        public ProvisionAssetType SelectedAssetType { get; set; }

        private string selectedAssetDescription;

        public string SelectedAssetDescription
        {
            // Null is mapped to an empty string, so readers never get null.
            get { return selectedAssetDescription ?? string.Empty; }
            set
            {
                selectedAssetDescription = value;
                RaisePropertyChanged("SelectedAssetDescription");
            }
        }

        private AssetViewModelBase selectedAsset;

        /// <summary>
        /// Assigning the current value does nothing. Otherwise all three per-kind collections are
        /// emptied and the new value goes into the matching one; null, or an unhandled subtype,
        /// leaves all three empty. The notification is raised after the collections are updated.
        /// </summary>
        public AssetViewModelBase SelectedAsset
        {
            get { return selectedAsset; }
            set
            {
                if (value == selectedAsset) return;
                selectedAsset = value;
                MiscellaneousAssets.Clear();
                RealEstateAssets.Clear();
                SecurityAssets.Clear();
                switch (value)
                {
                    case AssetMiscellaneousViewModel misc:
                        MiscellaneousAssets.Add(misc);
                        break;
                    case AssetRealEstateViewModel realEstate:
                        RealEstateAssets.Add(realEstate);
                        break;
                    case AssetSecurityViewModel security:
                        SecurityAssets.Add(security);
                        break;
                }

                RaisePropertyChanged("SelectedAsset");
            }
        }

        /// <summary>
        /// The index and the current selection are captured before anything is removed. If the
        /// removed item was selected, the selection moves to the item before it, or to the new
        /// first item. Example: in [A,B,C], removing a selected B (index 1) selects A; removing a
        /// selected A (index 0) gives Max(0,-1)=0, which selects B. Removing the last remaining
        /// item selects null.
        /// </summary>
        public void RemoveAssetMisc(AssetMiscellaneousViewModel assetMiscellaneousViewModel)
        {
            using (RecalcDelayed())
            {
                var oldIndex = Assets.IndexOf(assetMiscellaneousViewModel);
                var viewModel = SelectedAsset;

                // The view model is disposed before it leaves the model and the flat list. Its
                // AssetMiscellaneous property is still read afterwards to find the model object.
                assetMiscellaneousViewModel.Dispose();
                ProvisionViewModel.Provision.AssetsDetail.AssetsMiscellaneous.Remove(
                    assetMiscellaneousViewModel.AssetMiscellaneous);
                Assets.Remove(assetMiscellaneousViewModel);

                // A removed item that was not selected leaves the selection unchanged. It cannot
                // sit in MiscellaneousAssets, since that collection only holds the selection.
                if (assetMiscellaneousViewModel == viewModel)
                    SelectedAsset = Assets.ElementAtOrDefault(Math.Max(0, oldIndex - 1));
            }
        }

        public void RemoveAssetRealEstate(AssetRealEstateViewModel assetRealEstateViewModel)
        {
            using (RecalcDelayed())
            {
                var oldIndex = Assets.IndexOf(assetRealEstateViewModel);
                var viewModel = SelectedAsset;

                assetRealEstateViewModel.Dispose();
                ProvisionViewModel.Provision.AssetsDetail.RealEstates.Remove(assetRealEstateViewModel.AssetRealEstate);
                Assets.Remove(assetRealEstateViewModel);

                if (assetRealEstateViewModel == viewModel)
                    SelectedAsset = Assets.ElementAtOrDefault(Math.Max(0, oldIndex - 1));
            }
        }

        public void RemoveAssetSecurity(AssetSecurityViewModel assetSecurityViewModel)
        {
            using (RecalcDelayed())
            {
                var oldIndex = Assets.IndexOf(assetSecurityViewModel);
                var viewModel = SelectedAsset;

                assetSecurityViewModel.Dispose();
                ProvisionViewModel.Provision.AssetsDetail.Securities.Remove(assetSecurityViewModel.AssetSecurity);
                Assets.Remove(assetSecurityViewModel);

                if (assetSecurityViewModel == viewModel)
                    SelectedAsset = Assets.ElementAtOrDefault(Math.Max(0, oldIndex - 1));
            }
        }

        #region Overrides of DetailVm

        /// <summary>
        /// Only the asset view models are disposed; the lists and the model detail are left as they
        /// are.
        /// </summary>
        public override void Dispose()
        {
            DisposeAssets();
        }

        #endregion

        #region Private Methods

        private void RefreshAssetDescription()
        {
            // The setter already raises a notification, and the expression-based call raises it
            // again for the same property.
            SelectedAssetDescription = string.Empty;
            RaisePropertyChanged<string>(() => SelectedAssetDescription);
        }

        private void DisposeAssets()
        {
            foreach (var assetViewModel in Assets) assetViewModel.Dispose();
        }

        /// <summary>
        /// The detail is detached both from the provision and from this view model. Each of the
        /// parent's detail view models is then refreshed; an instance whose assetsDetail is null
        /// disposes and clears all its asset view models.
        /// </summary>
        public override void ResetDetail()
        {
            ProvisionViewModel.Provision.AssetsDetail = null;
            assetsDetail = null;

            parent.DetailVms.ForEach(dvm => dvm.Refresh());
        }

        /// <summary>
        /// Each view model is disposed before the lists drop it. Setting SelectedAsset to null also
        /// empties the per-kind collections, unless the selection was already null.
        /// </summary>
        private void ClearAssets()
        {
            DisposeAssets();

            Assets.Clear();
            SelectedAsset = null;
            MiscellaneousAssets.Clear();
            RealEstateAssets.Clear();
            SecurityAssets.Clear();
        }

        /// <summary>
        /// A new detail is created only when the provision has none. Creating one also resets
        /// AssetRetirementCapital and AssetRetirementPension to null. An existing detail is simply
        /// adopted, and Refresh builds its view models.
        /// </summary>
        public override void CreateAndInitializeDetails()
        {
            var provisionViewModel = ProvisionViewModel;
            if (provisionViewModel.Provision.AssetsDetail == null)
            {
                provisionViewModel.Provision.AssetsDetail = Repository.Instance.ProvisionVariants.CreateAssetsDetail();
                provisionViewModel.Provision.AssetRetirementCapital = default(decimal?);
                provisionViewModel.Provision.AssetRetirementPension = default(decimal?);
            }

            assetsDetail = provisionViewModel.Provision.AssetsDetail;

            Refresh();
        }

        /// <summary>
        /// Each kind is handled the same way. Existing view models of that kind are snapshotted,
        /// and each model is matched by Id; unmatched models get a new view model appended to
        /// Assets. Existing view models that matched no model are disposed and removed. Example:
        /// view models for misc Ids 1 and 2 against models 2 and 3 keep 2, add 3, and dispose 1.
        /// SingleOrDefault throws if two existing view models of one kind share an Id.
        /// </summary>
        public override void Refresh()
        {
            if (assetsDetail == null)
            {
                ClearAssets();
                return;
            }

            var miscAssets = Assets.OfType<AssetMiscellaneousViewModel>().ToList();
            var realEstateAssets = Assets.OfType<AssetRealEstateViewModel>().ToList();
            var securityAssest = Assets.OfType<AssetSecurityViewModel>().ToList();

            //Add missing assets
            var refreshedMiscAssets = new HashSet<AssetMiscellaneousViewModel>();
            // ToList walks a copy of the model list.
            foreach (var assetMisc in assetsDetail.AssetsMiscellaneous.ToList())
            {
                var viewModel = miscAssets.SingleOrDefault(p => p.AssetMiscellaneous.Id == assetMisc.Id);
                if (viewModel == null)
                {
                    viewModel = new AssetMiscellaneousViewModel(this, assetMisc);
                    Assets.Add(viewModel);
                }

                refreshedMiscAssets.Add(viewModel);
            }

            // The removal loop iterates this array while Assets and the per-kind collection are
            // changed inside it.
            var miscAssetVms = new AssetMiscellaneousViewModel[miscAssets.Count];
            miscAssets.CopyTo(miscAssetVms, 0);

            //Remove assets which are no longer assigned to this detail
            foreach (var viewModel in miscAssetVms)
            {
                if (refreshedMiscAssets.Contains(viewModel)) continue;
                viewModel.Dispose();
                Assets.Remove(viewModel);
                MiscellaneousAssets.Remove(viewModel);
            }

            //Add missing assets
            var refreshedRealEstates = new HashSet<AssetRealEstateViewModel>();
            foreach (var assetRealEstate in assetsDetail.RealEstates.ToList())
            {
                var viewModel = realEstateAssets.SingleOrDefault(p => p.AssetRealEstate.Id == assetRealEstate.Id);
                if (viewModel == null)
                {
                    viewModel = new AssetRealEstateViewModel(this, assetRealEstate);
                    Assets.Add(viewModel);
                }

                refreshedRealEstates.Add(viewModel);
            }

            var realEstateVms = new AssetRealEstateViewModel[realEstateAssets.Count];
            realEstateAssets.ToList().CopyTo(realEstateVms, 0);

            //Remove assets which are no longer assigned to this detail
            foreach (var viewModel in realEstateVms)
            {
                if (refreshedRealEstates.Contains(viewModel)) continue;
                viewModel.Dispose();
                Assets.Remove(viewModel);
                RealEstateAssets.Remove(viewModel);
            }

            //Add missing assets
            var refreshedSecurityAssets = new HashSet<AssetSecurityViewModel>();
            foreach (var assetSecurity in assetsDetail.Securities.ToList())
            {
                var viewModel = securityAssest.SingleOrDefault(p => p.AssetSecurity.Id == assetSecurity.Id);
                if (viewModel == null)
                {
                    viewModel = new AssetSecurityViewModel(this, assetSecurity);
                    Assets.Add(viewModel);
                }

                refreshedSecurityAssets.Add(viewModel);
            }

            var securityAssetVms = new AssetSecurityViewModel[securityAssest.Count];
            securityAssest.ToList().CopyTo(securityAssetVms, 0);

            //Remove assets which are no longer assigned to this detail
            foreach (var viewModel in securityAssetVms)
            {
                if (refreshedSecurityAssets.Contains(viewModel)) continue;
                viewModel.Dispose();
                Assets.Remove(viewModel);
                SecurityAssets.Remove(viewModel);
            }

            // A first asset is picked only when nothing is selected, as after the first Refresh or
            // after ClearAssets.
            if (SelectedAsset == null) SelectedAsset = Assets.FirstOrDefault();
        }

        #endregion

        #endregion
    }
}
