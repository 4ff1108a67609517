/*
 * Resolves assemblies the runtime cannot find by loading them from an architecture-specific
 * subfolder next to the executing assembly. Initialize attaches the AppDomain AssemblyResolve
 * handler and indexes every file in that folder by its file name without extension. The handler
 * reduces the requested name to its simple name, looks it up in the index, loads the file, and
 * caches the result. One lock guards the index, the cache and the set of names being resolved, so
 * Initialize and resolution never run at the same time. A name that is already being resolved
 * returns null, which stops a nested request for it from recursing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Logic
{
    internal class AssemblyResolver
    {
        private const string SUBFOLDER_X86 = "x86Libraries";
        private const string SUBFOLDER_X64 = "x64Libraries";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AssemblyResolver));

        /// <summary>
        /// ExecutionAndPublication builds exactly one resolver, even when several threads read
        /// Instance first.
        /// </summary>
        private static readonly Lazy<AssemblyResolver> LazyInstance = new Lazy<AssemblyResolver>(
            () => new AssemblyResolver(),
            LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Case-insensitive map from a file name without its extension to the full file path,
        /// filled by InitializeFilesInPath.
        /// </summary>
        private readonly Dictionary<string, string> availableFiles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Assemblies already loaded and accepted, keyed by simple name; a hit returns without
        /// touching the disk again.
        /// </summary>
        private readonly Dictionary<string, Assembly> loadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        private readonly object currentlyResolvingLock = new object();
        /// <summary>
        /// Full names currently inside the handler. The lock is re-entrant on the same thread, so a
        /// resolve raised during LoadFile for the same name reaches the check below and gets null.
        /// </summary>
        private readonly HashSet<string> loadingAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private AssemblyResolver()
        {
        }

        internal static AssemblyResolver Instance => LazyInstance.Value;

        public void Initialize()
        {
            lock (this.currentlyResolvingLock)
            {
                // The handler is attached before the index is filled, but it takes the same lock,
                // so it cannot read the dictionaries until this method has finished.
                AppDomain.CurrentDomain.AssemblyResolve += this.CurrentDomainAssemblyResolve;
                this.loadedAssemblies.Clear();
                this.availableFiles.Clear();

                var path = AssemblyHelper.GetAssemblyPath(Assembly.GetExecutingAssembly());

                // A 64-bit process reads x64Libraries, any other process reads x86Libraries.
                path = Path.Combine(path, Environment.Is64BitProcess ? SUBFOLDER_X64 : SUBFOLDER_X86);
                Logger.DebugFormat("Initializing Assembly Resolver, using path '{0}'. Is x64 bit process: '{1}'", path, Environment.Is64BitProcess);

                this.InitializeFilesInPath(path);
            }
        }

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

                    var formattedName = args.Name;
                    if (args.Name.Contains(","))
                    {
                        formattedName = args.Name.Substring(0, args.Name.IndexOf(","));
                    }

                    // If the name is not cached, has no file, or fails to load, null is returned
                    // and the runtime goes on with its own failure.
                    if (!this.loadedAssemblies.TryGetValue(formattedName, out var loadedAssembly))
                    {
                        if (this.availableFiles.TryGetValue(formattedName, out var path))
                        {
                            if (this.TryLoadAssembly(args.Name, path, out var assembly))
                            {
                                this.loadedAssemblies.Add(formattedName, assembly);
                                loadedAssembly = assembly;
                            }
                        }
                    }

                    return loadedAssembly;
                }
                finally
                {
                    // Runs even when loading throws, so the name can be resolved again on a later
                    // request.
                    this.loadingAssemblies.Remove(args.Name);
                }
            }
        }

        private void InitializeFilesInPath(string path)
        {
            if (Directory.Exists(path))
            {
                var filePaths = Directory.GetFiles(path);
                foreach (var filePath in filePaths)
                {
                    var assemblyFileName = Path.GetFileName(filePath);
                    // Passing null to ChangeExtension strips the extension, so "Foo.Bar.dll"
                    // becomes "Foo.Bar".
                    assemblyFileName = Path.ChangeExtension(assemblyFileName, null);
                    // Two files that differ only in extension or case give the same key; a .dll or
                    // .exe file takes precedence over other files with that key.
                    var extension = Path.GetExtension(filePath);
                    if (!this.availableFiles.ContainsKey(assemblyFileName)
                        || string.Equals(extension, ".dll", StringComparison.OrdinalIgnoreCase)
                        || string.Equals(extension, ".exe", StringComparison.OrdinalIgnoreCase))
                    {
                        this.availableFiles[assemblyFileName] = filePath;
                    }
                }
            }
            else
            {
                // A missing folder is only logged; the index stays empty and every request then
                // returns null.
                Logger.ErrorFormat("Architecture relevant assemblies not found, path '{0}' does not exist", path);
            }

            Logger.DebugFormat("Found '{0}' files in architecture related path", this.availableFiles.Count);
        }

        private bool TryLoadAssembly(string assemblyFullName, string assemblyPath, out Assembly assembly)
        {
            Logger.DebugFormat("Loading assembly '{0}' from path '{1}'", assemblyFullName, assemblyPath);
            assembly = null;
            try
            {
                var result = Assembly.LoadFile(assemblyPath);
                // The ordinal comparison of full names rejects a file whose version, culture or
                // public key token differs. The rejected assembly is neither returned nor cached,
                // so a later request tries the file again.
                if (string.Equals(result.FullName, assemblyFullName, StringComparison.Ordinal))
                {
                    Logger.DebugFormat("Assembly '{0}' loaded successfully", assemblyFullName);
                    assembly = result;
                    return true;
                }

                Logger.ErrorFormat("Assembly '{0}' cannot be loaded, version mismatch. Available version: '{1}'", assemblyFullName, result.FullName);
            }
            catch (Exception ex)
            {
                // With error logging off, the message is not formatted at all.
                if (!Logger.IsErrorEnabled)
                {
                    return false;
                }

                var msg = string.Format(CultureInfo.InvariantCulture, @"Assembly '{0}' cannot be loaded from path '{1}'.", assemblyFullName, assemblyPath);
                Logger.Error(msg, ex);
            }

            return false;
        }
    }
}
