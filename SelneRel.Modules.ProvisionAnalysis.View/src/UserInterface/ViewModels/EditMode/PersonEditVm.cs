/*
 * Holds one person's side of the edit session: the person, whether they are the leading one, their
 * provision view model and an ordered list of detail pages. The constructor builds the pages,
 * adding accident insurance, third pillar and asset pages only outside the light version.
 * Selecting a page initializes that page's details and then asks the parent EditVm to refresh
 * whether the other person's tab may be entered. CanNavigate and ToolTipMessage are written by the
 * parent, not by this class. Dispose passes on to every page.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.AccidenceInsurance;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Asset;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.EarnedIncome;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.FirstPillar;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.Lob;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.EditMode.ThirdPillar;

    public class PersonEditVm : CalculatableBaseViewModel, IDisposable
    {
        private DetailVm selectedDetailVm;

        private bool canNavigate;

        private string toolTipMessage;

        public ObservableCollection<DetailVm> DetailVms { get; } = new ObservableCollection<DetailVm>();

        public PersonEditVm(
            EditVm parent, 
            ProvisionViewModel provisionViewModel, 
            Person person, 
            bool isLeading)
            : base(provisionViewModel)
        {
            // Parent must be assigned before AddDetails, which reads Parent.VariantVm to choose
            // the pages.
            this.Parent = parent;
            this.Person = person;
            this.IsLeading = isLeading;
            this.ProvisionViewModel = provisionViewModel;
            // Starts navigable; the parent may clear this later in UpdateCanNavigateOnPerson.
            this.CanNavigate = true;
            using (this.RecalcDelayed())
            {
                this.AddDetails(provisionViewModel);
            }
        }

        public Person Person { get; }

        public EditVm Parent { get; }

        public bool IsLeading { get; }

        public DetailVm SelectedDetailVm
        {
            get { return this.selectedDetailVm; }
            // The value must not be null, since CreateAndInitializeDetails is called on it
            // directly. Every selection, including reselecting the same page, runs initialization
            // again.
            set
            {
                using (this.RecalcDelayed())
                using (ProgressIndicator.ShowProgressIndicator(null))
                {
                    this.selectedDetailVm = value;
                    this.selectedDetailVm.CreateAndInitializeDetails();
                    // Runs after the new page is stored and initialized, so the parent bases the
                    // other person's CanNavigate on the current page type.
                    this.Parent.UpdateCanNavigateOnPerson();
                    this.RaisePropertyChanged("SelectedDetailVm");
                }
            }
        }

        /// <summary>
        /// Falls back to the leading or second default name only when FirstName is null; an empty
        /// first name is shown as it is.
        /// </summary>
        public string Name => this.Person.FirstName ?? (this.IsLeading ? Resources.PersonLeadingName : Resources.PersonSecondName);

        /// <summary>
        /// Null when the person has no birth date, so the bound text stays empty.
        /// </summary>
        public string DateOfBirth => this.Person.DateOfBirth?.ToShortDateString();

        public bool IsMale => this.Person.Gender == BusinessObjects.GenderType.Male;

        /// <summary>
        /// Order here sets the navigation order: earned income, first pillar, accident insurance,
        /// occupational, third pillar, assets. The light version yields three pages.
        /// </summary>
        private void AddDetails(ProvisionViewModel provisionViewModel)
        {
            this.DetailVms.Add(new DetailVmEarnedIncome(this, provisionViewModel, provisionViewModel.Provision.EarnedIncomeDetails));
            this.DetailVms.Add(new DetailVmFirstPillar(this, this.Parent.VariantVm, provisionViewModel, this.IsLeading));

            if (!this.Parent.VariantVm.IsLightVersion)
            {
                this.DetailVms.Add(new DetailVmUVGZ(this, provisionViewModel, provisionViewModel.Provision?.AccidentInsuranceDetails?.AccidentInsurances, provisionViewModel.Provision?.EarnedIncomeDetails));
            }

            this.DetailVms.Add(new DetailVmBVG(this, provisionViewModel, provisionViewModel.Provision.LobDetails));

            if (!this.Parent.VariantVm.IsLightVersion)
            {
                this.DetailVms.Add(new DetailVmThirdPillar(this, provisionViewModel, provisionViewModel.Provision.ThirdPillarDetails));
                this.DetailVms.Add(new DetailVmAsset(this, provisionViewModel, provisionViewModel.Provision.AssetsDetail));
            }
        }

        public bool CanNavigate
        {
            get { return this.canNavigate; }
            set
            {
                this.canNavigate = value;
                this.RaisePropertyChanged("CanNavigate");
            }
        }

        public string ToolTipMessage
        {
            get { return this.toolTipMessage; }
            set
            {
                this.toolTipMessage = value;
                this.RaisePropertyChanged("ToolTipMessage");
            }
        }

        public void ChangeDetailVm(Enums.DetailContentType? detailType)
        {
            // A null or unmatched type, for example one whose page is left out in the light
            // version, selects the first page added, DetailVmEarnedIncome.
            var detailVm = this.DetailVms.FirstOrDefault(vm => vm.DetailType == detailType) ?? this.DetailVms.FirstOrDefault();
            this.SelectedDetailVm = detailVm;
        }

        public ProvisionViewModel ProvisionViewModel { get; }

        public void Dispose()
        {
            this.DetailVms.ForEach(d => d.Dispose());
        }
    }
}
