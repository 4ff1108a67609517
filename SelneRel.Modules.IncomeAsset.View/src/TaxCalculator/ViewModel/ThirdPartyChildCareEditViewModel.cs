/*
 * Edits one third-party child-care income detail for a domicile, writing the chosen child,
 * responsibility and effective costs into the IncomeDetailThirdPartyChildCare object. The child
 * choices come from the parent domicile view model, filtered by this entry's Id. Every write runs
 * inside a RecalcDelayed scope from the parent's VariantViewModel, and Initialize wraps all its
 * own setter calls in one outer scope. Choosing a child also tells the parent so it can adjust the
 * other entries. Removing the entry is handed to the parent, which owns the list of entries.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    internal class ThirdPartyChildCareEditViewModel : ThirdPartyChildCareViewModel, IExpandableDynamicRow
    {
        /// <summary>
        /// Supplies the available children and the VariantViewModel used for scopes, owns the list
        /// of entries, and is told when the chosen child changes.
        /// </summary>
        private readonly DomicileEditViewModel parent;

        /// <summary>
        /// Changed only through SelectedChildVm, so DetailObject.ChildId and the parent's other
        /// entries stay in step with it.
        /// </summary>
        private ValueDescriptionVm selectedChildVm;

        private ICommand removeThirdPartyChildCareCommand;

        /// <summary>
        /// Options for the child choice, one per available child and keyed by child Id; Initialize
        /// fills it and RefreshChildren keeps it in step.
        /// </summary>
        public ObservableCollection<ValueDescriptionVm> AvailableChildVms { get; private set; } = new ObservableCollection<ValueDescriptionVm>();

        public ThirdPartyChildCareEditViewModel(IncomeDetailThirdPartyChildCare incomeDetailObject, DomicileEditViewModel domicileEditViewModel)
            : base(incomeDetailObject)
        {
            // parent and DetailObject must be set before Initialize, which reads both.
            this.parent = domicileEditViewModel;
            DetailObject = incomeDetailObject;

            using (this.parent.VariantViewModel.RecalcDelayed())
            {
                Initialize();
            }
        }

        public IncomeDetailThirdPartyChildCare DetailObject { get; private set; }

        /// <summary>
        /// Built once in Initialize from the localized enum list, leaving out Mixed.
        /// </summary>
        public Collection<EnumLocalized<ChildrenResponsibilityType>> AvailableResponsibilities { get; private set; }

        public ChildrenResponsibilityType? SelectedResponsibility
        {
            get => DetailObject.Responsibility;
            set
            {
                using (this.parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.Responsibility = value;
                }
            }
        }

        public ValueDescriptionVm SelectedChildVm
        {
            get => selectedChildVm;
            set
            {
                using (parent.VariantViewModel.RecalcDelayed())
                {
                    // The previous choice is kept so the parent gets both the old and the new
                    // child.
                    var oldValue = selectedChildVm;
                    selectedChildVm = value;
                    OnSelectedChildLogic(oldValue, value);
                }
            }
        }

        public decimal EffectiveCosts
        {
            get => DetailObject.EffectiveCosts;
            set
            {
                using (this.parent.VariantViewModel.RecalcDelayed())
                {
                    DetailObject.EffectiveCosts = value;
                }
            }
        }

        /// <summary>
        /// Updates the list in place rather than replacing it. Example: items for Ids 1 and 2 with
        /// available children 2 and 3 remove item 1, rename item 2 and add an item for 3.
        /// </summary>
        public void RefreshChildren()
        {
            var availableChildren = parent.GetAvailableFamilyChildrenForThirdPartyChildCare(Id);
            var childIds = availableChildren.Select(c => c.Id);
            AvailableChildVms.RemoveAll(av => !childIds.Contains(av.Value));

            foreach (var child in availableChildren)
            {
                // SingleOrDefault throws if two items share the same Value.
                var childVm = AvailableChildVms.SingleOrDefault(av => av.Value == child.Id);
                if (childVm != null)
                {
                    childVm.Description = GetChildName(child);
                    childVm.Value = child.Id;
                }
                else
                {
                    AvailableChildVms.Add(new ValueDescriptionVm(child.Id, GetChildName(child)));
                }
            }
        }

        public ICommand RemoveThirdPartyChildCareCommand
        {
            // The command is created on first access and the same instance is returned afterwards.
            get =>
                removeThirdPartyChildCareCommand ?? (removeThirdPartyChildCareCommand = new RelayCommand(
                    delegate
                    {
                        RemoveThirdPartyChildCare();
                    }));
        }

        public event EventHandler<EventArgs> ExpandRequested;

        public event EventHandler<EventArgs> CollapseRequested;

        internal void OnExpandRequested()
        {
            ExpandRequested?.Invoke(this, new EventArgs());
        }

        internal void OnCollapseRequested()
        {
            CollapseRequested?.Invoke(this, new EventArgs());
        }

        private void RemoveThirdPartyChildCare()
        {
            // Removing the entry, reporting the changed count and re-raising
            // IsAddThirdPartyChildCareEnabled all share one scope.
            using (this.parent.VariantViewModel.RecalcDelayed())
            {
                this.parent.RemoveThirdPartyChildCare(this);
                this.parent.EditTaxCalculatorViewModel.NotifyThirdPartyChildCareCountChanges();
                this.parent.RaisePropertyChanged(() => this.parent.IsAddThirdPartyChildCareEnabled);
            }
        }

        private void OnSelectedChildLogic(ValueDescriptionVm oldValue, ValueDescriptionVm childVm)
        {
            // The chosen Id is stored first, then the parent gets this entry's Id with the old and
            // new choice.
            DetailObject.ChildId = childVm.Value;
            parent.RemoveChildOnOtherDetails(Id, oldValue, childVm);
        }

        /// <summary>
        /// Uses the first and last name through a resource format, else whichever single name is
        /// present, else a numbered placeholder; a null child gives an empty string.
        /// </summary>
        private string GetChildName(Child child)
        {
            if (child == null)
            {
                return String.Empty;
            }

            var children = parent.VariantViewModel.Family.Children;
            // One-based position in the family list, or 1 when the list is empty. Example: an
            // unnamed third child gives the placeholder with 3.
            int childNumber = children.Any() ? children.IndexOf(child) + 1 : 1;

            if (!String.IsNullOrWhiteSpace(child.Lastname) && !String.IsNullOrWhiteSpace(child.Firstname))
            {
                return String.Format(CultureInfo.CurrentCulture, Resources.ThirdPartyChildCareChildFullName, child.Firstname, child.Lastname);
            }

            if (!String.IsNullOrWhiteSpace(child.Lastname))
            {
                return child.Lastname;
            }

            if (!String.IsNullOrWhiteSpace(child.Firstname))
            {
                return child.Firstname;
            }

            return String.Format(CultureInfo.CurrentCulture, Resources.ThirdPartyChildCareNotNamedChild, childNumber);
        }

        private void Initialize()
        {
            var localizer = new ChildrenResponsibilityTypeLocalizer();

            AvailableResponsibilities = new Collection<EnumLocalized<ChildrenResponsibilityType>>(
                localizer.GetLocalizedEnumList().Where(cr => cr.Value != ChildrenResponsibilityType.Mixed).ToList());

            var availableChildren = parent.GetAvailableFamilyChildrenForThirdPartyChildCare(Id);

            AvailableChildVms.AddRange(availableChildren.Select(k => new ValueDescriptionVm(k.Id, GetChildName(k))));
            // Prefers the item matching the stored ChildId, else the first item; First throws when
            // no child is available. Setting the property runs OnSelectedChildLogic.
            SelectedChildVm = AvailableChildVms.SingleOrDefault(c => c.Value == DetailObject.ChildId) ?? AvailableChildVms.First();

            // A stored responsibility is kept. Without one, the default is the child's
            // ParentLeadingPart if this domicile's taxpayer is the variant's leading taxpayer,
            // else its ParentSecondPart.
            if (!SelectedResponsibility.HasValue)
            {
                bool isCurrentTpLeading = parent.TaxPayerViewModel.TaxPayer.Id == parent.VariantViewModel.Variant.TaxPayerLeading.Id;
                // Single finds the child because SelectedChildVm was built from this same list.
                var availableChild = availableChildren.Single(c => c.Id == SelectedChildVm.Value);
                SelectedResponsibility = isCurrentTpLeading ? availableChild.ParentLeadingPart : availableChild.ParentSecondPart;
            }
        }
    }
}
