/*
 * Represents one plan in the list of potential purchases. Its inputs edit the LobPlan object
 * itself, so other view models holding the same LobPlan see the new values. Results arrive in a
 * chain: DetailVmBVG.Result is copied into InvestmentViewModel.Result, and this row listens to
 * that property and then selects its own LobPlanResult by Id. Editing the divorce investment also
 * notifies the matching BvgPlanViewModel, so both views of the value stay in step. Dispose removes
 * the listener from the parent.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Investments
{
    public class PotentialInvestmentsViewModel : CalculatableBaseViewModel, IDisposable
    {
        private readonly InvestmentViewModel parent;
        private const string RESULT_GROUP = "Result";
        private const string PLAN_GROUP = "ProvisionDetails";

        /// <summary>
        /// Defaults to null, so PurchaseMaximum returns null until the parent publishes a result.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<PotentialInvestmentsViewModel>.GetPropertyName(p => p.Result), typeof(LobPlanResult), typeof(PotentialInvestmentsViewModel), new PropertyMetadata(null));

        public PotentialInvestmentsViewModel(InvestmentViewModel parent, LobPlan lobPlan) : base(parent)
        {
            this.parent = parent;

            LobPlan = lobPlan;

            SubscribeEvents();
        }

        public LobPlan LobPlan { get; }

        [PropertyChangedGroup(PLAN_GROUP)]
        public string Description { get { return LobPlanDescriptionGenerator.GenerateDescription(LobPlan); } }

        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? PurchaseMaximumOverridden
        {
            // Writes straight to LobPlan.PurchaseMaximum; the computed value is exposed separately
            // as PurchaseMaximum.
            get { return LobPlan.PurchaseMaximum; }
            set
            {
                using (RecalcDelayed())
                {
                    LobPlan.PurchaseMaximum = value;

                    RaisePropertyChanged(nameof(PurchaseMaximumOverridden));
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? PurchaseMaximum { get { return Result?.PurchaseMaximum; } }

        [PropertyChangedGroup(PLAN_GROUP)]
        public decimal? InvestmentOfDivorce
        {
            get { return LobPlan.PurchaseInvestementOfDivorce; }
            set
            {
                using (RecalcDelayed())
                {
                    LobPlan.PurchaseInvestementOfDivorce = value;

                    RaisePropertyChanged(nameof(InvestmentOfDivorce));
                    // The plan view model is found with the == comparison against this LobPlan.
                    // When none matches, the setter returns early and the RecalcDelayed block is
                    // still disposed by the using statement.
                    BvgPlanViewModel planViewModel = parent.Parent.BvgPlans.FirstOrDefault(b => b.LobPlan == LobPlan);

                    if (planViewModel == null)
                    {
                        return;
                    }

                    planViewModel.RaiseInvestmentOnDivorceProperty();
                }
            }
        }

        public LobPlanResult Result
        {
            get { return (LobPlanResult)GetValue(ResultProperty); }
            set
            {
                SetValue(ResultProperty, value);
            }

        }

        private void InvestmentsResultChanged(object sender, EventArgs e)
        {
            // Reads through parent.Parent.Result; Single needs exactly one plan result whose Id
            // equals LobPlan.Id.
            Result = parent.Parent.Result.LobPlanResults.Single(pr => pr.Id == LobPlan.Id);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        private void SubscribeEvents()
        {
            // Listens to InvestmentViewModel.Result, so it fires only after the parent has copied
            // the DetailVmBVG result.
            DependencyPropertyDescriptor
                .FromProperty(InvestmentViewModel.ResultProperty, typeof(InvestmentViewModel))
                .AddValueChanged(parent, InvestmentsResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(InvestmentViewModel.ResultProperty, typeof(InvestmentViewModel))
                .RemoveValueChanged(parent, InvestmentsResultChanged);
        }

        public void Dispose()
        {
            UnsubscribeEvents();
        }

        /// <summary>
        /// Lets other code refresh this row's divorce value when the same LobPlan field was changed
        /// elsewhere.
        /// </summary>
        public void RaiseInvestmentOfDivorceProperty()
        {
            RaisePropertyChanged(() => InvestmentOfDivorce);
        }
    }
}
