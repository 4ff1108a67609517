using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts.Layout
{
    /// <summary>
    /// Finds the font files installed on the machine: the system font folder (on Windows), the
    /// usual font folders of Unix systems and the user's own font folder.
    /// </summary>
    internal static class InstalledFontLocator
    {
        private static readonly string[] Extensions = { ".ttf", ".otf", ".ttc", ".pfb", ".pfa" };

        /// <summary>
        /// Font files by full path; the value is the file name.
        /// </summary>
        public static Dictionary<string, string> GetInstalledFontFiles()
        {
            Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string[] folders =
            {
                Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                "/usr/share/fonts",
                "/usr/local/share/fonts",
                string.IsNullOrEmpty(home) ? null : System.IO.Path.Combine(home, ".fonts"),
            };
            foreach (string folder in folders)
            {
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                    continue;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (Array.IndexOf(Extensions, System.IO.Path.GetExtension(file).ToLowerInvariant()) >= 0)
                        files[file] = System.IO.Path.GetFileName(file);
                }
            }
            return files;
        }
    }
}
