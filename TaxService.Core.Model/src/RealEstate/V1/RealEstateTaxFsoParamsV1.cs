/*
 * Base V1 real estate tax inputs plus an integer Fso.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstate.V1
{
    public class RealEstateTaxFsoParamsV1 : RealEstateTaxBaseParamsV1
    {
        public int Fso { get; set; }
    }
}
