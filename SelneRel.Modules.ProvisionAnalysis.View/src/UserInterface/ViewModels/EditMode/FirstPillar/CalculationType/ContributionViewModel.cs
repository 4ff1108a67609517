/*
 * Edits the first-pillar contribution inputs for the leading person and an optional second person:
 * the effective admission year, missing years before 1979 and missing years after 1979. Each
 * setter writes into the person's OasiSimplified object inside a RecalcDelayed scope, runs the
 * retirement-date business rules on the whole variant, and re-announces the inputs. The read-only
 * AdmissionYear values come from the last OasiSimplifiedResult of the parent DetailVmFirstPillar.
 * The view model listens to the parent's two result dependency properties to keep those values
 * current, and Dispose must be called to detach those listeners.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar.CalculationType
{
    public class ContributionViewModel : CalculatableBaseViewModel, IDisposable
    {
        /// <summary>
        /// Parent view model; it provides the variant used for validation and birthdays, and its
        /// result properties are observed.
        /// </summary>
        private readonly DetailVmFirstPillar detailVmFirstPillar;
        /// <summary>
        /// Input object of the leading person; the getters for the leading person read it without a
        /// null check, so it is expected to be present.
        /// </summary>
        private readonly OasiSimplified oasiSimplified;
        /// <summary>
        /// Input object of the second person; it may be null, which is why the second-person
        /// members use null-conditional access or return early.
        /// </summary>
        private readonly OasiSimplified oasiSimplifiedSecond;
        private bool isSecondPersonRequired;

        public ContributionViewModel(DetailVmFirstPillar editFirstPillarViewModel, OasiSimplified oasiSimplified, OasiSimplified oasiSimplifiedSecond)
            : base(editFirstPillarViewModel)
        {
            // Construction runs inside one RecalcDelayed scope, so the initial property changes
            // and result seeding all happen before that scope is disposed.
            using (RecalcDelayed())
            {
                detailVmFirstPillar = editFirstPillarViewModel;
                this.oasiSimplified = oasiSimplified;
                this.oasiSimplifiedSecond = oasiSimplifiedSecond;

                // Set before HasMissingYearsBefore1979Second is raised on the next lines, because
                // that getter returns false unless IsSecondPersonRequired is already true.
                IsSecondPersonRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(editFirstPillarViewModel.VariantViewModel.ProvisionVariant.Family.Partnership);
                // These flags are raised only here, so bindings compute them once from the
                // birthdays and analysis date known at construction.
                RaisePropertyChanged(() => HasMissingYearsBefore1979);
                RaisePropertyChanged(() => HasMissingYearsBefore1979Second);
                SubscribeEvents();
                // Seeds the cached results from the parent's current values; the handlers attached
                // by SubscribeEvents only cover later changes.
                ResultLeading = editFirstPillarViewModel.ResultLeading?.OasiSimplifiedResult;
                ResultSecond = editFirstPillarViewModel.ResultSecond?.OasiSimplifiedResult;
            }
        }

        /// <summary>
        /// Anrechnungsjahr für AHV-Beiträge
        /// AdmissionYearEffective
        /// </summary>
        public int? AdmissionYearEffective
        {
            get { return oasiSimplified.AdmissionYearEffective; }

            set
            {
                using (RecalcDelayed())
                {
                    // The entered year is raised to at least the calculated AdmissionYear, and it
                    // becomes null while no leading result exists.
                    oasiSimplified.AdmissionYearEffective = this.GetAdmissionYearEffective(value, true);

                    // Validation runs on the whole variant, so every input of both persons is
                    // re-announced, not only this one.
                    Validate();
                    RaisePropertyChanged("AdmissionYearEffective");
                }
            }
        }

        public int? AdmissionYearEffectiveSecond
        {
            get
            {
                return oasiSimplifiedSecond?.AdmissionYearEffective;
            }

            set
            {
                using (RecalcDelayed())
                {
                    // Same clamping as the leading person, but against AdmissionYearSecond from
                    // the second person's result.
                    oasiSimplifiedSecond.AdmissionYearEffective = this.GetAdmissionYearEffective(value, false);
                    Validate();
                    RaisePropertyChanged("AdmissionYearEffectiveSecond");
                }
            }
        }

        /// <summary>
        /// Fehlende Jahre zwischen Jg der Berufstätigkeit und 1979
        /// MissingYearsBefore1979
        /// </summary>
        public int MissingYearsBefore1979
        {
            get
            {
                return oasiSimplified.MissingYearsBefore1979;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // Negative input is stored as zero, for example -3 becomes 0; validation
                    // follows on the stored value.
                    this.oasiSimplified.MissingYearsBefore1979 = Math.Max(0, value);
                    this.Validate();
                    RaisePropertyChanged("MissingYearsBefore1979");
                }
            }
        }

        /// <summary>
        /// Fehlende Jahre zwischen Jg der Berufstätigkeit und 1979 möglich
        /// </summary>
        public bool HasMissingYearsBefore1979
        {
            get
            {
                // Computed on every read from the leading person's birthday and the year of the
                // analysis date; the birthday is null when Family or PersonLeading is missing.
                var variant = detailVmFirstPillar.VariantViewModel.ProvisionVariant;
                var birthday = variant.Family?.PersonLeading?.DateOfBirth;
                // if 1979 or before lost years are not possible
                return ProvisionAnalysisCalculator.HasMissingYearBefore79Possible(birthday, variant.DateOfAnalysis.Year);
            }
        }

        /// <summary>
        /// Fehlende Jahre zwischen Jg der Berufstätigkeit und 1979 möglich (zweite Person)
        /// </summary>
        public bool HasMissingYearsBefore1979Second
        {
            get
            {
                // Without a required second person the field is never offered, whatever the second
                // birthday is.
                if (IsSecondPersonRequired)
                {
                    var variant = detailVmFirstPillar.VariantViewModel.ProvisionVariant;
                    var birthday = variant.Family?.PersonSecond?.DateOfBirth;
                    // if 1979 or before lost years are not possible
                    return ProvisionAnalysisCalculator.HasMissingYearBefore79Possible(birthday, variant.DateOfAnalysis.Year);
                }
                return false;
            }
        }

        public int MissingYearsBefore1979Second
        {
            get
            {
                // Reads 0 when no second-person input object exists, so bindings always get a
                // number.
                return oasiSimplifiedSecond?.MissingYearsBefore1979 ?? 0;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    // With no second-person object the edit is dropped with no validation and no
                    // change notification, and the RecalcDelayed scope is still disposed.
                    if (this.oasiSimplifiedSecond == null)
                    {
                        return;
                    }
                    this.oasiSimplifiedSecond.MissingYearsBefore1979 = Math.Max(0, value);
                    this.Validate();
                    RaisePropertyChanged("MissingYearsBefore1979Second");
                }
            }
        }

        /// <summary>
        /// Fehlende Jahre nach 1979
        /// MissingYearsAfter1979
        /// </summary>
        public int MissingYearsAfter1979
        {
            get
            {
                return oasiSimplified.MissingYearsAfter1979;
            }
            set
            {
                using (this.RecalcDelayed())
                {
                    this.oasiSimplified.MissingYearsAfter1979 = Math.Max(0, value);
                    this.Validate();
                    RaisePropertyChanged("MissingYearsAfter1979");
                }
            }
        }

        /// <summary>
        /// Fehlende Jahre nach 1979
        /// MissingYearsAfter1979
        /// </summary>
        public int MissingYearsAfter1979Second
        {
            // Reads 0 when the second-person input object is missing, matching
            // MissingYearsBefore1979Second.
            get { return oasiSimplifiedSecond?.MissingYearsAfter1979 ?? 0; }
            set
            {
                using (this.RecalcDelayed())
                {
                    if (this.oasiSimplifiedSecond == null)
                    {
                        return;
                    }
                    // Negative values are floored at 0 here as well, for example -2 is stored as
                    // 0.
                    this.oasiSimplifiedSecond.MissingYearsAfter1979 = Math.Max(0, value);
                    this.Validate();
                    RaisePropertyChanged("MissingYearsAfter1979Second");
                }
            }
        }

        /// <summary>
        /// Anrechnungsjahr
        /// AdmissionYear
        /// auswertung leading person
        /// </summary>
        public int? AdmissionYear
        {
            get
            {
                // Read only from the last calculation result; stays null until
                // a result is available.
                return this.ResultLeading?.AdmissionYear;
            }
        }

        /// <summary>
        /// Anrechnungsjahr
        /// AdmissionYear
        /// auswertung second person
        /// </summary>
        public int? AdmissionYearSecond
        {
            get
            {
                // Null until the parent provides a second-person result;
                // EditFirstPillarSecondResultsChanged refreshes it.
                return this.ResultSecond?.AdmissionYear;
            }
        }

        /// <summary>
        /// PersonLeading enthält das Auswertungsergebnis für die führende Person
        /// </summary>
        private OasiSimplifiedResult ResultLeading { get; set; }

        /// <summary>
        /// PersonSecond enthält das Auswertungsergebnis für die zweite Person (wenn vorhanden)
        /// </summary>
        private OasiSimplifiedResult ResultSecond { get; set; }

        public bool IsSecondPersonRequired
        {
            get
            {
                return this.isSecondPersonRequired;
            }
            set
            {
                // The change is raised even when the value is unchanged, and it does not re-raise
                // HasMissingYearsBefore1979Second.
                this.isSecondPersonRequired = value;
                RaisePropertyChanged("IsSecondPersonRequired");
            }
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
            // Detaches both value-changed handlers from the parent; the descriptor keeps a strong
            // reference to them, so this view model would otherwise stay reachable through the
            // parent.
            UnsubscribeEvents();
        }

        private void Validate()
        {
            // The rule works on the whole provision variant, so the six notifications below let
            // bindings re-read values of both persons after it has run.
            BusinessRules.ValidateValuesAffectedByRetirementDates(detailVmFirstPillar.VariantViewModel.ProvisionVariant);
            RaisePropertyChanged(() => AdmissionYearEffective);
            RaisePropertyChanged(() => AdmissionYearEffectiveSecond);
            RaisePropertyChanged(() => MissingYearsBefore1979);
            RaisePropertyChanged(() => MissingYearsAfter1979);
            RaisePropertyChanged(() => MissingYearsBefore1979Second);
            RaisePropertyChanged(() => MissingYearsAfter1979Second);
        }

        /// <summary>
        /// Clamps an entered effective admission year against the calculated admission year of the
        /// chosen person from the cached result.
        /// </summary>
        private int? GetAdmissionYearEffective(int? admissionYearEffective, bool isPersonLeading)
        {
            var admissionYear = isPersonLeading ? AdmissionYear : AdmissionYearSecond;
            if (!admissionYear.HasValue)
            {
                // Without a calculated admission year, any entry, including a valid one, is stored
                // as null.
                return null;
            }

            // Lifted comparison: with admission year 1995, input 1990 gives 1995 and input 2000
            // stays 2000; a null input compares false and stays null.
            return admissionYearEffective < admissionYear
                ? admissionYear
                : admissionYearEffective;
        }
        
        /// <summary>
        /// Subscribe on result changes of the first pillar view model
        /// </summary>
        private void SubscribeEvents()
        {
            // Attaches to the parent's ResultLeading and ResultSecond dependency properties so the
            // cached results follow each recalculation.
            var descriptor = DependencyPropertyDescriptor.FromProperty(DetailVmFirstPillar.ResultLeadingProperty, typeof(DetailVmFirstPillar));
            descriptor.AddValueChanged(this.detailVmFirstPillar, this.EditFirstPillarlResultsChanged);

            var descriptorSecond = DependencyPropertyDescriptor.FromProperty(DetailVmFirstPillar.ResultSecondProperty, typeof(DetailVmFirstPillar));
            descriptorSecond.AddValueChanged(this.detailVmFirstPillar, this.EditFirstPillarSecondResultsChanged);
        }

        /// <summary>
        /// Unsubscribe from result changes of the first pillar view model
        /// </summary>
        private void UnsubscribeEvents()
        {
            var descriptor = DependencyPropertyDescriptor.FromProperty(DetailVmFirstPillar.ResultLeadingProperty, typeof(DetailVmFirstPillar));
            descriptor.RemoveValueChanged(this.detailVmFirstPillar, this.EditFirstPillarlResultsChanged);

            var descriptorSecond = DependencyPropertyDescriptor.FromProperty(DetailVmFirstPillar.ResultSecondProperty, typeof(DetailVmFirstPillar));
            descriptorSecond.RemoveValueChanged(this.detailVmFirstPillar, this.EditFirstPillarSecondResultsChanged);
        }

        private void EditFirstPillarSecondResultsChanged(object sender, EventArgs e)
        {
            // Only a DetailVmFirstPillar sender is handled; any other sender leaves the cached
            // second result unchanged.
            var editFirstPillar = sender as DetailVmFirstPillar;

            if (editFirstPillar != null)
            {
                // The stored AdmissionYearEffectiveSecond is not clamped again here; the new
                // minimum applies only when that value is next set.
                this.ResultSecond = editFirstPillar.ResultSecond?.OasiSimplifiedResult;
                RaisePropertyChanged(() => AdmissionYearSecond);
            }
        }

        private void EditFirstPillarlResultsChanged(object sender, EventArgs e)
        {
            var editFirstPillar = sender as DetailVmFirstPillar;

            if (editFirstPillar != null)
            {
                // Replaces the cached leading result, which becomes null when the parent result or
                // its OasiSimplifiedResult is null.
                this.ResultLeading = editFirstPillar.ResultLeading?.OasiSimplifiedResult;
                // Only AdmissionYear is re-announced; AdmissionYearEffective keeps its stored
                // value until it is next set and clamped.
                RaisePropertyChanged(() => AdmissionYear);
            }
        }
    }
}
