/*
 * Edits the optional partial-retirement part of one employment and shows the result calculated for
 * it. The IsActive setter adds or removes the single PartialRetirement in the employment's list,
 * and Refresh re-reads that list. The "Data" and "Result" property groups are then re-announced.
 * Data setters write to the business object, rerun the employment-structure validation on the
 * provision variant, and notify, all inside a RecalcDelayed() scope. Result is refreshed from the
 * parent EmploymentViewModel's Result dependency property through a value-changed subscription
 * that Dispose removes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome
{
    public class PartialRetirementViewModel : CalculatableBaseViewModel, IDisposable
    {
        private const string RESULT_GROUP = "Result";
        private const string DATA_GROUP = "Data";

        #region ctor

        public PartialRetirementViewModel(EmploymentViewModel parent, PartialRetirement partialEmployment)
            : base(parent)
        {
            // Parent is assigned before SubscribeEvents runs, because the subscription targets
            // this instance.
            Parent = parent;
            using (RecalcDelayed())
            {
                PartialRetirement = partialEmployment;

                SubscribeEvents();
            }
        }

        #endregion ctor

        #region public properties

        public PartialRetirement PartialRetirement { get; private set; }

        public EmploymentViewModel Parent { get; }

        public PartialRetirementResult Result
        {
            get { return (PartialRetirementResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(PropertyHelper<PartialRetirementViewModel>.GetPropertyName(p => p.Result),
                typeof(PartialRetirementResult),
                typeof(PartialRetirementViewModel), new PropertyMetadata(null));

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? EmploymentRate => Result?.EmploymentRate;

        /// <summary>
        /// Constant false, whatever the value of EmploymentRateOverridden.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsEmploymentRateOverridden => false;

        [PropertyChangedGroup(RESULT_GROUP)]
        public int? RetirementAge => Result?.RetirementAge;

        /// <summary>
        /// Null when no result exists; otherwise the date formatted with the current culture's
        /// short date pattern.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public string RetirementDate => Result?.RetirementDate.Date.ToShortDateString();

        /// <summary>
        /// Strict comparison: a final retirement age equal to the minimum age for the variant's
        /// analysis date gives false.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public bool IsFinalRetirementAgeValidForPartialEmployment =>
            Parent.FinalRetirementAge > ProvisionAnalysisCalculator
                .GetLobRetirementMinAge(Parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant
                    .DateOfAnalysis);

        [PropertyChangedGroup(DATA_GROUP)]
        public int? From
        {
            // Null when no partial retirement is attached. The setter stores null as 0, so
            // clearing the field writes 0.
            get => PartialRetirement?.EmploymentFrom;
            set
            {
                using (RecalcDelayed())
                {
                    PartialRetirement.EmploymentFrom = value ?? 0;
                    BusinessRules.ValidateStructureAffectedByEmployments(
                        Parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(From));
                }
            }
        }

        [PropertyChangedGroup(DATA_GROUP)]
        public bool IsActive
        {
            // Reads the employment's list rather than the cached PartialRetirement, so it reflects
            // the data even before Refresh runs.
            get => Parent.Employment.PartialRetirements.Any();
            set
            {
                using (RecalcDelayed())
                {
                    // AddPartialEmployment first removes the current entry, so setting true again
                    // replaces the entry instead of adding a second one.
                    if (value)
                        AddPartialEmployment();
                    else
                        RemovePartialEmployment();
                    RaisePropertyChanged(nameof(IsActive));
                    BusinessRules.ValidateStructureAffectedByEmployments(
                        Parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    // Refresh re-reads the list and re-announces both groups, and then the
                    // grandparent refreshes everything because adding or removing the entry
                    // changes the employment structure.
                    Refresh();
                    Parent.Parent.RefreshAll();
                }
            }
        }

        [PropertyChangedGroup(DATA_GROUP)]
        public decimal? EmploymentRateOverridden
        {
            get => PartialRetirement?.EmploymentRate;
            set
            {
                using (RecalcDelayed())
                {
                    PartialRetirement.EmploymentRate = value;
                    BusinessRules.ValidateStructureAffectedByEmployments(
                        Parent.Parent.ProvisionViewModel.VariantViewModel.ProvisionVariant);
                    RaisePropertyChanged(nameof(EmploymentRateOverridden));
                }
            }
        }

        #endregion public properties

        #region public methods

        /// <summary>
        /// SingleOrDefault gives null when the list is empty and throws when it holds more than one
        /// entry, so the employment must keep at most one partial retirement.
        /// </summary>
        public void Refresh()
        {
            PartialRetirement = Parent.Employment.PartialRetirements.SingleOrDefault();
            RaisePropertyChangedForGroup(DATA_GROUP);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        #endregion

        #region private methods

        private void RemovePartialEmployment()
        {
            // Matches by the Id of the cached PartialRetirement; if nothing in the list matches,
            // nothing is removed.
            var existingPartialEmployment = Parent.Employment.PartialRetirements.SingleOrDefault(
                i => i.Id == PartialRetirement?.Id);

            if (existingPartialEmployment == null)
                return;

            Parent.Employment.PartialRetirements.Remove(existingPartialEmployment);
            PartialRetirement = null;

            RaisePropertyChanged(nameof(RemovePartialEmployment));
        }

        private void AddPartialEmployment()
        {
            RemovePartialEmployment();

            var partialEmployment = BusinessObjectFactory.CreatePartialRetirement();
            // Starts one year before the parent's retirement age, for example 65 gives 64, and
            // copies the parent's employment rate.
            partialEmployment.EmploymentFrom = Parent.RetirementAge - 1;
            partialEmployment.EmploymentRate = Parent.EmploymentRate;
            PartialRetirement = partialEmployment;
            Parent.Employment.PartialRetirements.Add(PartialRetirement);
        }

        #endregion private methods

        #region events

        private void SubscribeEvents()
        {
            var burp = DependencyPropertyDescriptor.FromProperty(EmploymentViewModel.ResultProperty,
                typeof(EmploymentViewModel));
            // Each change of the parent's Result triggers VariantResultsChanged, which picks this
            // partial retirement's entry out of the parent's result.
            burp.AddValueChanged(Parent, VariantResultsChanged);
        }

        private void UnsubscribeEvents()
        {
            var burp = DependencyPropertyDescriptor.FromProperty(EmploymentViewModel.ResultProperty,
                typeof(EmploymentViewModel));
            burp.RemoveValueChanged(Parent, VariantResultsChanged);
        }

        private void VariantResultsChanged(object sender, EventArgs e)
        {
            // SingleOrDefault leaves Result null when the parent has no result or no entry with
            // this Id, and it throws when several entries share the Id.
            Result = Parent.Result?.PartialRetirementResults.SingleOrDefault(item =>
                item.Id == PartialRetirement?.Id);
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        /// <summary>
        /// Removes the handler so that the parent's descriptor registration no longer keeps this
        /// view model referenced.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        #endregion
    }
}
