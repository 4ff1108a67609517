/*
 * Base for popup view models that holds a fixed title, passes the parent to the calculatable base,
 * and lazily builds accept and cancel commands that forward to the abstract Accept and Cancel.
 */
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels {
    public abstract class PopupViewModelBase : CalculatableBaseViewModel {
        protected PopupViewModelBase(string title, ICalculatable parent)
            : base(parent) {
            Title = title;
        }

        public string Title { get; }

        /// <summary>
        /// Built on first read and cached, so every binding shares one command whose enablement
        /// comes from CanAccept.
        /// </summary>
        public ICommand AcceptCommand
            => acceptCommand
                ?? (acceptCommand = new RelayCommand(param => Accept(),
                                          param => CanAccept()));

        private ICommand acceptCommand;

        public abstract void Accept();

        /// <summary>
        /// Accept is enabled by default; override to block it.
        /// </summary>
        public virtual bool CanAccept() => true;

        /// <summary>
        /// Cached like AcceptCommand.
        /// </summary>
        public ICommand CancelCommand
            => cancelCommand
                ?? (cancelCommand = new RelayCommand(param => Cancel(), null));

        private ICommand cancelCommand;
        public abstract void Cancel();
    }
}
