/*
 * Records one adult's intermediate figures for a phase: the phase id, monthly living costs and
 * taxes, total income, total living costs, overplus, need, income after maintenance payment both
 * monthly and yearly, and the salary and other-income changes. The class only has plain read-write
 * properties, so no total is computed or checked here.
 */
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class PhaseIntermediateResultAdult
    {
        private int _phaseId;
        private LivingCostsAdultDto _livingCostsMonthly;
        private decimal _taxesMonthly;
        private decimal _totalIncomeMonthly;
        private decimal _totalLivingCostsMonthly;
        /// <summary>
        /// OverplusMonthly and NeedMonthly are separate fields that both default to 0. Nothing here
        /// makes them exclusive of each other, and nothing ties either one to total income minus
        /// total living costs.
        /// </summary>
        private decimal _overplusMonthly;
        private decimal _needMonthly;
        private decimal _incomeAfterMaintenancePaymentMonthly;
        /// <summary>
        /// The yearly figure is stored apart from the monthly one. Nothing here makes it equal
        /// twelve times the monthly value, so the two must be kept in step by whoever sets them.
        /// </summary>
        private decimal _incomeAfterMaintenancePaymentYearly;
        /// <summary>
        /// These change fields have the same names and types as those on PhaseAdult, so a result
        /// can carry the phase's salary and other-income changes next to its computed figures.
        /// </summary>
        private decimal _netSalaryChangeMonthly;
        private decimal _otherIncomeChangeMonthly;

        public int PhaseId
        {
            get => _phaseId;
            set => _phaseId = value;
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

        public decimal TotalIncomeMonthly
        {
            get => _totalIncomeMonthly;
            set => _totalIncomeMonthly = value;
        }

        public decimal TotalLivingCostsMonthly
        {
            get => _totalLivingCostsMonthly;
            set => _totalLivingCostsMonthly = value;
        }

        public decimal OverplusMonthly
        {
            get => _overplusMonthly;
            set => _overplusMonthly = value;
        }

        public decimal NeedMonthly
        {
            get => _needMonthly;
            set => _needMonthly = value;
        }

        public decimal IncomeAfterMaintenancePaymentMonthly
        {
            get => _incomeAfterMaintenancePaymentMonthly;
            set => _incomeAfterMaintenancePaymentMonthly = value;
        }

        public decimal IncomeAfterMaintenancePaymentYearly
        {
            get => _incomeAfterMaintenancePaymentYearly;
            set => _incomeAfterMaintenancePaymentYearly = value;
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
    }
}
