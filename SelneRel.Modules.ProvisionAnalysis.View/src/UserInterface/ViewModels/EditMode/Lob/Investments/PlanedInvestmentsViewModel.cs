/*
 * Represents one planned purchase row tied to a LobPurchaseEntry and a LobPlan. Year range and
 * amount edits write to the entry inside a RecalcDelayed block. The row listens to the Result of
 * the DetailVmBVG reached through parent.Parent and picks its own LobPurchaseResult by matching
 * the plan Id and then the entry Id. After that it re-announces its result and purchase groups.
 * Removal is delegated to the InvestmentViewModel, and Dispose unhooks the result listener.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Investments
{
    public class PlanedInvestmentsViewModel : CalculatableBaseViewModel, IDisposable
    {
        private const string RESULT_GROUP = "Result";
        private const string PURCHASE_GROUP = "Purchase";

        /// <summary>
        /// Defaults to null, so FromAge and ToAge stay null until a matching result is assigned.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(PropertyHelper<DetailVmBVG>.GetPropertyName(p => p.Result), typeof(LobPurchaseResult), typeof(PlanedInvestmentsViewModel), new PropertyMetadata(null));

        private readonly InvestmentViewModel parent;
        private RelayCommand removeCommand;

        public PlanedInvestmentsViewModel(InvestmentViewModel parent, LobPurchaseEntry dataObject, LobPlan lobPlan) : base(parent)
        {
            this.parent = parent;

            DataObject = dataObject;
            LobPlan = lobPlan;

            // The subscription is made inside a RecalcDelayed block.
            using (RecalcDelayed())
            {
                SubscribeEvents();
            }
        }

        public LobPurchaseEntry DataObject { get; }

        public ICommand RemovePlannedInvestmentCommand
        {
            get
            {
                // Removal is handled entirely by the parent InvestmentViewModel, which receives
                // this row.
                return removeCommand ?? (removeCommand = new RelayCommand(param => parent.RemovePlannedInvestmentAndBvgPlanPurchase(this)));
            }
        }

        [PropertyChangedGroup(PURCHASE_GROUP)]
        public string LobPlanDescription
        {
            // The description is generated from LobPlan on every read; it has no stored copy.
            get { return LobPlanDescriptionGenerator.GenerateDescription(LobPlan); }
        }

        public LobPlan LobPlan { get; }

        public Collection<LobPlan> Contracts { get; set; }

        public int? FromYear
        {
            get { return DataObject.FromYear; }
            set
            {
                using (RecalcDelayed())
                {
                    DataObject.FromYear = value;

                    RaisePropertyChanged(nameof(FromYear));
                }
            }
        }

        public int? ToYear
        {
            get { return DataObject.ToYear; }
            set
            {
                using (RecalcDelayed())
                {
                    DataObject.ToYear = value;

                    RaisePropertyChanged(nameof(ToYear));
                }
            }
        }

        public decimal Purchase
        {
            get { return DataObject.Purchase; }
            set
            {
                using (RecalcDelayed())
                {
                    DataObject.Purchase = value;

                    RaisePropertyChanged(PURCHASE_GROUP);
                }
            }
        }

        public LobPurchaseResult Result
        {
            get { return (LobPurchaseResult)GetValue(ResultProperty); }
            set
            {
                SetValue(ResultProperty, value);
            }

        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? FromAge { get { return Result?.FromAge; } }

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? ToAge { get { return Result?.ToAge; } }

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor
                .FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG))
                .AddValueChanged(parent.Parent, BvgPlanResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor
            .FromProperty(DetailVmBVG.ResultProperty, typeof(DetailVmBVG))
            .RemoveValueChanged(parent.Parent, BvgPlanResultChanged);
        }

        /// <summary>
        /// Reads the grandparent DetailVmBVG result rather than the InvestmentViewModel result,
        /// because the purchase results sit under the plan results.
        /// </summary>
        private void BvgPlanResultChanged(object sender, EventArgs e)
        {
            // A null DetailVmBVG result yields null here. Otherwise Single needs exactly one plan
            // result with LobPlan.Id and, within it, exactly one purchase result with
            // DataObject.Id. For example, plan Id 7 and entry Id 12 select the purchase result
            // with Id 12 under the plan result with Id 7.
            Result = parent.Parent.Result?.LobPlanResults.Single(lpr => lpr.Id == LobPlan.Id)
                ?.PurchaseResults.Single(ir => ir.Id == DataObject.Id);

            RaisePropertyChangedForGroup(RESULT_GROUP);
            // The purchase group also covers LobPlanDescription.
            RaisePropertyChangedForGroup(PURCHASE_GROUP);
        }

        public void Dispose()
        {
            UnsubscribeEvents();
        }
    }
}
