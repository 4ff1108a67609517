/*
 * Runs an edit session over a variant's provisions, backing up the leading provision, the general
 * settings and, when a partnership needs one, the second provision before any edit is made. It
 * builds one PersonEditVm per person and selects the one matching openLeading, so that person's
 * first detail page opens. Cancel writes the backups into both the variant and the matching
 * provision view models. Switching persons carries the currently open detail type over to the
 * newly selected person. UpdateCanNavigateOnPerson, called whenever a detail page is selected,
 * decides whether the other person's tab may be entered.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.SelneRel.BusinessObjects.Provision;
    using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar;

    public class EditVm : CalculatableBaseViewModel, IDisposable
    {
        private readonly Enums.DetailContentType detailContent;

        /// <summary>
        /// Clones taken in the constructor before any PersonEditVm exists, so they hold the state
        /// from before this edit session; Cancel puts them back.
        /// </summary>
        private readonly Provision backupProvisionLeading;

        private readonly ProvisionGeneralSettings backupProvisionGeneralSettings;

        private readonly Provision backupProvisionSecond;

        private PersonEditVm selectedPersonEditVm;

        public ObservableCollection<PersonEditVm> PersonEditVms { get; } = new ObservableCollection<PersonEditVm>();

        public EditVm(VariantViewModel variantViewModel, ProvisionVariant variant, Enums.DetailContentType detailContent, bool openLeading)
            : base(variantViewModel)
        {
            using (this.RecalcDelayed())
            {
                this.detailContent = detailContent;
                this.VariantVm = variantViewModel;

                // Single throws unless exactly one provision view model is leading, so a variant
                // must always have one.
                var provisionViewModelLeading = variantViewModel.ProvisionViewModels.Single(i => i.IsLeading);
                this.backupProvisionLeading = provisionViewModelLeading.Provision.Clone();
                this.backupProvisionGeneralSettings = variant.GeneralSettings.Clone();
                this.PersonEditVms.Add(new PersonEditVm(this, provisionViewModelLeading, variant.Family.PersonLeading, true));

                // Only when a second person is required is backupProvisionSecond set and a second
                // PersonEditVm added; otherwise the field stays null.
                if (ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership))
                {
                    var provisionViewModelSecond = variantViewModel.ProvisionViewModels.Single(i => !i.IsLeading);
                    this.backupProvisionSecond = provisionViewModelSecond.Provision.Clone();
                    this.PersonEditVms.Add(new PersonEditVm(this, provisionViewModelSecond, variant.Family.PersonSecond, false));
                }

                // Runs while SelectedPersonEditVm is still null, so the setter falls back to
                // detailContent. With openLeading false and only one person, nothing matches and
                // the selection stays null.
                this.SelectedPersonEditVm = this.PersonEditVms.SingleOrDefault(vm => vm.IsLeading == openLeading);
            }
        }

        public void Cancel()
        {
            using (this.RecalcDelayed())
            {
                // Settings and provisions are restored in the variant and in the provision view
                // models, so the model and the view reflect the same objects.
                this.VariantVm.ProvisionVariant.GeneralSettings = this.backupProvisionGeneralSettings;

                this.VariantVm.ProvisionVariant.ProvisionLeading = this.backupProvisionLeading;
                this.VariantVm.ProvisionViewModels.Single(p => p.IsLeading).Provision = this.backupProvisionLeading;

                // The second provision is restored only if the variant currently has one; the
                // provision view model lookup then needs exactly one non-leading entry.
                if (this.VariantVm.ProvisionVariant.ProvisionSecond != null)
                {
                    this.VariantVm.ProvisionVariant.ProvisionSecond = this.backupProvisionSecond;
                    this.VariantVm.ProvisionViewModels.Single(p => !p.IsLeading).Provision = this.backupProvisionSecond;
                }
            }
        }

        public VariantViewModel VariantVm { get; }

        public PersonEditVm SelectedPersonEditVm
        {
            get { return this.selectedPersonEditVm; }
            set
            {
                using (this.RecalcDelayed())
                using (ProgressIndicator.ShowProgressIndicator(null))
                {
                    // Remembers the page open on the previous person, so a switch keeps the same
                    // detail type, for example staying on the asset page.
                    var backupDetailType = this.SelectedPersonEditVm?.SelectedDetailVm;
                    // The field is assigned before ChangeDetailVm, because selecting a detail page
                    // calls UpdateCanNavigateOnPerson, which reads SelectedPersonEditVm and must
                    // see the new person.
                    this.selectedPersonEditVm = value;
                    this.selectedPersonEditVm?.ChangeDetailVm(backupDetailType?.DetailType ?? this.detailContent);
                    this.RaisePropertyChanged("SelectedPersonEditVm");
                }
            }
        }

        public void UpdateCanNavigateOnPerson()
        {
            // Finds the person who is not selected; with a single person it is null and nothing
            // changes. SelectedPersonEditVm and its SelectedDetailVm must be set before this is
            // called.
            var person = this.PersonEditVms.SingleOrDefault(p => p.IsLeading != this.SelectedPersonEditVm.IsLeading);
            if (person != null)
            {
                // Amounts to: navigation is blocked only while AccidenceInsurance is open and the
                // other person has no earned income details; every other detail type allows it.
                person.CanNavigate = this.SelectedPersonEditVm.SelectedDetailVm.DetailType != Enums.DetailContentType.AccidenceInsurance ||
                                     (this.SelectedPersonEditVm.SelectedDetailVm.DetailType == Enums.DetailContentType.AccidenceInsurance && person.ProvisionViewModel.HasEarnedIncomeDetails);
                // A blocked tab shows the missing-earned-income message instead of the person's
                // name.
                person.ToolTipMessage = person.CanNavigate ? person.Name : Resources.EarnedIncomIsMissing;
            }
        }

        public void Dispose()
        {
            this.PersonEditVms.ForEach(p => p.Dispose());
        }
    }
}
