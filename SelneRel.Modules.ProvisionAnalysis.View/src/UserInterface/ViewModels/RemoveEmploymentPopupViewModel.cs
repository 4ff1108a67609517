/*
 * A confirmation popup for removing an employment shows a fixed message and passes the user's
 * choice to its IRemoveEmploymentHost. Accepting asks the host to remove the employment, and
 * cancelling asks it to drop the employment edit.
 */
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    public class RemoveEmploymentPopupViewModel : PopupViewModelBase
    {
        #region member variables
        private readonly IRemoveEmploymentHost parent; 
        #endregion
        #region Constructor
        public RemoveEmploymentPopupViewModel(ICalculatable editVm, IRemoveEmploymentHost parent, string title, string message) : base(title, editVm)
        {
            Message = message;
            this.parent = parent;
        } 
        #endregion
        #region public properties
        public string Message { get; }
        #endregion
        #region Overrides
        public override void Accept()
        {
            // The host call runs inside the RecalcDelayed scope, and the using block disposes that
            // scope after the call returns, even if the call throws.
            using (RecalcDelayed())
            {
                parent.RemoveEmployment();
            }
        }

        public override void Cancel()
        {
            using (RecalcDelayed())
            {
                parent.CancelEmploymentEdit();
            }
        }
        #endregion
    }
}
