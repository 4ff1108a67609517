// Stands in for the AppLife Update controller (not served). The update location is a folder on this
// machine (a relative path counts from the program's folder) holding one package per version,
// named "<version>.zip", with an optional "<version>.html" summary beside it. A check lists the
// packages newer than the program's version, a download copies them into the controller's cache
// folder, and validation compares the copies with the location's files. Applying is left to the
// updater: this stand-in starts no update process.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Kjs.AppLife.Update.Controller
{
    public class UpdateController : IDisposable
    {
        private Version version;

        private readonly Dictionary<Update, string> packages = new Dictionary<Update, string>();

        public event EventHandler<CheckForUpdateCompletedEventArgs> CheckForUpdateCompleted;

        public event AsyncCompletedEventHandler DownloadUpdateCompleted;

        public event EventHandler<UpdateStartingEventArgs> UpdateStarting;

        public Guid ApplicationId { get; set; }

        public string PublicKeyToken { get; set; }

        public string UpdateLocation { get; set; }

        public string UpdateLocationUserName { get; set; }

        public string UpdateLocationPassword { get; set; }

        public bool EnableAutoChaining { get; set; }

        public bool EnableTestUpdates { get; set; }

        public bool UseHostAssemblyVersion { get; set; } = true;

        public UpdateElevationType ElevationType { get; set; }

        public string HostAssemblyLocation => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;

        public Version Version
        {
            get => UseHostAssemblyVersion ? (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version : version;
            set => version = value;
        }

        public bool IsBusy { get; private set; }

        /// <summary>The newest update found by the last check.</summary>
        public Update CurrentUpdate => AvailableUpdates.LastOrDefault();

        /// <summary>The updates newer than the program's version, oldest first.</summary>
        public IList<Update> AvailableUpdates { get; } = new List<Update>();

        /// <summary>The folder the packages are downloaded into.</summary>
        public string CacheFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Kjs.AppLife.Update", ApplicationId.ToString());

        public IEnumerable<Update> GetUpdateChain() => EnableAutoChaining ? AvailableUpdates : AvailableUpdates.Skip(AvailableUpdates.Count - 1);

        public bool CheckForUpdate()
        {
            string folder = string.IsNullOrEmpty(UpdateLocation) ? null
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Environment.ExpandEnvironmentVariables(UpdateLocation));
            if (folder == null || !Directory.Exists(folder))
            {
                throw new DownloadException($"The update location '{UpdateLocation}' cannot be reached.");
            }

            AvailableUpdates.Clear();
            packages.Clear();
            foreach (string package in Directory.GetFiles(folder, "*.zip"))
            {
                if (!Version.TryParse(Path.GetFileNameWithoutExtension(package), out Version packageVersion) || packageVersion <= Version)
                {
                    continue;
                }

                string summaryFile = Path.ChangeExtension(package, ".html");
                string summary = File.Exists(summaryFile) ? File.ReadAllText(summaryFile) : string.Empty;
                var update = new Update
                {
                    Version = packageVersion,
                    HistoricalSummaryHtml = summary,
                    SimpleSummary = summary,
                    IsDownloaded = IsCopied(package, CachePath(packageVersion))
                };
                packages.Add(update, package);
                AvailableUpdates.Add(update);
            }

            var ordered = AvailableUpdates.OrderBy(u => u.Version).ToList();
            AvailableUpdates.Clear();
            ordered.ForEach(AvailableUpdates.Add);
            return AvailableUpdates.Count > 0;
        }

        public void CheckForUpdateAsync()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                Exception error = null;
                bool result = false;
                try
                {
                    result = CheckForUpdate();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                IsBusy = false;
                CheckForUpdateCompleted?.Invoke(this, new CheckForUpdateCompletedEventArgs(result, error));
            });
        }

        public void DownloadUpdate()
        {
            if (CurrentUpdate == null)
            {
                throw new DownloadException("There is no update to download.");
            }

            Directory.CreateDirectory(CacheFolder);
            foreach (Update update in GetUpdateChain().Where(u => !u.IsDownloaded))
            {
                try
                {
                    File.Copy(packages[update], CachePath(update.Version), true);
                }
                catch (IOException ex)
                {
                    throw new DownloadException($"The update {update.Version} could not be downloaded.", ex);
                }

                update.IsDownloaded = true;
            }
        }

        public void DownloadUpdateAsync()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                Exception error = null;
                try
                {
                    DownloadUpdate();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                IsBusy = false;
                DownloadUpdateCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, false, null));
            });
        }

        /// <summary>True when every update of the chain lies in the cache as it lies in the update location.</summary>
        public bool ValidateUpdate() => CurrentUpdate != null && GetUpdateChain().All(u => IsCopied(packages[u], CachePath(u.Version)));

        public void ApplyUpdate(ApplyUpdateOptions options)
        {
            UpdateStarting?.Invoke(this, new UpdateStartingEventArgs());
            throw new UpdateException("Applying an update is not part of this stand-in.");
        }

        public void Dispose()
        {
        }

        private string CachePath(Version packageVersion) => Path.Combine(CacheFolder, packageVersion + ".zip");

        private static bool IsCopied(string source, string copy)
        {
            return File.Exists(copy) && File.ReadAllBytes(copy).SequenceEqual(File.ReadAllBytes(source));
        }
    }
}
