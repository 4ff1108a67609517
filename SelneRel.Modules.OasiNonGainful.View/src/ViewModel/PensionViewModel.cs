/*
 * Wraps one pension business object for editing and display inside a variant. Each amount setter
 * writes straight into the pension inside the owning variant's RecalcDelayed scope and raises its
 * own change. The view model listens to the variant's Result dependency property. On each change
 * it picks the pension result whose PensionId matches this pension's Id and re-raises the result
 * and view groups. The listener is added in the constructor and stays registered until Dispose is
 * called.
 */
using System;
using System.Linq;
using System.ComponentModel;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.WpfControls.Commands;
using SelneRel.Modules.Utilities.Calculation;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties;
using BoOasiNonGainfulPension = LorroTia.SelneRel.BusinessObjects.OasiNonGainfulPension;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    using Resources = LorroTia.SelneRel.Modules.OasiNonGainful.View.Properties.Resources;

    public class PensionViewModel : ViewModelBasePropertyChangedGroup, IDisposable
    {
        /// <summary>
        /// Group key for properties derived from the calculated result; they are re-raised together
        /// when the variant's Result changes.
        /// </summary>
        private const string RESULT_GROUP = "ResultGroup";
        /// <summary>
        /// Group key for input-side view properties; it is also raised on every result change.
        /// </summary>
        private const string VIEW_PROPERTIES = "ViewProperties";
        #region Private Fields

        /// <summary>
        /// The owning variant. It supplies RecalcDelayed for the setters and the Result property
        /// whose changes are observed.
        /// </summary>
        private readonly VariantViewModel variantViewModel;
        /// <summary>
        /// Result slice for this pension. It may be null and is replaced on every variant Result
        /// change.
        /// </summary>
        private OasiNonGainfulPensionResult pensionResult;

        #endregion // Private Fields

        /// <summary>
        /// The wrapped business object; its Id is the key used to find the matching result.
        /// </summary>
        public BoOasiNonGainfulPension Pension { get; }

        #region Pension Data

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal Alimonies
        {
            get => Pension.Alimonies;
            set
            {
                // Writing inside the variant's delay scope makes the value change and the property
                // notification count toward one deferred recalculation rather than triggering one
                // mid-update. The other amount setters follow the same pattern.
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.Alimonies = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal BusinessIncomeOutsideCh
        {
            get => Pension.BusinessIncomeOutsideCh;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.BusinessIncomeOutsideCh = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal DailyAllowancesSichnessAccident
        {
            get => Pension.DailyAllowancesSichnessAccident;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.DailyAllowancesSichnessAccident = value;
                    RaisePropertyChanged();
                }
            }
        }
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal Pensions
        {
            get => Pension.Pensions;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.Pensions = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal PensionsDependentChildren
        {
            get => Pension.PensionsDependentChildren;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.PensionsDependentChildren = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal RegularAllocation
        {
            get => Pension.RegularAllocation;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.RegularAllocation = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal RentValueApptFreeOfCharge
        {
            get => Pension.RentValueApptFreeOfCharge;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.RentValueApptFreeOfCharge = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal Scholarships
        {
            get => Pension.Scholarships;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.Scholarships = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal StopGapAnnuity
        {
            get => Pension.StopGapAnnuity;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.StopGapAnnuity = value;
                    RaisePropertyChanged();
                }
            }
        }

        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal UnemploymentBenefits
        {
            get => Pension.UnemploymentBenefits;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.UnemploymentBenefits = value;
                    RaisePropertyChanged();
                }
            }
        }
        #endregion // Pension Data

        #region Calculation Results
        /// <summary>
        /// User-entered total stored on Pension.Total, as opposed to the calculated Total below.
        /// Null means no value was entered.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        public decimal? TotalOverridden
        {
            get => Pension.Total;
            set
            {
                using (variantViewModel.RecalcDelayed())
                {
                    Pension.Total = value;
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// True when any of the ten amounts is above zero. For example, all zero except
        /// Scholarships = 500 gives true, while zeros or negative amounts alone give false.
        /// </summary>
        [PropertyChangedGroup(VIEW_PROPERTIES)]
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsTotalOverridden => Alimonies > 0M || BusinessIncomeOutsideCh > 0M || DailyAllowancesSichnessAccident > 0M ||
                                         Pensions > 0M || PensionsDependentChildren > 0M || RegularAllocation > 0M || RentValueApptFreeOfCharge > 0M ||
                                         Scholarships > 0M || StopGapAnnuity > 0M || UnemploymentBenefits > 0M;

        /// <summary>
        /// Calculated total from the result; null until a matching result exists.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? Total => pensionResult?.Total;

        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime? PeriodStart => pensionResult?.PeriodStart;

        [PropertyChangedGroup(RESULT_GROUP)]
        public DateTime? PeriodEnd => pensionResult?.PeriodEnd;

        /// <summary>
        /// Empty while no result is known. Otherwise it formats start and end with the current
        /// culture using the resource pattern; either date may still be null there.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public string PeriodString => pensionResult == null
                                          ? String.Empty
                                          : String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                          Resources.PensionPeriodFormat,
                                                          PeriodStart, PeriodEnd);

        #endregion // Calculation Results
        #region Constructor

        /// <summary>
        /// Subscribes to the variant's Result immediately, so the owner must call Dispose to detach
        /// the handler. The initial pensionResult may be null.
        /// </summary>
        public PensionViewModel(VariantViewModel variantViewModel, BoOasiNonGainfulPension pension, OasiNonGainfulPensionResult pensionResult)
        {
            this.variantViewModel = variantViewModel;
            Pension = pension;
            this.pensionResult = pensionResult;
            SubscribeEvents();
        }

        #endregion // Constructor

        #region IDisposable

        /// <summary>
        /// Frees unmanaged resources and perform other cleanup operations before the
        /// <see cref="PensionViewModel"/> is reclaimed by garbage collection.
        /// </summary>
        public void Dispose()
        {
            // remove all event handlers
            UnsubscribeEvents();
        }

        #endregion // IDisposable

        #region Private Methods
        /// <summary>
        /// Uses the WPF DependencyPropertyDescriptor to observe Result on this specific variant
        /// instance; the handler stays attached until UnsubscribeEvents.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .AddValueChanged(variantViewModel, VariantResultsChanged);
        }

        /// <summary>
        /// Must remove the same handler from the same variant instance for the detach to take
        /// effect.
        /// </summary>
        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(VariantViewModel.ResultProperty, typeof(VariantViewModel))
                .RemoveValueChanged(variantViewModel, VariantResultsChanged);
        }

        /// <summary>
        /// SingleOrDefault yields null when Result is null or no entry matches this Id, and it
        /// throws if two results share the Id. Both groups are raised because IsTotalOverridden
        /// belongs to each group, and the result-driven display must refresh.
        /// </summary>
        private void VariantResultsChanged(object sender, EventArgs e)
        {
            pensionResult = variantViewModel.Result?.PensionResults.SingleOrDefault(pens => pens.PensionId == Pension.Id);

            RaisePropertyChangedForGroup(RESULT_GROUP);
            RaisePropertyChangedForGroup(VIEW_PROPERTIES);
        }

        #endregion // Private Methods
    }
}
