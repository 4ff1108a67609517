/*
 * Holds the description text for an event item and inherits grouped property-change support from
 * its base view model.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays
{
    public class EventItemBaseViewModel : ViewModelBasePropertyChangedGroup
    {
        public EventItemBaseViewModel(string description)
        {
            Description = description;
        }

        public string Description { get; set; }
    }
}
