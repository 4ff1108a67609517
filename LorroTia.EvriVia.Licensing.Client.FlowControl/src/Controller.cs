using System;
using System.Windows.Media;
using LorroTia.EvriVia.Licensing.Client.Business;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.UserInterface;
using LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.Licensing.Client.FlowControl
{
    /// <summary>
    /// The licence check of the programs and modules.
    /// </summary>
    public static class Controller
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(Controller));

        /// <summary>
        /// True when a valid licence is stored (it is then renewed in the background when due), can
        /// be had from the licence server for the stored key, or is entered in the licence dialog.
        /// </summary>
        public static bool CheckLicense(string version, string info = null, ImageSource icon = null, Brush background = null)
        {
            if (Manager.CheckLicense() == LicenseState.Valid)
            {
                try
                {
                    Manager.UpdateLicenseAsynchronous(version, info);
                }
                catch (Exception ex)
                {
                    Logger.Warn("The licence could not be renewed", ex);
                }

                return true;
            }

            if (Manager.CheckKey() == KeyState.ValidKey && Manager.UpdateLicenseSynchronous(version, info) == UpdateState.Updated)
                return true;

            var window = new LicenseWindow { DataContext = new LicenseWindowViewModel(version, info, background) };
            if (icon != null)
                window.Icon = icon;

            return window.ShowDialog() == true && Manager.CheckLicense() == LicenseState.Valid;
        }

        public static bool IsModuleLicensed(Guid moduleId)
        {
            return Manager.IsModuleLicensed(moduleId);
        }
    }
}
