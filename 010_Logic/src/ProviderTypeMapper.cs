using Providence.BusinessObjects;
using Providence.BusinessObjects.Result;

using System;

internal static class ProviderTypeMapper
{
	public static ProviderType MapToProviderType(PensionFundPolicyType type)
	{
		switch (type)
		{
			case PensionFundPolicyType.Normal:
				return ProviderType.PensionFundNormalCalculation;
			case PensionFundPolicyType.Partnership:
				return ProviderType.PensionFundPartnershipCalculation;
			case PensionFundPolicyType.Youth:
				return ProviderType.PensionFundYouthCalculation;
			default:
				// Any policy type other than the three listed throws.
				throw new NotImplementedException("Lob type is missing");
		}
	}
}
