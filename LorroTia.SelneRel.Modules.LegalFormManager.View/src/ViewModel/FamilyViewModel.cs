/*
 * Keeps a Family business object and the view models shown for it in step. The constructor wraps
 * the leading person, a second person when the partnership needs one, and every existing child,
 * then hooks each person's GenderChanged event. Property setters write straight into Family and
 * raise change notifications. Changing the partnership adds or removes the partner's view model
 * and refreshes civil state. Gender edits on one partner are mirrored to the other through
 * SetSelectedGender, with the suppressGenderChange flag shared across calls. Children are added
 * through the repository, capped at MAX_CHILDREN_COUNT, and reported to the owning
 * FamilyManagerViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel
{
    public class FamilyViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Starts true so the add button is usable at first; AddChild sets it to true again and
        /// clears it once the cap is reached.
        /// </summary>
        private bool isChildAddButtonEnabled = true;
        // suppress genderChange - fix infinitive loop, when changing gender (raiseProperty change on second partnership)
        private bool suppressGenderChange = false;

        /// <summary>
        /// Upper bound checked after each AddChild; with 19 children, adding one makes
        /// Children.Count 20 and disables the add button.
        /// </summary>
        public const int MAX_CHILDREN_COUNT = 20;

        /// <summary>
        /// Family.PersonLeading must be set and Family.Children must be non-null, or the
        /// initialization steps throw InvalidOperationException; a partnership that needs two
        /// people also requires Family.PersonSecond.
        /// </summary>
        public FamilyViewModel([NotNull] Family family, [NotNull] FamilyManagerViewModel familyViewModel, 
            [CanBeNull] IList<PartnershipType> availablePartnerships = null)
        {
            if (familyViewModel == null)
            {
                throw new ArgumentNullException("familyViewModel");
            }

            if (family == null)
            {
                throw new ArgumentNullException("family");
            }

            Family = family;
            FamilyManagerViewModel = familyViewModel;

            // Order matters: Initialize creates the Persons and Children collections that the next
            // two steps fill, and SubscribeEvents runs last so every person view model created so
            // far gets its GenderChanged handler.
            Initialize(availablePartnerships);
            InitializePersons();
            InitializeChildren();
            SubscribeEvents();
        }

        /// <summary>
        /// When availablePartnerships is null, the full localized PartnershipType list is offered;
        /// otherwise only the given types are offered, each localized, in the order passed.
        /// </summary>
        private void Initialize([CanBeNull] IList<PartnershipType> availablePartnerships)
        {
            var partnershipLocalizer = new PartnershipTypeLocalizer();
            if (availablePartnerships == null)
            {
                AvailablePartnerships = new Collection<EnumLocalized<PartnershipType>>(partnershipLocalizer.GetLocalizedEnumList());
            }
            else
            {
                AvailablePartnerships =
                    new Collection<EnumLocalized<PartnershipType>>(availablePartnerships
                        .Select(partnershipType => partnershipLocalizer.GetLocalizedEnum(partnershipType))
                        .ToList());
            }

            AvailableResidenceTypes = new Collection<EnumLocalized<ResidenceType>>(new ResidenceTypeLocalizer().GetLocalizedEnumList());

            Persons = new ObservableCollection<PersonViewModel>();
            Children = new ObservableCollection<ChildViewModel>();
        }

        private void InitializePersons()
        {
            if (Family.PersonLeading == null)
            {
                throw new InvalidOperationException();
            }

            // Clearing first puts the leading person at index 0; SetSecondPerson then appends the
            // partner if the current partnership requires one.
            Persons.Clear();
            Persons.Add(new PersonViewModel(this, Family.PersonLeading));
            SetSecondPerson();
        }

        private void InitializeChildren()
        {
            if (Family.Children == null)
            {
                throw new InvalidOperationException();
            }

            if (Family.Children.Count <= 0)
            {
                return;
            }

            // Each model child gets its own view model, in the order of Family.Children.
            foreach (Child child in Family.Children)
            {
                Children.Add(new ChildViewModel(child, this));
            }
        }

        #region Properties
        public FamilyManagerViewModel FamilyManagerViewModel { get; private set; }

        public Family Family { get; private set; }

        public string FamilyName
        {
            get
            {
                return Family.Name;
            }

            set
            {
                Family.Name = value;
                RaisePropertyChanged(() => FamilyName);
            }
        }

        public Collection<EnumLocalized<PartnershipType>> AvailablePartnerships { get; private set; }

        public PartnershipType SelectedPartnership
        {
            get
            {
                return Family.Partnership;
            }

            set
            {
                Family.Partnership = value;
                RaisePropertyChanged(() => SelectedPartnership);
                // HasPartnershipSince derives from SelectedPartnership, so it is raised here too;
                // SetSecondPerson then reads the new value back to decide whether the partner view
                // model is added or removed.
                RaisePropertyChanged(() => HasPartnershipSince);
                SetSecondPerson();
                SetSelectedCivilStateOnPersonViewModel();
            }
        }
        
        public bool HasPartnershipSince
        {
            get
            {
                return SelectedPartnership != PartnershipType.Single;
            }
        }

        public DateTime? PartnershipSince
        {
            get
            {
                return Family.PartnershipSince;
            }

            set
            {
                Family.PartnershipSince = value;
                RaisePropertyChanged(() => PartnershipSince);
            }
        }

        public Collection<EnumLocalized<ResidenceType>> AvailableResidenceTypes { get; private set; }

        public ResidenceType? SelectedResidenceType
        {
            get
            {
                return Family.ResidenceType;
            }

            set
            {
                Family.ResidenceType = value;
                RaisePropertyChanged(() => SelectedResidenceType);
            }
        }

        public bool IsChildAddButtonEnabled
        {
            get { return isChildAddButtonEnabled; }
            set
            {
                isChildAddButtonEnabled = value;
                RaisePropertyChanged(() => IsChildAddButtonEnabled);
            }
        }
        
        public ObservableCollection<PersonViewModel> Persons { get; private set; }

        public ObservableCollection<ChildViewModel> Children { get; private set; }
        #endregion Properties

        #region Commands
        public ICommand AddChildCommand
        {
            get
            {
                // Created on first access and reused afterwards; the command parameter is ignored.
                return addChildCommand ??
                          (addChildCommand = new RelayCommand(param => AddChild()));
            }
        }
        private ICommand addChildCommand;

        
        private void AddChild()
        {
            // The child is created, given family defaults and added to Family before its view
            // model exists, so the model is complete when ChildViewModel is built.
            Child child = Repository.Instance.FamilyHelper.CreateChild();

            // set default values to child
            CommonHelper.SetChildDefaultValuesForFamily(Family, child);

            Repository.Instance.FamilyHelper.AddChildToFamily(Family, child);

            ChildViewModel childViewModel = new ChildViewModel(child, this);
            // Existing child view models are asked to collapse before the new one is added and
            // asked to expand.
            Children.ForEach(childVm => childVm.OnCollapseRequested());
            Children.Add(childViewModel);
            childViewModel.OnExpandRequested();

            // The flag is re-enabled first and then cleared at the cap, so after each add it
            // matches the current count.
            IsChildAddButtonEnabled = true;

            // disable if max children reached
            if (Children.Count >= MAX_CHILDREN_COUNT)
            {
                IsChildAddButtonEnabled = false;
            }

            // raise event to recalculate serial numbers of children (siblings, children in law, pflegekinder, etc.)
            FamilyManagerViewModel.NotifyChildrenCountChanged();
        }
        #endregion Commands

        #region Methods
        /// <summary>
        /// If there is a need for a second person, first check whether a second person exists in Family. If there is one, add it to the corresponding list.
        /// If there is no second person in Family, throw an exception.
        /// </summary>
        private void SetSecondPerson()
        {
            PartnershipType selectedPartnership = SelectedPartnership;
            switch (selectedPartnership)
            {
                case PartnershipType.Marriage:
                case PartnershipType.Concubinage:
                case PartnershipType.Registered:
                    if (Family.PersonSecond == null)
                    {
                        throw new InvalidOperationException();
                    }

                    // The count check stops a second partner view model from being added when the
                    // partnership switches between two-person types, e.g. from Marriage to
                    // Registered.
                    if (Persons.Count < 2)
                    {
                        AddPersonViewModelForSecondPerson(Family.PersonSecond);
                    }
                    break;

                default:
                    // For Single or any other type, the partner view model matched by
                    // PersonSecond's Id is dropped; Family.PersonSecond itself is not touched.
                    RemovePersonViewModelForSecondPerson(Family.PersonSecond);
                    break;
            }
        }

        private void AddPersonViewModelForSecondPerson(Person personSecond)
        {
            // Picks the existing view model whose Id differs from the partner's; Single throws
            // unless exactly one such view model exists, which holds while Persons holds only the
            // leading person.
            PersonViewModel personViewModelLeading = Persons.Single(viewModel => viewModel.Person.Id != personSecond.Id);
            // The fields are copied into the model first, so they are in place when the partner's
            // PersonViewModel is created.
            CopyNameAndAdressToSecondPerson();

            PersonViewModel personViewModelSecond = new PersonViewModel(this, Family.PersonSecond);
            Persons.Add(personViewModelSecond);
            // The partner's own current gender is passed as genderSecond: for Marriage or
            // Concubinage, a partner who already has a gender keeps it; otherwise the partner gets
            // the opposite of the leading person's gender.
            SetSelectedGender(personViewModelSecond, personViewModelLeading.SelectedGender, personViewModelSecond.SelectedGender);
            // Resubscribes all persons so the new partner view model also reports gender changes.
            SubscribeEvents();
        }

        private void CopyNameAndAdressToSecondPerson()
        {
            // Only empty fields are filled, and Zip only when it has no value, so anything already
            // entered for the partner is kept; the contact fields are copied only for the three
            // two-person types.
            if (string.IsNullOrEmpty(Family.PersonSecond.LastName))
            {
                Family.PersonSecond.LastName = Family.PersonLeading.LastName;
            }

            if (SelectedPartnership == PartnershipType.Marriage || SelectedPartnership == PartnershipType.Concubinage
                || SelectedPartnership == PartnershipType.Registered)
            {
                if (string.IsNullOrEmpty(Family.PersonSecond.Street))
                {
                    Family.PersonSecond.Street = Family.PersonLeading.Street;
                }

                if (!Family.PersonSecond.Zip.HasValue)
                {
                    Family.PersonSecond.Zip = Family.PersonLeading.Zip;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.City))
                {
                    Family.PersonSecond.City = Family.PersonLeading.City;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.PhoneMobile))
                {
                    Family.PersonSecond.PhoneMobile = Family.PersonLeading.PhoneMobile;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.PhonePrivate))
                {
                    Family.PersonSecond.PhonePrivate = Family.PersonLeading.PhonePrivate;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.PhoneBusiness))
                {
                    Family.PersonSecond.PhoneBusiness = Family.PersonLeading.PhoneBusiness;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.FaxPrivate))
                {
                    Family.PersonSecond.FaxPrivate = Family.PersonLeading.FaxPrivate;
                }

                if (string.IsNullOrEmpty(Family.PersonSecond.FaxBusiness))
                {
                    Family.PersonSecond.FaxBusiness = Family.PersonLeading.FaxBusiness;
                }
            }
        }

        private void RemovePersonViewModelForSecondPerson(Person personSecond)
        {
            // SingleOrDefault returns null when no view model matches, so nothing is removed if
            // the partner was never shown.
            PersonViewModel personVm = Persons.SingleOrDefault(viewModel => viewModel.Person.Id == personSecond.Id);
            if (personVm != null)
            {
                Persons.Remove(personVm);
                SubscribeEvents();
            }
        }

        private void SubscribeEvents()
        {
            // Detaching first keeps each person view model at exactly one subscription no matter
            // how often this runs, because removing a handler that was never added has no effect.
            UnsubscribeEvents();
            foreach (PersonViewModel person in Persons)
            {
                person.GenderChanged += PersonViewModelOnGenderChanged;
            }
        }

        private void UnsubscribeEvents()
        {
            foreach (PersonViewModel person in Persons)
            {
                person.GenderChanged -= PersonViewModelOnGenderChanged;
            }
        }

        private void PersonViewModelOnGenderChanged(object sender, EventArgs e)
        {
            // Gender is mirrored only between partners of a two-person partnership; for Single and
            // any other type the event is ignored.
            if (SelectedPartnership != PartnershipType.Marriage &&
                SelectedPartnership != PartnershipType.Concubinage &&
                SelectedPartnership != PartnershipType.Registered)
            {
                return;
            }

            PersonViewModel personViewModel = sender as PersonViewModel;
            if (personViewModel == null)
            {
                return;
            }

            // The other person is found by Id, so when both the leading person and the partner are
            // present, a change on either side targets the other one.
            PersonViewModel otherPersonViewModel = Persons.FirstOrDefault(viewModel => viewModel.Person.Id != personViewModel.Person.Id);
            if (otherPersonViewModel == null)
            {
                return;
            }

            // Passes the changed person's gender and the target's current gender;
            // SetSelectedGender uses both to decide the outcome.
            SetSelectedGender(otherPersonViewModel, personViewModel.SelectedGender, otherPersonViewModel.SelectedGender);
        }

        private void SetSelectedGender(PersonViewModel otherPersonViewModel, GenderType? selectedGender, GenderType? genderSecond)
        {
            if (otherPersonViewModel == null)
            {
                return;
            }

            // The handler is detached from the target while its gender is assigned, so a
            // GenderChanged raised by that assignment does not call back into this chain. Both
            // paths out of the switch reattach it.
            otherPersonViewModel.GenderChanged -= PersonViewModelOnGenderChanged;

            switch (SelectedPartnership)
            {
                case PartnershipType.Marriage:
                case PartnershipType.Concubinage:
                    // Once suppressGenderChange is true, or the target already has a gender,
                    // nothing is changed. The flag stays set, so later edits are not mirrored
                    // until the Registered branch or the default branch clears it.
                    if (suppressGenderChange || genderSecond != null)
                    {
                        otherPersonViewModel.GenderChanged += PersonViewModelOnGenderChanged;
                        suppressGenderChange = true;

                        return;
                    }

                    // Female maps to Male and any other value maps to Female; a null source gender
                    // leaves the target unchanged. Example: a Female leading person and a partner
                    // with no gender give the partner Male, and the flag becomes true.
                    otherPersonViewModel.SelectedGender =
                        selectedGender != null
                        ? (selectedGender.Value == GenderType.Female ? GenderType.Male : GenderType.Female)
                        : otherPersonViewModel.SelectedGender;
                    suppressGenderChange = otherPersonViewModel.SelectedGender != null;
                    break;

                case PartnershipType.Registered:
                    // Same-sex partners: the partner's gender is copied as it is, null included,
                    // and the flag is reset.
                    otherPersonViewModel.SelectedGender = selectedGender;
                    suppressGenderChange = false;
                    break;

                default:
                    suppressGenderChange = false;
                    break;

            }

            otherPersonViewModel.GenderChanged += PersonViewModelOnGenderChanged;
        }

        private void SetSelectedCivilStateOnPersonViewModel()
        {
            // Runs after SetSecondPerson in the partnership setter, so a partner view model that
            // was just added is included.
            Persons.ForEach(personVm => personVm.SetSelectedCivilState(false));
        }
        #endregion Methods

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Work is done only on the managed path: events are detached first, then each current
        /// person and child view model is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeEvents();

                foreach (PersonViewModel personViewModel in Persons)
                {
                    personViewModel.Dispose();
                }
                foreach (ChildViewModel childViewModel in Children)
                {
                    childViewModel.Dispose();
                }
            }
        }
        #endregion IDisposable Members
    }
}
