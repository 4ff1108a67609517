/*
 * Wraps one BridgingPension business object for editing inside a DetailVmBVG parent. Property
 * edits are written straight through to that object inside RecalcDelayed scopes. The constructor
 * subscribes to changes of the parent's ProvisionViewModel.Result. Each change looks up the
 * matching BridgingPensionResult by Id, then raises notifications for the Data and Result groups,
 * which refreshes StartAge and EndAge. Dispose removes that subscription.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Extensions;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class BridgingPensionPlanViewModel : PlanViewModelBase
    {
        /// <summary>
        /// Owning detail view model. It supplies the ProvisionViewModel whose result this plan
        /// reads, and it carries out removal of this plan.
        /// </summary>
        private readonly DetailVmBVG parent;

        /// <summary>
        /// These values must match the literal strings in the PropertyChangedGroup attributes
        /// below.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        private const string PENSION_GROUP = "Data";

        private readonly PlanTypeLocalizer planTypeLocalizer = new PlanTypeLocalizer();

        public BridgingPensionPlanViewModel(int sequence, DetailVmBVG parent, BridgingPension bridgingPension)
            : base(parent, sequence)
        {
            this.parent = parent;
            BridgingPension = bridgingPension;
            SubscribeEvents();
        }

        /// <summary>
        /// Defaults to null until a provision result arrives. It is registered under the name taken
        /// from the Result property, so the two names stay in step.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(
                PropertyHelper<BridgingPensionPlanViewModel>.GetPropertyName(p => p.Result),
                typeof(BridgingPensionResult),
                typeof(BridgingPensionPlanViewModel),
                new PropertyMetadata(null));

        public BridgingPension BridgingPension { get; }

        [PropertyChangedGroup("Data")]
        public string Description
        {
            get
            {
                // Falls back to the localized plan-type name when the stored description is null,
                // empty or whitespace. Setting "  " therefore shows that name, while the object
                // keeps the blanks.
                return
                    !string.IsNullOrWhiteSpace(BridgingPension.Description) ? BridgingPension.Description
                        : planTypeLocalizer.GetLocalizedString(PlanType.BridgingPension);
            }
            set
            {
                using (RecalcDelayed())
                {
                    BridgingPension.Description = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup("Data")]
        public DateTime? StartDate
        {
            get { return BridgingPension.StartDate; }
            set
            {
                using (RecalcDelayed())
                {
                    BridgingPension.StartDate = value;
                    RaisePropertyChanged();
                    // Runs after the new date is stored, so the check sees it. It receives the
                    // whole provision variant, not this plan alone.
                    BusinessRules.ValiddateLobBridgingPensionsDates(parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                }
            }
        }

        [PropertyChangedGroup("Data")]
        public DateTime? EndDate
        {
            get { return BridgingPension.EndDate; }
            set
            {
                using (RecalcDelayed())
                {
                    BridgingPension.EndDate = value;
                    RaisePropertyChanged();
                    BusinessRules.ValiddateLobBridgingPensionsDates(parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                }
            }
        }

        [PropertyChangedGroup("Data")]
        public decimal? Amount
        {
            get { return BridgingPension.Amount; }
            set
            {
                using (RecalcDelayed())
                {
                    BridgingPension.Amount = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Null until Result is set. It is re-read when the Result group is raised after each
        /// provision result change.
        /// </summary>
        [PropertyChangedGroup("Result")]
        public int? EndAge => Result?.EndAge;

        [PropertyChangedGroup("Result")]
        public int? StartAge => Result?.StartAge;

        public BridgingPensionResult Result
        {
            get { return (BridgingPensionResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .AddValueChanged(parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .RemoveValueChanged(parent.ProvisionViewModel, EditProvisionResultChanged);
        }

        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            // If Result, LobDetailResult or BridgingPensionResults is null, this plan's result
            // becomes null. Otherwise Single needs exactly one entry with this Id and throws if
            // there are none or several.
            Result = parent.ProvisionViewModel.Result?.LobDetailResult?.BridgingPensionResults?.Single(tpa => tpa.Id == BridgingPension.Id);
            // Both groups are raised so that bound data properties and the derived ages are read
            // again against the new result.
            RaisePropertyChangedForGroup(PENSION_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        public override bool CanRemovePlan(out string message)
        {
            // Bridging pension plans have no removal restriction, so no message is produced.
            message = null;

            return true;
        }

        public override void RemovePlan()
        {
            using (RecalcDelayed())
            {
                parent.RemovePlan(this);
            }
        }

        public override void Dispose()
        {
            // Detaches the handler added in the constructor, so a removed plan stops reacting to
            // the parent's result changes.
            UnsubscribeEvents();
        }
    }
}
