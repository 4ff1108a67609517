/*
 * View model for one child of a provision variant, owned by a VariantViewModel that also serves as
 * its recalculation source through the base class. It exposes the child's data for display, and
 * each display property belongs to one change group so that all of them can be refreshed at once.
 * Editing runs through a popup: opening it takes a clone of the child and builds a
 * SimplifiedChildViewModel, closing it restores the clone unless AcceptChildEdit cleared it first.
 * Removal is delegated to the parent inside a delayed-recalculation scope.
 */
#region

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System;
using System.Windows.Input;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels;

#endregion

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface
{
    public class ChildViewModel : CalculatableBaseViewModel, IChildrenHost
    {
        private const string CHILD_GROUP = "Child";
        private Child backupChild;
        /// <summary>
        /// Turns a ChildrenResponsibilityType into the text shown for the leading and second
        /// person's share.
        /// </summary>
        private readonly ChildrenResponsibilityTypeLocalizer childrenResponsibilityTypeLocalizer = new ChildrenResponsibilityTypeLocalizer();
        private readonly VariantViewModel parent;
        private ICommand removeCommand;
        private ICommand openPopupCommand;
        private SimplifiedChildViewModel popupViewModel;
        private bool isPopupOpen;

        /// <summary>
        /// The parent is handed to the base class as the ICalculatable, so RecalcDelayed on this
        /// view model calls the variant view model.
        /// </summary>
        public ChildViewModel(VariantViewModel parent, Child child) :
            base(parent)
        {
            this.parent = parent ?? throw new ArgumentNullException(nameof(parent));
            Child = child ?? throw new ArgumentNullException(nameof(child));
        }

        public ICommand RemoveCommand 
        {
            // Each command is created on first access and then cached, so bindings keep the same
            // instance.
            get { return removeCommand ?? (removeCommand = new RelayCommand(RemoveItem, null)); }
        }

        public ICommand OpenPopupCommand
        {
            get { return openPopupCommand ?? (openPopupCommand = new RelayCommand(param => IsChildEditPopupOpen = true, null)); }
        }

        private void RemoveItem(object obj)
        {
            // The parent removes the child while the scope from RecalcDelayed is open; the scope
            // is disposed once RemoveChild returns.
            using (RecalcDelayed())
            {
                parent.RemoveChild(this);
            }
        }

        public SimplifiedChildViewModel PopupViewModel
        {
            get { return popupViewModel; }
            set { popupViewModel = value; RaisePropertyChanged(nameof(PopupViewModel)); }
        }

        public Child Child { get; private set; }

        /// <summary>
        /// Opening the popup (true) backs up the child and creates the popup view model; closing it
        /// (false) runs ResetChild, which restores the backup only if one is still held.
        /// </summary>
        public bool IsChildEditPopupOpen
        {
            get { return isPopupOpen; }
            set
            {
                isPopupOpen = value;
                if (value)
                    EditChild();
                else
                    ResetChild();

                RaisePropertyChanged(nameof(IsChildEditPopupOpen));
            }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public string DisplayValue
        {
            get
            {
                // EducationUntilAge of 18 or less counts as no extra education. For example, age
                // 18 with no birth date shows just the first name, while age 25 formats the first
                // name and 25 into the without-birthdate text. When a birth date exists, its year
                // is added, and the format with or without education is picked by the same test.
                var formattedString = Child.EducationUntilAge <= 18 ?
                    Child.Firstname
                    : string.Format(Properties.Resources.ChildDisplayWithEducationWithoutBirthdate, Child.Firstname, Child.EducationUntilAge);
                if (DateOfBirth == null) return formattedString;

                var birthday = DateOfBirth.Value.Year;
                formattedString = Child.EducationUntilAge <= 18
                                      ? string.Format(Properties.Resources.ChildDisplayWithoutEducation, Child.Firstname, birthday)
                                      : string.Format(Properties.Resources.ChildDisplayWithEducation, Child.Firstname, birthday, Child.EducationUntilAge);

                return formattedString;
            }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public DateTime? DateOfBirth
        {
            get { return Child.DateOfBirth; }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public int EducationUntilAge
        {
            get { return Child.EducationUntilAge; }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public bool HasSecond
        {
            // Forwarded from the parent, so it is refreshed with the other group members when the
            // family changes.
            get { return parent.HasSecondPerson; }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public ChildrenResponsibilityType ResponsibilityLeading
        {
            get { return Child.ParentLeadingPart; }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public ChildrenResponsibilityType ResponsibilitySecond
        {
            get { return Child.ParentSecondPart; }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public string ResponsibilityLeadingDescription
        {
            get { return childrenResponsibilityTypeLocalizer.GetLocalizedString(ResponsibilityLeading); }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public string ResponsibilitySecondDescription
        {
            get { return childrenResponsibilityTypeLocalizer.GetLocalizedString(ResponsibilitySecond); }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public string PersonLeadingFirstName
        {
            get
            {
                // If the leading person's first name is blank or only whitespace, a generic
                // resource label is shown instead.
                if (!string.IsNullOrWhiteSpace(parent.ProvisionVariant.Family.PersonLeading.FirstName))
                    return parent.ProvisionVariant.Family.PersonLeading.FirstName;
                return Properties.Resources.PersonLeadingName;
            }
        }

        [PropertyChangedGroup(CHILD_GROUP)]
        public string PersonSecondFirstName
        {
            get
            {
                // The second person may be absent; the null-conditional treats that like a blank
                // name, so the generic label is shown.
                if (!string.IsNullOrWhiteSpace(parent.ProvisionVariant.Family.PersonSecond?.FirstName))
                    return parent.ProvisionVariant.Family.PersonSecond.FirstName;
                return Properties.Resources.PersonSecondName;
            }
        }

        /// <summary>
        /// Clearing the backup first makes the following close skip the restore in ResetChild, so
        /// the edits made in the popup are kept.
        /// </summary>
        public void AcceptChildEdit()
        {
            backupChild = null;
            IsChildEditPopupOpen = false;
        }

        public void CancelChildEdit()
        {
            // The backup is left in place, so closing restores the child's name, date of birth and
            // education age.
            IsChildEditPopupOpen = false;
        }

        public void RefreshChildrenDependantValues()
        {
            // Raises change notifications for every property in the Child group, then asks the
            // parent to update its summary of the children.
            RaisePropertyChangedForGroup(CHILD_GROUP);
            parent.UpdateChildrenDescription();
        }

        private void EditChild()
        {
            backupChild = Child.Clone();
            PopupViewModel = new SimplifiedChildViewModel(parent, this, Child,
                                                          Properties.Resources.EditChild);
        }

        private void ResetChild()
        {
            // Only these three fields are copied back from the clone; other fields of Child keep
            // their current values. The recalculation-related refresh below runs even when there
            // was no backup.
            if (backupChild != null)
            {
                PopupViewModel = null;

                Child.Firstname = backupChild.Firstname;
                Child.DateOfBirth = backupChild.DateOfBirth;
                Child.EducationUntilAge = backupChild.EducationUntilAge;

                backupChild = null;
            }

            RefreshChildrenDependantValues();
        }
    }
}
