/*
 * Wraps the application update controller, showing message boxes over the main window for failures
 * and unmet preconditions.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using SelneRel.Updater;
using SelneRel.Updater.Exceptions;

namespace LorroTia.SelneRel.Helpers
{
    internal static class UpdaterHelper
    {
        #region Methods

        /// <summary>
        /// True on success; a PerformUpdateException is shown as an error box and gives false,
        /// while other exceptions propagate.
        /// </summary>
        public static bool PerformUpdate()
        {
            try
            {
                ApplicationUpdateController.Instance.PerformUpdate();
                return true;
            }
            catch (PerformUpdateException e)
            {
                DXMessageBox.Show(Application.Current.MainWindow, e.Message, Properties.Resources.UpdateFailedTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }

        /// <summary>
        /// Repeats the check until it passes or the user cancels: OK re-runs it recursively, Cancel
        /// returns false, and &amp;&amp; keeps the retry from running after Cancel.
        /// </summary>
        public static bool CheckForUpdateConditions()
        {
            string errorMessage;
            if (ApplicationUpdateController.Instance.TryCheckConditionsForUpdate(out errorMessage))
            {
                return true;
            }

            return DXMessageBox.Show(Application.Current.MainWindow, errorMessage,
                                     Properties.Resources.UpdateCheckConditions, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK &&
                   CheckForUpdateConditions();
        }

        #endregion
    }
}
