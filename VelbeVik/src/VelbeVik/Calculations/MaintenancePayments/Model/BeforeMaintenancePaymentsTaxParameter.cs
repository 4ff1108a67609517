/*
 * Bundles the inputs for one tax year before maintenance payments: the year, both adults, the
 * children and which adult is the receiver. It is a mutable holder with no validation. Unset
 * references stay null and TaxYear stays 0.
 */
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class BeforeMaintenancePaymentsTaxParameter
    {
        private int _taxYear;
        private AdultDto _adultLeading;
        private AdultDto _adultSecond;
        /// <summary>
        /// True when the leading adult is the receiver. Since only two adults are held, false means
        /// the second adult is the receiver.
        /// </summary>
        private bool _isAdultLeadingReceiver;
        private List<ChildDto> _children;

        public int TaxYear
        {
            get => _taxYear;
            set => _taxYear = value;
        }

        public AdultDto AdultLeading
        {
            get => _adultLeading;
            set => _adultLeading = value;
        }

        public AdultDto AdultSecond
        {
            get => _adultSecond;
            set => _adultSecond = value;
        }

        public bool IsAdultLeadingReceiver
        {
            get => _isAdultLeadingReceiver;
            set => _isAdultLeadingReceiver = value;
        }

        public List<ChildDto> Children
        {
            get => _children;
            set => _children = value;
        }
    }
}
