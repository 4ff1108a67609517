/*
 * Input for one adult: an Id, that adult's tax data and a list of phases.
 */
using System.Collections.Generic;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    public class AdultDto
    {
        public int Id { get; set; }

        public TaxDataDto TaxData { get; set; }

        public List<PhaseAdultDto> Phases { get; set; }
    }
}
