using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Logging.Exceptions;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic
{
	/// <summary>
	/// Service with methods / properties to manage Report Title Images.
	/// </summary>
	public class ReportTitleImageManager
	{
		#region Fields and Constants
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportTitleImageManager));

		
		private static readonly Lazy<ReportTitleImageManager> LazyInstance =
			new Lazy<ReportTitleImageManager>(() => new ReportTitleImageManager(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
		#endregion

		#region Properties
		/// <summary>
		/// Gets the singleton instance.
		/// </summary>
		public static ReportTitleImageManager Instance
		{
			get
			{
				return LazyInstance.Value;
			}
		}


		/// <summary>
		/// Gets and sets the path of the user defined report title image.
		/// </summary>
		/// <value>
		/// The user defined report title image path.
		/// </value>
		public string UserDefinedReportTitleImagePath
		{
			get { return ProvisionSettingsHandler.Instance.UserDefinedReportTitleImagePath; }
			set
			{
				if (CanChangeCustomImagePath() == false)
				{
					throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveCustomReportTitleImagePath);
				}

				// Stored without validation and not persisted until Save is called.
				ProvisionSettingsHandler.Instance.UserDefinedReportTitleImagePath = value;
			}
		}

		/// <summary>
		/// Gets the path of the shared / programm report title image.
		/// </summary>
		/// <value>
		/// The shared report title image path.
		/// </value>
		public string SharedReportTitleImagePath
		{
			get
			{
				if (!string.IsNullOrWhiteSpace(ProvisionSettingsHandler.Instance.SharedReportTitleImagePath))
				{
					// A relative shared path resolves against the process's current directory, not
					// the startup path.
					return Path.GetFullPath(ProvisionSettingsHandler.Instance.SharedReportTitleImagePath);
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gets the default report title image file.
		/// </summary>
		/// <value>
		/// The shared default report title image file.
		/// </value>
		public string SharedDefaultReportTitleImageFile
		{
			get { return ProvisionSettingsHandler.Instance.SharedDefaultReportTitleImageFile; }
		}

		/// <summary>
		/// Gets or sets the image which title image will be used.
		/// </summary>
		/// <value>
		/// The default image file.
		/// </value>
		public string DefaultImageFilename
		{
			get
			{
				// A locked default always returns the shared file, even when it is blank, and
				// ignores any user choice.
				if (ProvisionSettingsHandler.Instance.LockDefaultReportTitleImageFile)
				{
					return ProvisionSettingsHandler.Instance.SharedDefaultReportTitleImageFile;
				}

				if (string.IsNullOrWhiteSpace(ProvisionSettingsHandler.Instance.UserDefinedDefaultReportTitleImageFile) == false)
				{
					return ProvisionSettingsHandler.Instance.UserDefinedDefaultReportTitleImageFile;
				}

				// Unlike the user check above, this uses IsNullOrEmpty, so a whitespace-only
				// shared file name is returned as is.
				if (string.IsNullOrEmpty(ProvisionSettingsHandler.Instance.SharedDefaultReportTitleImageFile) == false)
				{
					return ProvisionSettingsHandler.Instance.SharedDefaultReportTitleImageFile;
				}

				// Last fallback when neither user nor shared file is set.
				return ProvisionSettingsHandler.Instance.SystemReportTitleImageFile;
			}
			set
			{
				if (ProvisionSettingsHandler.Instance.LockDefaultReportTitleImageFile)
				{
					throw new InvalidConfigurationParameterException(Properties.Resources.ExceptionInvalidSaveDefaultReportTitleImageFile);
				}

				// Only stored in memory; Save must be called to persist it.
				ProvisionSettingsHandler.Instance.UserDefinedDefaultReportTitleImageFile = value;
			}
		}
		#endregion
		
		#region Constructor
		private ReportTitleImageManager()
		{
		}
		#endregion

		#region File Filters
		private const string FILE_FILTER_SVG = "*.svg";
		private const string FILE_FILTER_PNG = "*.png";
		private const string FILE_FILTER_JPG = "*.jpg";
		#endregion

		#region Methods
		/// <summary>
		/// Gets all reporting image files from the user defined and
		/// the program defined logo path.
		/// </summary>
		/// <param name="overrideUserDefinedTitleImagePath">The override user defined title image path, leave empty to get UserDefinedReportTitleImagePath.</param>
		/// <returns>
		/// A collection of all png, jpeg and svg files from the user defined and
		/// the program defined logo path. If no files were found, an empty collection
		/// is returned.
		/// </returns>
		public ICollection<string> GetImageFiles(string overrideUserDefinedTitleImagePath = null)
		{
			var imageFiles = new Collection<string>();

			// Program images are skipped when only shared title images are allowed; the shared or
			// user folder is still searched below.
			if (ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportTitleImage == false)
			{
				var sharedImageFiles =
					LoadReportingFilesInAssemblyPath(ProvisionSettingsHandler.Instance.SystemReportTitleImagePath,
					                                 FILE_FILTER_SVG, FILE_FILTER_PNG, FILE_FILTER_JPG);
				imageFiles.AddRange(sharedImageFiles);
			}

			// A non-null override, even an empty string, replaces the configured folder; only null
			// falls back to GetReportTitleImagePath.
			var customImageFiles = LoadFileNames(overrideUserDefinedTitleImagePath ?? GetReportTitleImagePath(),
			                                     FILE_FILTER_SVG, FILE_FILTER_PNG, FILE_FILTER_JPG);

			imageFiles.AddRange(customImageFiles);

			return imageFiles;
		}

		/// <summary>
		/// Can set user define logo path regarding configuration file.
		/// </summary>
		/// <returns>The availability</returns>
		public bool CanChangeCustomImagePath()
		{
			return ProvisionSettingsHandler.Instance.LockCustomReportTitleImagePath == false && ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportTitleImage == false;
		}

		/// <summary>
		/// Can set the default image file regarding configuration file.
		/// </summary>
		/// <returns>The availability</returns>
		public bool CanChangeDefaultImageFile()
		{
			return ProvisionSettingsHandler.Instance.LockDefaultReportTitleImageFile == false;
		}

		/// <summary>
		/// Writes the properties to the settings-file.
		/// </summary>
		public void Save()
		{
			ProvisionSettingsHandler.Instance.Save();
		}

        /// <summary>
        /// Returns the fullpath of the currently used image path
        /// </summary>
        /// <returns>The currently used image path</returns>
		public string GetReportTitleImagePath()
		{
			// The user folder is used only when it is allowed and set; otherwise the shared folder
			// is made absolute. If the shared folder is blank too, the user value is returned as
			// is, which may be null or blank.
			if (ProvisionSettingsHandler.Instance.HasOnlySharedSettingReportTitleImage || ProvisionSettingsHandler.Instance.LockCustomReportTitleImagePath || string.IsNullOrWhiteSpace(ProvisionSettingsHandler.Instance.UserDefinedReportTitleImagePath))
			{
				if (!string.IsNullOrWhiteSpace(ProvisionSettingsHandler.Instance.SharedReportTitleImagePath))
				{
					return Path.GetFullPath(ProvisionSettingsHandler.Instance.SharedReportTitleImagePath);
				}
			}

			return ProvisionSettingsHandler.Instance.UserDefinedReportTitleImagePath;
		}

		/// <summary>
		/// Loads the reporting files in assembly path.
		/// </summary>
		/// <param name="subFolder">The sub folder.</param>
		/// <param name="filesFilters">The files filters.</param>
		/// <remarks>StartupPath is used as base path</remarks>
		/// <remarks>subFolder is appended to assembly path</remarks>
		/// <remarks>if no filter is given, the extension filter is skipped</remarks>
		/// <returns>A collection of file names</returns>
		private static List<string> LoadReportingFilesInAssemblyPath(string subFolder, params string[] filesFilters)
		{
			var imageFiles = new List<string>();

			// subFolder is always taken relative to the startup path, unless it is rooted, in
			// which case Path.Combine returns it unchanged.
			var reportTitleImageLibraryPath = Path.Combine(AssemblyHelper.GetStartupPath(), subFolder);

			imageFiles.AddRange(LoadFileNames(reportTitleImageLibraryPath, filesFilters));

			return imageFiles;
		}

		/// <summary>
		/// Loads the report titles of the given path.
		/// </summary>
		/// <remarks>
		/// If the given file path exists relative to the current directory, this file path is used.
		/// Otherwise the directory is searched inside of the startup path
		/// </remarks>
		/// <param name="filePath">The file path.</param>
		/// <param name="filesFilters">The files filters.</param>
		/// <returns>
		/// A collection of file names from the path
		/// </returns>
		private static List<string> LoadFileNames(string filePath, params string[] filesFilters)
		{
			var loadedFiles = new List<string>();

			// ExpandEnvironmentVariables throws on null, so a null path here raises
			// ArgumentNullException before the try block.
			filePath = Environment.ExpandEnvironmentVariables(filePath);

			// A path not found relative to the current directory is tried again under the startup
			// path. Path.Combine returns filePath itself when it is rooted.
			if (Directory.Exists(filePath) == false)
			{
				var startupPath = Path.Combine(AssemblyHelper.GetStartupPath(), filePath);

				if (Directory.Exists(startupPath))
				{
					filePath = startupPath;
				}
			}

			if (Directory.Exists(filePath))
			{
				Logger.DebugFormat("Loading reporting files from path '{0}'", filePath);

				try
				{
					if (filesFilters.Any() == false)
					{
						loadedFiles.AddRange(Directory.GetFiles(filePath));
					}
					else
					{
						foreach (var fileFilter in filesFilters)
						{
							// Each filter runs its own search, so a file matching two patterns
							// would appear twice. Results are full paths, not bare names.
							loadedFiles.AddRange(Directory.GetFiles(filePath, fileFilter));
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Error("Getting reporting files failed", ex);
				}
			}
			else
			{
				// A missing folder is not an error: the result is an empty list.
				Logger.WarnFormat("Loading reporting files: directory '{0}' does not exists", filePath);
			}
			return loadedFiles;
		}
		#endregion
	}
}
