/*
 * Translates a pension fund policy type into the matching result provider type through a plain
 * switch, one case for each of three policy kinds.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

using System;

internal static class ProviderTypeMapper
{
	public static ProviderType MapToProviderType(PensionFundPolicyType type)
	{
		switch (type)
		{
			case PensionFundPolicyType.Regular:
				return ProviderType.Lob;
			case PensionFundPolicyType.Supplementary:
				return ProviderType.LobCadre;
			case PensionFundPolicyType.Enclosing:
				return ProviderType.LobEnclosing;
			// Any other policy value throws instead of falling back to a default provider type.
			default:
				throw new NotImplementedException("Lob type is missing");
		}
	}
}
