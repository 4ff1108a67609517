/*
 * Protocol request that wraps the partnership-and-city capital parameters.
 */
using TaxService.Core.Model.Common;

namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalTaxCityProtocolParameter : ProtocolBaseParameter<ProvidenceCaptitalPartnershipCityParameters>
{
}
