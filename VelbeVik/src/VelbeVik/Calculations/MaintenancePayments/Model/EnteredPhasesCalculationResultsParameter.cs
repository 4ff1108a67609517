/*
 * Carries the phases and income items entered for the leading and the second adult, plus the
 * children, as input to a calculation over the entered phases. Each adult has two separate lists,
 * one of phases and one of incomes. Nothing here links the two lists or checks that they are
 * non-null or consistent.
 */
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class EnteredPhasesCalculationResultsParameter
    {
        private List<PhaseAdultDto> _phasesLeading;
        private List<IncomeItemDto> _incomesLeading;
        private List<PhaseAdultDto> _phasesSecond;
        private List<IncomeItemDto> _incomesSecond;
        /// <summary>
        /// One children list serves both adults; it is not split per adult.
        /// </summary>
        private List<ChildDto> _children;

        public List<PhaseAdultDto> PhasesLeading
        {
            get => _phasesLeading;
            set => _phasesLeading = value;
        }

        public List<IncomeItemDto> IncomesLeading
        {
            get => _incomesLeading;
            set => _incomesLeading = value;
        }

        public List<PhaseAdultDto> PhasesSecond
        {
            get => _phasesSecond;
            set => _phasesSecond = value;
        }

        public List<IncomeItemDto> IncomesSecond
        {
            get => _incomesSecond;
            set => _incomesSecond = value;
        }

        public List<ChildDto> Children
        {
            get => _children;
            set => _children = value;
        }
    }
}
