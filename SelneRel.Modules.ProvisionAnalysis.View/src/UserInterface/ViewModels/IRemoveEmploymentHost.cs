namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    /// <summary>
    /// The employment asked about by the remove-employment popup.
    /// </summary>
    public interface IRemoveEmploymentHost
    {
        void RemoveEmployment();

        void CancelEmploymentEdit();
    }
}
