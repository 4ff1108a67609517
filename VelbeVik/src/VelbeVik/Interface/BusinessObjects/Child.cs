/*
 * Mutable description of one child: an id, an optional birth date, the age that education lasts
 * until, the habitation type and the parent's share of responsibility.
 */
using System;
using VelbeVik.Interface.Enum;

namespace VelbeVik.Interface.BusinessObjects
{
    public class Child
    {
        private int _id;

        /// <summary>
        /// Nullable, so a child may have no known birth date.
        /// </summary>
        private DateTime? _dateOfBirth;

        private int _educationUntilAge;

        private ChildrenHabitationType _habitationType;

        private ChildrenResponsibilityType _parentPart;

        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        public DateTime? DateOfBirth
        {
            get
            {
                return this._dateOfBirth;
            }
            set
            {
                this._dateOfBirth = value;
            }
        }

        public int EducationUntilAge
        {
            get
            {
                return this._educationUntilAge;
            }
            set
            {
                this._educationUntilAge = value;
            }
        }

        public ChildrenHabitationType HabitationType
        {
            get
            {
                return this._habitationType;
            }
            set
            {
                this._habitationType = value;
            }
        }

        public ChildrenResponsibilityType ParentPart
        {
            get
            {
                return this._parentPart;
            }
            set
            {
                this._parentPart = value;
            }
        }

        /// <summary>
        /// Sets EducationUntilAge to 18 and HabitationType to Home; Id and ParentPart keep their
        /// type defaults, 0 and the enum's zero value.
        /// </summary>
        public Child()
        {
            this.EducationUntilAge = 18;
            this.HabitationType = ChildrenHabitationType.Home;
        }
    }
}
