// Stands in for an update package of the AppLife Update controller (not served): one version found in
// the update location.
using System;

namespace Kjs.AppLife.Update.Controller
{
    public class Update
    {
        public Version Version { get; set; }

        public bool IsDownloaded { get; set; }

        public string HistoricalSummaryHtml { get; set; }

        public string SimpleSummary { get; set; }

        public UpdateElevationType OverrideElevationType { get; set; }
    }

    public class CheckForUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public CheckForUpdateCompletedEventArgs(bool result, Exception error) : base(error, false, null)
        {
            Result = result;
        }

        public bool Result { get; }
    }

    public class UpdateStartingEventArgs : EventArgs
    {
    }
}
