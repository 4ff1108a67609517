/*
 * Backs a popup that adds one saving contribution to the parent plan's definition: a start age
 * with mandatory and supplementary amounts, or a special-rate entry for after regular retirement
 * that has no start age. GetErrorFromAge holds all the validation, and both the per-property error
 * indexer and CanAccept use it. It checks the age against the minimum and maximum for the analysis
 * year, against ages already used in parent.SavingsPlanContributions, and against the one allowed
 * special-rate entry. Accept creates the data object through the repository and adds it to the
 * plan definition. Accept and Cancel then both reset the inputs and rebuild the parent's
 * view-model list to match the sorted definition, all inside RecalcDelayed.
 */
using System;
using System.Linq;

using LorroTia.EvriVia.WpfControls.Commands;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;

using Providence.Calculation.Logic;

using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using System.Linq.Expressions;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;
using System.ComponentModel;
using LorroTia.EvriVia.WpfControls;
using System.Windows.Controls;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob.Plans {
    /// <summary>
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class SavingContributionPopupViewModel : PopupViewModelBase {
        private readonly BvgPlanViewModel parent;

        private bool isSpecialRateAfterRegularRetirement;
        /// <summary>
        /// Turning the flag on stores the current FromAge and clears it, because the special-rate
        /// entry has no numeric start. Turning it off restores the stored age, or picks the first
        /// free age if nothing was stored.
        /// </summary>
        public bool IsSpecialRateAfterRegularRetirement {
            get => isSpecialRateAfterRegularRetirement;
            set {
                isSpecialRateAfterRegularRetirement = value;
                if(value) {
                    fromAgeBeforeSpecialRateAfterRegularRetirementSelected = FromAge;
                    FromAge = null;
                } else {
                    FromAge = fromAgeBeforeSpecialRateAfterRegularRetirementSelected;
                    if(!FromAge.HasValue) {
                        SetNextAvailableFromAge();
                    }
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The checkbox is offered only when no special-rate entry exists and no contribution
        /// starts at the regular retirement age plus one. GetErrorFromAge treats that age as
        /// clashing with the special-rate entry; for example, with a computed retirement age of 65,
        /// an existing contribution from 66 blocks the checkbox.
        /// </summary>
        public bool IsSpecialRateAfterRegularRetirementSelectable => !parent.SavingsPlanContributions.Any(a => a.IsSpecialRateAfterRetirement)
            && !parent.SavingsPlanContributions.Any(a => a.From == Providence.Calculation.Logic.RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(
                parent.Parent.Parent.Person.Gender.GetValueOrDefault(),
                parent.Parent.Parent.Person.DateOfBirth?.Year,
                parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year) + 1);

        /// <summary>
        /// Holds FromAge while the special-rate flag is on, so that turning the flag off can
        /// restore it.
        /// </summary>
        private int? fromAgeBeforeSpecialRateAfterRegularRetirementSelected;

        private int? fromAge;
        public int? FromAge {
            get => fromAge;
            set {
                fromAge = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// MandatoryPart and SupplementaryPart are copied into the new data object by Accept and
        /// reset to zero by CleanUpValues.
        /// </summary>
        public decimal MandatoryPart { get; set; }

        public decimal SupplementaryPart { get; set; }

        public SavingContributionPopupViewModel(BvgPlanViewModel parent, string title) : base(title, parent) {
            this.parent = parent;
            // The popup starts at the minimal start age for the analysis year; this value is not
            // checked against ages already in use, so GetErrorFromAge reports a duplicate if one
            // exists.
            FromAge = ProvisionAnalysisCalculator.GetLobSavingContributionMinimalStartAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year);
        }

        public override void Accept() {
            using(RecalcDelayed()) {
                // This repeats the first validation rule, so an entry with neither a start age nor
                // the special-rate flag throws instead of being saved.
                if(!IsSpecialRateAfterRegularRetirement && !FromAge.HasValue) {
                    throw new InvalidOperationException();
                }
                var savingContribution = Repository.Instance.ProvisionVariants.CreateSavingContribution();
                // From stays null for a special-rate entry, because the flag's setter cleared
                // FromAge.
                savingContribution.From = FromAge;
                savingContribution.IsSpecialRateAfterRegularRetirement = IsSpecialRateAfterRegularRetirement;
                savingContribution.MandatoryPart = MandatoryPart;
                savingContribution.SupplementaryPart = SupplementaryPart;
                // Only the plan definition receives the object here; CleanUpValuesAndClosePopup
                // then brings the parent's view-model list in line with it.
                parent.LobPlan.PlanDefinition.SavingContributions.Add(savingContribution);

                CleanUpValuesAndClosePopup();
            }
        }

        public override bool CanAccept() {
            // The base result is discarded, so only this popup's age validation decides whether
            // Accept is enabled.
            base.CanAccept();
            return !HasError();
        }

        public override void Cancel() {
            using(RecalcDelayed()) {
                CleanUpValuesAndClosePopup();
            }
        }

        /// <summary>
        /// Only FromAge has its own check, and a valid age yields an empty message; every other
        /// property falls back to the base lookup.
        /// </summary>
        public override string this[string columnName] {
            get {
                if(columnName == PropertyHelper<SavingContributionPopupViewModel>.GetPropertyName(x => x.FromAge)) {
                    GetErrorFromAge(out var errorMessage);
                    return errorMessage;
                }
                return base[columnName]; 
            }
        }
        private bool HasError() {
            return GetErrorFromAge(out var _);
        }

        /// <summary>
        /// Checks if ages are set correctly depending on selected checkboxes (<see cref="IsSpecialRateAfterRegularRetirement"/>)
        /// </summary>
        /// <param name="errorMessage">Error message.</param>
        /// <returns>True if an error was found; otherwise, false.</returns>
        private bool GetErrorFromAge(out string errorMessage) {
            // Without an age, the entry is valid only as the special-rate entry, and only while no
            // special-rate entry exists yet.
            if(!FromAge.HasValue) {
                if(!IsSpecialRateAfterRegularRetirement) {
                    errorMessage = Resources.PopupNewSavingContributionFromAgeNotSet;
                    return true;
                }
                if(parent.SavingsPlanContributions.Any(a => a.IsSpecialRateAfterRetirement)) {
                    errorMessage = Resources.PopupNewSavingContributionAgeAlreadyExists;
                    return true;
                }
            }
            // When FromAge is null, the lifted < and > comparisons are false, so a special-rate
            // entry passes both range checks.
            if(FromAge < ProvisionAnalysisCalculator.GetLobSavingContributionMinimalStartAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year)) {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.PopupNewSavingContributionMinAge,
                    ProvisionAnalysisCalculator.GetLobSavingContributionMinimalStartAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year));
                return true;
            }
            if(FromAge > ProvisionAnalysisCalculator.GetLobSavingContributionMaximalEndAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year)) {
                errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.PopupNewSavingContributionMaxAge,
                    ProvisionAnalysisCalculator.GetLobSavingContributionMaximalEndAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year));
                return true;
            }
            // This rejects a duplicate start age; when FromAge is null it also matches any
            // existing contribution whose From is null.
            if(parent.SavingsPlanContributions.Any(a => a.From == FromAge)) {
                errorMessage = Resources.PopupNewSavingContributionAgeAlreadyExists;
                return true;
            }
            // The first age after regular retirement is reserved while a special-rate entry
            // exists; for example, a computed retirement age of 64 makes 65 an error in that case.
            if(FromAge == Providence.Calculation.Logic.RetirementDateLogic.GetOasiRetirementAgeIgnoringOasi21(
                parent.Parent.Parent.Person.Gender.GetValueOrDefault(),
                parent.Parent.Parent.Person.DateOfBirth?.Year,
                parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year) + 1) {
                if(parent.SavingsPlanContributions.Any(a => a.IsSpecialRateAfterRetirement)) {
                    errorMessage = Resources.PopupNewSavingContributionAgeAlreadyExists;
                    return true;
                }
            }
            errorMessage = string.Empty;
            return false;
        }

        private void CleanUpValues() {
            // Clearing the flag runs its setter first; SetNextAvailableFromAge then replaces any
            // age that setter restored.
            IsSpecialRateAfterRegularRetirement = false;
            SetNextAvailableFromAge();
            MandatoryPart = decimal.Zero;
            SupplementaryPart = decimal.Zero;
        }

        /// <summary>
        /// Scans from the minimal start age up to, but not including, the maximal end age and takes
        /// the first age where no contribution starts. For example, with a minimum of 25 and
        /// contributions at 25 and 35, it picks 26; if every age is taken, FromAge is left
        /// unchanged.
        /// </summary>
        private void SetNextAvailableFromAge() {
            for(var age = ProvisionAnalysisCalculator.GetLobSavingContributionMinimalStartAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year);
                age < ProvisionAnalysisCalculator.GetLobSavingContributionMaximalEndAge(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year); age++) {
                if(!parent.SavingsPlanContributions.Any(a => a.From == age)) {
                    FromAge = age;
                    break;
                }
            }
        }

        private void CleanUpValuesAndClosePopup() {
            CleanUpValues();
            // update savings plan collection
            if(parent.SavingsPlanContributions == null) {
                parent.SavingsPlanContributions = new ObservableCollection<SavingContributionViewModel>();
            } 
            // Collects the view models that match a data object, so the ones left over can be
            // removed afterwards.
            var updated = new HashSet<SavingContributionViewModel>();
            // Sorting with the analysis-year comparer gives the order in which new view models are
            // inserted into the parent list.
            var sortedSavingContributions = parent.LobPlan.PlanDefinition.SavingContributions.OrderBy(sc => sc,
                new SavingContributionComparer(parent.Parent.Parent.Parent.VariantVm.ProvisionVariant.DateOfAnalysis.Year)).ToList();
            foreach(var savingContribution in sortedSavingContributions) {
                // Matching is by Id; SingleOrDefault throws if two view models share one Id.
                var item = parent.SavingsPlanContributions.SingleOrDefault(p => p.DataObject.Id == savingContribution.Id);
                if(item == null) {
                    item = new SavingContributionViewModel(parent, savingContribution);
                    parent.SavingsPlanContributions.Insert(sortedSavingContributions.IndexOf(savingContribution), item);
                }
                updated.Add(item);
            }
            // Works on a copy so that removing items doesn't change the collection while it is
            // being enumerated.
            var items = new SavingContributionViewModel[parent.SavingsPlanContributions.Count];
            parent.SavingsPlanContributions.CopyTo(items, 0);
            foreach(var item in items) {
                if(!updated.Contains(item)) {
                    parent.SavingsPlanContributions.Remove(item);
                }
            }
            // After syncing, the list must hold exactly the matched view models.
            if(updated.Count != parent.SavingsPlanContributions.Count) {
                throw new InvalidOperationException();
            }

            parent.IsSavingContributionPopupOpen = false;
        }
    }
}
