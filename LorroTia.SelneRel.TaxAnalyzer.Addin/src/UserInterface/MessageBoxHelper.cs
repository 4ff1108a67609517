using System.Windows;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Shows the add-in's messages in front of Excel.</summary>
    public static class MessageBoxHelper
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
            => MessageBox.Show(text, caption, button, image);
    }
}
