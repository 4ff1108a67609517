using System;
using System.Windows;
using System.Windows.Controls;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface
{
    /// <summary>
    /// Asks the canton of taxation before a scanned tax return is read: a small window with the
    /// cantons and OK; closed without OK, the import doesn't start. (No lambdas: a closure holding
    /// WPF types would break the scan of this assembly's types where WPF can't load.)
    /// </summary>
    internal sealed class CantonQuestion : Window
    {
        private readonly ComboBox cantons;

        private CantonQuestion()
        {
            this.cantons = new ComboBox { ItemsSource = Enum.GetValues(typeof(CantonType)), SelectedIndex = 0, Margin = new Thickness(10) };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(10) };
            ok.Click += this.OnOk;
            this.Title = Properties.Resources.CantonQuestionTitle;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Content = new StackPanel { Children = { this.cantons, ok } };
        }

        public static CantonType? Ask()
        {
            var question = new CantonQuestion { Owner = Application.Current?.MainWindow };
            return question.ShowDialog() == true ? (CantonType?)question.cantons.SelectedItem : null;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
