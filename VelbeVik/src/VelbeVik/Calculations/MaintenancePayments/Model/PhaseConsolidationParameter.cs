/*
 * Collects the inputs for consolidating phases in one tax year: the year, each adult's list of
 * phases, the children, and the start and end years of the phases. Each list is held by reference
 * and stays null until set. The class does not sort the phases. It also does not check them
 * against TaxYear or against StartAndEndYearOfPhases.
 */
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class PhaseConsolidationParameter
    {
        private int _taxYear;
        private List<PhaseAdultDto> _phasesAdultLeading;
        private List<PhaseAdultDto> _phasesAdultSecond;
        private List<ChildDto> _children;
        private StartAndEndYearOfPhases _startAndEndYearOfPhases;

        public int TaxYear
        {
            get => _taxYear;
            set => _taxYear = value;
        }

        public List<PhaseAdultDto> PhasesAdultLeading
        {
            get => _phasesAdultLeading;
            set => _phasesAdultLeading = value;
        }

        public List<PhaseAdultDto> PhasesAdultSecond
        {
            get => _phasesAdultSecond;
            set => _phasesAdultSecond = value;
        }

        public List<ChildDto> Children
        {
            get => _children;
            set => _children = value;
        }

        public StartAndEndYearOfPhases StartAndEndYearOfPhases
        {
            get => _startAndEndYearOfPhases;
            set => _startAndEndYearOfPhases = value;
        }
    }
}
