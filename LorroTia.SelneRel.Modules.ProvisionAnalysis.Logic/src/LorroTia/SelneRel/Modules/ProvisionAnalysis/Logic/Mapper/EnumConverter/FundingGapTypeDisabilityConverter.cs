/*
 * Converts between FundingGapType and the disability-case gap calculation setting in both
 * directions over five shared members: None, UntilCertainAge, UntilEndOfChildrenPension,
 * UntilRetirement and UntilRetirementOfSpouse. Values outside that set map to null, which becomes
 * a false return with a zero-valued out parameter. A private constructor and a lazily created
 * Instance give one shared converter.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using ModuleBusinessObjectValues = LorroTia.SelneRel.BusinessObjects.Provision.Settings.GapCalculationTypeDisability;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class FundingGapTypeDisabilityConverter : EnumConverter<FundingGapType, ModuleBusinessObjectValues>
	{
		private FundingGapTypeDisabilityConverter()
		{
		}

		private static FundingGapTypeDisabilityConverter instance;

		public static FundingGapTypeDisabilityConverter Instance => instance ??= new FundingGapTypeDisabilityConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(ModuleBusinessObjectValues value, out FundingGapType convertedValue)
		{
			// A setting value that names no member, such as a cast integer, goes to the discard
			// arm and yields false.
			FundingGapType? result = value switch
			{
				ModuleBusinessObjectValues.None => FundingGapType.None,
				ModuleBusinessObjectValues.UntilCertainAge => FundingGapType.UntilCertainAge,
				ModuleBusinessObjectValues.UntilEndOfChildrenPension => FundingGapType.UntilEndOfChildrenPension,
				ModuleBusinessObjectValues.UntilRetirement => FundingGapType.UntilRetirement,
				ModuleBusinessObjectValues.UntilRetirementOfSpouse => FundingGapType.UntilRetirementOfSpouse,
				_ => (FundingGapType?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		protected override bool TryConvertValue(FundingGapType value, out ModuleBusinessObjectValues convertedValue)
		{
			// UntilCertainAgeOfSpouse and AfterRetirement are not listed here, so
			// FundingGapType.AfterRetirement returns false. Otherwise the pairs are the exact
			// inverse of the direction above.
			ModuleBusinessObjectValues? result = value switch
			{
				FundingGapType.None => ModuleBusinessObjectValues.None,
				FundingGapType.UntilCertainAge => ModuleBusinessObjectValues.UntilCertainAge,
				FundingGapType.UntilEndOfChildrenPension => ModuleBusinessObjectValues.UntilEndOfChildrenPension,
				FundingGapType.UntilRetirement => ModuleBusinessObjectValues.UntilRetirement,
				FundingGapType.UntilRetirementOfSpouse => ModuleBusinessObjectValues.UntilRetirementOfSpouse,
				_ => (ModuleBusinessObjectValues?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		#endregion Implementation of EnumConverter
	}
}
