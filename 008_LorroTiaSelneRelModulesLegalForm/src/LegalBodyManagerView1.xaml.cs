using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View
{
    /// <summary>
    /// Interaction logic for LegalBodyManagerView1.xaml
    /// </summary>
    public partial class LegalBodyManagerView1 : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in the XAML; no other setup happens here.
        /// </summary>
        public LegalBodyManagerView1()
        {
            InitializeComponent();
        }
    }
}
