/*
 * Holds one child's data for a single phase: a phase id, the child allowance, a monthly living
 * costs entry for each of the leading and the second adult, the receiver's monthly taxes, and
 * SmallHeadProportionLeading.
 */
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class PhaseChild
    {
        private int _phaseId;
        /// <summary>
        /// Unlike the other amounts, this name has no Monthly suffix, and this class does not fix
        /// its period.
        /// </summary>
        private decimal _childAllowance;
        private LivingCostsChildDto _livingCostsMonthlyLeading;
        private LivingCostsChildDto _livingCostsMonthlySecond;
        private decimal _taxesReceiverMonthly;
        /// <summary>
        /// Only a value for the leading adult is stored. There is no field for the second adult and
        /// no range check on this value.
        /// </summary>
        private decimal _smallHeadProportionLeading;

        public int PhaseId
        {
            get => _phaseId;
            set => _phaseId = value;
        }

        public decimal ChildAllowance
        {
            get => _childAllowance;
            set => _childAllowance = value;
        }

        public LivingCostsChildDto LivingCostsMonthlyLeading
        {
            get => _livingCostsMonthlyLeading;
            set => _livingCostsMonthlyLeading = value;
        }

        public LivingCostsChildDto LivingCostsMonthlySecond
        {
            get => _livingCostsMonthlySecond;
            set => _livingCostsMonthlySecond = value;
        }

        public decimal TaxesReceiverMonthly
        {
            get => _taxesReceiverMonthly;
            set => _taxesReceiverMonthly = value;
        }

        public decimal SmallHeadProportionLeading
        {
            get => _smallHeadProportionLeading;
            set => _smallHeadProportionLeading = value;
        }
    }
}
