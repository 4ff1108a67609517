/*
 * Edit-mode view model for the individual-account calculation of a provision variant's first
 * pillar, covering the leading person and, when the partnership calls for it, a second person. The
 * constructor makes sure the account data exists, runs a retirement-date validation, builds the
 * item view models from the account entries, and then listens to the variant's Result dependency
 * property. Each person's entries are split by the analysis date's year into a past collection and
 * a future collection. Calculated totals are read from the current result objects, while the
 * "Overridden" properties write user values straight into the account data. Dispose must be called
 * so that the value-changed handler is removed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType
{
    public class IndividualAccountViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Raising this group refreshes every property tagged with the literal "Result", so the
        /// value has to stay equal to that literal.
        /// </summary>
        private const string RESULT_GROUP = "Result";
        /// <summary>
        /// Groups the "Is...Overridden" flags, which are computed from the item collections rather
        /// than from the result.
        /// </summary>
        private const string IK_CALCULATION_GROUP = "IK Calculation Group";
        private readonly OasiIndividualAccount oasiIndividualAccountLeading;
        /// <summary>
        /// Can be null when there is no second provision or no first-pillar details for it, because
        /// it is read with null-conditional access; the second-person setters dereference it
        /// without a check.
        /// </summary>
        private readonly OasiIndividualAccount oasiIndividualAccountSecond;
        /// <summary>
        /// Past collections hold entries whose Year is before the analysis date's year, and the
        /// Future collections hold the rest; RearrangeItems is the only place that fills them.
        /// </summary>
        public ObservableCollection<IndividualAccountItemViewModel> IKCalculationObjects { get; } = new ObservableCollection<IndividualAccountItemViewModel>();
        public ObservableCollection<IndividualAccountItemViewModel> IKCalculationFutureObjects { get; } = new ObservableCollection<IndividualAccountItemViewModel>();
        public ObservableCollection<IndividualAccountItemViewModel> IKCalculationObjectsPersonSecond { get; } = new ObservableCollection<IndividualAccountItemViewModel>();
        public ObservableCollection<IndividualAccountItemViewModel> IKCalculationFutureObjectsPersonSecond { get; } = new ObservableCollection<IndividualAccountItemViewModel>();

        public IndividualAccountViewModel(DetailVmFirstPillar parent) : base(parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException(nameof(parent));
            }
            Parent = parent;
            
            // Creates the leading account on demand, so oasiIndividualAccountLeading is never null
            // after construction.
            if (Parent.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails.IndividualAccountData == null)
            {
                Parent.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails.IndividualAccountData = BusinessObjectFactory.CreateOasiIndividualAccount();
            }
            oasiIndividualAccountLeading = Parent.VariantViewModel.ProvisionVariant.ProvisionLeading.FirstPillarDetails.IndividualAccountData;

            // Second-person data is only created when required; otherwise whatever the second
            // provision already holds, possibly null, is used.
            if (IsSecondPersonRequired && Parent.VariantViewModel.ProvisionVariant.ProvisionSecond.FirstPillarDetails.IndividualAccountData == null)
            {
                Parent.VariantViewModel.ProvisionVariant.ProvisionSecond.FirstPillarDetails.IndividualAccountData = BusinessObjectFactory.CreateOasiIndividualAccount();
            }
            oasiIndividualAccountSecond = Parent.VariantViewModel.ProvisionVariant.ProvisionSecond?.FirstPillarDetails?.IndividualAccountData;

            // The setup steps share one RecalcDelayed scope, and the handler is subscribed only
            // after the item collections have been filled.
            using (RecalcDelayed())
            {
                BusinessRules.ValidateIndividualAccountValuesAffectedByRegularRetirementDate(Parent.VariantViewModel.ProvisionVariant);
                
                RearrangeIkItems();
                
                SubscribeEvents();
            }
        }
        
        public DetailVmFirstPillar Parent { get; }
        
        /// <summary>
        /// Evaluated again from the partnership on every access, so it follows partnership changes
        /// without caching.
        /// </summary>
        public bool IsSecondPersonRequired => ProvisionAnalysisCalculator.IsSecondPersonRequired(Parent.VariantViewModel.ProvisionVariant.Family.Partnership);

        [PropertyChangedGroup("Result")]
        public decimal? IncomeUntilTodayTotal => ResultLeading?.IncomeUntilTodayTotal;

        /// <summary>
        /// Holds the user-entered value stored in the account data, alongside the calculated
        /// IncomeUntilTodayTotal from the result.
        /// </summary>
        public decimal? IncomeUntilTodayTotalOverridden
        {
            get => oasiIndividualAccountLeading.IncomeUntilTodayTotal;

            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountLeading.IncomeUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        [PropertyChangedGroup(IK_CALCULATION_GROUP)]
        public bool IsIncomeUntilTodayTotalOverridden
        {
            // True as soon as any past item of the leading person has an Amount; future items are
            // not considered.
            get { return IKCalculationObjects.Any(item => item.DataObject.Amount != null); }
        }

        [PropertyChangedGroup("Result")]
        public decimal? IncomeFromTodayUntilRetirementTotal => ResultLeading?.IncomeFromTodayUntilRetirementTotal;

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsUntilTodayTotal => ResultLeading?.EducationalCreditsUntilTodayTotal;

        public decimal? EducationalCreditsUntilTodayTotalOverridden
        {
            get => oasiIndividualAccountLeading.EducationalCreditsUntilTodayTotal;
            
            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountLeading.EducationalCreditsUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsFromTodayUntilRetirementTotal => ResultLeading?.EducationalCreditsFromTodayUntilRetirementTotal;
        
        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsCorrectionUntilTodayTotal => ResultLeading?.EducationalCreditsCorrectionUntilTodayTotal;

        public decimal? EducationalCreditsCorrectionUntilTodayTotalOverridden
        {
            get => oasiIndividualAccountLeading.EducationalCreditsCorrectionUntilTodayTotal;

            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountLeading.EducationalCreditsCorrectionUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        [PropertyChangedGroup(IK_CALCULATION_GROUP)]
        public bool IsEducationalCreditsCorrectionUntilTodayTotalOverridden
        {
            get { return IKCalculationObjects.Any(item => item.DataObject.CorrectionEducationalCredits != null); }
        }

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsCorrectionFromTodayUntilRetirementTotal => ResultLeading?.EducationalCreditsCorrectionFromTodayUntilRetirementTotal;

        public int? AdmissionYear => ResultLeading?.AdmissionYear;
        
        public int? AdmissionYearSecond => ResultSecond?.AdmissionYear;
        
        /// <summary>
        /// The setter clamps the value to the calculated admission year, rebuilds the item
        /// collections because the entries may have changed, and then revalidates the variant.
        /// </summary>
        public int? AdmissionYearEffective
        {
            get => oasiIndividualAccountLeading.AdmissionYearEffective;
            
            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountLeading.AdmissionYearEffective = GetAdmissionYearEffective(value, true);
                    
                    RearrangeIkItems();
                    
                    Validate();
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// The setter needs an existing second account; the getter returns null when there is none.
        /// </summary>
        public int? AdmissionYearEffectiveSecond
        {
            get => oasiIndividualAccountSecond?.AdmissionYearEffective;
            
            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountSecond.AdmissionYearEffective = GetAdmissionYearEffective(value, false);
                    
                    RearrangeIkItems();
                    
                    Validate();
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup("Result")]
        public decimal? IncomeUntilTodayTotalSecond => ResultSecond?.IncomeUntilTodayTotal;

        public decimal? IncomeUntilTodayTotalSecondOverridden
        {
            get => oasiIndividualAccountSecond?.IncomeUntilTodayTotal;

            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountSecond.IncomeUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        [PropertyChangedGroup(IK_CALCULATION_GROUP)]
        public bool IsIncomeUntilTodayTotalSecondOverridden
        {
            get { return IKCalculationObjectsPersonSecond.Any(item => item.DataObject.Amount != null); }
        }

        [PropertyChangedGroup("Result")]
        public decimal? IncomeFromTodayUntilRetirementTotalSecond => ResultSecond?.IncomeFromTodayUntilRetirementTotal;

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsUntilTodayTotalSecond => ResultSecond?.EducationalCreditsUntilTodayTotal;

        public decimal? EducationalCreditsUntilTodayTotalSecondOverridden
        {
            get => oasiIndividualAccountSecond?.EducationalCreditsUntilTodayTotal;
            
            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountSecond.EducationalCreditsUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsFromTodayUntilRetirementTotalSecond => ResultSecond?.EducationalCreditsFromTodayUntilRetirementTotal;

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsCorrectionUntilTodayTotalSecond => ResultSecond?.EducationalCreditsCorrectionUntilTodayTotal;

        public decimal? EducationalCreditsCorrectionUntilTodayTotalSecondOverridden
        {
            get => oasiIndividualAccountSecond?.EducationalCreditsCorrectionUntilTodayTotal;

            set
            {
                using (RecalcDelayed())
                {
                    oasiIndividualAccountSecond.EducationalCreditsCorrectionUntilTodayTotal = value;
                    RaisePropertyChanged();
                }
            }
        }
        
        [PropertyChangedGroup(IK_CALCULATION_GROUP)]
        public bool IsEducationalCreditsCorrectionUntilTodayTotalSecondOverridden
        {
            get { return IKCalculationObjectsPersonSecond.Any(item => item.DataObject.CorrectionEducationalCredits != null); }
        }

        [PropertyChangedGroup("Result")]
        public decimal? EducationalCreditsCorrectionFromTodayUntilRetirementTotalSecond => ResultSecond?.EducationalCreditsCorrectionFromTodayUntilRetirementTotal;

        /// <summary>
        /// Assigned only in EditProvisionResultChanged; it is null until the variant has a result.
        /// </summary>
        public OasiIndividualAccountResult ResultLeading
        {
            get => (OasiIndividualAccountResult)GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }
        public OasiIndividualAccountResult ResultSecond
        {
            get => (OasiIndividualAccountResult)GetValue(ResultSecondProperty);
            set => SetValue(ResultSecondProperty, value);
        }
        
        /// <summary>
        /// The registered name is taken from the property expression, so it stays equal to the CLR
        /// property name.
        /// </summary>
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(
            PropertyHelper<IndividualAccountViewModel>.GetPropertyName(p => p.ResultLeading),
            typeof(OasiIndividualAccountResult), typeof(IndividualAccountViewModel), new PropertyMetadata(null));
        
        public static readonly DependencyProperty ResultSecondProperty = DependencyProperty.Register(
            PropertyHelper<IndividualAccountViewModel>.GetPropertyName(p => p.ResultSecond),
            typeof(OasiIndividualAccountResult), typeof(IndividualAccountViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Disposes the item, then removes its data entry from the matching person's account and
        /// the view model from that person's past collection.
        /// </summary>
        public void RemoveCalculationTypeItem(IndividualAccountItemViewModel itemViewModel)
        {
            using (RecalcDelayed())
            {
                itemViewModel.Dispose();
                var isPersonLeading = itemViewModel.IsLeading;
                var oasiIndividualAccount = isPersonLeading ? oasiIndividualAccountLeading : oasiIndividualAccountSecond;
                oasiIndividualAccount.IndividualAccountEntries.Remove(itemViewModel.DataObject);
                var collection = isPersonLeading ? IKCalculationObjects : IKCalculationObjectsPersonSecond;
                collection.Remove(itemViewModel);
            }
        }
        
        /// <summary>
        /// Inserts a new entry with the same year directly after the last item of that year, in
        /// both the account entries and the view collection. Example: with item years [2000, 2001,
        /// 2001, 2002] and a 2001 item, Last finds index 2, so insertion happens at 3. Last throws
        /// if no item of that year is in the collection.
        /// </summary>
        public void AddCalculationTypeItem(IndividualAccountItemViewModel currentCalculationTypeItemVm)
        {
            var iKCalculationItemData = Repository.Instance.ProvisionVariants.CreateOasiIndividualAccountEntry();
            iKCalculationItemData.Year = currentCalculationTypeItemVm.Year;
            var isPersonLeading = currentCalculationTypeItemVm.IsLeading;
            var oasiIndividualAccount = isPersonLeading ? oasiIndividualAccountLeading : oasiIndividualAccountSecond;
            using (RecalcDelayed())
            {
                var collection = isPersonLeading ? IKCalculationObjects : IKCalculationObjectsPersonSecond;
                var calcPositionVm = collection.Last(y => y.Year == currentCalculationTypeItemVm.Year);
                var index = collection.IndexOf(calcPositionVm) + 1;
                oasiIndividualAccount.IndividualAccountEntries.Insert(index, iKCalculationItemData);
                collection.Insert(index, new IndividualAccountItemViewModel(iKCalculationItemData, this, isPersonLeading));
            }
        }

        /// <summary>
        /// Unsubscribes first so that no result change reaches items that are being disposed.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
            foreach (var item in IKCalculationObjects)
            {
                item.Dispose();
            }
            foreach (var item in IKCalculationFutureObjects)
            {
                item.Dispose();
            }
            foreach (var item in IKCalculationObjectsPersonSecond)
            {
                item.Dispose();
            }
            foreach (var item in IKCalculationFutureObjectsPersonSecond)
            {
                item.Dispose();
            }
        }
        
        private void SubscribeEvents()
        {
            // The descriptor keeps a reference to this handler until RemoveValueChanged is called,
            // which only happens in Dispose.
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).AddValueChanged(Parent.VariantViewModel, EditProvisionResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel)).RemoveValueChanged(Parent.VariantViewModel, EditProvisionResultChanged);
        }
        
        /// <summary>
        /// Copies the leading and second account results from the variant's result;
        /// ProvisionLeadingResult is expected to be present whenever Result is not null. Both
        /// groups are then raised so that the totals and the override flags refresh.
        /// </summary>
        private void EditProvisionResultChanged(object sender, EventArgs e)
        {
            ResultLeading = Parent.VariantViewModel.Result?.ProvisionLeadingResult.FirstPillarDetailResult?.OasiIndividualAccountResult;
            ResultSecond = Parent.VariantViewModel.Result?.ProvisionSecondResult?.FirstPillarDetailResult?.OasiIndividualAccountResult;
            
            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(IK_CALCULATION_GROUP);
        }
        
        /// <summary>
        /// Rebuilds the past and future collections for the leading person; the second person's
        /// collections are only touched when that person is required, and otherwise they keep their
        /// previous content.
        /// </summary>
        public void RearrangeIkItems()
        {
            RearrangeItems(true, false);
            RearrangeItems(true, true);
            
            if (IsSecondPersonRequired)
            {
                RearrangeItems(false, false);
                RearrangeItems(false, true);
            }
        }

        /// <summary>
        /// Reuses existing item view models in order and rebinds each one to the next entry sorted
        /// by year. New ones are appended when the existing items run out, and any leftovers are
        /// disposed and removed. Example: 3 existing items and 2 matching entries means the first
        /// two are rebound and the third is removed; 1 item and 3 entries means one is rebound and
        /// two are added. OrderBy is stable, so entries with the same year keep their list order.
        /// </summary>
        private void RearrangeItems(bool isLeading, bool futureItems)
        {
            var items = futureItems ? isLeading ? IKCalculationFutureObjects : IKCalculationFutureObjectsPersonSecond
                : isLeading ? IKCalculationObjects : IKCalculationObjectsPersonSecond;

            var iKCalculationData = (isLeading ? oasiIndividualAccountLeading : oasiIndividualAccountSecond).IndividualAccountEntries
                .Where(data => futureItems ? data.Year >= Parent.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year : data.Year < Parent.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year);
            
            var queueItems = new Queue<IndividualAccountItemViewModel>(items);
            foreach (var itemData in iKCalculationData.OrderBy(item => item.Year))
            {
                var itemVm = queueItems.Count > 0 ? queueItems.Dequeue() : null;
                if (itemVm == null)
                {
                    itemVm = new IndividualAccountItemViewModel(itemData, this, isLeading);
                    items.Add(itemVm);
                }
                
                // Runs for new and reused items alike, so every item ends up bound to the entry at
                // its position.
                itemVm.UpdateDataObjectAndResult(itemData);
            }
            
            queueItems.ForEach(vm => vm.Dispose());
            items.RemoveRange(queueItems);
        }

        /// <summary>
        /// Validates the whole variant, so both admission-year properties are raised, not only the
        /// one that was set.
        /// </summary>
        private void Validate()
        {
            BusinessRules.ValidateValuesAffectedByRetirementDates(Parent.VariantViewModel.ProvisionVariant);
            RaisePropertyChanged(() => AdmissionYearEffective);
            RaisePropertyChanged(() => AdmissionYearEffectiveSecond);
        }
        
        /// <summary>
        /// Clamps the requested year to the calculated admission year. Example: with a minimum of
        /// 1990, an input of 1985 gives 1990 and an input of 1995 gives 1995. With no result the
        /// minimum is null and the input is discarded. A null input with a known minimum stays
        /// null, because the comparison is false.
        /// </summary>
        private int? GetAdmissionYearEffective(int? admissionYearEffective, bool isPersonLeading)
        {
            int? minAdmissionYear = isPersonLeading ? AdmissionYear : AdmissionYearSecond;
            if (minAdmissionYear == null)
            {
                return null;
            }
            return admissionYearEffective < minAdmissionYear.Value ? minAdmissionYear : admissionYearEffective;
        }
    }
}
