/*
 * Shows one yearly entry of an individual account and keeps it in step with the parent's
 * calculation result for either the leading or the second person, as chosen by IsLeading. Edits to
 * Amount, CorrectionEducationalCredits and Remarks go straight into DataObject. When the parent's
 * matching result property changes, the item finds its own entry result by Id. It then derives
 * grouping flags from the item before it and narrows the allowed correction values. Dispose must
 * be called to drop the handler added in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using Providence.Calculation.Data.BusinessObjects;
using Providence.Calculation.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType
{
    public class IndividualAccountItemViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Property group names used by RaisePropertyChangedForGroup: IK_ITEM_GROUP tags entry and
        /// layout properties, RESULT_GROUP tags values read from Result.
        /// </summary>
        private const string IK_ITEM_GROUP = "IKItem";
        private const string RESULT_GROUP = "Result";

        /// <summary>
        /// Supplies the admission years, the calculation results, the four item collections and the
        /// add and remove operations.
        /// </summary>
        private readonly IndividualAccountViewModel parent;

        /// <summary>
        /// Filled only by IkCalculationResultChanged, from the parent's result for this item's
        /// person.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<IndividualAccountItemViewModel>.GetPropertyName(p => p.Result), typeof(OasiIndividualAccountEntryResult), typeof(IndividualAccountItemViewModel), new PropertyMetadata(default(OasiIndividualAccountEntryResult)));

        /// <exception cref="ArgumentNullException">Thrown when the <see cref="dataObject"/> parameter is null.</exception>
        /// <exception cref="ArgumentNullException">Thrown when the <see cref="parent"/> parameter is null.</exception>
        public IndividualAccountItemViewModel(OasiIndividualAccountEntry dataObject, IndividualAccountViewModel parent, bool isLeading) : base(parent)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException(nameof(dataObject));
            }
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            // SubscribeEvents reads parent and IsLeading, so it must run after both are assigned.
            using (RecalcDelayed())
            {
                DataObject = dataObject;
                this.parent = parent;
                IsLeading = isLeading;
                SubscribeEvents();
            }
        }

        private ICommand removeCommand;
        
        /// <summary>
        /// Created on first access and cached; no can-execute predicate is given, so the command is
        /// always enabled.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ?? 
                                         (removeCommand = new RelayCommand(param => RemoveItem(), null));

        private ICommand addCommand;

        public ICommand AddCommand => addCommand ??
                                      (addCommand = new RelayCommand(param => AddItem(), null));

        private void RemoveItem()
        {
            // The parent owns the collections, so the item passes itself and lets the parent
            // remove it.
            parent.RemoveCalculationTypeItem(this);
        }

        private void AddItem()
        {
            parent.AddCalculationTypeItem(this);
        }

        public OasiIndividualAccountEntry DataObject { get; private set; }

        public bool IsLeading { get; }

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public bool IsIndividualAccountActive
        {
            get
            {
                // The entry is active when the person's effective admission year is unset or not
                // later than Year; with admission 2010, an entry for 2009 is inactive.
                if (!IsLeading)
                {
                    return parent.AdmissionYearEffectiveSecond == null || parent.AdmissionYearEffectiveSecond.Value <= Year;
                }
                return parent.AdmissionYearEffective == null || parent.AdmissionYearEffective.Value <= Year;
            }
        }

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public int Year => DataObject.Year;

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public decimal? Amount
        {
            get => DataObject.Amount;
            set
            {
                using (RecalcDelayed())
                {
                    DataObject.Amount = value;
                    // Runs after the write because propagation copies the new Amount to later
                    // items.
                    UpdateAmountForAllOtherFutureItems();
                    
                    RaisePropertyChanged(nameof(Amount));
                }
            }
        }

        public ObservableCollection<decimal> ValidEducationalCorrectionList { get; } = new ObservableCollection<decimal>();

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public decimal? CorrectionEducationalCredits
        {
            get => DataObject.CorrectionEducationalCredits;
            set
            {
                // Setting the same value again returns early and does not trigger a recalculation.
                if (value == DataObject.CorrectionEducationalCredits)
                {
                    return;
                }

                using (RecalcDelayed())
                {
                    DataObject.CorrectionEducationalCredits = value;
                    
                    RaisePropertyChanged(nameof(CorrectionEducationalCredits));
                }
            }
        }

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public string Remarks
        {
            get => DataObject.Remarks;
            set
            {
                using (RecalcDelayed())
                {
                    DataObject.Remarks = value;
                    
                    RaisePropertyChanged(nameof(Remarks));
                }
            }
        }

        /// <summary>
        /// These stay null until a result containing this entry's Id has been assigned.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public int? Age => Result?.Age;

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? EducationalCredits => Result?.EducationalCredits;

        [PropertyChangedGroup(RESULT_GROUP)]
        public IKItemMarkType? ItemMarkType => Result?.ItemMarkType;

        /// <summary>
        /// Set only in IkCalculationResultChanged, and only when the parent result is non-null.
        /// </summary>
        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public bool IsFirstItemInGroup { get; private set; }

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public bool IsSubEntry { get; private set; }

        [PropertyChangedGroup(IK_ITEM_GROUP)]
        public bool CanAddNewEntry { get; private set; }

        public OasiIndividualAccountEntryResult Result
        {
            get => (OasiIndividualAccountEntryResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        /// <summary>
        /// Replaces the wrapped entry and refreshes both groups; Result is left as it was until the
        /// parent's result changes again.
        /// </summary>
        public void UpdateDataObjectAndResult(OasiIndividualAccountEntry accountEntry)
        {
            DataObject = accountEntry;
            
            RaisePropertyChangedForGroup(IK_ITEM_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        public void Dispose()
        {
            UnsubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // The leading person's item listens to ResultProperty and the other to
            // ResultSecondProperty. IsLeading is get-only, so UnsubscribeEvents always removes the
            // same handler it added.
            if (IsLeading)
            {
                DependencyPropertyDescriptor.FromProperty(IndividualAccountViewModel.ResultProperty, typeof(IndividualAccountViewModel)).AddValueChanged(parent, IkCalculationResultChanged);
            }
            else
            {
                DependencyPropertyDescriptor.FromProperty(IndividualAccountViewModel.ResultSecondProperty, typeof(IndividualAccountViewModel)).AddValueChanged(parent, IkCalculationResultChanged);
            }
        }

        private void UnsubscribeEvents()
        {
            if (IsLeading)
            {
                DependencyPropertyDescriptor.FromProperty(IndividualAccountViewModel.ResultProperty, typeof(IndividualAccountViewModel)).RemoveValueChanged(parent, IkCalculationResultChanged);
            }
            else
            {
                DependencyPropertyDescriptor.FromProperty(IndividualAccountViewModel.ResultSecondProperty, typeof(IndividualAccountViewModel)).RemoveValueChanged(parent, IkCalculationResultChanged);
            }
        }

        private void IkCalculationResultChanged(object sender, EventArgs e)
        {
            // The result object is read from ResultLeading or ResultSecond, not from the value
            // passed with the change notification.
            OasiIndividualAccountResult result = IsLeading ? parent.ResultLeading : parent.ResultSecond;

            // Single throws unless exactly one entry result has this item's Id, so every item
            // needs a matching entry in the result. A null result clears Result.
            Result = result?.OasiIndividualAccountEntryResults.Single(entry => entry.Id == DataObject.Id);

            if (result != null)
            {
                // The item is looked for in the current list first, then in the future list. If it
                // is in neither, index stays -1 and the else branch treats it as the first item.
                ObservableCollection<IndividualAccountItemViewModel> accountItems = IsLeading ? parent.IKCalculationObjects : parent.IKCalculationObjectsPersonSecond;
                int index = accountItems.IndexOf(this);

                if (index < 0)
                {
                    accountItems = IsLeading ? parent.IKCalculationFutureObjects : parent.IKCalculationFutureObjectsPersonSecond;
                    index = accountItems.IndexOf(this);
                }

                // Flags come from the preceding item. A different mark type starts a new group,
                // and the same Year makes this a sub-entry; a predecessor for 2015 followed by
                // this item for 2015 gives IsSubEntry true.
                if (index > 0)
                {
                    int previewsId = accountItems[index - 1].DataObject.Id;
                    OasiIndividualAccountEntryResult previewsItem = result.OasiIndividualAccountEntryResults.Single(item => item.Id == previewsId);

                    IsFirstItemInGroup = previewsItem.ItemMarkType != ItemMarkType;
                    IsSubEntry = accountItems[index - 1].Year == Year;
                }
                else
                {
                    IsFirstItemInGroup = true;
                    IsSubEntry = false;
                }

                // Only a main entry dated before the analysis year may add entries; with an
                // analysis in 2024, a 2023 main entry can and a 2024 entry cannot.
                CanAddNewEntry = !IsSubEntry && Year < parent.Parent.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year;
            }

            // Also runs when the result is null. EducationalCredits is then null, every comparison
            // is false, and the list shrinks to the single value 0.
            RefreshCorrectionList();

            RaisePropertyChangedForGroup(IK_ITEM_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        private void UpdateAmountForAllOtherFutureItems()
        {
            decimal months = 12;

            // only the first PVKG item adjusts the future amounts
            if (ItemMarkType != IKItemMarkType.FirstPvkgEntry)
            {
                return;
            }

            // Only future items of the same person with a later Year receive the copied amount.
            IEnumerable<IndividualAccountItemViewModel> accountItems = (IsLeading ? parent.IKCalculationFutureObjects : parent.IKCalculationFutureObjectsPersonSecond).Where(item => item.Year > Year);
            // A missing birth date falls back to DateTime.MinValue and a missing gender to its
            // default value.
            DateTime dateOfBirth = (IsLeading ? parent.Parent.VariantViewModel.ProvisionVariant.Family.PersonLeading.DateOfBirth : parent.Parent.VariantViewModel.ProvisionVariant.Family.PersonSecond.DateOfBirth) ?? DateTime.MinValue;
            PensionAge pensionAge = RetirementDateLogic.GetOasiRetirementAge((IsLeading ? parent.Parent.VariantViewModel.ProvisionVariant.Family.PersonLeading.Gender : parent.Parent.VariantViewModel.ProvisionVariant.Family.PersonSecond.Gender).GetValueOrDefault(), dateOfBirth.Year, parent.Parent.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year);

            // A birth on 15 March 1960 with a pension age of 65 years and 0 months gives 15 March
            // 2025.
            DateTime retirementDate = dateOfBirth.AddYears(pensionAge.Year).AddMonths(pensionAge.Month);

            foreach (IndividualAccountItemViewModel accountItem in accountItems)
            {
                decimal? amount = Amount;

                if (accountItem.DataObject.Year == retirementDate.Year
                    && amount != null)
                {
                    // In the retirement year the amount is prorated by month: 12000 with
                    // retirement in March gives 12000 / 12 * 3 = 3000.
                    amount = amount / months * retirementDate.Month;
                }

                // Writes each target's DataObject directly, so their setters, propagation and
                // change notifications do not run; a null Amount is copied as null.
                accountItem.DataObject.Amount = amount;
            }

        }

        private void RefreshCorrectionList()
        {
            decimal? educationalCredits = EducationalCredits;

            decimal minCorrections = 0;
            decimal maxCorrections = 0;

            // The bounds allow a correction range of at most one credit. Credits 0 give 0 to 1,
            // credits 0.5 or 0.7 give -0.5 to 0.5, and credits 1 or more give -1 to 0.
            if (educationalCredits >= 1)
            {
                minCorrections = -1;
            }
            else if (educationalCredits >= 0.5m)
            {
                minCorrections = -0.5m;
            }

            if (educationalCredits < 0.5m)
            {
                maxCorrections = 1;
            }
            else if (educationalCredits < 1)
            {
                maxCorrections = 0.5m;
            }

            // The bound collection is edited in place. Values in range are kept or added, and only
            // the leftovers in remove are deleted, instead of clearing and refilling it.
            List<decimal> remove = ValidEducationalCorrectionList.ToList();

            // The steps of 0.5 from a multiple of 0.5 land exactly on maxCorrections, so the upper
            // bound is always included.
            for (decimal item = minCorrections; item <= maxCorrections; item += 0.5m)
            {
                remove.Remove(item);
                if (!ValidEducationalCorrectionList.Contains(item))
                {
                    ValidEducationalCorrectionList.Add(item);
                }
            }

            remove.ForEach(item => ValidEducationalCorrectionList.Remove(item));

            // These two lines clamp the stored correction into the range: with a max of 0.5 a
            // stored correction of 1 becomes 0.5. A null correction compares false both times and
            // stays null.
            DataObject.CorrectionEducationalCredits = minCorrections > CorrectionEducationalCredits ? minCorrections : CorrectionEducationalCredits;
            DataObject.CorrectionEducationalCredits = maxCorrections < CorrectionEducationalCredits ? maxCorrections : CorrectionEducationalCredits;
            // The value was written past the setter, so no recalculation is started and the change
            // is announced here.
            RaisePropertyChanged(() => CorrectionEducationalCredits);
        }
    }
}
