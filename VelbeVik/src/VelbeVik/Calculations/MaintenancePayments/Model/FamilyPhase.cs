/*
 * Describes one dated span of the family's situation: its tax year, the phase data of the leading
 * and the second adult, and the children.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class FamilyPhase
    {
        private int _taxYear;
        private PhaseAdult _phaseLeading;
        private PhaseAdult _phaseSecond;
        private List<Child> _children;
        /// <summary>
        /// These two fields are readonly, so the span cannot change after construction, while every
        /// other member stays settable.
        /// </summary>
        private readonly DateTime _startDate;
        private readonly DateTime _endDate;

        public int TaxYear
        {
            get => _taxYear;
            set => _taxYear = value;
        }

        public PhaseAdult PhaseLeading
        {
            get => _phaseLeading;
            set => _phaseLeading = value;
        }

        public PhaseAdult PhaseSecond
        {
            get => _phaseSecond;
            set => _phaseSecond = value;
        }

        public List<Child> Children
        {
            get => _children;
            set => _children = value;
        }

        public DateTime StartDate => _startDate;

        public DateTime EndDate => _endDate;

        /// <summary>
        /// Both dates are reduced to their date part, so a start given at 14:30 is stored at 00:00
        /// of the same day. Nothing checks that the start comes before the end.
        /// </summary>
        public FamilyPhase(DateTime startDate, DateTime endDate)
        {
            _startDate = startDate.Date;
            _endDate = endDate.Date;
        }
    }
}
