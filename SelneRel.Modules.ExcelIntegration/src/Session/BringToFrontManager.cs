/*
 * Minimizes the application's main window and later restores it to its prior state, through one
 * instance created on first access to Instance.
 */
using System.Windows;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    class BringToFrontManager
    {
        WindowState windowState;

        private static BringToFrontManager insance;

        public static BringToFrontManager Instance
        {
            get { return insance ?? (insance = new BringToFrontManager()); }
        }

        private BringToFrontManager()
        {
        }

        public void BringSelneRelToFront()
        {
            Application.Current.MainWindow.WindowState = windowState;
        }

        public void BringExcelToFront()
        {
            // Saved before minimizing so BringSelneRelToFront can restore it; until this runs, the
            // stored value is WindowState.Normal.
            windowState = Application.Current.MainWindow.WindowState;
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }
    }
}
