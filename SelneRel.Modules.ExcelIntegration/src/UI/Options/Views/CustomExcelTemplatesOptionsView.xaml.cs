using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views
{
    /// <summary>
    /// This user control is returned when 'Custom excel template' page is selected
    /// </summary>
    public partial class CustomExcelTemplatesOptionsView : UserControl
    {
        /// <summary>
        /// Its DataContext is set by CustomExcelTemplateOptionsPage.
        /// </summary>
        public CustomExcelTemplatesOptionsView()
        {
            InitializeComponent();
        }
    }
}
