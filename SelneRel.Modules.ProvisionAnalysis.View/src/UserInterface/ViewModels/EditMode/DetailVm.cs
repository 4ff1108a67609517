/*
 * Drives one detail page of a person's provision edit screen, where subclasses supply the page
 * content, its reset and creation logic, and its navigation image, title and pillar. The two
 * lazily built commands route to private Reset and CreateDetail. Each calls its subclass hook
 * inside a RecalcDelayed scope and then raises change notifications for HasDetails and
 * HasWarnings, so bindings re-read values the hook may have altered. CreateDetail also keeps a
 * progress indicator shown while the hook runs.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode
{
    using System;
    using System.Windows.Input;
    using System.Windows.Media;

    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Enums;

    public abstract class DetailVm : CalculatableBaseViewModel, IDisposable
    {
        private ICommand resetCommand;

        private ICommand createNewDetailCommand;

        public abstract bool HasDetails { get; }

        protected DetailVm(ICalculatable provisionViewModel, DetailContentType detailType)
            : base(provisionViewModel)
        {
            this.DetailType = detailType;
        }

        public abstract void Dispose();

        public virtual bool HasWarnings { get; }

        public DetailContentType DetailType { get; }

        /// <summary>
        /// Built on first read and cached in the field, so every binding gets the same command
        /// instance; the command parameter is ignored.
        /// </summary>
        public ICommand ResetCommand => this.resetCommand ?? (this.resetCommand = new RelayCommand(param => this.Reset()));

        private void Reset()
        {
            using (this.RecalcDelayed())
            {
                // The subclass clears its data first, so the notifications raised after it report
                // the emptied state.
                this.ResetDetail();
                this.RaisePropertyChanged(() => this.HasDetails);
                this.RaisePropertyChanged(() => this.HasWarnings);
            }
        }

        public ICommand CreateNewDetailCommand => this.createNewDetailCommand ?? (this.createNewDetailCommand = new RelayCommand(param => this.CreateDetail()));

        private void CreateDetail()
        {
            // Both scopes are disposed in reverse order after the notifications, so the progress
            // indicator closes before the delayed-recalculation scope ends.
            using (this.RecalcDelayed())
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                this.CreateAndInitializeDetails();
                this.RaisePropertyChanged(() => this.HasDetails);
                this.RaisePropertyChanged(() => this.HasWarnings);
            }
        }

        public abstract void CreateAndInitializeDetails();

        public abstract void ResetDetail();

        public abstract void Refresh();

        public abstract ImageSource NavigationImage { get; }

        public abstract string Title { get; }

        public abstract PillarType Pillar { get; }
    }
}
