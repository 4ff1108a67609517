namespace LorroTia.EvriVia.UtilitiesStandard.Reflection
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;

    public static class AssemblyHelper
    {
        /// <summary>
        /// The folder the assembly was loaded from.
        /// </summary>
        public static string GetAssemblyPath(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            return Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
        }

        /// <summary>
        /// The folder of the program that was started (the entry assembly), else the application base.
        /// </summary>
        public static string GetStartupPath()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            return entryAssembly != null ? GetAssemblyPath(entryAssembly) : AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// The leading numeric part of the product version ("1.2.3-beta" gives 1.2.3), else the
        /// assembly version.
        /// </summary>
        public static Version GetProductVersion(this Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            AssemblyInformationalVersionAttribute attribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            return ParseVersion(attribute?.InformationalVersion) ?? assembly.GetName().Version;
        }

        /// <summary>
        /// The file version of the assembly's file, else the assembly version.
        /// </summary>
        public static Version GetFileVersion(this Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            AssemblyFileVersionAttribute attribute = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>();
            Version version = ParseVersion(attribute?.Version);
            if (version == null && !string.IsNullOrEmpty(assembly.Location))
            {
                version = ParseVersion(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);
            }

            return version ?? assembly.GetName().Version;
        }

        private static Version ParseVersion(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            int end = 0;
            while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '.'))
            {
                end++;
            }

            Version version;
            return Version.TryParse(text.Substring(0, end).TrimEnd('.'), out version) ? version : null;
        }
    }
}
