/*
 * Code-behind for the knowledge overlay view; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelneRel.Modules.KnowledgeCenter.Views
{
    /// <summary>
    /// Interaction logic for KnowledgeControl.xaml
    /// </summary>
    public partial class KnowledgeControl : UserControl
    {
        public KnowledgeControl()
        {
            InitializeComponent();
        }
    }
}
