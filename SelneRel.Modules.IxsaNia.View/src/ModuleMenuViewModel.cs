using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.IxsaNia.View
{
  // Represents the view model for the menu buttons of a module. Supports enabling/disabling, activating 
  // and showing progress indication while activating the module. Also shows a tooltip when the module is disabled.
  internal class ModuleMenuViewModel : ViewModelBase
  {
    #region Constructors

    // Constructs a new instance of the <see cref="ModuleMenuViewModel"/> class.
    // The module that owns this menu.
    public ModuleMenuViewModel(IxsaNiaModule module)
    {
      // The module may be null here; ActivateModule checks for that and then does nothing beyond
      // showing the progress indicator.
      Module = module;
    }

    #endregion

    #region Private Properties

    // Gets the module that owns this menu.
    private IxsaNiaModule Module
    {
      get;
      set;
    }

    #endregion

    #region Public Properties

    // Gets the command for the Providence Capital 3A ROI modules menu button.
    public ICommand ActivateModuleCommand
    {
      get
      {
        // Created lazily once and cached, so every binding to this property shares the same
        // command instance and its CanExecute state.
        return activateModuleCommand ??
               (activateModuleCommand = new RelayCommand(obj => ActivateModule(), CanActivateModule));
      }
    }

    // Gets or sets the disabled ToolTip for the menu buttons.
    public string DisabledToolTip
    {
      get { return (string)GetValue(DisabledToolTipProperty); }
      set { SetValue(DisabledToolTipProperty, value); }
    }

    #endregion

    #region Public Fields

    // Identifies the <see cref="DisabledToolTip"/> dependency property
    public static readonly DependencyProperty DisabledToolTipProperty =
      DependencyProperty.Register(
        PropertyHelper<ModuleMenuViewModel>.GetPropertyName(p => p.DisabledToolTip), typeof(string),
        typeof(ModuleMenuViewModel));

    #endregion

    #region Private Methods

    #region Command Methods

    // Activates the module.
    private void ActivateModule()
    {
      // The progress indicator is opened before the null check, so it is shown and disposed even
      // when there is no module to activate.
      using (ProgressIndicator.ShowProgressIndicator())
      {
        if (Module == null)
          return;

        // The duration of the activation is logged under statistics id 13001 together with the
        // module description; disposing the scope ends the timing.
        using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(13001, Module.Description))
        {
          Module.Activate();
        }
      }
    }

    // Returns a value indicating whether the module can be activated.
    private bool CanActivateModule(object o)
    {
      // The module can only be activated when the dossier holds at least one income variant; with
      // an empty list the button is disabled.
      var canActivate = Repository.Instance.Dossier.IncomeVariants.Any();

      // This is a side effect of the CanExecute check: the hint is cleared while activation is
      // possible and set to the resource text otherwise, so it tracks each re-evaluation.
      DisabledToolTip = canActivate ? null : Properties.Resources.MenuButtonDisabledToolTip;

      return canActivate;
    }

    #endregion

    #endregion

    #region Private Fields

    private RelayCommand activateModuleCommand;

    #endregion
  }
}
