/*
 * Shared base for the asset row view models: it keeps the parent DetailVmAsset, supplies a remove
 * command, and leaves removal, disposal and Description to each subclass.
 */
using System;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset
{
    public abstract class AssetViewModelBase : CalculatableBaseViewModel, IDisposable
    {
        protected AssetViewModelBase(DetailVmAsset parent) : base(parent)
        {
            Parent = parent;
        }

        private ICommand removeCommand;

        public ICommand RemoveCommand
        {
            // Created on first read and reused afterwards; the command ignores its parameter and
            // calls the subclass's RemoveAsset through RemoveItem.
            get { return removeCommand ?? (removeCommand = new RelayCommand((param) => RemoveItem(), null)); }
        }

        private void RemoveItem()
        {
            RemoveAsset();
        }

        public DetailVmAsset Parent { get; }
        public int Sequence { get; set; }
        public abstract void RemoveAsset();
        public abstract void Dispose();
        public abstract string Description { get; set; }
    }
}
