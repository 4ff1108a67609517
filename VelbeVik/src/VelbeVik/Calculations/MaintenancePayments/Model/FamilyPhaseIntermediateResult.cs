/*
 * Holds the outcome of calculating one family phase: an intermediate result for each adult and for
 * each child, monthly totals for income, living costs, overplus and maintenance payments, and the
 * phase's start and end dates. The class does no arithmetic itself. Each total is stored exactly
 * as assigned, so how the figures relate depends wholly on the code that fills them in. Unlike
 * FamilyPhase, the dates here are settable and keep any time part they are given.
 */
using System;
using System.Collections.Generic;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class FamilyPhaseIntermediateResult
    {
        private PhaseIntermediateResultAdult _phaseResultLeading;
        private PhaseIntermediateResultAdult _phaseResultSecond;
        /// <summary>
        /// The list stays null until it is set, and its order is whatever order the filling code
        /// uses.
        /// </summary>
        private List<PhaseIntermediateResultChild> _phaseResultsChildren;
        /// <summary>
        /// Every decimal field defaults to 0, so a total that is never assigned reads as zero, not
        /// as missing.
        /// </summary>
        private decimal _totalIncomeOfAllPersonsMonthly;
        private decimal _incomeToBeDistributedMonthly;
        private decimal _livingCostsOfAllPersonsMonthly;
        private decimal _overplusTotalMonthly;
        /// <summary>
        /// This field is stored apart from the total and from the tax-relevant total. No setter
        /// updates either of the others, so each of the three must be assigned on its own.
        /// </summary>
        private decimal _maintenancePaymentForReceiverMonthly;
        private decimal _maintenancePaymentTotalMonthly;
        private decimal _maintenancePaymentTaxRelevantTotalMonthly;
        /// <summary>
        /// The setter does not call Date, so any time of day is kept as given.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;

        public PhaseIntermediateResultAdult PhaseResultLeading
        {
            get => _phaseResultLeading;
            set => _phaseResultLeading = value;
        }

        public PhaseIntermediateResultAdult PhaseResultSecond
        {
            get => _phaseResultSecond;
            set => _phaseResultSecond = value;
        }

        public List<PhaseIntermediateResultChild> PhaseResultsChildren
        {
            get => _phaseResultsChildren;
            set => _phaseResultsChildren = value;
        }

        public decimal TotalIncomeOfAllPersonsMonthly
        {
            get => _totalIncomeOfAllPersonsMonthly;
            set => _totalIncomeOfAllPersonsMonthly = value;
        }

        public decimal IncomeToBeDistributedMonthly
        {
            get => _incomeToBeDistributedMonthly;
            set => _incomeToBeDistributedMonthly = value;
        }

        public decimal LivingCostsOfAllPersonsMonthly
        {
            get => _livingCostsOfAllPersonsMonthly;
            set => _livingCostsOfAllPersonsMonthly = value;
        }

        public decimal OverplusTotalMonthly
        {
            get => _overplusTotalMonthly;
            set => _overplusTotalMonthly = value;
        }

        public decimal MaintenancePaymentForReceiverMonthly
        {
            get => _maintenancePaymentForReceiverMonthly;
            set => _maintenancePaymentForReceiverMonthly = value;
        }

        public decimal MaintenancePaymentTotalMonthly
        {
            get => _maintenancePaymentTotalMonthly;
            set => _maintenancePaymentTotalMonthly = value;
        }

        public decimal MaintenancePaymentTaxRelevantTotalMonthly
        {
            get => _maintenancePaymentTaxRelevantTotalMonthly;
            set => _maintenancePaymentTaxRelevantTotalMonthly = value;
        }

        public DateTime StartDate
        {
            get => _startDate;
            set => _startDate = value;
        }

        public DateTime EndDate
        {
            get => _endDate;
            set => _endDate = value;
        }
    }
}
