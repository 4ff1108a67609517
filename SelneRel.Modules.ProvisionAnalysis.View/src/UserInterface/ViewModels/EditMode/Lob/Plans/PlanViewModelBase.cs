/*
 * Shared base for plan rows in the editor. Removal first asks the subclass whether the plan can
 * go; if not, the parent shows a popup with the subclass's message, and that popup's OK command
 * removes the plan anyway.
 */
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public abstract class PlanViewModelBase : CalculatableBaseViewModel, IDisposable
    {
        private readonly DetailVmBVG parent;

        private ICommand removeCommand;

        private ICommand removePopupOkCommand;

        protected PlanViewModelBase(DetailVmBVG parent, int sequence)
            : base(parent)
        {
            this.parent = parent;

            Sequence = sequence;
        }

        public int Sequence { get; set; }

        public ICommand RemoveCommand => removeCommand ?? (removeCommand = new RelayCommand(param => RemovePlanExecute(), null));

        /// <summary>
        /// Passed to the parent's remove popup; running it skips the CanRemovePlan check.
        /// </summary>
        public ICommand RemovePopupOkCommand => removePopupOkCommand ?? (removePopupOkCommand = new RelayCommand(param => RemovePlan(), null));

        public abstract bool CanRemovePlan(out string message);

        public void RemovePlanExecute()
        {
            string message;
            // When refused, removal waits on the popup, which shows the message returned by the
            // subclass.
            if (!CanRemovePlan(out message))
            {
                this.parent.ShowRemovePopup(RemovePopupOkCommand, null, message);
                return;
            }

            RemovePlan();
        }

        public abstract void RemovePlan();

        public abstract void Dispose();
    }
}
