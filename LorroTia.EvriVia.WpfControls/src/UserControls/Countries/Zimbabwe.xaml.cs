/*
 * Code-behind for a user control whose content is defined in its XAML; the constructor's
 * InitializeComponent call loads and connects that markup.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries
{
    /// <summary>
    /// Interaktionslogik für Zimbabwe.xaml
    /// </summary>
    public partial class Zimbabwe : UserControl, IComponentConnector
    {
        public Zimbabwe()
        {
            this.InitializeComponent();
        }
    }
}
