using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.ViewModel.Options
{
	/// <summary>
	/// View model for the general options page; it reads from and writes to
	/// SelneRelSettings.Instance, and nothing reaches the settings store until Save is called.
	/// </summary>
	internal class GeneralOptionsViewModel : ViewModelBase
	{
		#region Fields and Constants

		#region Commands

		private ICommand applySharedSettingsButtonCommand;

		private ICommand chooseDefaultSaveDirectoryCommand;

		#endregion // Commands

		private bool overrideCantonTaxableValueFromFederalTaxableValue;

		private string defaultSaveDirectoryPath;

		private bool isStatisticsEnabled;

		private bool isStatisticsEnabledEditable;

		private Language selectedLanguage;

		private Guid selectedStartupModuleId;

		private bool isApplySharedSettingsButtonVisible;

		#endregion // Fields and Constants

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GeneralOptionsViewModel" /> class.
		/// </summary>
		public GeneralOptionsViewModel()
		{
			// Initialize must run before Load, because Load selects a language and startup module
			// that the view binds against the Languages and AvailableModules lists.
			Initialize();
			Load();
		}

		#endregion // Constructors

		#region Properties

		#region Commands

		/// <summary>
		/// Gets the command to apply the shared settings to the user level.
		/// </summary>
		public ICommand ApplySharedSettingsButtonCommand => applySharedSettingsButtonCommand ?? (applySharedSettingsButtonCommand = new RelayCommand(param => ApplySharedSettings()));

		/// <summary>
		/// Gets the command to choose the default save directory.
		/// </summary>
		public ICommand ChooseDefaultSaveDirectoryCommand => chooseDefaultSaveDirectoryCommand ?? (chooseDefaultSaveDirectoryCommand = new RelayCommand(ChooseDefaultSaveDirectory));

		#endregion // Commands

		/// <summary>
		/// Gets or sets a value indicating whether overriding of cantonal taxable value from federal taxable value is active.
		/// </summary>
		public bool OverrideCantonTaxableValueFromFederalTaxableValue
		{
			get
			{
				return overrideCantonTaxableValueFromFederalTaxableValue;
			}
			set
			{
				overrideCantonTaxableValueFromFederalTaxableValue = value;
				// Visibility is recomputed on every change, but it depends only on the
				// shared-setting flags and not on this value.
				HandleButtonVisibility();
				RaisePropertyChanged(() => OverrideCantonTaxableValueFromFederalTaxableValue);
			}
		}

		/// <summary>
		/// Gets or sets the default save directory path.
		/// </summary>
		public string DefaultSaveDirectoryPath
		{
			get
			{
				return defaultSaveDirectoryPath;
			}
			set
			{
				defaultSaveDirectoryPath = value;
				HandleButtonVisibility();
				RaisePropertyChanged(nameof(DefaultSaveDirectoryPath));
			}
		}

		/// <summary>
		/// Gets a value indicating whether the default save directory path view is enabled.
		/// </summary>
		public bool IsDefaultSaveDirecotryPathViewEnabled => !SelneRelSettings.Instance.IsDefaultSaveDirecotryPathLocked;

		/// <summary>
		/// Gets or sets a value indicating whether statistics are enabled.
		/// </summary>
		public bool IsStatisticsEnabled
		{
			get
			{
				return isStatisticsEnabled;
			}
			set
			{
				isStatisticsEnabled = value;
				RaisePropertyChanged(nameof(IsStatisticsEnabled));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether is statistics enabled editable.
		/// </summary>
		public bool IsStatisticsEnabledEditable
		{
			get
			{
				return isStatisticsEnabledEditable;
			}
			set
			{
				isStatisticsEnabledEditable = value;
				RaisePropertyChanged(nameof(IsStatisticsEnabledEditable));
			}
		}

		/// <summary>
		/// Gets or sets the available languages.
		/// </summary>
		public ObservableCollection<Language> Languages { get; set; }

		/// <summary>
		/// Gets or sets the selected language.
		/// </summary>
		public Language SelectedLanguage
		{
			get
			{
				return selectedLanguage;
			}
			set
			{
				selectedLanguage = value;
				HandleButtonVisibility();
				RaisePropertyChanged(nameof(SelectedLanguage));
				// This runs after the property change is raised, so a restart prompt appears on
				// every assignment through this setter that differs from the active language. Load
				// sets the field directly and does not prompt.
				HandleLanguageChange();
			}
		}

		/// <summary>
		/// Gets or sets the selected startup module identifier.
		/// </summary>
		public Guid SelectedStartupModuleId
		{
			get
			{
				return selectedStartupModuleId;
			}
			set
			{
				selectedStartupModuleId = value;
				HandleButtonVisibility();
				RaisePropertyChanged(nameof(SelectedStartupModuleId));
			}
		}

		/// <summary>
		/// Gets or sets the available modules.
		/// </summary>
		public ObservableCollection<ITaxModule> AvailableModules { get; set; }

		/// <summary>
		/// Gets or sets the a value indicating whether the button to apply the shared settings is visible or not.
		/// </summary>
		public bool IsApplySharedSettingsButtonVisible
		{
			get
			{
				return isApplySharedSettingsButtonVisible;
			}
			set
			{
				isApplySharedSettingsButtonVisible = value;
				RaisePropertyChanged(() => IsApplySharedSettingsButtonVisible);
			}
		}

		#endregion // Properties

		#region Logic

		/// <summary>
		/// Saves the modified options.
		/// </summary>
		public void Save()
		{
			// SelectedLanguage must not be null here. Load always sets it, falling back to the
			// active language.
			SelneRelSettings.Instance.Language = SelectedLanguage.LanguageCode;
			SelneRelSettings.Instance.StartupModuleId = SelectedStartupModuleId;
			SelneRelSettings.Instance.OverwriteCantonValueFromFederal = OverrideCantonTaxableValueFromFederalTaxableValue;
			// A locked save path is never written back, so edits made while it is locked are
			// dropped.
			if (!SelneRelSettings.Instance.IsDefaultSaveDirecotryPathLocked)
			{
				SelneRelSettings.Instance.DefaultSaveDirecotryPath = DefaultSaveDirectoryPath;
			}

			// The statistics choice is stored only when the settings allow it to be edited.
			// Otherwise the loaded value stays in effect.
			if (SelneRelSettings.Instance.IsCustomerExperienceProgramEnabledEditable)
			{
				SelneRelSettings.Instance.CustomerExperienceProgramEnabled = IsStatisticsEnabled;
			}

			SelneRelSettings.Instance.Save();
		}

		/// <summary>
		/// Inits the view model.
		/// </summary>
		private void Initialize()
		{
			Languages = new ObservableCollection<Language>();
			Languages.AddRange(LanguageConfiguration.GetAvailableLanguages());

			AvailableModules = new ObservableCollection<ITaxModule>();
			var modules = TaxModuleManager.Instance.GetRegisteredModules();
			// Only modules that can be set as the startup module are offered, so a stored
			// StartupModuleId may match no entry in this list.
			AvailableModules.AddRange(modules.Where(module => module.CanBeSetAsStartupModule));
		}

		/// <summary>
		/// Loads the options off the config file.
		/// </summary>
		private void Load()
		{
			var language = LanguageConfiguration.GetLanguageFromKey(SelneRelSettings.Instance.Language);
			// If the stored key resolves to no known language, the active language is used, so
			// SelectedLanguage is never left null.
			selectedLanguage = language ?? ActiveLanguageConfiguration.GetActiveLanguage();
			RaisePropertyChanged(nameof(SelectedLanguage));

			SelectedStartupModuleId = SelneRelSettings.Instance.StartupModuleId;
			OverrideCantonTaxableValueFromFederalTaxableValue = SelneRelSettings.Instance.OverwriteCantonValueFromFederal;
			DefaultSaveDirectoryPath = SelneRelSettings.Instance.DefaultSaveDirecotryPath;
			IsStatisticsEnabled = SelneRelSettings.Instance.CustomerExperienceProgramEnabled;
			IsStatisticsEnabledEditable = SelneRelSettings.Instance.IsCustomerExperienceProgramEnabledEditable;
			// This repeats the call made by the setters above, so visibility is correct even if
			// those assignments change.
			HandleButtonVisibility();
		}

		/// <summary>
		/// Handles the event when the language has changed.
		/// </summary>
		private void HandleLanguageChange()
		{
			// A restart is needed only when the code differs from the running language.
			// Reselecting the current language does nothing.
			if (SelectedLanguage.LanguageCode != ActiveLanguageConfiguration.GetActiveLanguage().LanguageCode)
			{
				var result = MessageBox.Show(Properties.Resources.QuickSettingRestartRequiredContent,
					Properties.Resources.QuickSettingRestartRequiredTitle,
					MessageBoxButton.YesNo,
					MessageBoxImage.Asterisk);

				if (result == MessageBoxResult.Yes)
				{
					if (Repository.Instance.HasChangedSinceLastSnapshot())
					{
						// If the user declines or cancels saving the open return, the language is
						// left selected but not saved and no restart happens.
						if (!ViewModelLocator.MainWindow.LetUserConfirmedSaveCurrentSnapshotReturnDone())
						{
							return;
						}
						
						// Taking the snapshot marks the repository as unchanged, so the saved
						// state is the one the restarted process sees.
						Repository.Instance.TakeSnapshot();
					}

					// Save runs before the new process starts so that the new process reads the
					// chosen language.
					Save();
					System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
					// Shutdown comes after Process.Start. If the order were reversed, the
					// application could exit before the new process is launched.
					Application.Current.Shutdown();
				}
			}
		}

		/// <summary>
		/// Handles the visibility of buttons.
		/// </summary>
		private void HandleButtonVisibility()
		{
			// The button stays visible as long as any one of the four settings has a shared value
			// that a user value could override.
			IsApplySharedSettingsButtonVisible = SelneRelSettings.Instance.HasSharedSettingLanguage
												 || SelneRelSettings.Instance.HasSharedSettingOverwriteCantonValueFromFederal
												 || SelneRelSettings.Instance.HasSharedSettingStartupModuleId 
												 || SelneRelSettings.Instance.HasSharedSettingDefaultSaveDirectoryPath;
		}

		/// <summary>
		/// Applies the shared settings to the user level.
		/// </summary>
		private void ApplySharedSettings()
		{
			// Resetting the user-level values makes the shared values take effect. Load then
			// refreshes the page from them.
			SelneRelSettings.Instance.ResetUserSettingsLanguage();
			SelneRelSettings.Instance.ResetUserSettingStartupModuleId();
			SelneRelSettings.Instance.ResetUserSettingOverwriteCantonalFromFederal();
			SelneRelSettings.Instance.ResetUserSettingsDefaultSaveDirectory();
			Load();
			HandleLanguageChange();
		}

		/// <summary>
		/// Chooses the default save directory via a folder browser dialog.
		/// </summary>
		private void ChooseDefaultSaveDirectory(object sender)
		{
			DefaultSaveDirectoryPath = GetDirectory(DefaultSaveDirectoryPath, Properties.Resources.SelectDefaultSavePath);
		}

		/// <summary>
		/// Shows a folder browser dialog and returns the selected path.
		/// </summary>
		/// <param name="predefinedOpenPath">The path the dialog should be opened in.</param>
		/// <param name="description">The description of the opened dialog.</param>
		private static string GetDirectory(string predefinedOpenPath, string description)
		{
            // If the dialog is cancelled, the previous path is returned, so the property keeps its
            // old value.
            var selectedPath = predefinedOpenPath;

			using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				dialog.Description = description;
				dialog.SelectedPath = predefinedOpenPath;
				// The user can only pick existing folders, not create new ones.
				dialog.ShowNewFolderButton = false;
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					selectedPath = dialog.SelectedPath;
				}
			}

            return selectedPath;
		}

		#endregion //Logic
	}
}
