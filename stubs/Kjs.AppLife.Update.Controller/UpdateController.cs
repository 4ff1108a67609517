// Stands in for the AppLife Update controller (not served): it holds the settings the updater gives
// it, but reaches no update location, so each check ends in a DownloadException and nothing is ever
// downloaded or applied.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;

namespace Kjs.AppLife.Update.Controller
{
    public class UpdateController : IDisposable
    {
        private Version version;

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

        public Update CurrentUpdate => null;

        public IList<Update> AvailableUpdates { get; } = new List<Update>();

        public IEnumerable<Update> GetUpdateChain() => AvailableUpdates;

        public bool CheckForUpdate()
        {
            throw new DownloadException($"The update location '{UpdateLocation}' cannot be reached.");
        }

        public void CheckForUpdateAsync()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                Exception error = null;
                try
                {
                    CheckForUpdate();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                IsBusy = false;
                CheckForUpdateCompleted?.Invoke(this, new CheckForUpdateCompletedEventArgs(false, error));
            });
        }

        public void DownloadUpdate()
        {
            throw new DownloadException("There is no update to download.");
        }

        public void DownloadUpdateAsync()
        {
            Task.Run(() => DownloadUpdateCompleted?.Invoke(this, new AsyncCompletedEventArgs(new DownloadException("There is no update to download."), false, null)));
        }

        public bool ValidateUpdate() => false;

        public void ApplyUpdate(ApplyUpdateOptions options)
        {
            UpdateStarting?.Invoke(this, new UpdateStartingEventArgs());
            throw new UpdateException("There is no update to apply.");
        }

        public void Dispose()
        {
        }
    }
}
