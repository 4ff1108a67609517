/*
 * Gathers what one family phase calculation needs: the phase itself, each adult's income items,
 * which adult is the receiver, and two yearly amounts, one for the savings rate before separation
 * and one for extra costs due to separation. Those two amounts are yearly, while the adult figures
 * in FamilyPhase's PhaseAdult are monthly. Nothing in this class converts between the two scales.
 */
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class PhaseCalculationParameter
    {
        /// <summary>
        /// False means the second adult is the receiver.
        /// </summary>
        private bool _isAdultLeadingReceiver;
        private FamilyPhase _familyPhase;
        private List<IncomeItemDto> _incomesLeading;
        private List<IncomeItemDto> _incomesSecond;
        private decimal _savingsRateBeforeSeparationYearly;
        /// <summary>
        /// Defaults to 0 when unset, so a reader sees no extra costs and cannot tell that none were
        /// entered.
        /// </summary>
        private decimal _additionalCostsDueToSeparationYearly;

        public bool IsAdultLeadingReceiver
        {
            get => _isAdultLeadingReceiver;
            set => _isAdultLeadingReceiver = value;
        }

        public FamilyPhase FamilyPhase
        {
            get => _familyPhase;
            set => _familyPhase = value;
        }

        public List<IncomeItemDto> IncomesLeading
        {
            get => _incomesLeading;
            set => _incomesLeading = value;
        }

        public List<IncomeItemDto> IncomesSecond
        {
            get => _incomesSecond;
            set => _incomesSecond = value;
        }

        public decimal SavingsRateBeforeSeparationYearly
        {
            get => _savingsRateBeforeSeparationYearly;
            set => _savingsRateBeforeSeparationYearly = value;
        }

        public decimal AdditionalCostsDueToSeparationYearly
        {
            get => _additionalCostsDueToSeparationYearly;
            set => _additionalCostsDueToSeparationYearly = value;
        }
    }
}
