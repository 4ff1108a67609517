/*
 * Keeps one VariantViewModel per stored calculation variant and runs the family edit flow that
 * spans those variants. The variant list is built at construction and rebuilt on every repository
 * RepositoryLoaded event, and a defaulted variant is created and stored when the repository has
 * none. StartEditModeFamily snapshots a variant's family into backupFamily and opens a
 * FamilyManagerViewModel through EditViewModel. OkEdit, CancelEdit and ResetEdit later close that
 * edit: they apply, restore or clear the family on the backed-up variant, inside RecalcDelayed
 * scopes. Each assignment to EditViewModel re-raises the ViewProperties group here and in every
 * variant.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel.FamilyEdit;
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using BoOasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.DataManager;
using BoFamily = LorroTia.SelneRel.BusinessObjects.Family;
using BoPartnershipType = LorroTia.SelneRel.BusinessObjects.PartnershipType;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties.Resources;

    /// <summary>
    /// This is the main container ViewModel for all the master/detail-views of the module View.
    /// Methods and properties connected to a specific View/ViewModel will be located in
    /// there respective ViewModel, all methods affecting all or multiple ViewModels will
    /// stay in this class.
    /// </summary>
    public class OasiNonGainfulViewModel : ViewModelBasePropertyChangedGroup
    {
        /// <summary>
        /// Group key shared by the PropertyChangedGroup attributes and RefreshViewProperties, so
        /// every property tagged with it is re-raised in one call.
        /// </summary>
        private const string VIEW_PROPERTIES = "ViewProperties";
        #region Dependency Properties

        /// <summary>
        /// Registered under the name taken from the property lambda, with a null default;
        /// Initialize assigns a fresh collection before anything reads it.
        /// </summary>
        public static readonly DependencyProperty VariantViewModelsProperty =
            DependencyProperty.Register(PropertyHelper<OasiNonGainfulViewModel>.GetPropertyName(x => x.VariantViewModels),
                                        typeof(ObservableCollection<VariantViewModel>), typeof(OasiNonGainfulViewModel), new PropertyMetadata(null));

        public ObservableCollection<VariantViewModel> VariantViewModels
        {
            get => (ObservableCollection<VariantViewModel>)GetValue(VariantViewModelsProperty);
            set => SetValue(VariantViewModelsProperty, value);
        }

        /// <summary>
        /// True as soon as one variant reports IsWidowed, false for an empty list. It has no change
        /// notification of its own and relies on the ViewProperties group being raised.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public Boolean HasWidowedVariants => VariantViewModels.Any(variantViewModel => variantViewModel.IsWidowed);

        /// <summary>
        /// Holds the open family editor; it is non-null only between StartEditModeFamily and the
        /// end of an edit. The change callback re-raises EditViewTitle.
        /// </summary>
        public static readonly DependencyProperty EditViewModelProperty =
            DependencyProperty.Register(PropertyHelper<OasiNonGainfulViewModel>.GetPropertyName(p => p.EditViewModel),
                                        typeof(FamilyManagerViewModel), typeof(OasiNonGainfulViewModel),
                                        new PropertyMetadata(null, EditViewModelChanged));

        /// <summary>
        /// Static callback for EditViewModel changes. The "as" cast plus null-conditional call
        /// skips the raise when the sender is not this type.
        /// </summary>
        private static void EditViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OasiNonGainfulViewModel mainContainerViewModel = d as OasiNonGainfulViewModel;
            mainContainerViewModel?.RaisePropertyChanged(() => mainContainerViewModel.EditViewTitle);
        }

        public FamilyManagerViewModel EditViewModel
        {
            get => (FamilyManagerViewModel)GetValue(EditViewModelProperty);
            // SetValue fires EditViewModelChanged first. RefreshViewProperties then runs so that
            // bindings such as HasWidowedVariants and each variant's view properties reflect the
            // opened or closed editor.
            set
            {
                SetValue(EditViewModelProperty, value);
                RefreshViewProperties();
            }
        }

        /// <summary>
        /// A constant resource string; it is re-raised on editor changes only so bindings refresh
        /// when the edit view appears.
        /// </summary>
        public String EditViewTitle => Resources.FamilyEditTitle;

        private ICommand cancelEditCommand;
        /// <summary>
        /// Each command is created on first access and cached; the command parameter is ignored.
        /// </summary>
        public ICommand CancelEditCommand => cancelEditCommand ?? (cancelEditCommand = new RelayCommand(
            param => { CancelEdit(); }));

        private ICommand okEditCommand;
        public ICommand OkEditCommand => okEditCommand ?? (okEditCommand = new RelayCommand(
            param => { OkEdit(); } ));

        private void OkEdit()
        {
            FinalizingEditMode(cancel: false);
        }

        private void CancelEdit()
        {
            FinalizingEditMode(cancel: true);
        }

        private ICommand resetEditCommand;
        public ICommand ResetEditCommand => resetEditCommand ?? (resetEditCommand = new RelayCommand(
            param => { ResetEdit(); }));

        /// <summary>
        /// Drops the family of the variant being edited, in one delayed recalculation. The family
        /// is nulled, partnership is forced to Single, and SetFamily(null) is called. It works on
        /// backupFamily only when an editor is open, and it closes the editor either way.
        /// </summary>
        private void ResetEdit()
        {
            if (EditViewModel != null)
            {
                using (backupFamily.VariantViewModel.RecalcDelayed())
                {
                    backupFamily.VariantViewModel.OasiNonGainful.Family = null;
                    backupFamily.VariantViewModel.OasiNonGainful.Partnership = BoPartnershipType.Single;
                    backupFamily.VariantViewModel.SetFamily(null);
                }
            }
            EditViewModel = null;
        }

        /// <summary>
        /// Shared close path for OK and Cancel. The editor reference is captured first because
        /// EditViewModel is nulled later. The nested RecalcDelayed scopes let one recalculation
        /// cover every write.
        /// </summary>
        private void FinalizingEditMode(Boolean cancel)
        {
            FamilyManagerViewModel editViewModel = EditViewModel;

            // Without a backup no edit was ever started, so there is nothing to finalize.
            if (backupFamily == null)
            {
                EditViewModel = null;
                return;
            }

            // The outer delay wraps the whole close so that the restored values, the cleared
            // EditViewModel and ManagePensionsAndAssets all feed a single recalculation.
            using (backupFamily.VariantViewModel.RecalcDelayed())
            {
                if (editViewModel != null)
                {
                    // Cancel puts the pre-edit clone back. A null clone means the variant had no
                    // family when the edit started. In that case, the partnership and the leading
                    // and second person's name, gender and birth date are reset from the values
                    // held by the backup.
                    if (cancel)
                    {
                        using (backupFamily.VariantViewModel.RecalcDelayed())
                        {
                            backupFamily.VariantViewModel.OasiNonGainful.Family = backupFamily.ClonedFamily;
                            if (backupFamily.ClonedFamily == null)
                            {
                                backupFamily.VariantViewModel.OasiNonGainful.Partnership = backupFamily.OverriddenPartnership;
                                backupFamily.VariantViewModel.OasiNonGainful.NameLeading = backupFamily.OverriddenNameLeading;
                                backupFamily.VariantViewModel.OasiNonGainful.GenderLeading = backupFamily.OverriddenGenderLeading;
                                backupFamily.VariantViewModel.OasiNonGainful.DateOfBirthLeading = backupFamily.OverriddenDateOfBirthLeading;
                                backupFamily.VariantViewModel.OasiNonGainful.NameSecond = backupFamily.OverriddenNameSecond;
                                backupFamily.VariantViewModel.OasiNonGainful.GenderSecond = backupFamily.OverriddenGenderSecond;
                                backupFamily.VariantViewModel.OasiNonGainful.DateOfBirthSecond = backupFamily.OverriddenDateOfBirthSecond;
                            }
                        }
                    }
                    else
                    {
                        // OK hands the family currently on the business object, as edited in the
                        // editor, to the variant's SetFamily.
                        using (backupFamily.VariantViewModel.RecalcDelayed())
                        {
                            backupFamily.VariantViewModel.SetFamily(backupFamily.VariantViewModel.OasiNonGainful.Family);
                        }
                    }
                    // The editor is disposed only after its family has been written back or
                    // replaced.
                    editViewModel.Dispose();
                }

                // Closing the editor and re-running ManagePensionsAndAssets on the variant's
                // business object both happen inside the outer delay scope, so they feed the same
                // recalculation.
                EditViewModel = null;
                BusinessRules.ManagePensionsAndAssets(backupFamily.VariantViewModel.OasiNonGainful);
            }
        }

        /// <summary>
        /// Written by StartEditModeFamily and read by FinalizingEditMode and ResetEdit. Nothing
        /// here clears it, so it keeps pointing at the last edited variant.
        /// </summary>
        private BackupFamily backupFamily = null;

        /// <summary>
        /// Opens a family edit for one variant while a progress indicator is shown. Afterwards,
        /// EditViewModel is set and backupFamily refers to this variant.
        /// </summary>
        public void StartEditModeFamily(VariantViewModel variantViewModel)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                BoFamily oldFamily = variantViewModel.OasiNonGainful.Family;
                BoFamily oldFamilyClone = null;

                // The clone is taken before the editor can change the family, so Cancel can
                // restore the exact prior state.
                if (oldFamily != null)
                {
                    oldFamilyClone = oldFamily.Clone();
                }

                // The backup is created before CreateFamilyAndCleanupRelated nulls the variant's
                // separate partnership and person fields.
                backupFamily = new BackupFamily(oldFamilyClone, variantViewModel);

                if (oldFamily == null)
                {
                    // With no family, a new one is built from the variant's separate fields and
                    // attached to the variant, so the editor always receives a non-null family.
                    oldFamily = CreateFamilyAndCleanupRelated(variantViewModel);
                }

                // The editor is given only the partnership values the variant offers.
                var partnershipTypes = variantViewModel.AvailablePartnerships.Select(ap => ap.Value).ToList();
                EditViewModel = new FamilyManagerViewModel(oldFamily, partnershipTypes);
            }
        }
        #endregion // Dependency Properties

        #region Constructor
        public OasiNonGainfulViewModel()
        {
            Initialize();
        }
        #endregion // Constructor

        #region Private Methods

        /// <summary>
        /// This method refreshes all view related properties to ensure that the View
        /// is always synchronizing with the data of the ViewModel at startup and level changes.
        /// Call this method after you've changed many view related properties and want them to
        /// be updated again in the View. Or you may wnt to update only specific view related 
        /// properties by calling RaisePropertyChanged() manually.
        /// </summary>
        public void RefreshViewProperties()
        {
            // Raises every property tagged ViewProperties on this object, then asks each variant
            // to refresh its own view properties.
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);

            VariantViewModels.ForEach(variantViewModel => variantViewModel.RefreshViewProperties());
        }

        /// <summary>
        /// Loads the variants and subscribes to the reloading of the repository
        /// </summary>
        private void Initialize()
        {
            // The collection must exist before LoadVariants, which disposes and clears its current
            // contents.
            VariantViewModels = new ObservableCollection<VariantViewModel>();
            LoadVariants();

            // Each repository reload discards and rebuilds the variant list through LoadVariants.
            Repository.Instance.RepositoryLoaded += OnRepositoryLoaded;
        }

        /// <summary>
        /// Disposes and removes the old variant view models, then wraps each variant the calculator
        /// returns. If there are none, it creates one, fills in defaults and adds it to the
        /// calculator, so the list ends with at least one entry.
        /// </summary>
        private void LoadVariants()
        {
            VariantViewModels.ForEach(vm => vm.Dispose());
            VariantViewModels.Clear();
            var variants = Repository.Instance.OasiNonGainfulCalculator.GetOasiNonGainfulVariants();
            foreach (BoOasiNonGainful variant in variants)
            {
                var variantViewModel = new VariantViewModel(variant, this);
                VariantViewModels.Add(variantViewModel);
            }

            if (VariantViewModels.Count == 0)
            {
                BoOasiNonGainful oasiNonGainfulCalculation = BusinessObjectFactory.CreateVariant();
                LoadDefaultValues(oasiNonGainfulCalculation);
                Repository.Instance.OasiNonGainfulCalculator.AddOasiNonGainful(oasiNonGainfulCalculation);


                var variantViewModel = new VariantViewModel(oasiNonGainfulCalculation, this);
                VariantViewModels.Add(variantViewModel);
            }

            RefreshViewProperties();
        }

        /// <summary>
        /// Applies the shared default values and then the pension and asset rules to a variant. It
        /// is protected internal so other code in this assembly can reuse it.
        /// </summary>
        protected internal void LoadDefaultValues(BoOasiNonGainful variant)
        {
            ExchangeAndDefaultValues.Instance.LoadDefaultValues(variant);
            BusinessRules.ManagePensionsAndAssets(variant);
        }

        private void OnRepositoryLoaded(Object sender, EventArgs args)
        {
            LoadVariants();
        }

        /// <summary>
        /// Moves the variant's separate fields into a new family and empties them on the variant.
        /// For example, GenderLeading set to a value becomes PersonLeading.Gender, and
        /// GenderLeading becomes null. Partnership and birth dates move the same way. Names are
        /// only cleared, not copied. The family is attached to the variant and returned.
        /// </summary>
        private BoFamily CreateFamilyAndCleanupRelated(VariantViewModel variantViewModel)
        {
            BoFamily loadedFamily = Repository.Instance.FamilyHelper.CreateFamily();

            if (variantViewModel.OasiNonGainful.Partnership != null)
            {
                loadedFamily.Partnership = variantViewModel.OasiNonGainful.Partnership.Value;
                variantViewModel.OasiNonGainful.Partnership = null;
            }

            if (!String.IsNullOrEmpty(variantViewModel.OasiNonGainful.NameLeading))
            {
                variantViewModel.OasiNonGainful.NameLeading = null;
            }
            if (variantViewModel.OasiNonGainful.GenderLeading != null)
            {
                loadedFamily.PersonLeading.Gender = variantViewModel.OasiNonGainful.GenderLeading.Value;
                variantViewModel.OasiNonGainful.GenderLeading = null;
            }
            if (variantViewModel.OasiNonGainful.DateOfBirthLeading != null)
            {
                loadedFamily.PersonLeading.DateOfBirth = variantViewModel.OasiNonGainful.DateOfBirthLeading.Value;
                variantViewModel.OasiNonGainful.DateOfBirthLeading = null;
            }

            if (!String.IsNullOrEmpty(variantViewModel.OasiNonGainful.NameSecond))
            {
                variantViewModel.OasiNonGainful.NameSecond = null;
            }
            if (variantViewModel.OasiNonGainful.GenderSecond != null)
            {
                loadedFamily.PersonSecond.Gender = variantViewModel.OasiNonGainful.GenderSecond.Value;
                variantViewModel.OasiNonGainful.GenderSecond = null;
            }
            if (variantViewModel.OasiNonGainful.DateOfBirthSecond != null)
            {
                loadedFamily.PersonSecond.DateOfBirth = variantViewModel.OasiNonGainful.DateOfBirthSecond.Value;
                variantViewModel.OasiNonGainful.DateOfBirthSecond = null;
            }

            variantViewModel.OasiNonGainful.Family = loadedFamily;

            return loadedFamily;
        }
        #endregion
    }
}
