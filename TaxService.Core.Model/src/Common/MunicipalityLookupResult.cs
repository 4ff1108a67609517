/*
 * Returns municipality lookup matches, each carrying canton, name and FSO number, under a
 * municipality-specific status code type.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.Common
{
    public class MunicipalityLookupResult : ResultBase<MunicipalityStatusCode>
    {
        /// <summary>
        /// Municipality search result
        /// </summary>
        public List<MunicipalityResult> Municipalities { get; set; }
        
    }
}
