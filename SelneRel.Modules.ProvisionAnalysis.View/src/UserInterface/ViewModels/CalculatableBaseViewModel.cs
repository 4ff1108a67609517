/*
 * Base view model that forwards RecalcDelayed to the ICalculatable given at construction, so
 * derived view models share their owner's delayed recalculation scope.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    public class CalculatableBaseViewModel : ViewModelBasePropertyChangedGroup, ICalculatable
    {
        private readonly ICalculatable calculatable;

        public CalculatableBaseViewModel(ICalculatable calculatable)
        {
            this.calculatable = calculatable;
        }

        public IDisposable RecalcDelayed()
        {
            return calculatable.RecalcDelayed();
        }
    }
}
