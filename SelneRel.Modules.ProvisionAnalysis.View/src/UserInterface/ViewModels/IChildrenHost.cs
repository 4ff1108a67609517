namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    /// <summary>
    /// The holder of the children edited through a child view model.
    /// </summary>
    public interface IChildrenHost
    {
        void AcceptChildEdit();

        void CancelChildEdit();

        void RefreshChildrenDependantValues();
    }
}
