/*
 * Returns cantons with their URLs, using the same status code type as the plain canton list.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.Common
{
    public class CantonUrlListResult : ResultBase<CantonStatusCode>
    {
        /// <summary>
        /// Cantons with url
        /// </summary>
        public List<CantonUrl> CantonUrls { get; set; }
    }
}
