namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    /// <summary>
    /// The view model that shows the calculation parameters view.
    /// </summary>
    public interface IParameterHostVm
    {
        void RefreshGeneralSettings();

        void CloseParameterView();
    }
}
