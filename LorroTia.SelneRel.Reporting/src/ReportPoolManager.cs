using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.Utilities.FileArchive;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Reporting.Definition;
using LorroTia.SelneRel.Reporting.Properties;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

#pragma warning disable NoLocalization

namespace LorroTia.SelneRel.Reporting
{
	/// <summary>
	///     Checks directories containing report definition files and parses the reports
	/// </summary>
	internal class ReportPoolManager
	{
		/// <summary>
		///     Name of the file that contains information about all existing report archives
		/// </summary>
		private const string ARCHIVE_LIST_FILE_NAME = "ReportArchives.xml";

		/// <summary>
		/// Static state here is not synchronized: the lazy singleton and both dictionaries assume
		/// calls come from one thread.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportPoolManager));

		/// <summary>
		///     Instance implementation for the singleton
		/// </summary>
		private static ReportPoolManager instance;

		private string reportingBasePath;

		private readonly IDictionary<Guid, TaxReportArchive> reportArchivesList = new Dictionary<Guid, TaxReportArchive>();
		private readonly IDictionary<Guid, List<ReportArchiveDescriptor>> reportFilesList = new Dictionary<Guid, List<ReportArchiveDescriptor>>();

		private ReportPoolManager()
		{
			InitializeReportingPool();
		}

		/// <summary>
		///     The reportPoolManager instance
		///     Supports singleton access
		/// </summary>
		internal static ReportPoolManager Instance
		{
			get
			{
				try
				{
					// Lazy creation without a lock. If the constructor throws, instance stays
					// null, so the next access tries again after the error is logged.
					return instance ?? (instance = new ReportPoolManager());
				}
				catch (Exception ex)
				{
					Logger.Error("Creating reporting pool instance failed", ex);
					throw;
				}
			}
		}

		/// <summary>
		///     Looks up a report header and returns the internal report header
		/// </summary>
		/// <param name="reportId"></param>
		/// <returns></returns>
		public ReportDefinition GetReportDefintion(Guid reportId)
		{
			// Lazy load on a cache miss. If the id is unknown, LoadArchive returns null; Add then
			// stores the null, and the .Header access below throws NullReferenceException.
			if (!reportArchivesList.TryGetValue(reportId, out var reporting))
			{
				reporting = LoadArchive(reportId);
				// add to available archives
				reportArchivesList.Add(reportId, reporting);
			}

			return reporting.Header;
		}

		/// <summary>
		///     Looks up a report archive and returns its reporting files
		/// </summary>
		/// <param name="reportId"></param>
		/// <returns></returns>
		internal ReportingArchive GetReportFiles(Guid reportId)
		{
			if (!reportArchivesList.TryGetValue(reportId, out var reporting))
			{
				reporting = LoadArchive(reportId);
				// add to available archives
				reportArchivesList.Add(reportId, reporting);
			}

			var reportArchive = new ReportingArchive();
			// A new archive object is made for each call, but the file entries are the same
			// objects as in the cached header.
			reportArchive.ReportingFiles.AddRange(reporting.Header.ReportingFiles);
			return reportArchive;
		}

		/// <summary>
		///     Returns the list of available reports of a module
		/// </summary>
		/// <param name="module"></param>
		/// <returns></returns>
		internal IList<ReportArchiveDescriptor> GetReportFilesList(Guid module)
		{
			// Returns the cached list itself; an unknown module gets a fresh empty list that is
			// not stored.
			if (reportFilesList.TryGetValue(module, out var reportsList))
			{
				return reportsList;
			}

			return new List<ReportArchiveDescriptor>();
		}

		/// <summary>
		///     The base path to look for reports
		/// </summary>
		internal string ReportingBasePath
		{
			get
			{
				// Resolved once, against the startup path and not the working directory. A rooted
				// ReportsPath setting replaces the startup path, because Path.Combine keeps only
				// the rooted part.
				if (reportingBasePath == null)
				{
					var path = AssemblyHelper.GetStartupPath();
					reportingBasePath = Path.Combine(path, Settings.Default.ReportsPath);
				}

				return reportingBasePath;
			}
		}

		/// <summary>
		///     Path to cache all information about available reports used for quicker initialization
		/// </summary>
		private string ReportingCacheFileName { get; set; }

		/// <summary>
		///     Initialize the reporting pool
		///     - read all reports from available archives above and build report elements
		///     - put them in the list
		/// </summary>
		private void InitializeReportingPool()
		{
			// A missing report folder leaves both dictionaries empty: module lists are then empty
			// and every report lookup fails. The cache path is also never set in this case.
			if (!Directory.Exists(ReportingBasePath))
			{
				Logger.ErrorFormat("Reporting pool initialization failed, reporting path '{0}' is invalid", ReportingBasePath);
				return;
			}

			InitializeCachingPath();

			Logger.DebugFormat("Initialize reporting pool from '{0}' using cached file '{1}'", ReportingBasePath, ReportingCacheFileName);
			LoadCachedReportFilesList();
		}

		private void InitializeCachingPath()
		{
			var path = CommonPaths.Instance.LocalApplicationDataPath;
			ReportingCacheFileName = Path.Combine(path, ARCHIVE_LIST_FILE_NAME);
		}

		/// <summary>
		///     Loads list of reports from cache file or created it if no cache file exists
		/// </summary>
		private void LoadCachedReportFilesList()
		{
			ReportArchiveHeadersList filesList = null;
			// The cache is used only if it can be read and still matches the folder. If it is
			// unreadable, LoadCachedReportList returns null and the list is rebuilt from the
			// archives.
			if (File.Exists(ReportingCacheFileName))
			{
				filesList = LoadCachedReportList();
				if (filesList != null && IsCachedListRefreshNeeded(filesList))
				{
					File.Delete(ReportingCacheFileName);
					filesList = null;
				}
			}

			if (filesList == null)
			{
				filesList = BuildCachedReportFilesList();
			}

			// Grouped by ModuleId; a module keeps the order of its archives as they appear in the
			// cached list.
			reportFilesList.Clear();
			foreach (var file in filesList)
			{
				if (!reportFilesList.TryGetValue(file.ModuleId, out var filesOfModuleList))
				{
					filesOfModuleList = new List<ReportArchiveDescriptor>();
					reportFilesList.Add(file.ModuleId, filesOfModuleList);
				}

				filesOfModuleList.Add(file);
			}
		}

		/// <summary>
		///     Rebuilds the cached report info file
		/// </summary>
		/// <returns></returns>
		private ReportArchiveHeadersList BuildCachedReportFilesList()
		{
			Logger.Debug("Rebuilding reporting caching list");
			var newFilesList = new ReportArchiveHeadersList();
			var availableArchives = GetReportFilesInReportPath();

			// this will also reload all available archives
			reportArchivesList.Clear();

			foreach (var archive in availableArchives)
			{
				// The string overload rethrows on failure, so one broken archive stops the whole
				// rebuild.
				var fileInfo = LoadArchive(archive);

				if (fileInfo != null)
				{
					// add to available archives; with a repeated report id the first archive is kept
					// and the other one is not listed
					if (!reportArchivesList.ContainsKey(fileInfo.Header.ReportId))
					{
						reportArchivesList.Add(fileInfo.Header.ReportId, fileInfo);
					}
					else
					{
						Logger.ErrorFormat("Report id '{0}' of archive '{1}' is already used by another archive", fileInfo.Header.ReportId, archive);
						continue;
					}

					// build cached info
					newFilesList.Add(new ReportArchiveDescriptor
									 {
										 ArchivePath = archive,
										 ArchiveId = fileInfo.Header.ReportId,
										 ModuleId = fileInfo.Header.ModuleId,
										 ProcessingLogicId = fileInfo.Header.LogicId,
										 ReportDescription = fileInfo.Header.ReportDescription,
										 ReportName = fileInfo.Header.ReportName,
										 Checksum = FileHelper.BuildSha1Hash(archive),
										 LastScanned = DateTime.Now,
										 Sequence = fileInfo.Header.Sequence,
										 IsDetailedReport = fileInfo.Header.IsDetailedReport.GetValueOrDefault()
									 });
				}
			}

			// Save the file archive information for quicker access in the future
			SaveCachedReportList(newFilesList);
			return newFilesList;
		}

		/// <summary>
		///     Checks the cached report list for all available report and compares Checksum's
		/// </summary>
		/// <param name="allFiles"></param>
		/// <returns></returns>
		private bool IsCachedListRefreshNeeded(ReportArchiveHeadersList allFiles)
		{
			var files = GetReportFilesInReportPath();
			// A count check only. Swapping one file for another is caught by the path and checksum
			// checks below, but renaming a file to a new path is not caught by the count.
			if (files.Length != allFiles.Count)
			{
				Logger.Debug("Refresh required for cached reporting list, new files detected");
				return true;
			}

			// check checksums of all available files
			foreach (var archiveHeader in allFiles)
			{
				if (!File.Exists(archiveHeader.ArchivePath))
				{
					Logger.DebugFormat("Refresh required for cached reporting list, file '{0}' does not exist anymore",
									   archiveHeader.ArchivePath);
					return true;
				}

				// Every archive is hashed again on each start, so startup time grows with archive
				// size.
				if (!string.Equals(FileHelper.BuildSha1Hash(archiveHeader.ArchivePath), archiveHeader.Checksum,
								   StringComparison.Ordinal))
				{
					Logger.DebugFormat("Refresh required for cached reporting list, checksum for file '{0}' has changed",
									   archiveHeader.ArchivePath);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		///     Saves the archive headers list
		/// </summary>
		/// <param name="filesList"></param>
		private void SaveCachedReportList(ReportArchiveHeadersList filesList)
		{
			try
			{
				// If writing the cache fails, the error is only logged: the built list is still
				// returned and the next start rebuilds the cache.
				using (var fileCacheStream = File.Create(ReportingCacheFileName))
				using (var binaryFileCacheWriter = new BinaryWriter(fileCacheStream))
				{
					binaryFileCacheWriter.Write(ArchiveHelper.ConvertToByteArray(filesList));
					binaryFileCacheWriter.Flush();
				}
			}
			catch (Exception e)
			{
				Logger.Error("Failed to save the reporting caching file", e);
			}
		}

		/// <summary>
		///     Loads the cached list of previously detected report archives
		/// </summary>
		/// <returns></returns>
		private ReportArchiveHeadersList LoadCachedReportList()
		{
			var cachedFile = new FileInfo(ReportingCacheFileName);
			try
			{
				using (var fileCacheStream = cachedFile.OpenRead())
				using (var binaryFileCacheReader = new BinaryReader(fileCacheStream))
				{
					// ReadBytes takes an int count, so files larger than int.MaxValue bytes, about
					// 2 GB, are rejected.
					if (cachedFile.Length > int.MaxValue)
					{
						throw new InvalidDataException(Resources.ExceptionTextInvalidFileSizeForFilesList);
					}

					return ArchiveHelper.ConvertToObject<ReportArchiveHeadersList>(binaryFileCacheReader.ReadBytes((int)cachedFile.Length));
				}
			}
			catch (Exception e)
			{
				Logger.Error("Cannot load reporting cache", e);
				return null;
			}
		}

		/// <summary>
		///     Searches the reporting base path for all report archive files
		/// </summary>
		/// <returns></returns>
		private string[] GetReportFilesInReportPath()
		{
			// Directory.GetFiles with a pattern whose extension has three characters also matches
			// longer extensions that start with it.
			var filter = "*" + TaxReportArchive.DefaultExtension;
			var files = Directory.GetFiles(ReportingBasePath, filter);
			return files;
		}

		/// <summary>
		///     Loads a report archive from disk and returns a TaxReportArchive object
		/// </summary>
		/// <param name="reportId">Id of report</param>
		/// <returns>The loaded archive</returns>
		private TaxReportArchive LoadArchive(Guid reportId)
		{
			// Resolves through the descriptors built at startup; an archive added to the folder
			// later is not found until the list is rebuilt.
			var reportArchiveDescriptor = LookUpHeader(reportId);
			if (reportArchiveDescriptor == null)
			{
				Logger.ErrorFormat("Archive header for report '{0}' could not be read", reportId);
				return null;
			}

			return LoadArchive(reportArchiveDescriptor.ArchivePath);
		}

		/// <summary>
		///     Loads a report archive from disk and returns a TaxReportArchive object
		/// </summary>
		/// <param name="fileName">Name (with path) of the archive file on disk</param>
		/// <returns>The loaded archive</returns>
		private TaxReportArchive LoadArchive(string fileName)
		{
			try
			{
				Logger.DebugFormat("Loading report archive '{0}'", fileName);
				var archive = new TaxReportArchive(fileName);
				return archive;
			}
			catch (Exception ex)
			{
				// The message is formatted only when error logging is on; the exception is always
				// rethrown.
				if (Logger.IsErrorEnabled)
				{
					var errorText = string.Format(CultureInfo.InvariantCulture, "Loading report '{0}' failed", fileName);
					Logger.Error(errorText, ex);
				}

				throw;
			}
		}

		private ReportArchiveDescriptor LookUpHeader(Guid reportId)
		{
			// A linear scan over all modules, returning the first descriptor whose ArchiveId
			// matches.
			foreach (var module in reportFilesList.Values)
			{
				foreach (var header in module)
				{
					if (header.ArchiveId == reportId)
					{
						return header;
					}
				}
			}

			Logger.DebugFormat("Archive header for reportId '{0}' not found", reportId);
			return null;
		}
	}
}
