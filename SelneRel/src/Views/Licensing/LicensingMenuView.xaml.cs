using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Licensing
{
    /// <summary>
    /// Interaction logic for LicensingMenuView.xaml
    /// </summary>
    public partial class LicensingMenuView : UserControl
    {
        public LicensingMenuView()
        {
            // Set before InitializeComponent so bindings see the value; no change notification is
            // raised later.
            ApplicationVersionString = AssemblyHelper.GetProductVersion(typeof(App).Assembly).ToString();
            InitializeComponent();
        }

        /// <summary>
        /// The Versionstring that gets displayed in the Menu.
        /// </summary>
        public string ApplicationVersionString { get; set; }
    }
}
