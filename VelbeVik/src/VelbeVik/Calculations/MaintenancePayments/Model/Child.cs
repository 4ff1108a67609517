/*
 * Describes one child by an id, a date of birth, the age up to which education lasts, and the
 * child's phase data. No value is checked. When unset, DateOfBirth is DateTime.MinValue,
 * EducationUntilAge is 0 and Phase is null.
 */
using System;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class Child
    {
        private int _childId;
        private DateTime _dateOfBirth;
        private int _educationUntilAge;
        private PhaseChild _phase;

        public int ChildId
        {
            get => _childId;
            set => _childId = value;
        }

        public DateTime DateOfBirth
        {
            get => _dateOfBirth;
            set => _dateOfBirth = value;
        }

        public int EducationUntilAge
        {
            get => _educationUntilAge;
            set => _educationUntilAge = value;
        }

        public PhaseChild Phase
        {
            get => _phase;
            set => _phase = value;
        }
    }
}
