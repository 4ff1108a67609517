/*
 * Wraps one LobPlanDefinitionItem for a list on the provision options page, exposing its
 * description and a read-only flag. Deletion is not done here: the delete command hands this
 * wrapper back to the owning page view model.
 */
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;
using System;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels
{
    public class LobPlanDefinitionViewModel : ViewModelBase
    {
        private readonly ProvisionOptionsPageViewModel parent;
        private ICommand deleteLobPlanDefinitionCommand;

        public LobPlanDefinitionViewModel(
            ProvisionOptionsPageViewModel parent,
            LobPlanDefinitionItem lobPlanDefinition,
            bool isReadOnly)
        {
            // Only the item is checked for null; the parent reference is stored as given.
            if (lobPlanDefinition == null) { throw new ArgumentNullException("lobPlanDefinition"); }

            LobPlanDefinition = lobPlanDefinition;
            IsReadOnly = isReadOnly;
            this.parent = parent;
        }

        public LobPlanDefinitionItem LobPlanDefinition { get; }
        /// <summary>
        /// Read through on every get rather than copied, so it shows the item's current
        /// description.
        /// </summary>
        public LocalizableString Description { get { return LobPlanDefinition.Description; } }
        public bool IsReadOnly { get; private set; }

        public ICommand DeleteLobPlanDefinitionCommand
        {
            // Built on first access and cached, so every binding gets the same command instance;
            // the command parameter is ignored.
            get { return deleteLobPlanDefinitionCommand ?? (deleteLobPlanDefinitionCommand = new RelayCommand(param => DeleteLobPlanDefinition())); }
        }
        private void DeleteLobPlanDefinition()
        {
            // Passes this wrapper rather than the bare item.
            parent.DeleteLobPlanDefinition(this);
        }
    }
}
