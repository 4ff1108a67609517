using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LorroTia.SelneRel.ViewModel.Feedback;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.UserInterface
{
    /// <summary>Shows an error the add-in could not handle, with the feedback the user may send.</summary>
    public class UnhandledExceptionWindow : Window
    {
        public UnhandledExceptionWindow(FeedbackViewModel feedbackViewModel)
        {
            DataContext = feedbackViewModel;
            var message = new TextBlock { TextWrapping = TextWrapping.Wrap };
            message.SetBinding(TextBlock.TextProperty, new Binding("Exception.Message") { Mode = BindingMode.OneWay });
            DialogLayout.Apply(this, "TaxAnalyzer", message);
        }
    }
}
