/*
 * A popup view model edits one Child in place, covering first name, date of birth and the age
 * education lasts until. Each setter writes to the wrapped Child inside a RecalcDelayed scope,
 * raises its change notification, then asks the IChildrenHost to refresh values that depend on the
 * children. Accepting or cancelling the popup is left entirely to that host.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels
{
    public class SimplifiedChildViewModel : PopupViewModelBase
    {
        #region member variables
        private readonly IChildrenHost childrenHost; 
        #endregion
        #region Constructor
        public SimplifiedChildViewModel(VariantViewModel parent, IChildrenHost childrenHost, Child child, string title) : base(title, parent)
        {
            this.childrenHost = childrenHost;
            Child = child;
        } 
        #endregion
        #region Overrides
        /// <summary>
        /// Unlike the property setters, Accept and Cancel call the host without opening a
        /// RecalcDelayed scope.
        /// </summary>
        public override void Accept()
        {
            childrenHost.AcceptChildEdit();
        }

        public override void Cancel()
        {
            childrenHost.CancelChildEdit();
        }
        #endregion

        #region public properties
        public Child Child { get; }
        public string Firstname
        {
            get { return Child.Firstname; }
            set
            {
                // The write, the notification and the host refresh all happen before the scope is
                // disposed.
                using (RecalcDelayed())
                {
                    Child.Firstname = value;
                    RaisePropertyChanged(nameof(Firstname));
                    childrenHost.RefreshChildrenDependantValues();
                }
            }
        }

        public DateTime? DateOfBirth
        {
            get { return Child.DateOfBirth; }
            set
            {
                using (RecalcDelayed())
                {
                    Child.DateOfBirth = value;
                    RaisePropertyChanged(nameof(DateOfBirth));
                    childrenHost.RefreshChildrenDependantValues();
                }
            }
        }

        public int EducationUntilAge
        {
            get { return Child.EducationUntilAge; }
            set
            {
                using (RecalcDelayed())
                {
                    // The property stores what CommonHelper.GetValidEducationUntilAge returns for
                    // the input, not the raw value, so the getter and the change notification
                    // report that stored result.
                    Child.EducationUntilAge = Child.EducationUntilAge = CommonHelper.GetValidEducationUntilAge(value);
                    RaisePropertyChanged(nameof(EducationUntilAge));
                    childrenHost.RefreshChildrenDependantValues();
                }
            }
        } 
        #endregion



    }
}
