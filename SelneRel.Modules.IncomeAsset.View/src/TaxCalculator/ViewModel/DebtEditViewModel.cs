/*
 * View model for one editable debt row inside a domicile. It builds on DebtViewModel and adds the
 * editable fields Description, Amount, Interests and SelectedDebtType, which write into the
 * IncomeDetailDebt. It also exposes the AssetAmount taken from the calculated Result. Each write
 * that affects the calculation, and the row's removal, runs inside a RecalcDelayed scope from the
 * parent's VariantViewModel. The row also raises expand and collapse events, which the grid can
 * subscribe to through IExpandableDynamicRow.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    internal class DebtEditViewModel: DebtViewModel, IExpandableDynamicRow
    {
        private readonly DomicileEditViewModel parent;

        private readonly DebtTypeLocalizer debtTypeLocalizer;

        private ICommand removeDebtCommand;

        public DebtEditViewModel(IncomeDetailDebt debt, DomicileEditViewModel domicileEditViewModel): base(debt)
        {
            this.parent = domicileEditViewModel;
            // The same debt object is passed to the base constructor and stored here for the edit
            // properties.
            this.DetailObject = debt;
            this.debtTypeLocalizer = new DebtTypeLocalizer();
            this.DebtTypes = this.debtTypeLocalizer.GetLocalizedEnumListOrderBySequence();
            // The base class subscribes its own Result handler as well. Both handlers run on a
            // Result change, so the base and derived result properties are all refreshed.
            this.PropertyChanged += this.OnResultValueChanged;
        }

        public decimal AssetAmount
        {
            // Gives zero when no Result has been calculated yet.
            get { var result = this.Result; return result?.Amount ?? decimal.Zero; }
        }

        public IncomeDetailDebt DetailObject { get; private set; }

        public event EventHandler<EventArgs> ExpandRequested;

        public event EventHandler<EventArgs> CollapseRequested;

        public string Description
        {
            get { return this.DetailObject.Description;}
            // HeaderDescription reads this value, so it is raised as well to keep the row header
            // in step.
            set { this.DetailObject.Description = value; this.RaisePropertyChanged(() => Description); this.RaisePropertyChanged(() => HeaderDescription); }
        }

        public string HeaderDescription
        {
            get
            {
                var debtTypeLocalized = this.debtTypeLocalizer.GetLocalizedString(this.SelectedDebtType);
                // A null or empty description falls back to the localized name of the debt type.
                return string.IsNullOrEmpty(this.DetailObject.Description) ? debtTypeLocalized : this.DetailObject.Description;
            }
        }

        public decimal Amount
        {
            get { return this.DetailObject.Amount; }
            set
            {
                // The write happens inside the scope returned by RecalcDelayed, and that scope is
                // disposed straight after the assignment. This setter raises no notification of
                // its own.
                using (this.parent.VariantViewModel.RecalcDelayed())
                {
                    this.DetailObject.Amount = value;
                }
            }
        }

        public decimal Interests
        {
            get { return this.DetailObject.Interests; }
            set
            {
                using (this.parent.VariantViewModel.RecalcDelayed())
                {
                    this.DetailObject.Interests = value;
                }
            }
        }

        public System.Collections.Generic.IList<EnumLocalized<DebtType>> DebtTypes { get; set; }

        public DebtType SelectedDebtType
        {
            get { return this.DetailObject.DebtType; }
            set
            {
                using (this.parent.VariantViewModel.RecalcDelayed())
                {
                    this.DetailObject.DebtType = value;
                    // Raised because HeaderDescription falls back to the debt type name when the
                    // description is empty.
                    this.RaisePropertyChanged(() => HeaderDescription);
                }
            }
        }

        private void OnResultValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignores every notification except the one for Result.
            if (e.PropertyName != PropertyHelper<DebtViewModel>.GetPropertyName(() => Result)) { return; }
            this.RefreshProperties();
        }

        private void RefreshProperties()
        {
            this.RaisePropertyChanged(() => AssetAmount);
        }

        public ICommand RemoveDebtCommand
        {
            get { return this.removeDebtCommand ?? (this.removeDebtCommand = new RelayCommand(param => this.RemoveDebt(), null)); }
        }

        private void RemoveDebt()
        {
            // All three steps share one RecalcDelayed scope. The debt leaves the domicile's data,
            // then the row leaves the parent's view-model list, and then the debt-count change is
            // announced.
            using (this.parent.VariantViewModel.RecalcDelayed())
            {
                this.parent.Domicile.IncomeDetails.Debts.Remove(this.DetailObject);
                this.parent.DebtObjects.Remove(this);
                this.parent.EditTaxCalculatorViewModel.NotifyDebtsCountChanges();
            }
        }

        internal void OnExpandRequested()
        {
            // The null-conditional call means nothing happens when no handler is attached.
            this.ExpandRequested?.Invoke(this, new EventArgs());
        }

        internal void OnCollapseRequested()
        {
            this.CollapseRequested?.Invoke(this, new EventArgs());
        }
    }
}
