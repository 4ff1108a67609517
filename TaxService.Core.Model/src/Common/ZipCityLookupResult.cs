using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.Common
{
    /// <summary>
    /// Matches for a postcode and city lookup.
    /// </summary>
    public class ZipCityLookupResult : ResultBase<ZipCityStatusCode>
    {
        /// <summary>
        /// Result with city and ZIP
        /// </summary>
        public List<ZipCityResult> Cities { get; set; }
    }
}
