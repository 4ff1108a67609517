/*
 * Holds one adult's data for a single phase: a phase id, monthly changes to net salary and to
 * other income, monthly living costs and monthly taxes. Every value is a plain settable field with
 * no range check, so negative changes are stored as they are given.
 */
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class PhaseAdult
    {
        private int _phaseId;
        /// <summary>
        /// Like the other decimals here, an unset change reads as 0.
        /// </summary>
        private decimal _netSalaryChangeMonthly;
        private decimal _otherIncomeChangeMonthly;
        private LivingCostsAdultDto _livingCostsMonthly;
        private decimal _taxesMonthly;
        public int PhaseId
        {
            get => _phaseId;
            set => _phaseId = value;
        }

        public decimal NetSalaryChangeMonthly
        {
            get => _netSalaryChangeMonthly;
            set => _netSalaryChangeMonthly = value;
        }

        public decimal OtherIncomeChangeMonthly
        {
            get => _otherIncomeChangeMonthly;
            set => _otherIncomeChangeMonthly = value;
        }

        public LivingCostsAdultDto LivingCostsMonthly
        {
            get => _livingCostsMonthly;
            set => _livingCostsMonthly = value;
        }

        public decimal TaxesMonthly
        {
            get => _taxesMonthly;
            set => _taxesMonthly = value;
        }
    }
}
