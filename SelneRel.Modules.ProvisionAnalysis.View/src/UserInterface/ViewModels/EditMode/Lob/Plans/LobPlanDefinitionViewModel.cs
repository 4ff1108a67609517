/*
 * Wraps a single plan definition item for display in lists, rejecting null on construction and
 * exposing the item's description as text through LanguageHelper.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class LobPlanDefinitionViewModel : ViewModelBase
    {
        public LobPlanDefinitionViewModel(LobPlanDefinitionItem lobPlanDefinition)
        {
            if (lobPlanDefinition == null)
            {
                throw new ArgumentNullException("lobPlanDefinition");
            }

            LobPlanDefinition = lobPlanDefinition;
        }

        public LobPlanDefinitionItem LobPlanDefinition { get; }

        /// <summary>
        /// Computed on each read from the item's Description, so later edits to that description
        /// show up without a stored copy.
        /// </summary>
        public string Description => LanguageHelper.GetText(LobPlanDefinition.Description);
    }
}
