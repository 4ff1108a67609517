/*
 * Loads the add-in's Office-version-specific libraries on demand when the runtime fails to find
 * them. Initialize runs its body once: it hooks the AppDomain's AssemblyResolve event and indexes
 * every .dll in one subfolder beside the executing assembly, keyed by file name without extension.
 * The resolve handler reduces a requested name to its simple name, then returns a cached assembly
 * or loads the indexed file, keeping it only if its full name matches the request exactly. One
 * lock guards the shared dictionaries, the initialized flag and the set of names currently being
 * resolved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    internal class AssemblyResolver
    {
        private const string SUBFOLDER_OFFICE = "Office";
        private const string SUBSUBFOLDER_OFFICE_2010 = "2010";
        private const string SUBSUBFOLDER_OFFICE_2013 = "2013";
        private const string LIBRARY_SEARCH_PATTERN = "*.dll";
        /// <summary>
        /// ExecutionAndPublication lets only one thread run the factory, so racing callers all
        /// receive the same single instance.
        /// </summary>
        private static readonly Lazy<AssemblyResolver> LazyInstance = new Lazy<AssemblyResolver>(() =>
        {
            return new AssemblyResolver();
        }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AssemblyResolver));

        /// <summary>
        /// Maps a simple name (the file name with ".dll" removed) to its full path, compared
        /// case-insensitively so a request for "foo" finds "Foo.dll".
        /// </summary>
        private readonly Dictionary<string, string> availableFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Caches assemblies this resolver has already loaded, keyed by simple name, so a repeated
        /// request returns the same Assembly instead of loading the file again.
        /// </summary>
        private readonly Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        private readonly object currentlyResolvingLock = new object();

        /// <summary>
        /// Holds full names whose resolution is in progress. The lock is reentrant, so a nested
        /// resolve of the same name on the same thread gets past it; this set makes that nested
        /// request return null instead of recursing.
        /// </summary>
        private readonly HashSet<string> loadingAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private bool isInitialized;

        private AssemblyResolver()
        {
        }

        internal static AssemblyResolver Instance => LazyInstance.Value;

        public void Initialize()
        {
            lock (this.currentlyResolvingLock)
            {
                // The flag is set before any work, so a second call returns at once even if the
                // folder turned out to be missing.
                if (this.isInitialized)
                {
                    return;
                }

                this.isInitialized = true;
                // The handler is attached before the index is filled, but a resolve on another
                // thread waits on the same lock until the index is complete.
                AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomainAssemblyResolve;

                this.loadedAssemblies.Clear();
                this.availableFiles.Clear();

                string officePath = AssemblyHelper.GetAssemblyPath(Assembly.GetExecutingAssembly());
                int version = ExcelVersionHelper.GetCurrentExcelVersion();

                // Example: version 15 selects "2013" and 14 or lower selects "2010", giving a path
                // such as <assembly dir>\Office\2013.
                string subsubfolder = version > 14 ? SUBSUBFOLDER_OFFICE_2013 : SUBSUBFOLDER_OFFICE_2010;
                officePath = Path.Combine(officePath, SUBFOLDER_OFFICE, subsubfolder);

                Logger.DebugFormat("Initializing Assembly Resolver, using path '{0}'. Office version: '{1}'", officePath, version);
                this.InitializeFilesInPath(officePath);
            }
        }

        /// <summary>
        /// Returning null tells the runtime this handler cannot supply the assembly.
        /// </summary>
        private Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            lock (this.currentlyResolvingLock)
            {
                if (this.loadingAssemblies.Contains(args.Name))
                {
                    return null;
                }

                try
                {
                    this.loadingAssemblies.Add(args.Name);
                    Logger.DebugFormat("Resoving assembly '{0}'", args.Name);

                    string assemblyName = args.Name;
                    if (args.Name.Contains(','))
                    {
                        assemblyName = args.Name.Substring(0, args.Name.IndexOf(','));
                    }

                    // The cache is keyed by simple name only, so a later request for another
                    // version of the same name gets the cached assembly without the full-name
                    // check.
                    if (this.loadedAssemblies.TryGetValue(assemblyName, out Assembly resultAssembly))
                    {
                        return resultAssembly;
                    }

                    // If the name is neither cached nor indexed, resultAssembly stays null and the
                    // runtime's load fails as usual.
                    if (this.availableFiles.TryGetValue(assemblyName, out string assemblyFile))
                    {
                        if (this.TryLoadAssembly(args.Name, assemblyFile, out Assembly assembly))
                        {
                            this.loadedAssemblies.Add(assemblyName, assembly);
                            resultAssembly = assembly;
                        }
                    }

                    return resultAssembly;
                }
                finally
                {
                    // Runs on every return path and on exceptions, so a name never stays blocked
                    // for later requests.
                    this.loadingAssemblies.Remove(args.Name);
                }
            }
        }

        /// <summary>
        /// Scans only the top level of the folder; a missing folder is logged as an error and
        /// leaves the index empty, so every later resolve returns null.
        /// </summary>
        private void InitializeFilesInPath(string path)
        {
            if (Directory.Exists(path))
            {
                var assemblies = Directory.EnumerateFiles(path, LIBRARY_SEARCH_PATTERN, SearchOption.TopDirectoryOnly);
                foreach (var assembly in assemblies)
                {
                    string assemblyName = Path.GetFileName(assembly);
                    // Passing null removes the extension: "Foo.Bar.dll" becomes "Foo.Bar".
                    assemblyName = Path.ChangeExtension(assemblyName, null);
                    this.availableFiles.Add(assemblyName, assembly);
                }
            }
            else
            {
                Logger.ErrorFormat("Office relevant assemblies not found, path '{0}' does not exist", path);
            }

            Logger.DebugFormat("Found '{0}' files in office related path", this.availableFiles.Count);
        }

        /// <summary>
        /// Loads from the exact file path and succeeds only when the loaded FullName equals the
        /// requested full name under ordinal comparison, so any difference in version, culture or
        /// key token is rejected. Load exceptions are logged and turned into a false result rather
        /// than thrown.
        /// </summary>
        private bool TryLoadAssembly(string assemblyFullName, string assemblyPath, out Assembly assembly)
        {
            Logger.DebugFormat("Loading assembly '{0}' from path '{1}'", assemblyFullName, assemblyPath);
            assembly = null;
            try
            {
                var loadedAssembly = Assembly.LoadFile(assemblyPath);

                if (string.Equals(loadedAssembly.FullName, assemblyFullName, StringComparison.Ordinal))
                {
                    Logger.DebugFormat("Assembly '{0}' loaded successfully", assemblyFullName);
                    assembly = loadedAssembly;
                    return true;
                }

                Logger.ErrorFormat("Assembly '{0}' cannot be loaded, version mismatch. Available version: '{1}'", assemblyFullName, loadedAssembly.FullName);
            }
            catch (Exception exception)
            {
                // The message is formatted only when error logging is enabled.
                if (Logger.IsErrorEnabled)
                {
                    var message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Assembly '{0}' cannot be loaded from path '{1}'.", assemblyFullName, assemblyPath);
                    Logger.Error(message, exception);
                }
            }

            return false;
        }
    }
}
