/*
 * Keeps a process-wide set of Excel templates keyed by template id, ignoring case, filled by
 * Initialize from a list of root directories and each root's direct subdirectories. Loading every
 * template is costly, so scan results (file name, checksum and template metadata) are kept in an
 * XML cache file under the local application data path. Initialize first tries to load and
 * validate that cache against disk; if either step fails, the cache is rebuilt by opening every
 * template and written back. Templates are then created from cache entries in both cases, with
 * categories read once per subfolder name and license state queried per template.
 */
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.ExcelLicensing;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool.Caching;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool
{
    internal class ExcelTemplatePool
    {
        #region private fields

        /// <summary>
        /// Each pattern is searched separately and only in the top level of a folder, by
        /// GetExcelTemplatesInDirectory.
        /// </summary>
        private static readonly List<string> ExcelTemplatesSearchPatterns = new List<string>(new[] { "*.xltx", "*.xltm" });
        private const string CATEGORY_DEFINITION_FILE = "CategoryDefinition.xml";
        /// <summary>
        /// Checked before the XAML image; when this file exists the XAML file is not read.
        /// </summary>
        private const string CATEGORY_IMAGE_JPEG = "CategoryImage.png";
        private const string CATEGORY_IMAGE_VECTOR = "CategoryImage.xaml";
        private static readonly LorroTia.EvriVia.Logging.ILogger Logger = LorroTia.EvriVia.Logging.LogManager.GetLogger(typeof(ExcelTemplatePool));
        /// <summary>
        /// Id lookup ignores case, so ids differing only in case count as the same template and the
        /// later one is rejected as ambiguous in LoadTemplate.
        /// </summary>
        private readonly Dictionary<string, ExcelTemplate> excelTemplateIdToExcelTemplates = new Dictionary<string, ExcelTemplate>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// One cache file serves every call; passing a different directory list on a later start
        /// fails validation and causes the file to be rewritten.
        /// </summary>
        private const string CACHE_FILE_NAME = "ExcelTemplateCache.xml"; 
        #endregion//private fields

        #region constructor and singleton instance

        private static ExcelTemplatePool instance;

        private ExcelTemplatePool()
        { }

        public static ExcelTemplatePool Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                return instance ?? (instance = new ExcelTemplatePool());
            }
        } 

        #endregion//constructor and singleton instance

        #region public methods and properties

        /// <summary>
        /// All loaded templates.
        /// </summary>
        public ICollection<ExcelTemplate> LoadedTemplates
        {
            get
            {
                // Returns the dictionary's live value collection, so it reflects templates added
                // later, unlike the two filtered properties below, which return new lists.
                return this.excelTemplateIdToExcelTemplates.Values;
            }
        }

        /// <summary>
        /// All loaded and licensed templates.
        /// </summary>
        public ICollection<ExcelTemplate> LicensedLoadedTemplates
        {
            get
            {
                // Third-party templates (empty module id) are included whatever their license
                // result; the result is a new list on each call.
                return this.excelTemplateIdToExcelTemplates
                    .Values
                    .Where(t => t.IsLicensed || t.Is3RdParty)
                    .ToList();
            }
        }

        public ICollection<ExcelTemplate> FactoryTemplates
        {
            get
            {
                // Factory templates are those with a non-empty module id, licensed or not.
                return this.excelTemplateIdToExcelTemplates
                    .Values
                    .Where(t => !t.Is3RdParty)
                    .ToList();
            }
        }

        /// <summary>
        /// Initialises the ExcelTemplatePool by scanning templates. Cached files will 
        /// be used, if cache is valid. Cache will be recreated if needed.
        /// </summary>
        /// <param name="directories">All directories containing templates.</param>
        public void Initialize(IList<string> directories)
        {
            if (directories == null) throw new ArgumentNullException("directories");
            // Each call adds to the existing pool; ids already present are kept and later
            // duplicates are only logged.
            LoadTemplatesInDirectoryCached(directories);
        }

        public ExcelTemplate GetTemplateById(string templateId)
        {
            ExcelTemplate template;
            // On a miss the out value is null, so callers get null after the warning; a null id
            // makes the dictionary throw ArgumentNullException.
            if (!this.excelTemplateIdToExcelTemplates.TryGetValue(templateId, out template))
            {
                Logger.WarnFormat("Cannot find template with id '{0}'", templateId);
            }

            return template;
        }

        #endregion//public methods and properties

        #region private methods

        private void LoadTemplatesInDirectoryCached(IList<string> directories)
        {
            Logger.Debug("Loading excel templates");
            ExcelTemplatesCache cache;
            // When no valid cache exists, it is rebuilt by opening every template and saved before
            // use, so the next start can skip that work if nothing on disk changed.
            if (!this.TryGetValidTemplatesCache(directories, out cache))
            {
                cache = this.BuildCache(directories);
                string xmlStream = Serializer.Serialize(cache);

                string cacheFilePath = this.GetCacheFilePath();
                FileHelper.SaveStringInFile(xmlStream, cacheFilePath);
            }

            // Shared across all root folders and keyed by the folder's final name, so two
            // subfolders with the same name in different roots both get the category read from the
            // first one loaded.
            var folderNameToCategoryCache = new Dictionary<string, Category>(StringComparer.OrdinalIgnoreCase);
            foreach (ExcelTemplateCachedRootFolder templateRootFolder in cache.RootFolders)
            {
                Logger.DebugFormat("Loading templates from cache in root folder '{0}'", templateRootFolder.TemplatesRootPath);

                // A root present in the cache but missing now is skipped, so none of its templates
                // are loaded.
                if (Directory.Exists(templateRootFolder.TemplatesRootPath))
                {
                    // Root-level templates get no category; only subfolders carry one.
                    this.LoadTemplatesInDirectory(templateRootFolder.TemplatesRootPath, templateRootFolder.TemplatesInRoot, false, folderNameToCategoryCache);
                    foreach (ExcelTemplateCachedDirectory directoryWithCachedExceTemplates in templateRootFolder.Directories)
                    {
                        // FolderName holds the full subfolder path as returned by
                        // Directory.GetDirectories, so it is used directly as the directory.
                        this.LoadTemplatesInDirectory(directoryWithCachedExceTemplates.FolderName, directoryWithCachedExceTemplates.Templates, true, folderNameToCategoryCache);
                    }
                }
                else
                {
                    Logger.WarnFormat("Directory '{0}' not exists", templateRootFolder.TemplatesRootPath);
                }
            }
        }

        private bool TryGetValidTemplatesCache(IList<string> directories, out ExcelTemplatesCache cache)
        {
            // A cache that loads but fails validation is discarded, so the result is true only for
            // a cache that both deserialized and matched the disk.
            if (this.TryLoadTemplateCache(out cache) && !this.ValidateCache(directories, cache))
            {
                cache = null;
            }

            return cache != null;
        }

        private bool TryLoadTemplateCache(out ExcelTemplatesCache cache)
        {
            cache = null;
            string filePathToCache = this.GetCacheFilePath();
            Logger.DebugFormat("Loading excel templates cache from '{0}'", filePathToCache);

            // A missing file or content the serializer rejects leaves cache null without an
            // exception; only a failing Deserialize reaches the catch.
            if (File.Exists(filePathToCache))
            {
                string fileContent = FileHelper.GetStringFromFile(filePathToCache);

                if (Serializer.CanDeserialize<ExcelTemplatesCache>(fileContent))
                {
                    try
                    {
                        cache = Serializer.Deserialize<ExcelTemplatesCache>(fileContent);
                    }
                    catch (Exception ex)
                    {
                        if (Logger.IsErrorEnabled)
                        {
                            string msg = string.Format(CultureInfo.InvariantCulture, "Cannot load caching file '{0}'", filePathToCache);
                            Logger.Error(msg, ex);
                        }

                        cache = null;
                    }
                }
            }

            // All failure paths meet here, so one warning covers a missing, unreadable or rejected
            // file.
            if (cache == null)
            {
                Logger.WarnFormat("Excel templates cache could not be loaded, file does '{0}' not exist or could not be deserialized", filePathToCache);
            }

            return cache != null;
        }

        /// <summary>
        /// Compares the cache with the current disk state: root count, then for each existing root
        /// its root-level templates, its subfolder set and each subfolder's templates; the first
        /// mismatch logs a warning and returns false.
        /// </summary>
        private bool ValidateCache(IList<string> directories, ExcelTemplatesCache cache)
        {
            Logger.Debug("Validating excel templates cache file");
            // Example: two configured directories against a cache of three root folders return
            // false here before any disk access.
            if (directories.Count != cache.RootFolders.Count)
            {
                Logger.WarnFormat("Cache file is invalid, not the same amount of templates root folders");
                return false;
            }

            foreach (string directory in directories)
            {
                // Roots that do not exist now are not compared; BuildCache records a missing root
                // with empty lists, which keeps the count check above consistent.
                if (!Directory.Exists(directory))
                {
                    continue;
                }

                // SingleOrDefault throws InvalidOperationException if the cache holds two roots
                // matching this path ignoring case; BuildCache never writes such a pair.
                ExcelTemplateCachedRootFolder templateRootFolder = cache.RootFolders.SingleOrDefault(p => string.Equals(directory, p.TemplatesRootPath, StringComparison.OrdinalIgnoreCase));

                if (templateRootFolder == null)
                {
                    Logger.WarnFormat("Cache file is invalid, cannot find template root folder '{0}'", directory);
                    return false;
                }

                if (!this.ValidateTemplatesInDirectory(directory, templateRootFolder.TemplatesInRoot))
                {
                    return false;
                }

                // Only the first level of subfolders is checked, matching what BuildCache scans.
                string[] subDirectories = this.GetDirectoriesInTemplateRootDir(directory);

                // Counts are compared before names, so an added folder is caught even when every
                // cached name still matches.
                if (subDirectories.Count() != templateRootFolder.Directories.Count)
                {
                    Logger.WarnFormat("Cache file is invalid, path '{0}' has not the same number of folders than in cache file", directory);
                    return false;
                }

                foreach (string subDirectory in subDirectories)
                {
                    // Full paths are compared, so a match depends on the root path being spelled
                    // the same way, apart from case, as when the cache was built.
                    ExcelTemplateCachedDirectory subFolder = templateRootFolder.Directories.SingleOrDefault(dir => string.Equals(subDirectory, dir.FolderName, StringComparison.OrdinalIgnoreCase));

                    if (subFolder == null)
                    {
                        Logger.WarnFormat("Cache file is invalid, sub directory '{0}' in template root '{1}' not found", subDirectory, directory);
                        return false;
                    }

                    if (!this.ValidateTemplatesInDirectory(subDirectory, subFolder.Templates))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool ValidateTemplatesInDirectory(string directory, IList<ExcelTemplateCachedFile> files)
        {
            List<FileInfo> excelTemplatesInDirectory = this.GetExcelTemplatesInDirectory(directory);

            // The count check catches added or deleted files; the loop below catches renamed or
            // edited ones.
            if (excelTemplatesInDirectory.Count != files.Count)
            {
                Logger.WarnFormat("Cache file is invalid, number of templates in directory '{0}' is different in cache file than the directory", directory);
                return false;
            }

            foreach (FileInfo excelTemplateFile in excelTemplatesInDirectory)
            {
                // Matched by bare file name ignoring case, since the cache stores names without a
                // directory.
                ExcelTemplateCachedFile cachedFile = files.SingleOrDefault(item => string.Equals(item.FileName, excelTemplateFile.Name, StringComparison.OrdinalIgnoreCase));

                if (cachedFile == null)
                {
                    Logger.WarnFormat("Cache file is invalid, cache entry for file '{0}' not found", excelTemplateFile.FullName);
                    return false;
                }

                // Every template is hashed again on each start, so validation reads each file in
                // full but does not load it as a template.
                string checksum = FileHelper.BuildSha1Hash(excelTemplateFile.FullName);
                if (!string.Equals(checksum, cachedFile.Checksum, StringComparison.Ordinal))
                {
                    Logger.WarnFormat("Cache is invalid, checksum of file '{0}' has changed", excelTemplateFile.FullName);
                    return false;
                }
            }

            return true;
        }

        private ExcelTemplatesCache BuildCache(IList<string> directories)
        {
            Logger.Debug("Building cache for excel templates");
            // CreationDate uses local time and is not consulted by ValidateCache.
            var cache = new ExcelTemplatesCache { CreationDate = DateTime.Now };

            foreach (string directory in directories)
            {
                Logger.DebugFormat("Scanning directory '{0}' for excel templates", directory);

                var templateRootFolder = new ExcelTemplateCachedRootFolder { TemplatesRootPath = directory };

                // Paths repeated in the list, ignoring case, are scanned once and the first
                // spelling is kept.
                bool notAdded = !cache.RootFolders.Any(rootFolder => string.Equals(rootFolder.TemplatesRootPath, directory, StringComparison.OrdinalIgnoreCase));
                if (notAdded)
                {
                    if (Directory.Exists(directory))
                    {
                        List<ExcelTemplateCachedFile> excelFilesInRoot = this.ReadTemplatesInDirectory(directory);
                        templateRootFolder.TemplatesInRoot.AddRange(excelFilesInRoot);

                        // Directory.GetDirectories throws on an unreadable root, whereas the
                        // template file search logs the error and continues.
                        string[] subDirectories = this.GetDirectoriesInTemplateRootDir(directory);
                        foreach (string subDirectory in subDirectories)
                        {
                            Logger.DebugFormat("Scanning subdirectory '{0}' for excel templates", subDirectory);

                            var subDir = new ExcelTemplateCachedDirectory { FolderName = subDirectory };
                            List<ExcelTemplateCachedFile> excelFilesInSubDirectory = this.ReadTemplatesInDirectory(subDirectory);
                            subDir.Templates.AddRange(excelFilesInSubDirectory);

                            templateRootFolder.Directories.Add(subDir);
                        }
                    }
                    else
                    {
                        Logger.WarnFormat("Cannot scan folder '{0}' for excel templates, folder does not exist", directory);
                    }

                    // Added even when the root does not exist, so the cache keeps one entry per
                    // distinct configured path.
                    cache.RootFolders.Add(templateRootFolder);
                }
            }

            return cache;
        }

        private List<ExcelTemplateCachedFile> ReadTemplatesInDirectory(string subDir)
        {
            var cachedFilesInDir = new List<ExcelTemplateCachedFile>();

            List<FileInfo> excelFilesInDir = this.GetExcelTemplatesInDirectory(subDir);
            foreach (FileInfo fileInfo in excelFilesInDir)
            {
                Logger.DebugFormat("Building caching information for excel template '{0}'", fileInfo.FullName);

                // Name and checksum are recorded for every file, valid or not, so
                // ValidateTemplatesInDirectory can match it on the next start.
                var cachedFile = new ExcelTemplateCachedFile
                {
                    FileName = fileInfo.Name,
                    Checksum = FileHelper.BuildSha1Hash(fileInfo.FullName)
                };

                ExcelTemplate excelTemplate;
                // Only successfully loaded templates contribute metadata; failed ones are cached
                // with IsValidExcelTemplate false, so they are not loaded again until their
                // checksum changes.
                if (ExcelTemplate.TryLoadTemplateFromFile(fileInfo.FullName, out excelTemplate))
                {
                    cachedFile.IsValidExcelTemplate = true;
                    cachedFile.ModuleId = TemplatePropertyHelper.GetModuleGuid(fileInfo.FullName);
                    cachedFile.Id = excelTemplate.Id;
                    cachedFile.Version = excelTemplate.Version;
                    cachedFile.Title = excelTemplate.LocalizedTitle;
                    cachedFile.Description = excelTemplate.LocalizedDescription;
                    cachedFile.IsObsolete = excelTemplate.IsObsolete;
                }
                else
                {
                    cachedFile.IsValidExcelTemplate = false;
                }

                cachedFilesInDir.Add(cachedFile);
            }

            return cachedFilesInDir;
        }

        /// <summary>
        /// Loads one folder's cached entries into the pool, attaching the folder's category when
        /// isSubDir is true.
        /// </summary>
        private void LoadTemplatesInDirectory(string directory, IList<ExcelTemplateCachedFile> templates, bool isSubDir, Dictionary<string, Category> folderNameToCategoryCache)
        {
            if (!Directory.Exists(directory))
            {
                Logger.WarnFormat("Cannot read templates from directory '{0}', directory does not exist", directory);
                return;
            }

            Category category = null;
            if (isSubDir)
            {
                var dirInfo = new DirectoryInfo(directory);
                string name = dirInfo.Name;

                // An empty folder name leaves category null; otherwise the category is read from
                // disk only the first time this name is seen.
                if (!string.IsNullOrEmpty(name) && !folderNameToCategoryCache.TryGetValue(name, out category))
                {
                    category = this.ReadCategory(directory);
                    folderNameToCategoryCache.Add(name, category);
                }
            }

            // Entries are loaded in cache order, so among entries with the same id the earlier one
            // wins.
            templates.ForEach(template => this.LoadTemplate(directory, template, category));
        }

        private void LoadTemplate(string directory, ExcelTemplateCachedFile file, Category category)
        {
            // FileName is stored without a directory, so the path is rebuilt from the folder being
            // loaded.
            string templatePath = Path.Combine(directory, file.FileName);
            Logger.DebugFormat("Loading excel template '{0}'", templatePath);

            if (file.IsValidExcelTemplate)
            {
                var excelTemplate = new ExcelTemplate(
                    templatePath,
                    file.Id,
                    file.Title,
                    file.Description,
                    file.Version,
                    file.IsObsolete);

                excelTemplate.Category = category;
                excelTemplate.ModuleId = TemplatePropertyHelper.GetModuleGuid(templatePath);

                Logger.DebugFormat("Excel template '{0}' has ModuleId '{1}'", templatePath, excelTemplate.ModuleId);
                // An empty module id marks a third-party template; LicensedLoadedTemplates
                // includes these without a license check, and FactoryTemplates excludes them.
                excelTemplate.Is3RdParty = excelTemplate.ModuleId == Guid.Empty;
                Logger.DebugFormat("Excel template '{0}' is 3rd party: '{1}'", templatePath, excelTemplate.Is3RdParty);

                excelTemplate.IsLicensed = Controller.IsModuleLicensed(excelTemplate.ModuleId);
                Logger.DebugFormat("Excel template '{0}' is licensed: '{1}'", templatePath, excelTemplate.IsLicensed);

                // The first template with a given id wins; a later one, even from another root, is
                // only logged and never returned by GetTemplateById.
                bool templateNotAdded = !excelTemplateIdToExcelTemplates.ContainsKey(excelTemplate.Id);
                if (templateNotAdded)
                {
                    Logger.DebugFormat("Adding excel template '{0}' with id '{1}' to the pool", templatePath, excelTemplate.Id);
                    this.excelTemplateIdToExcelTemplates.Add(excelTemplate.Id, excelTemplate);
                }
                else
                {
                    Logger.WarnFormat("Excel template '{0}' has an ambiguous id '{1}'", templatePath, excelTemplate.Id);
                }
            }
            else
            {
                // Invalid entries are reported on every start but never added to the pool.
                Logger.ErrorFormat("Loading excel template '{0}' failed", templatePath);
            }
        }

        private string GetCacheFilePath()
        {
            // The same file under the local application data path, whatever directories are passed
            // to Initialize.
            string filePath = Path.Combine(CommonPaths.Instance.LocalApplicationDataPath, CACHE_FILE_NAME);
            Logger.DebugFormat("Using caching file '{0}'", filePath);

            return filePath;
        }

        private List<FileInfo> GetExcelTemplatesInDirectory(string directory)
        {
            var foundFiles = new List<FileInfo>();

            foreach (string searchPattern in ExcelTemplatesSearchPatterns)
            {
                try
                {
                    // An exception on one pattern is logged and the next pattern is still tried,
                    // so an unreadable folder yields an empty list rather than a failure.
                    string[] filesInCurrentDirectory = Directory.GetFiles(directory, searchPattern, SearchOption.TopDirectoryOnly);
                    foreach (string filePath in filesInCurrentDirectory)
                    {
                        var fileInfo = new FileInfo(filePath);
                        FileAttributes fileAttributes = fileInfo.Attributes;

                        // Hidden or system files are skipped both when building and when
                        // validating, so hiding a template has the same effect as deleting it.
                        bool fileIsHiddenOrSystem = fileAttributes.HasFlag(FileAttributes.System) || fileAttributes.HasFlag(FileAttributes.Hidden);
                        if (!fileIsHiddenOrSystem)
                        {
                            foundFiles.Add(fileInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (Logger.IsErrorEnabled)
                    {
                        string message = string.Format(CultureInfo.InvariantCulture,"Loading excel templates: cannot access to directory '{0}'", directory);
                        Logger.Error(message, ex);
                    }
                }
            }

            return foundFiles;
        }

        private string[] GetDirectoriesInTemplateRootDir(string templateRootDir)
        {
            // Returns full paths built from templateRootDir, top level only; these strings become
            // FolderName in the cache.
            string[] subDirectories = Directory.GetDirectories(templateRootDir);
            return subDirectories;
        }

        /// <summary>
        /// Reads the category in a folder.
        /// </summary>
        /// <param name="directory">Folder containing the category.</param>
        /// <returns>Category. When there is no category file, a default category with name of folder is returned.</returns>
        private Category ReadCategory(string directory)
        {
            Category category = null;
            var categoryFilePath = Path.Combine(directory, CATEGORY_DEFINITION_FILE);
            if (File.Exists(categoryFilePath))
            {
                string categoryFileText = File.ReadAllText(categoryFilePath);

                if (Serializer.CanDeserialize<CategoryInfo>(categoryFileText))
                {
                    category = new Category(Serializer.Deserialize<CategoryInfo>(categoryFileText));
                }
                else
                {
                    Logger.WarnFormat("Cannot deserialize category file '{0}'", categoryFilePath);
                }
            }
            else
            {
                Logger.DebugFormat("No excel category found: '{0}'", categoryFilePath);
            }

            // Used when the definition file is absent or cannot be deserialized: a category named
            // after the folder, with Sequence 100.
            if (category == null)
            {
                category = new Category();
                var dirInfo = new DirectoryInfo(directory);
                string name = dirInfo.Name;
                category.Name = name;
                category.Sequence = 100;
            }

            // The image lookup runs for both read and default categories.
            this.ReadImageSource(category, directory);

            return category;
        }

        private void ReadImageSource(Category category, string directory)
        {
            string imagePathJpeg = Path.Combine(directory, CATEGORY_IMAGE_JPEG);
            // The CATEGORY_IMAGE_JPEG file takes priority; when it exists, only its path is stored
            // and the XAML file is not read.
            if (File.Exists(imagePathJpeg))
            {
                category.ImagePathJpeg = imagePathJpeg;
                return;
            }

            string imageVector = Path.Combine(directory, CATEGORY_IMAGE_VECTOR);
            if (File.Exists(imageVector))
            {
                try
                {
                    // The XAML is kept as text read as UTF-8; a read failure leaves
                    // ImageXamlContent null rather than stopping category loading.
                    category.ImageXamlContent = File.ReadAllText(imageVector, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    if (Logger.IsErrorEnabled)
                    {
                        string msg = string.Format(CultureInfo.InvariantCulture, "Cannot load category image '{0}'", imageVector);
                        Logger.Error(msg, ex);
                    }

                    category.ImageXamlContent = null;
                }
            }
        } 
        #endregion//private methods
    }
}
