/*
 * Generic wrapper that carries a list of requests of one type T, sent together.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model
{
    public class BatchRequest<T>
    {
        public List<T> Requests { get; set; }
    }
}
