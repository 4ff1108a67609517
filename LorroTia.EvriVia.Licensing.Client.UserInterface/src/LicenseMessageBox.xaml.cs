/*
 * Code-behind for a message box window whose only behavior is closing itself from a button click
 * handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    /// <summary>
    /// Interaction logic for LicenseMessageBox.xaml
    /// </summary>
    public partial class LicenseMessageBox : Window
    {
        public LicenseMessageBox()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
