/*
 * Thin code-behind whose behaviour lives in HelpToolTipViewModel: show and hide requests are
 * forwarded to it, and mouse enter and leave on the popup call Activate and Reset.
 * InformationTooltipAdorner keeps one instance per thread and drives it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.CustomControls.Tooltips.ViewModel;

namespace LorroTia.EvriVia.WpfControls.CustomControls.Tooltips
{
    [SuppressMessage("FxCop", "SP2001:StaticVariableNotTypeSafe",
        Justification = "There can be only one instance.")]
    public partial class HelpToolTipView
    {
        public HelpToolTipView()
        {
            // The view model is created before InitializeComponent, so it already exists while the
            // XAML is loading.
            ViewModel = new HelpToolTipViewModel();
            InitializeComponent();
        }

        public HelpToolTipViewModel ViewModel { get; private set; }

        public void ShowDelayed(int showDelay)
        {
            ViewModel.ShowDelayed(showDelay);
        }

        public void HideDelayed()
        {
            ViewModel.HideDelayed();
        }

        /// <summary>
        /// Entering the popup itself calls Activate, and leaving it calls Reset.
        /// </summary>
        private void PopupToolTipMouseEnter(object sender, MouseEventArgs e)
        {
            ViewModel.Activate();
        }

        private void PopupToolTipMouseLeave(object sender, MouseEventArgs e)
        {
            ViewModel.Reset();
        }
    }
}
