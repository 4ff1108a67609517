/*
 * Converts between FundingGapType and the retirement-case gap calculation setting in both
 * directions over four members: None, UntilCertainAge, AfterRetirement and
 * UntilCertainAgeOfSpouse. Each direction switches to a nullable result, so a missing pair yields
 * false plus the zero value. Instance lazily creates the single converter that the private
 * constructor allows.
 */
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using ModuleBusinessObjectValues = LorroTia.SelneRel.BusinessObjects.Provision.Settings.GapCalculationTypeRetirement;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter
{
	public class FundingGapTypeRetirementConverter : EnumConverter<FundingGapType, ModuleBusinessObjectValues>
	{
		private FundingGapTypeRetirementConverter()
		{
		}

		private static FundingGapTypeRetirementConverter instance;

		public static FundingGapTypeRetirementConverter Instance => instance ??= new FundingGapTypeRetirementConverter();

		#region Implementation of EnumConverter

		protected override bool TryConvertValue(ModuleBusinessObjectValues value, out FundingGapType convertedValue)
		{
			FundingGapType? result = value switch
			{
				ModuleBusinessObjectValues.None => FundingGapType.None,
				ModuleBusinessObjectValues.UntilCertainAge => FundingGapType.UntilCertainAge,
				ModuleBusinessObjectValues.AfterRetirement => FundingGapType.AfterRetirement,
				ModuleBusinessObjectValues.UntilCertainAgeOfSpouse => FundingGapType.UntilCertainAgeOfSpouse,
				_ => (FundingGapType?)null
			};

			// Null becomes the zero value, so read the out value only when the method returns
			// true.
			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		protected override bool TryConvertValue(FundingGapType value, out ModuleBusinessObjectValues convertedValue)
		{
			// Gap types that the retirement setting lacks, such as UntilRetirement or
			// UntilEndOfChildrenPension, hit the discard arm and return false. The pairs are the
			// inverse of the other direction, so a round trip keeps the member.
			ModuleBusinessObjectValues? result = value switch
			{
				FundingGapType.None => ModuleBusinessObjectValues.None,
				FundingGapType.UntilCertainAge => ModuleBusinessObjectValues.UntilCertainAge,
				FundingGapType.AfterRetirement => ModuleBusinessObjectValues.AfterRetirement,
				FundingGapType.UntilCertainAgeOfSpouse => ModuleBusinessObjectValues.UntilCertainAgeOfSpouse,
				_ => (ModuleBusinessObjectValues?)null
			};

			convertedValue = result.GetValueOrDefault();
			return result.HasValue;
		}

		#endregion Implementation of EnumConverter
	}
}
