/*
 * Edit-mode view model for one accident insurance contract. It exposes the basic and supplementary
 * coverage fields for binding and writes each change straight into the wrapped AccidentInsurance
 * object. Setters run inside a RecalcDelayed scope from the base class and raise their own change
 * notification. Turning a coverage flag on prefills its insured salary from the employment's gross
 * income, and turning it off clears the dependent fields. Result values follow the parent
 * ProvisionViewModel's Result dependency property: each change picks this contract's entry by Id
 * and notifies every Result-group property. Dispose detaches that subscription.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
using BusinessObjects = LorroTia.SelneRel.BusinessObjects;


namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance
{
    public class UVGZContractViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Supplies the ProvisionViewModel, whose analysis year and results feed this contract, and
        /// the RemoveContract call used by RemoveCommand.
        /// </summary>
        private readonly DetailVmUVGZ parent;

        /// <summary>
        /// Group name shared by the PropertyChangedGroup attributes on the result-backed properties
        /// and by the RaisePropertyChangedForGroup call in EditUVGZResultChanged.
        /// </summary>
        private const string RESULT_GROUP = "Result";

        public UVGZContractViewModel(DetailVmUVGZ parent,
            BusinessObjects.Provision.AccidentInsurance.AccidentInsurance accidentInsurance)
            : base(parent)
        {
            this.parent = parent;
            AccidentInsurance = accidentInsurance;

            // Initialize and SubscribeEvents run inside one RecalcDelayed scope, which is disposed
            // when the block ends. The subscription made here stays in place until Dispose.
            using (RecalcDelayed())
            {
                Initialize();
                SubscribeEvents();
            }
        }

        private ICommand removeCommand;

        /// <summary>
        /// Created on first use and reused afterwards. The command parameter is ignored, and the
        /// contract removed is always this instance.
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                return removeCommand ??
                       (removeCommand = new RelayCommand(o => { parent.RemoveContract(this); }));
            }
        }

        /// <summary>
        /// Filled once in Initialize with the shared Yes/No pairs, with false first, and never
        /// changed afterwards by this class.
        /// </summary>
        public Collection<EnumLocalized<bool>> AvailableBooleans { get; } =
            new Collection<EnumLocalized<bool>>();

        public BusinessObjects.Provision.AccidentInsurance.AccidentInsurance AccidentInsurance { get; }

        public string EmploymentDescription
        {
            get
            {
                // Unlike EmploymentGrossIncome, this reads Employment without a null check, so it
                // needs the contract to have an employment.
                return AccidentInsurance.Employment.Description;
            }
            set
            {
                AccidentInsurance.Employment.Description = value;
                RaisePropertyChanged("EmploymentDescription");
            }
        }

        public decimal? EmploymentGrossIncome
        {
            get
            {
                // Null when the contract has no employment or no gross income. The flag setters
                // use it to prefill an empty insured salary.
                return AccidentInsurance.Employment?.GrossIncome;
            }
        }

        /// <summary>
        /// Recomputed on every read from the year of the variant's analysis date. It is the same
        /// cap that the UVGInsuredSalary setter applies.
        /// </summary>
        public decimal MaxInsuredSalaryAccidentInsurance { get { return ProvisionAnalysisCalculator.GetMaxInsuredSalaryAccidentInsurance( parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year); } }
        public bool HasUVGInsurance
        {
            get { return AccidentInsurance.HasAccidentInsurance; }
            // Cascading changes and the flag write share one RecalcDelayed scope. The flag itself
            // is written last, after the salary and description setters have run and raised their
            // own notifications.
            set
            {
                using (RecalcDelayed())
                {
                    // Only a real change triggers prefill or clearing. Setting the current value
                    // again just rewrites the flag and raises the notification.
                    if (value != AccidentInsurance.HasAccidentInsurance)
                    {
                        if (value)
                        {
                            if (!UVGInsuredSalary.HasValue)
                            {
                                // Goes through the UVGInsuredSalary setter, so a gross income
                                // above the year's maximum is stored as that maximum.
                                UVGInsuredSalary = EmploymentGrossIncome;

                            }
                        }
                        if (!value)
                        {
                            // Switching the insurance off clears the salary and the insurer
                            // description through their setters, so their bindings are notified
                            // too.
                            UVGInsuredSalary = default(decimal?);
                            UVGInsuranceDescription = string.Empty;
                        }
                    }

                    AccidentInsurance.HasAccidentInsurance = value;
                    RaisePropertyChanged("HasUVGInsurance");
                }
            }
        }

        public string UVGInsuranceDescription
        {
            get
            {
                return AccidentInsurance.AccidentInsuranceInsurerDescription;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.AccidentInsuranceInsurerDescription = value;
                    RaisePropertyChanged("UVGInsuranceDescription");
                }
            }
        }

        public decimal? UVGInsuredSalary
        {
            get
            {
                return AccidentInsurance.AccidentInsuranceInsuredSalary;
            }
            set
            {
                using (RecalcDelayed())
                {
                    // The raw value is stored first and then capped in place. For example, a
                    // salary above GetMaxInsuredSalaryAccidentInsurance for the analysis year ends
                    // up stored as that maximum. Null stays null.
                    AccidentInsurance.AccidentInsuranceInsuredSalary = value;
                    if (AccidentInsurance.AccidentInsuranceInsuredSalary.HasValue)
                    {
                        AccidentInsurance.AccidentInsuranceInsuredSalary = Math.Min(
                            AccidentInsurance.AccidentInsuranceInsuredSalary.Value,
                            ProvisionAnalysisCalculator.GetMaxInsuredSalaryAccidentInsurance(
                                        parent.ProvisionViewModel.VariantViewModel.ProvisionVariant.DateOfAnalysis.Year)
                            );
                    }

                    RaisePropertyChanged("UVGInsuredSalary");
                }
            }
        }

        /// <summary>
        /// Computed value taken from the matched result entry. It is null until
        /// EditUVGZResultChanged finds an entry for this contract.
        /// </summary>
        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? AccidentInsuranceInsuredSalary
        {
            get
            {
                return Result?.AccidentInsuranceInsuredSalary;
            }
        }

        public bool HasUVGInsuranceSupplementary
        {
            get { return AccidentInsurance.HasAccidentInsuranceSupplementary; }
            // Mirrors HasUVGInsurance for the supplementary cover: it prefills the supplementary
            // salary when turned on with no salary, and clears every supplementary field when
            // turned off. The flag is written last.
            set
            {
                using (RecalcDelayed())
                {
                    if (value != AccidentInsurance.HasAccidentInsuranceSupplementary)
                    {
                        if (value)
                        {
                            if (!UVGSupplementaryInsuredSalary.HasValue)
                            {
                                UVGSupplementaryInsuredSalary = EmploymentGrossIncome;
                            }
                        }
                        if (!value)
                        {
                            // Clears thirteen supplementary fields through their setters, each of
                            // which raises its own notification.
                            ResetInsuranceSupplementary();
                        }
                    }

                    AccidentInsurance.HasAccidentInsuranceSupplementary = value;
                    RaisePropertyChanged("HasUVGInsuranceSupplementary");
                }
            }
        }

        public string UVGInsuranceSupplementaryDescription
        {
            get
            {
                return AccidentInsurance.AccidentInsuranceSupplementaryInsurerDescription;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.AccidentInsuranceSupplementaryInsurerDescription = value;
                    RaisePropertyChanged("UVGInsuranceSupplementaryDescription");
                }
            }
        }

        public decimal? UVGSupplementaryInsuredSalary
        {
            get
            {
                return AccidentInsurance.AccidentInsuranceSupplementaryInsuredSalary;
            }
            set
            {
                using (RecalcDelayed())
                {
                    // Stored as given. The year cap applies only to the basic UVGInsuredSalary.
                    AccidentInsurance.AccidentInsuranceSupplementaryInsuredSalary = value;
                    RaisePropertyChanged("UVGSupplementaryInsuredSalary");
                }
            }
        }

        public decimal? DeathCapitalSupplementaryFactorBelowMax
        {
            get
            {
                return AccidentInsurance.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax = value;
                    RaisePropertyChanged("DeathCapitalSupplementaryFactorBelowMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DeathCapitalSupplementaryValueBelowMax
        {
            get
            {
                return Result?.DeathCapitalAccidentInsuranceSupplementaryValueBelowMax;
            }
        }

        public decimal? DeathCapitalSupplementaryFactorOverMax
        {
            get
            {
                return AccidentInsurance.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DeathCapitalAccidentInsuranceSupplementaryFactorOverMax = value;
                    RaisePropertyChanged("DeathCapitalSupplementaryFactorOverMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DeathCapitalSupplementaryValueOverMax
        {
            get
            {
                return Result?.DeathCapitalAccidentInsuranceSupplementaryValueOverMax;
            }
        }

        public decimal? SurvivorsPensionSupplementaryFactorBelowMax
        {
            get
            {
                return AccidentInsurance.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax = value;
                    RaisePropertyChanged("SurvivorsPensionSupplementaryFactorBelowMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? SurvivorsPensionSupplementaryValueBelowMax
        {
            get
            {
                return Result?.SurvivorsPensionAccidentInsuranceSupplementaryValueBelowMax;
            }
        }

        public decimal? SurvivorsPensionSupplementaryFactorOverMax
        {
            get
            {
                return AccidentInsurance.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax = value;
                    RaisePropertyChanged("SurvivorsPensionSupplementaryFactorOverMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? SurvivorsPensionSupplementaryValueOverMax
        {
            get
            {
                return Result?.SurvivorsPensionAccidentInsuranceSupplementaryValueOverMax;
            }
        }

        public decimal? DisabilityCapitalSupplementaryFactorBelowMax
        {
            get
            {
                return AccidentInsurance.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax = value;
                    RaisePropertyChanged("DisabilityCapitalSupplementaryFactorBelowMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityCapitalSupplementaryValueBelowMax
        {
            get
            {
                return Result?.DisabilityCapitalAccidentInsuranceSupplementaryValueBelowMax;
            }
        }

        public decimal? DisabilityCapitalSupplementaryFactorOverMax
        {
            get
            {
                return AccidentInsurance.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax = value;
                    RaisePropertyChanged("DisabilityCapitalSupplementaryFactorOverMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityCapitalSupplementaryValueOverMax
        {
            get
            {
                return Result?.DisabilityCapitalAccidentInsuranceSupplementaryValueOverMax;
            }
        }

        public decimal? DisabilityPensionSupplementaryFactorBelowMax
        {
            get
            {
                return AccidentInsurance.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax = value;
                    RaisePropertyChanged("DisabilityPensionSupplementaryFactorBelowMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityPensionSupplementaryValueBelowMax
        {
            get
            {
                return Result?.DisabilityPensionAccidentInsuranceSupplementaryValueBelowMax;
            }
        }

        public decimal? DisabilityPensionSupplementaryFactorOverMax
        {
            get
            {
                return AccidentInsurance.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax = value;
                    RaisePropertyChanged("DisabilityPensionSupplementaryFactorOverMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DisabilityPensionSupplementaryValueOverMax
        {
            get
            {
                return Result?.DisabilityPensionAccidentInsuranceSupplementaryValueOverMax;
            }
        }

        public int? DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary
        {
            get
            {
                return AccidentInsurance.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary;
            }
            set
            {
                using (RecalcDelayed())
                {
                    // Normalized by the helper before storing, so null or anything below 3 is
                    // stored as 3 days.
                    AccidentInsurance.DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary =
                        WaitingPeriodHelper.GetValidAccidenceInsuranceWaitingPeriodInDays(value);
                    RaisePropertyChanged("DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary");
                }
            }
        }

        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax
        {
            get
            {
                return AccidentInsurance.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax = value;
                    RaisePropertyChanged("DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryValueBelowMax
        {
            get
            {
                return Result?.DailyAllowanceAccidentInsuranceSupplementaryValueBelowMax;
            }
        }

        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax
        {
            get
            {
                return AccidentInsurance.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax;
            }
            set
            {
                using (RecalcDelayed())
                {
                    AccidentInsurance.DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax = value;
                    RaisePropertyChanged("DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax");
                }
            }
        }

        [PropertyChangedGroup(RESULT_GROUP)]
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryValueOverMax
        {
            get
            {
                return Result?.DailyAllowanceAccidentInsuranceSupplementaryValueOverMax;
            }
        }

        /// <summary>
        /// Set only by EditUVGZResultChanged in this class. All Result-group getters read through
        /// it and return null while it is null.
        /// </summary>
        public AccidentInsuranceResult Result { get; set; }

        #region private methods

        private void Initialize()
        {
            AvailableBooleans.AddRange(BooleanLocalizer.YesNoInstance.GetValues());
        }

        /// <summary>
        /// DependencyPropertyDescriptor.AddValueChanged keeps this handler, and with it this
        /// object, referenced by the descriptor until RemoveValueChanged is called. That is why
        /// Dispose must run.
        /// </summary>
        private void SubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .AddValueChanged(parent.ProvisionViewModel, EditUVGZResultChanged);
        }

        private void UnsubscribeEvents()
        {
            DependencyPropertyDescriptor.FromProperty(ProvisionViewModel.ResultProperty, typeof(ProvisionViewModel))
                .RemoveValueChanged(parent.ProvisionViewModel, EditUVGZResultChanged);
        }

        /// <summary>
        /// The daily-allowance waiting period is set to null here, but its setter normalizes that,
        /// so the stored value becomes 3 rather than null.
        /// </summary>
        private void ResetInsuranceSupplementary()
        {
            UVGSupplementaryInsuredSalary = default(decimal?);
            UVGInsuranceSupplementaryDescription = string.Empty;
            DeathCapitalSupplementaryFactorBelowMax = default(decimal?);
            DeathCapitalSupplementaryFactorOverMax = default(decimal?);
            DisabilityCapitalSupplementaryFactorBelowMax = default(decimal?);
            DisabilityCapitalSupplementaryFactorOverMax = default(decimal?);
            DisabilityPensionSupplementaryFactorBelowMax = default(decimal?);
            DisabilityPensionSupplementaryFactorOverMax = default(decimal?);
            SurvivorsPensionSupplementaryFactorBelowMax = default(decimal?);
            SurvivorsPensionSupplementaryFactorOverMax = default(decimal?);
            DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary = default(int?);
            DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax = default(decimal?);
            DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax = default(decimal?);
        }

        /// <summary>
        /// Runs on every change of the parent's Result. Any missing step in the result chain, or no
        /// entry with this contract's Id, sets Result to null.
        /// </summary>
        private void EditUVGZResultChanged(object sender, EventArgs e)
        {
            ProvisionViewModel provisionViewModel = sender as ProvisionViewModel;
            if (provisionViewModel != null)
            {
                // SingleOrDefault throws if more than one result entry carries this contract's Id.
                Result = provisionViewModel.Result?.AccidentInsuranceDetailResult?.AccidentInsuranceResults?.SingleOrDefault(
                    item => item.Id == AccidentInsurance.Id);
            }

            // Raised even when the sender is not a ProvisionViewModel, in which case Result keeps
            // its previous value.
            RaisePropertyChangedForGroup(RESULT_GROUP);
        }

        #endregion

        /// <summary>
        /// Only detaches the Result subscription. The wrapped AccidentInsurance and the parent are
        /// left unchanged.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

    }
}
