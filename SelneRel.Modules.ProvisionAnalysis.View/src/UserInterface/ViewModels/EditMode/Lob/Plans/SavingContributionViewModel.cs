/*
 * Wraps one saving-contribution data object as a row for the plan. From, MandatoryPart and
 * SupplementaryPart write straight through to the data object inside RecalcDelayed. The row's
 * Result is copied from the parent plan's result whenever the parent's Result dependency property
 * changes. That subscription is made in the constructor and removed in Dispose.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LorroTia.EvriVia.WpfControls;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;

using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using System.Linq.Expressions;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans {
    /// <summary>
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class SavingContributionViewModel : CalculatableBaseViewModel, IDisposable {
        private const string RESULT_GROUP = "Result";

        private readonly BvgPlanViewModel parent;
        /// <summary>
        /// The name comes from BvgPlanViewModel.Result, but the property is registered with this
        /// class as its owner.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<BvgPlanViewModel>.GetPropertyName(p => p.Result), typeof(SavingContributionResult),
            typeof(SavingContributionViewModel), new PropertyMetadata(null));

        public LorroTia.SelneRel.BusinessObjects.Provision.Lob.SavingContribution DataObject { get; }

        public int? From {
            get => DataObject.From;
            set {
                using(RecalcDelayed()) {
                    DataObject.From = value;
                    RaisePropertyChanged();
                }
            }
        }


        /// <summary>
        /// A special-rate entry shows fixed text instead of an age; other rows show From in the
        /// current culture, or null if it has no age.
        /// </summary>
        public string FromDisplay {
            get {
                if(!DataObject.IsSpecialRateAfterRegularRetirement) {
                    return From?.ToString(CultureInfo.CurrentCulture);
                }
                return Resources.LobPlanSavingContributionFromAgeFirstAfterRetirement;
            }
        }

        public bool IsSpecialRateAfterRetirement => DataObject.IsSpecialRateAfterRegularRetirement;

        public decimal MandatoryPart {
            get => DataObject.MandatoryPart;
            set {
                using(RecalcDelayed()) {
                    DataObject.MandatoryPart = value;
                    RaisePropertyChanged();
                }
            }
        }
        public decimal SupplementaryPart {
            get => DataObject.SupplementaryPart;
            set {
                using(RecalcDelayed()) {
                    DataObject.SupplementaryPart = value;
                    RaisePropertyChanged();
                }
            }
        }

        public SavingContributionResult Result {
            get => (SavingContributionResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        /// <summary>
        /// Being in the result group means BvgPlanResultChanged raises change notification for this
        /// property together with Result.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public string ToAgeDisplay {
            get {
                // The last contribution before retirement shows fixed text instead of its end age;
                // otherwise ToAge is shown, or null when there is no result.
                if(Result?.IsLastBeforeRegularRetirement ?? false) {
                    return Resources.LobPlanSavingContributionToAgeLastBeforeRetirement;
                }
                return Result?.ToAge?.ToString(CultureInfo.CurrentCulture);
            }
        }

        private ICommand removeCommand;
        /// <summary>
        /// The command is created on first use; removal itself is done by the parent.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ?? (removeCommand = new RelayCommand(RemoveItem));

        public SavingContributionViewModel(BvgPlanViewModel parent, LorroTia.SelneRel.BusinessObjects.Provision.Lob.SavingContribution dataObject) : base(parent) {
            this.parent = parent;
            DataObject = dataObject; 
            using(RecalcDelayed()) {
                SubscribeEvents();
            }
        }
        private void RemoveItem(object o) {
            parent.RemoveSavingContribution(this);
        }

        /// <summary>
        /// Removes the handler that was added on the parent; as long as it stays registered, the
        /// property descriptor keeps this row reachable for as long as the parent lives.
        /// </summary>
        public void Dispose() {
            UnsubscribeEvents();
        }

        private void SubscribeEvents() {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel))
                .AddValueChanged(parent, BvgPlanResultChanged);
        }

        private void UnsubscribeEvents() {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel))
                .RemoveValueChanged(parent, BvgPlanResultChanged);
        }

        private void BvgPlanResultChanged(object sender, EventArgs e) {
            // If the parent result or its plan-definition result is null, Result becomes null;
            // otherwise Single throws unless exactly one entry has this data object's Id.
            Result = parent.Result?.PlanDefinitionResult?.SavingContributionResults.Single(scr => scr.Id == DataObject.Id);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }
    }
}
