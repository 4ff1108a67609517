using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Linq.Expressions;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Standard.Logic;
using LorroTia.SelneRel.ViewModel.Options;
using Language = LorroTia.EvriVia.UtilitiesStandard.Localization.Language;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    /// <summary>
    ///     This Class is the ViewModel for ProvisionAnalysis OptionsPage Report 
    /// </summary>
    public class ProvisionReportOptionsPageViewModel : ViewModelBase
    {
        readonly IList<Language> sortedAvailableLanguages;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProvisionReportOptionsPageViewModel"/> class.
        /// </summary>
        public ProvisionReportOptionsPageViewModel()
        {
            // The languages are read once and shared by every layout and introduction view model
            // that this page creates.
            sortedAvailableLanguages = LanguageConfiguration.GetAvailableLanguages().ToList();

            // Load runs in the constructor, after sortedAvailableLanguages is set, because the
            // view models created in Load need the language list.
            Load();
        }

        /// <summary>
        ///     Gets the list of report layouts.
        /// </summary>
        public ObservableCollection<ReportLayoutViewModel> ReportLayouts { get; } = new ObservableCollection<ReportLayoutViewModel>();

        /// <summary>
        /// Gets the list of available report layouts for default selection.
        /// This has to be a clone of the actual list of report layouts, as the Combobox otherwise
        /// will switch the SelectedItem to the actual value when the list is emptied on layout unload.
        /// </summary>
        /// <value>The list of available report layouts for default selection.</value>
        public IList<ReportLayoutViewModel> AvailableReportLayoutsForDefaultSelection => ReportLayouts.Where(item => item.LayoutId != Guid.Empty).ToList();

        /// <summary>
        /// Gets or sets the currently selected report layout, either custom or predefined.
        /// </summary>
        /// <value>The selected report layout.</value>
        public ReportLayoutViewModel SelectedDefaultReportLayout
        {
            get { return selectedDefaultReportLayout; }
            set
            {
                selectedDefaultReportLayout = value;
                RaisePropertyChanged(nameof(SelectedDefaultReportLayout));
            }
        }

        private ReportLayoutViewModel selectedDefaultReportLayout;

        /// <summary>
        /// Gets a value indicating whether the user can change the default report layout.
        /// </summary>
        /// <value><c>True</c> if the user can change the default report layout, else <c>false</c>.</value>
        public bool CanChangeDefaultReportLayout => ReportLayoutManager.Instance.CanChangeDefaultLayout();

        /// <summary>
        ///     Gets or sets the selected report layout.
        /// </summary>
        public ReportLayoutViewModel SelectedReportLayout
        {
            get { return selectedReportLayout; }
            set
            {
                selectedReportLayout = value;
                RaisePropertyChanged(nameof(SelectedReportLayout));
                // Editability depends on the selection, so its change is raised here too.
                RaisePropertyChanged(() => IsSelectedReportLayoutEditable);
            }
        }

        private ReportLayoutViewModel selectedReportLayout;

        /// <summary>
        /// Gets a value indicating whether the selected report layout is editable
        /// </summary>
        public bool IsSelectedReportLayoutEditable => SelectedReportLayout != null && !SelectedReportLayout.IsReadOnly;

        /// <summary>
        /// Gets a value indicating whether only shared settings report layous are available.
        /// </summary>
        /// <remarks>
        /// This is the case, if no user defined report layouts are supported. In this case, all report layouts are loaded from the config data
        /// and the user cannot save user defined report layouts.
        /// </remarks>
        /// <value><c>True</c> if the user has only shared report layouts, else <c>false</c>.</value>
        // ReSharper disable once UnusedMember.Global - used for UI binding
        public bool HasOnlySharedSettingReportLayouts => !ReportLayoutManager.Instance.CanSaveUserDefinedReportLayouts();

        /// <summary>
        ///     Gets the images for title images.
        /// </summary>
        public ObservableCollection<ReportingLogoFileViewModel> AvailableTitleImages { get; } = new ObservableCollection<ReportingLogoFileViewModel>();

        /// <summary>
        ///     Gets or sets the user defined report title image path.
        /// </summary>
        public string UserDefinedReportTitleImagePath
        {
            get { return userDefinedReportTitleImagePath; }
            set
            {
                userDefinedReportTitleImagePath = value;
                RaisePropertyChanged(nameof(UserDefinedReportTitleImagePath));
                // Changing the folder reloads the image list. This setter then raises the change
                // for the default image, whose value LoadTitleImages may have replaced.
                LoadTitleImages();
                RaisePropertyChanged(() => SelectedDefaultTitleImage);
                RaisePropertyChanged(() => CanUseSharedSettingTitleImagePath);
            }
        }

        private string userDefinedReportTitleImagePath;

        /// <summary>
        ///     Gets the ability the change the user defined report title image path.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is user defined report title image path editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsCustomTitleImagePathEditable => ReportTitleImageManager.Instance.CanChangeCustomImagePath();

        /// <summary>
        ///     Gets or sets the selected default title image.
        /// </summary>
        public ReportingLogoFileViewModel SelectedDefaultTitleImage
        {
            get { return selectedDefaultTitleImage; }
            set
            {
                selectedDefaultTitleImage = value;
                RaisePropertyChanged(nameof(SelectedDefaultTitleImage));
            }
        }

        private ReportingLogoFileViewModel selectedDefaultTitleImage;

        /// <summary>
        /// Gets a value indicating whether this instance is default title image file editable.
        /// </summary>
        public bool IsDefaultTitleImageFileEditable => ReportTitleImageManager.Instance.CanChangeDefaultImageFile();

        /// <summary>
        /// Gets the list of available report introduction items for default selection.
        /// This has to be a clone of the actual list of report introduction items, as the Combobox otherwise
        /// will switch the SelectedItem to the actual value when the list is emptied on layout unload.
        /// </summary>
        /// <value>The list of available report introduction items for default selection.</value>
        public IList<ReportIntroductionItemViewModel> AvailableReportIntroductionItemsForDefaultSelection => ReportIntroductionItems.Where(item => item.IntroductionItem.Id != Guid.Empty).ToList();

        /// <summary>
        /// Gets or sets the currently selected introduction item, either custom or predefined.
        /// </summary>
        /// <value>The selected introduction item.</value>
        public IntroductionItem SelectedDefaultIntroductionItem
        {
            get { return selectedDefaultIntroductionItem; }
            set
            {
                selectedDefaultIntroductionItem = value;
                RaisePropertyChanged(nameof(SelectedDefaultIntroductionItem));
            }
        }

        private IntroductionItem selectedDefaultIntroductionItem;

        /// <summary>
        /// Gets a value indicating whether the user can change the default introduction item.
        /// </summary>
        /// <value><c>True</c> if the user can change the default introduction item, else <c>false</c>.</value>
        public bool CanChangeDefaultIntroductionItem => ReportIntroductionItemManager.Instance.CanChangeDefaultIntroductionItem();

        /// <summary>
        ///     Gets or sets the selected introduction item.
        /// </summary>
        public ReportIntroductionItemViewModel SelectedIntroductionItem
        {
            get { return selectedIntroductionItem; }
            set
            {
                selectedIntroductionItem = value;
                RaisePropertyChanged(nameof(SelectedIntroductionItem));
            }
        }

        private ReportIntroductionItemViewModel selectedIntroductionItem;

        /// <summary>
        /// Gets the list of report introduction items.
        /// </summary>
        public ObservableCollection<ReportIntroductionItemViewModel> ReportIntroductionItems { get; } = new ObservableCollection<ReportIntroductionItemViewModel>();

        /// <summary>
        /// Gets a value indicating whether only shared settings report introduction items are available.
        /// </summary>
        /// <remarks>
        /// This is the case, if no user defined report introduction items are supported. In this case, all report introduction items are loaded from the config data
        /// and the user cannot save user defined report introduction items.
        /// </remarks>
        /// <value><c>True</c> if the user has only shared report introduction items, else <c>false</c>.</value>
        // ReSharper disable once UnusedMember.Global - used for UI binding
        public bool HasOnlySharedSettingReportIntroductionItems => !ReportIntroductionItemManager.Instance.CanSaveUserDefinedReportIntroductionItems();

        /// <summary>
        /// Gets a value indicating whether the shared setting title image path should be usable.
        /// </summary>
        /// <value><c> true</c> if the user can use the shared setting title path; otherwise, <c>false</c>.</value>
        public bool CanUseSharedSettingTitleImagePath => ReportTitleImageManager.Instance.CanChangeCustomImagePath()
                                                         && !string.IsNullOrWhiteSpace(ReportTitleImageManager.Instance.SharedReportTitleImagePath);

        #region AddReportLayoutCommand

        private ICommand addReportLayoutCommand;

        /// <summary>
        ///     Gets the add report layout command.
        /// </summary>
        public ICommand AddReportLayoutCommand => addReportLayoutCommand ?? (addReportLayoutCommand = new RelayCommand(param => AddReportLayout(), null));

        private void AddReportLayout()
        {
            LocalizableString newName = LocalizableString.CreateAndInitializeWithDefaultText(sortedAvailableLanguages, Resources.NewReportLayout);
            // A fresh Guid keeps the new layout out of the default-selection filter, which drops
            // Guid.Empty.
            ReportLayoutItem reportLayoutItem = new ReportLayoutItem() { Id = Guid.NewGuid(), LocalizedName = newName };
            ReportLayoutViewModel newReportLayoutViewModel = new ReportLayoutViewModel(this, reportLayoutItem, false, sortedAvailableLanguages);
            ReportLayouts.Add(newReportLayoutViewModel);
            // The new layout is selected so that it can be edited right away. The list used for
            // default selection is refreshed because it is a snapshot.
            SelectedReportLayout = newReportLayoutViewModel;
            RaisePropertyChanged(() => AvailableReportLayoutsForDefaultSelection);
        }

        #endregion

        #region AddReportIntroductionItemCommand

        private ICommand addReportIntroductionItemCommand;

        /// <summary>
        /// Gets the add report introduction item command.
        /// </summary>
        public ICommand AddReportIntroductionItemCommand => addReportIntroductionItemCommand ?? (addReportIntroductionItemCommand = new RelayCommand(param => AddReportIntroductionItem(), null));

        private void AddReportIntroductionItem()
        {
            LocalizableString newName = LocalizableString.CreateAndInitializeWithDefaultText(sortedAvailableLanguages, Resources.NewReportIntroductionItem);
            LocalizableString newText = LocalizableString.CreateAndInitializeWithDefaultText(sortedAvailableLanguages, string.Empty);
            IntroductionItem introductionItem = new IntroductionItem(Guid.NewGuid(), newName, newText);
            // New items are created as editable (not read-only), so Save includes them. Unlike
            // layouts, a new item is not selected automatically.
            ReportIntroductionItemViewModel newLanguageViewModel = new ReportIntroductionItemViewModel(this, introductionItem, false, sortedAvailableLanguages);
            ReportIntroductionItems.Add(newLanguageViewModel);
            RaisePropertyChanged(() => AvailableReportIntroductionItemsForDefaultSelection);
        }

        #endregion

        #region ChooseUserDefinedTitleImagePathCommand

        private ICommand chooseUserDefinedTitleImagePathCommand;

        /// <summary>
        ///     Gets the choose report title path.
        /// </summary>
        public ICommand ChooseUserDefinedTitleImagePathCommand => chooseUserDefinedTitleImagePathCommand ??
                                                                  (chooseUserDefinedTitleImagePathCommand =
                                                                      new RelayCommand(param => SetUserDefinedReportTitleImagePath(), null));

        private void SetUserDefinedReportTitleImagePath()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.Description = Resources.SelectReportTitleImagePath;
                dialog.SelectedPath = UserDefinedReportTitleImagePath;
                dialog.ShowNewFolderButton = true;
                // The folder changes only when the dialog is confirmed; cancelling keeps the
                // current path.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    UserDefinedReportTitleImagePath = dialog.SelectedPath;
                }
            }
        }

        #endregion

        #region ApplySharedSettingsButtonCommand

        private ICommand applySharedSettingsButtonCommand;

        // ReSharper disable once UnusedMember.Global - used for UI binding
        public ICommand ApplySharedSettingsButtonCommand => applySharedSettingsButtonCommand ?? (applySharedSettingsButtonCommand = new RelayCommand(param => ApplySharedSettings(), null));

        private void ApplySharedSettings()
        {
            // The shared folder is assigned first, so the setter reloads AvailableTitleImages from
            // it before the shared default file is searched for. Reversing the two steps would
            // search the old folder.
            UserDefinedReportTitleImagePath = ReportTitleImageManager.Instance.SharedReportTitleImagePath;
            ReportingLogoFileViewModel sharedTitleImage =
                AvailableTitleImages.FirstOrDefault(
                    image => string.Equals(image.FileName, ReportTitleImageManager.Instance.SharedDefaultReportTitleImageFile, StringComparison.OrdinalIgnoreCase));
            // If the shared default file is missing from the shared folder, the default picked by
            // LoadTitleImages is kept.
            if (sharedTitleImage != null)
            {
                SelectedDefaultTitleImage = sharedTitleImage;
            }
        }

        #endregion

        /// <summary>
        ///     Deletes the report layout.
        /// </summary>
        /// <param name="reportLayoutViewModel">The report layout view model.</param>
        public void DeleteReportLayout(ReportLayoutViewModel reportLayoutViewModel)
        {
            // The default is moved away before the item is removed, so the combobox never holds an
            // item that is gone. The first other layout becomes the default, or null if none is left.
            if (SelectedDefaultReportLayout == reportLayoutViewModel)
            {
                SelectedDefaultReportLayout = ReportLayouts.FirstOrDefault(item => item != reportLayoutViewModel);
            }

            ReportLayouts.Remove(reportLayoutViewModel);
            RaisePropertyChanged(() => AvailableReportLayoutsForDefaultSelection);
        }

        /// <summary>
        /// Deletes the report introduction item.
        /// </summary>
        /// <param name="reportIntroductionItemViewModel">The report introduction item view model.</param>
        public void DeleteReportIntroductionItem(ReportIntroductionItemViewModel reportIntroductionItemViewModel)
        {
            // This compares IntroductionItem references, because SelectedDefaultIntroductionItem
            // stores the model, not its view model. The same fallback as for layouts applies.
            if (SelectedDefaultIntroductionItem == reportIntroductionItemViewModel.IntroductionItem)
            {
                SelectedDefaultIntroductionItem = ReportIntroductionItems.FirstOrDefault(item => item != reportIntroductionItemViewModel)?.IntroductionItem;
            }

            ReportIntroductionItems.Remove(reportIntroductionItemViewModel);
            RaisePropertyChanged(() => AvailableReportIntroductionItemsForDefaultSelection);
        }

        /// <summary>
        ///     Saves this instance.
        /// </summary>
        public void Save()
        {
            // Cannot use ViewModelBase.SaveAction, as this does not support explicit XAML binding, and between the page there is no data context inheritance due to the DevExpress ribbon

            if (ReportLayoutManager.Instance.CanSaveUserDefinedReportLayouts())
            {
                // Only the user's own (non read-only) layouts are passed in. The manager replaces
                // the stored user layouts with this list, so deleted items disappear from storage.
                List<ReportLayoutItem> reportLayoutItems = ReportLayouts.Where(p => !p.IsReadOnly).Select(p => p.ReportLayout).ToList();
                ReportLayoutManager.Instance.SaveUserDefinedReportLayoutsAndRemoveExisting(reportLayoutItems);
            }

            if (ReportLayoutManager.Instance.CanChangeDefaultLayout())
            {
                // A null default is saved as Guid.Empty.
                ReportLayoutManager.Instance.SaveDefaultReportLayout(SelectedDefaultReportLayout?.LayoutId ?? Guid.Empty);
            }

            if (ReportIntroductionItemManager.Instance.CanSaveUserDefinedReportIntroductionItems())
            {
                // Same replace-all rule as for layouts. Shared items are read-only and are never
                // written back.
                List<IntroductionItem> IntroductionItems = ReportIntroductionItems.Where(s => !s.IsReadOnly).Select(s => s.IntroductionItem).ToList();
                ReportIntroductionItemManager.Instance.SaveUserDefinedReportIntroductionItemAndRemoveExisting(IntroductionItems);
            }

            if (ReportIntroductionItemManager.Instance.CanChangeDefaultIntroductionItem())
            {
                // A null default is saved as Guid.Empty.
                ReportIntroductionItemManager.Instance.SaveDefaultIntroductionItem(SelectedDefaultIntroductionItem?.Id ?? Guid.Empty);
            }

            if (ReportTitleImageManager.Instance.CanChangeCustomImagePath())
            {
                ReportTitleImageManager.Instance.UserDefinedReportTitleImagePath = UserDefinedReportTitleImagePath;
            }

            // A null image selection, for example from an empty folder, leaves the stored default
            // file name unchanged.
            if (ReportTitleImageManager.Instance.CanChangeDefaultImageFile() && SelectedDefaultTitleImage != null)
            {
                ReportTitleImageManager.Instance.DefaultImageFilename = SelectedDefaultTitleImage.FileName;
            }

            // The title image settings are persisted in one call, and only if at least one of them
            // may be changed.
            if (ReportTitleImageManager.Instance.CanChangeCustomImagePath() || ReportTitleImageManager.Instance.CanChangeDefaultImageFile())
            {
                ReportTitleImageManager.Instance.Save();
            }
        }

        private void Load()
        {
            bool canSaveUserDefinedReportLayout = ReportLayoutManager.Instance.CanSaveUserDefinedReportLayouts();
            // Shared items are added first and marked read-only. User-defined items are appended
            // after them only when they can be saved, so shared items come first in the list.
            foreach (ReportLayoutItem sharedSetting in ReportLayoutManager.Instance.GetReportLayouts(canSaveUserDefinedReportLayout, false, true))
            {
                ReportLayoutViewModel sharedSettingViewModel = new ReportLayoutViewModel(this, sharedSetting, true, sortedAvailableLanguages);
                ReportLayouts.Add(sharedSettingViewModel);
            }

            if (canSaveUserDefinedReportLayout)
            {
                foreach (ReportLayoutItem reportLayoutItem in ReportLayoutManager.Instance.GetReportLayouts(false, true, false))
                {
                    ReportLayoutViewModel userDefinedSettingViewModel = new ReportLayoutViewModel(this, reportLayoutItem, false, sortedAvailableLanguages);
                    ReportLayouts.Add(userDefinedSettingViewModel);
                }
            }

            SelectedReportLayout = ReportLayouts.FirstOrDefault();
            // SingleOrDefault throws if two loaded layouts share the default's Id. If no layout
            // matches, or there is no default, the selection stays null.
            SelectedDefaultReportLayout = ReportLayouts.SingleOrDefault(item => item.LayoutId == ReportLayoutManager.Instance.GetDefaultReportLayout()?.Id);

            bool canSaveUserDefinedIntroductionItems = ReportIntroductionItemManager.Instance.CanSaveUserDefinedReportIntroductionItems();
            ReportIntroductionItems.AddRange(ReportIntroductionItemManager.Instance.GetIntroductionItems(canSaveUserDefinedIntroductionItems, false, true)
                .Select(introductionItem => new ReportIntroductionItemViewModel(this, introductionItem, true, sortedAvailableLanguages)));

            if (canSaveUserDefinedIntroductionItems)
            {
                ReportIntroductionItems.AddRange(ReportIntroductionItemManager.Instance.GetIntroductionItems(false, true, false)
                    .Select(introductionItem => new ReportIntroductionItemViewModel(this, introductionItem, false, sortedAvailableLanguages)));
            }

            SelectedDefaultIntroductionItem = ReportIntroductionItemManager.Instance.GetDefaultIntroductionItem();
            // Starts on the default item when it is present in the list by reference; otherwise
            // the first item is used, or null for an empty list.
            SelectedIntroductionItem = ReportIntroductionItems.FirstOrDefault(intro => intro.IntroductionItem == SelectedDefaultIntroductionItem)
                                       ?? ReportIntroductionItems.FirstOrDefault();

            // Assigning through the property triggers LoadTitleImages, which fills the image list
            // and picks the default image. This must run last, because the constructor calls Load
            // only once.
            UserDefinedReportTitleImagePath = ReportTitleImageManager.Instance.GetReportTitleImagePath();
        }

        private void LoadTitleImages()
        {
            // Remember the current default image name before clearing the list, because clearing
            // can reset the combobox selection. On first load the selection is still null, so the
            // stored default file name from the manager is used instead.
            string selectedTitleImageFilename = SelectedDefaultTitleImage?.FileName ?? ReportTitleImageManager.Instance.DefaultImageFilename;
            AvailableTitleImages.Clear();
            ICollection<string> images = ReportTitleImageManager.Instance.GetImageFiles(UserDefinedReportTitleImagePath);
            AvailableTitleImages.AddRange(images.Select(image => new ReportingLogoFileViewModel(image)));
            if (!AvailableTitleImages.Any())
            {
                return;
            }

            // File names are matched ignoring case, so "Logo.PNG" and "logo.png" count as the same
            // image.
            ReportingLogoFileViewModel titleImage = AvailableTitleImages.FirstOrDefault(image =>
                image.FileName.Equals(selectedTitleImageFilename, StringComparison.InvariantCultureIgnoreCase));

            // If the remembered file is not in the new folder, the first image becomes the
            // default, so a valid default is kept whenever the folder has images. For an empty
            // folder the method returns early and the previous selection is left as it was.
            SelectedDefaultTitleImage = titleImage ?? AvailableTitleImages.First();
        }
    }
}
