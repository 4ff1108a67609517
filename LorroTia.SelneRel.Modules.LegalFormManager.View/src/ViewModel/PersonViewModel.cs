using System;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;

namespace LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel
{
    /// <summary>
    /// One adult of the family: name, birth date, gender and civil state. A change of gender is
    /// reported, so the family can adjust the partner's; the civil state follows the family's
    /// partnership.
    /// </summary>
    public class PersonViewModel : ViewModelBase, IDisposable
    {
        private readonly FamilyViewModel parent;

        public PersonViewModel([NotNull] FamilyViewModel parent, [NotNull] Person person)
        {
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Person = person ?? throw new ArgumentNullException(nameof(person));

            AvailableGenders = new Collection<EnumLocalized<GenderType>>(new GenderTypeLocalizer().GetLocalizedEnumList());
            SetSelectedCivilState(true);
        }

        public event EventHandler GenderChanged;

        public Person Person { get; }

        public string Firstname
        {
            get => Person.FirstName;
            set
            {
                Person.FirstName = value;
                RaisePropertyChanged(() => Firstname);
            }
        }

        public string Lastname
        {
            get => Person.LastName;
            set
            {
                Person.LastName = value;
                RaisePropertyChanged(() => Lastname);
            }
        }

        public DateTime? DateOfBirth
        {
            get => Person.DateOfBirth;
            set
            {
                Person.DateOfBirth = value;
                RaisePropertyChanged(() => DateOfBirth);
            }
        }

        public Collection<EnumLocalized<GenderType>> AvailableGenders { get; }

        public GenderType? SelectedGender
        {
            get => Person.Gender;
            set
            {
                if (Person.Gender == value)
                    return;

                Person.Gender = value;
                RaisePropertyChanged(() => SelectedGender);
                GenderChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public CivilStateType? SelectedCivilState => Person.CivilState;

        /// <summary>
        /// Married or in a registered partnership as the family says; separated persons keep theirs;
        /// without a partnership a former married or registered state becomes single, while divorced
        /// and widowed stay. With
        /// keepExisting a civil state already set is left as it is.
        /// </summary>
        public void SetSelectedCivilState(bool keepExisting)
        {
            if (keepExisting && Person.CivilState.HasValue)
                return;

            switch (parent.Family.Partnership)
            {
                case PartnershipType.Marriage:
                    Person.CivilState = CivilStateType.Married;
                    break;
                case PartnershipType.Registered:
                    Person.CivilState = CivilStateType.Regpartnership;
                    break;
                case PartnershipType.Separated:
                    break;
                default:
                    if (Person.CivilState == null || Person.CivilState == CivilStateType.Married || Person.CivilState == CivilStateType.Regpartnership)
                        Person.CivilState = CivilStateType.Single;
                    break;
            }

            RaisePropertyChanged(() => SelectedCivilState);
        }

        public void Dispose()
        {
            GenderChanged = null;
        }
    }
}
