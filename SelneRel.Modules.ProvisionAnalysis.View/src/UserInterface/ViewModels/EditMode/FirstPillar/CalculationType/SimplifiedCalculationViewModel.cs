/*
 * Edit-mode view model for the simplified first-pillar calculation. Inside the parent's
 * RecalcDelayed scope it makes sure that simplified data exists for the leading person, and for
 * the second person when the partnership requires it. It then creates a single income view model
 * and a single contribution view model, and both receive the parent and the two data objects.
 * Dispose passes disposal on to these child view models.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType
{
    public class SimplifiedCalculationViewModel : ViewModelBase, IDisposable
    {
        public SimplifiedCalculationViewModel(DetailVmFirstPillar parent)
        {
            this.parent = parent;
            using (this.parent.RecalcDelayed())
            {
                this.parent.VariantViewModel.ProvisionVariant.ProvisionLeading.CreateAndInitializeOasiSimplifiedDataIfRequired();

                if (ProvisionAnalysisCalculator.IsSecondPersonRequired(this.parent.VariantViewModel.ProvisionVariant.Family.Partnership))
                {
                    this.parent.VariantViewModel.ProvisionVariant.ProvisionSecond.CreateAndInitializeOasiSimplifiedDataIfRequired();
                }
                
                oasiSimplified = this.parent.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails.SimplifiedData;
                // Null when there is no second provision or it has no first-pillar details; the
                // child view models receive the value as it is.
                oasiSimplifiedSecond = this.parent.VariantViewModel.ProvisionVariant.ProvisionSecond?.FirstPillarDetails?.SimplifiedData;

                Initialize();
            }
        }
        
        /// <summary>
        /// Assigned once in Initialize, each holding exactly one item, and raises no change
        /// notification.
        /// </summary>
        public ObservableCollection<IncomeViewModel> IncomeViewModels { get; set; }
        public ObservableCollection<ContributionViewModel> ContributionViewModels { get; set; }

        /// <summary>
        /// Runs inside the constructor's RecalcDelayed scope, after both data references have been
        /// captured.
        /// </summary>
        private void Initialize()
        {
            IncomeViewModel incomeViewModel = new IncomeViewModel(parent, oasiSimplified, oasiSimplifiedSecond);
            IncomeViewModels = new ObservableCollection<IncomeViewModel> { incomeViewModel };
            
            ContributionViewModels = new ObservableCollection<ContributionViewModel>
            {
                new ContributionViewModel(parent, oasiSimplified, oasiSimplifiedSecond)
            };
        }
        
        public void Dispose()
        {
            foreach (var item in IncomeViewModels)
            {
                item.Dispose();
            }
            foreach (var item in ContributionViewModels)
            {
                item.Dispose();
            }
        }
        
        private readonly DetailVmFirstPillar parent;
        private readonly OasiSimplified oasiSimplified;
        private readonly OasiSimplified oasiSimplifiedSecond;
    }
}
