/*
 * Pairs a list of per-item responses with the error fields and BatchStatusCode status inherited
 * from ResultBase.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model
{
    public class BatchResponse<T> : ResultBase<BatchStatusCode>
    {

        public List<T> Responses { get; set; }
    }
}
