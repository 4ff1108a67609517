/*
 * Shows one purchase entry of a plan together with its calculated result. It listens for changes
 * to the parent plan's Result dependency property, picks the purchase result whose Id matches the
 * entry, and raises change notifications for both the result and the purchase property groups.
 * Dispose must be called to detach the listener.
 */
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using System;
using System.ComponentModel;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans
{
    public class PurchaseViewModel : CalculatableBaseViewModel, IDisposable
    {
        private const string RESULT_GROUP = "Result";
        private const string PURCHASE_GROUP = "Purchase";

        private readonly BvgPlanViewModel parent;

        public PurchaseViewModel(BvgPlanViewModel parent, LobPurchaseEntry dataObject)
            : base(parent)
        {
            this.parent = parent;
            DataObject = dataObject;

            using (RecalcDelayed())
            {
                SubscribeEvents();
            }
        }

        public LobPurchaseEntry DataObject { get; }

        public LobPurchaseResult Result { get; set; }

        [PropertyChangedGroup(PURCHASE_GROUP)]
        public int? FromYear => DataObject.FromYear;

        [PropertyChangedGroup(PURCHASE_GROUP)]
        public int? ToYear => DataObject.ToYear;

        [PropertyChangedGroup(PURCHASE_GROUP)]
        public decimal Purchase => DataObject.Purchase;

        /// <summary>
        /// Built from the parent's LobPlan on each read, and re-raised with the purchase group
        /// whenever the result changes.
        /// </summary>
        [PropertyChangedGroup(PURCHASE_GROUP)]
        public string LobPlanDescription => LobPlanDescriptionGenerator.GenerateDescription(parent.LobPlan);

        /// <summary>
        /// Null until the parent's result first changes after construction, since Result starts
        /// unset.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? FromAge => Result?.FromAge;

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? ToAge => Result?.ToAge;

        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel)).AddValueChanged(parent, BvgDetailsResultChanged);
        }

        private void UnSubscribeEvents()
        {
            // The descriptor holds the handler until it is removed, so without this call the view
            // model stays referenced and keeps reacting to each result change.
            DependencyPropertyDescriptor.FromProperty(BvgPlanViewModel.ResultProperty, typeof(BvgPlanViewModel)).RemoveValueChanged(parent, BvgDetailsResultChanged);
        }

        private void BvgDetailsResultChanged(object sender, EventArgs e)
        {
            // Single throws if no purchase result, or more than one, matches the entry's Id; a
            // null PurchaseResults list sets Result to null.
            Result = parent.Result.PurchaseResults?.Single(ir => ir.Id == DataObject.Id);

            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(PURCHASE_GROUP);
        }

        public void Dispose()
        {
            UnSubscribeEvents();
        }
    }
}
