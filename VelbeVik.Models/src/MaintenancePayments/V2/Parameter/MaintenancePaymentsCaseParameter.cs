/*
 * Input for one maintenance-payments case: the tax year, two adults, the children, and yearly
 * savings and separation cost figures. IsAdultLeadingReceiver marks whether AdultLeading or
 * AdultSecond is the receiver.
 */
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V2.Dto;

namespace VelbeVik.Models.MaintenancePayments.V2.Parameter
{
    public class MaintenancePaymentsCaseParameter
    {
        public int TaxYear { get; set; }
        public AdultDto AdultLeading { get; set; }
        public AdultDto AdultSecond { get; set; }
        public bool IsAdultLeadingReceiver { get; set; }
        public List<ChildDto> Children { get; set; }

        public decimal SavingsRateBeforeSeparationYearly { get; set; }
        public decimal AdditionalCostsDueToSeparationYearly { get; set; }
    }
}
