/*
 * Common error and status fields. TStatus must be an enum value type, so each result type picks
 * its own status codes.
 */
using System;

namespace TaxService.Core.Model
{
    public class ResultBase<TStatus> where TStatus : struct, Enum
    {

        public int? ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public bool HasError { get; set; }

        public TStatus StatusCode { get; set; }
    }
}
